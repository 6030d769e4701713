/*
 * Defines the shop item for trading player experience, bought through the popup named by
 * GetExtraPopupName. The result is shown from the buy result decode, and the empty success action
 * keeps the base success action from running.
 */
using UnityEngine;
using System;

public class ItemInfoPlayerExpTrade : ItemInfo {
    public ItemInfoPlayerExpTrade() : base() { }
    public override string ToString() {
        return string.Format("[ItemInfoPlayerExpTrade::ToString] nItemId[{0}] eItemCode[{1}]", nItemId, eItemCode);
    }

    public override void BuyResultSuccessAction() {
    }
    public override void DecodeBuyResultPacket(NetworkModule.InPacket iPacket) {
        base.DecodeBuyResultPacket(iPacket);
        PlayerExpTradePopup popup = UnityEngine.Object.FindObjectOfType(typeof(PlayerExpTradePopup)) as PlayerExpTradePopup;
        if(popup != null) {
            popup.GoResult();
        }
    }
    public override string GetExtraPopupName() {
        return "Prefabs/Item/M_PlayerExpTradePopup";
    }
}
