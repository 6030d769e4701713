/*
 * Defines the shop item that grants a player card, and a buy needs a free player slot. The buy
 * result carries a player id: a positive id opens the player card popup, while zero or less shows
 * ITEM_NO_INFO. On success only the open buy popup is hidden. A slot shortage failure gets its own
 * message box instead of the base handling.
 */
using UnityEngine;
using System;

public class ItemInfoPlayerCard : ItemInfo
{
    public ItemInfoPlayerCard() : base() { }
    public override string ToString() { return string.Format("[ItemInfoPlayerCard::ToString] nItemId[{0}] eItemCode[{1}]", nItemId, eItemCode); }

    public override void DecodeBuyResultPacket(NetworkModule.InPacket iPacket)
    {
        base.DecodeBuyResultPacket(iPacket);

        int nPlayerId = (int)iPacket.Decode4();
        if (nPlayerId > 0)
        {
            GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/M_PlayerCardPopup"));
            go.GetComponent<MoPlayerCardPopup>().SetData(nPlayerId);
        }
        else
        {
            Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NO_INFO);
        }
    }

    public override ErrorCode.E_TYPE CanBuyItem()
    {
        ErrorCode.E_TYPE eCode = base.CanBuyItem();
        if (eCode == ErrorCode.E_TYPE.ITEM_ERROR_CODE_BEGIN)
        {
            if (!Singleton<UserManager>.UniqueInstance.TeamInfo.HasEnoughPlayerSlot())
            {
                eCode = ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_PLAYER_SLOT;
            }
        }

        return eCode;
    }

    /// <summary>
    /// The base success action is not called, so none of its handling runs for this item.
    /// </summary>
    public override void BuyResultSuccessAction()
    {
        MoShopBuyPopup popup = UnityEngine.Object.FindObjectOfType(typeof(MoShopBuyPopup)) as MoShopBuyPopup;
        if (popup != null)
        { popup.gameObject.SetActive(false); }
    }

    public override void BuyResultFailAction(ErrorCode.E_TYPE _errorCode)
    {
        if (_errorCode == ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_PLAYER_SLOT) {
            GameObject.Instantiate(Resources.Load("Prefabs/ReleasePopup/MoMessageBoxNotEnoughPlayerSlot"));
        }
        else {
            base.BuyResultFailAction(_errorCode);
        }
    }
}
