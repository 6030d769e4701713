/*
 * Shows the claim dialog for one gift and sends the claim. MoGiftUIController calls
 * SetReceivePopup with a serial, which looks the gift up again in GiftBoxManager's list, fills in
 * its name, description and icon, and activates the popup. OnReceiveBtnClicked has two paths. An
 * item gift that names an extra popup is handed over to that prefab. Otherwise the button is
 * disabled, the popup subscribes to the buy-item result event and sends a provide-gift packet. The
 * result re-enables the button, and OnDestroy drops the subscription.
 */
using UnityEngine;

public class MoGiftReceivePopup : MonoBehaviour
{
    public UILabel labelItemName;
    public UILabel labelItemDesc;
    public MoGiftUIController uiController;
    public UITexture textureItem;
    public UIImageButton btnReceive;

    /// <summary>
    /// Serial of the gift currently shown. OnReceiveBtnClicked looks the gift up again by this
    /// value, so SetReceivePopup must set it first.
    /// </summary>
    private ulong nGiftSrl = 0;

    public void SetReceivePopup(ulong _nGiftSrl)
    {
        GiftData giftData = Singleton<UserManager>.UniqueInstance.GiftBoxManager.lGiftList.Find((GiftData data) => {
            return data.nGiftSrl == _nGiftSrl;
        });

        // An unknown serial returns before anything changes, so the popup is not shown.
        if (giftData == null)
        {
            return;
        }

        // Re-enabled on every open, since a pending claim leaves it disabled.
        btnReceive.isEnabled = true;

        nGiftSrl = _nGiftSrl;
        int nItemID = giftData.nItemID;

        // Labels are cleared first because each case sets a string id for one label and text for
        // the other.
        labelItemName.stringId = 0;
        labelItemName.text = string.Empty;
        labelItemDesc.stringId = 0;

        // Default icon scale for non-item gifts; item gifts enlarge it to 200.
        textureItem.transform.localScale = new Vector3(160, 160, 1);

        switch (giftData.eGiftType)
        {
            case Constant.GIFT_TYPE.E_GIFT_TYPE_ITEM:
                {
                    ItemInfo info = Singleton<ShopManager>.UniqueInstance.GetItemInfo(giftData.nItemID);
                    
                    textureItem.gameObject.SetActive(false);

                    // Long names are shortened with an ellipsis to fit the label.
                    labelItemName.ShortenText(Singleton<StringTable>.UniqueInstance.GetString(info.nNameStringId), "...");
                    labelItemDesc.stringId = info.nLongDescStringId;
                    textureItem.transform.localScale = new Vector3(200, 200, 1);

                    if (info.eCategoryType == ItemInfo.E_CATEGORY_TYPE.JERSEY)
                    {
                        SmallJerseyUi.Build(textureItem, info.nJerseyEmblemId);
                    }
                    else if (info.eCategoryType == ItemInfo.E_CATEGORY_TYPE.EMBLEM)
                    {
                        // Emblems use the medium builder here, unlike the small one in the gift
                        // row.
                        MediumEmblemUi.Build(textureItem, info.nJerseyEmblemId);
                    }
                    else
                    {
                        MoItemUi.Build(textureItem, nItemID);
                    }
                    
                    gameObject.SetActive(true);
                    return;
                }

            // For non-item gifts, the gift's nItemID holds an amount, not an item. It is formatted
            // with "N0" into the description, so 12345 becomes "12,345" under an English culture.
            // The local nItemID is then replaced with the fixed icon id for the type.
            case Constant.GIFT_TYPE.E_GIFT_TYPE_POINT:
                {
                    nItemID = 90003;
                    labelItemName.stringId = 160012;
                    labelItemDesc.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(160016), giftData.nItemID.ToString("N0"));
                    break;
                }

            case Constant.GIFT_TYPE.E_GIFT_TYPE_CASH:
                {
                    nItemID = 80004;
                    labelItemName.stringId = 160013;
                    labelItemDesc.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(160017), giftData.nItemID.ToString("N0"));
                    break;
                }

            case Constant.GIFT_TYPE.E_GIFT_TYPE_FP:
                {
                    nItemID = -3000;
                    labelItemName.stringId = 160014;
                    labelItemDesc.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(160018), giftData.nItemID.ToString("N0"));
                    break;
                }

            case Constant.GIFT_TYPE.E_GIFT_TYPE_ENERGY:
                {
                    nItemID = 70006;
                    labelItemName.stringId = 160015;
                    labelItemDesc.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(160019), giftData.nItemID.ToString("N0"));
                    break;
                }
        }

        // Reached by every gift type except item gifts, which build their icon and return above.
        textureItem.gameObject.SetActive(false);
        MoItemUi.Build(textureItem, nItemID);

        gameObject.SetActive(true);
    }

    void OnReceiveBtnClicked()
    {
        GiftData giftData = Singleton<UserManager>.UniqueInstance.GiftBoxManager.lGiftList.Find((GiftData data) => {
            return data.nGiftSrl == nGiftSrl;
        });

        if (giftData == null)
        {
            return;
        }
        
        // An item with a non-empty extra popup name is claimed through that prefab instead. The
        // prefab gets the serial and item id by SendMessage, which tolerates missing receivers,
        // and this popup closes without sending a packet.
        if (giftData.eGiftType == Constant.GIFT_TYPE.E_GIFT_TYPE_ITEM)
        {
            var item = Singleton<ShopManager>.UniqueInstance.GetItemInfo(giftData.nItemID);
            if (item != null)
            {
                string pathname = item.GetExtraPopupName();
                if (pathname != string.Empty)
                {
                    GameObject popupPrefab = Instantiate(Resources.Load(pathname)) as GameObject;
                    if (popupPrefab != null)
                    {
                        popupPrefab.SendMessage("SetGiftSrl", giftData.nGiftSrl, SendMessageOptions.DontRequireReceiver);
                        popupPrefab.SendMessage("SetItemId", giftData.nItemID, SendMessageOptions.DontRequireReceiver);
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        // Reached when the instantiated resource is not a GameObject.
                        Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NO_INFO);
                    }

                    return;
                }
            }
        }

        // Stays disabled until OnBuyItemResultAction runs, which blocks repeat claims while the
        // request is pending.
        btnReceive.isEnabled = false;

        Util.LoadingEffect(0);

        // Removes any earlier subscription before subscribing, so repeated claims hold the
        // handler only once until OnDestroy.
        Singleton<PacketHandler>.UniqueInstance.OnBuyItemResultAction -= OnBuyItemResultAction;
        Singleton<PacketHandler>.UniqueInstance.OnBuyItemResultAction += OnBuyItemResultAction;

        NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_ProvideGift);
        // The serial is written as 8 bytes.
        outPacket.Encode8(nGiftSrl);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);
    }

    void OnDestroy()
    {
        Singleton<PacketHandler>.UniqueInstance.OnBuyItemResultAction -= OnBuyItemResultAction;
    }

    void OnBuyItemResultAction(int _nItemId, ErrorCode.E_TYPE _resultCode)
    {
        // Any result code, success or failure, makes the button usable again.
        btnReceive.isEnabled = true;
    }
}
