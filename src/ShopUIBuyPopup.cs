/*
 * Shop buy popup. InitItemInfo stores the id, fills every widget through RefreshItemInfo and sets
 * up the quantity checkboxes. The checkboxes later call RefreshItemInfo with the chosen variant's
 * id, so nItemId follows the shown variant. Buying either sends a buy packet directly or, when the
 * item names an extra popup prefab, closes this popup, opens that prefab and sends it the id.
 * UpdatePosition resizes the layout to the long description, and subclasses can override it.
 */
using UnityEngine;

public class ShopUIBuyPopup : MonoBehaviour
{
    public UILabel label_name;//Common
    public ShopUIItemCost uiItemCost;//Common
    public UISprite sprite_item_icon;//Common
    public UITexture tex_jersey_icon;//Common
    public UILabel label_short_desc;//Common
    public ShopUIItemTag uiItemTag;//Common
    public ShopUIBuyPopupCheckBox uiCheckBox;//CheckBox
    public UILabel label_long_desc;//Common
    public Transform object_bg;//Common
    public Transform object_top;//Common
    public Transform object_bot;//Common
    public UILabel Label_expiration_date;//Common
    public ShopUIBuyPopupCost uiPopupCost;//Common
    public ShopUIItemLimited uiItemLimited;//Common
    public UIPanel panelScale;

    /// <summary>
    /// The item id that OnClickBuyButton buys. It is assigned before each null check, so an unknown
    /// id still replaces it.
    /// </summary>
    private int nItemId;

    public virtual void InitItemInfo(int _nItemId)
    {
        nItemId = _nItemId;
        ItemInfo kInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(nItemId);
        if (kInfo == null)
        {
            return;
        }
        RefreshItemInfo(nItemId);
        // Only InitItemInfo rebuilds the checkbox list; RefreshItemInfo is what the checkboxes
        // call back, so it leaves that list alone.
        uiCheckBox.SetCheckBox(nItemId);
    }

	public void RefreshItemInfo(int _nItemId)
    {
        nItemId = _nItemId;
        ItemInfo kInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(nItemId);
        if (kInfo == null)
        {
            return;
        }
        // The width is fixed before the text is set, so the name wraps at 230.
        label_name.lineWidth = 230;
        label_name.stringId = kInfo.nNameStringId;
        uiItemCost.SetItemCost(nItemId);        
        InitItemIcon(kInfo);
        uiItemTag.SetTagInfo(nItemId);
        label_short_desc.stringId = kInfo.nShortDescStringId;
        label_long_desc.stringId = kInfo.nLongDescStringId;
        
        // Must run after the long description's string id is set, because it measures that label's
        // height.
        UpdatePosition();

        // Both dates use the yyyy/MM/dd format, joined by " ~ ".
        Label_expiration_date.text = string.Format("{0:yyyy/MM/dd} ~ {1:yyyy/MM/dd}", kInfo.stUseStartDate, kInfo.stUseEndDate);

        uiPopupCost.SetCost(kInfo);
        uiItemLimited.SetLimitedInfo(kInfo);
    }

    public void InitItemIcon(ItemInfo itemInfo)
    {
        if (itemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.JERSEY)
        {
            sprite_item_icon.gameObject.SetActive(false);
            LargeJerseyUi.Build(tex_jersey_icon, itemInfo.nJerseyEmblemId);
            // A jersey shrinks the whole panel to 0.44. The emblem branch sets the panel back to
            // one, so a jersey's scale does not carry over to an emblem.
            panelScale.transform.localScale = new Vector3(0.44f, 0.44f, 1f);
            tex_jersey_icon.transform.localScale = new Vector3(256f, 256f, 1f);
        }
        else if (itemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.EMBLEM)
        {
            sprite_item_icon.gameObject.SetActive(false);
            LargeEmblemUi.Build(tex_jersey_icon, itemInfo.nJerseyEmblemId);
            panelScale.transform.localScale = Vector3.one;
            tex_jersey_icon.transform.localScale = new Vector3(112f, 110f, 1f);
        }
        else
        {
            // Only this branch checks the texture for null, using Unity's object truth test.
            if (tex_jersey_icon)
            {
                tex_jersey_icon.gameObject.SetActive(false);
            }
            // An empty icon name hides the sprite rather than showing a stale one.
            if (!string.IsNullOrEmpty(itemInfo.sIconFileName))
            {
                sprite_item_icon.gameObject.SetActive(true);
                sprite_item_icon.spriteName = itemInfo.sIconFileName;
                sprite_item_icon.MakePixelPerfect();
            }
            else
            {
                sprite_item_icon.gameObject.SetActive(false);
            }
        }
    }

	/// <summary>
	/// Measured widget height divided by the label's y scale, truncated to an int. A height of 65
	/// with a scale of 13 gives 5.
	/// </summary>
	protected int GetLabelLineCount(UILabel _label)
	{
		return (int)(Util.GetNGUIWidgetSize(_label.gameObject).y / _label.transform.localScale.y);
	}

    protected virtual void UpdatePosition()
	{
		int nLongDescLineNum = GetLabelLineCount(label_long_desc);

		Debug.Log(string.Format("[ShopUIBuyPopup::UpdatePosition] nLongDescLineNum[{0}]", nLongDescLineNum));
		// At least 4 lines are assumed, so shorter descriptions keep the base layout.
		nLongDescLineNum = Mathf.Max(4, nLongDescLineNum);
		
		// Each line past 4 adds 13 to the background height: 6 lines give 520 + 26 = 546.
		object_bg.localScale = new Vector3( 
			object_bg.localScale.x, 520 +(nLongDescLineNum-4) * 13f, 
			object_bg.localScale.z);
		
		// The top moves up and the bottom moves down by half the added height each. For 6 lines
		// that is 13 each way: top 264, bottom about -65.13.
		object_top.localPosition = new Vector3(0, 251 +(nLongDescLineNum-4) * 13f/2f, 0);
		object_bot.localPosition = new Vector3(0, -52.12918f -(nLongDescLineNum-4) * 13f/2f, 0);
	}

    void OnClickOk()
    {
        OnClickBuyButton();
    }

    void OnClickBuyButton()
    {                
        ItemInfo kInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(nItemId);
        if (kInfo != null)
        {
            ErrorCode.E_TYPE eErRet = Singleton<ShopManager>.UniqueInstance.CanBuyItem(nItemId);

            if (eErRet == ErrorCode.E_TYPE.ITEM_ERROR_CODE_BEGIN)
            {
                string prefabName = kInfo.GetExtraPopupName();
                // An empty prefab name means no extra popup, so the buy packet carries only the
                // item id.
                if (prefabName == string.Empty)
                {
                    NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_BuyItem);
                    packet.Encode4(nItemId);
                    MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);
                }
                else
                {
                    // Unity defers Destroy to the end of the frame, so the rest of this method
                    // still runs with nItemId intact.
                    OnCloseShopUIBuyPopup();

                    GameObject kObj = Instantiate(UnityEngine.Resources.Load(prefabName)) as GameObject;
                    if( kObj != null )
                    {
                        // DontRequireReceiver lets a prefab without a SetItemId method load
                        // without an error.
                        kObj.SendMessage("SetItemId", nItemId, SendMessageOptions.DontRequireReceiver);
                    }
                    else
                    {
                        Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NO_INFO);
                    }
                }
            }
            else
            {
                kInfo.BuyResultFailAction(eErRet);
            }            
        }
        else
        {
            Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NO_INFO);
        }
    }

    public void OnCloseShopUIBuyPopup()
    {
        // Unparenting takes the popup out of its parent's children at once, although the
        // destruction itself is deferred.
        transform.parent = null;
		Destroy(gameObject);
    }
}
