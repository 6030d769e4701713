/*
 * Defines the shop item for player experience bottles, which is bought through the popup named by
 * GetExtraPopupName. Both the buy result decode and the success action tell an open
 * PlayerExpBottlePopup to show its result, so when both run, GoResult is called twice.
 */
using UnityEngine;
using System;

public class ItemInfoPlayerExpAdd : ItemInfo {
    public ItemInfoPlayerExpAdd() : base() { }
    public override string ToString() {
        return string.Format("[ItemInfoPlayerExpAdd::ToString] nItemId[{0}] eItemCode[{1}]", nItemId, eItemCode);
    }

    public override void BuyResultSuccessAction() {
        PlayerExpBottlePopup popup = UnityEngine.Object.FindObjectOfType(typeof(PlayerExpBottlePopup)) as PlayerExpBottlePopup;
        if(popup != null) {
            popup.GoResult();
        }
    }
    public override void DecodeBuyResultPacket(NetworkModule.InPacket iPacket) {
        base.DecodeBuyResultPacket(iPacket);
        PlayerExpBottlePopup popup = UnityEngine.Object.FindObjectOfType(typeof(PlayerExpBottlePopup)) as PlayerExpBottlePopup;
        if (popup != null) {
            popup.GoResult();
        }
    }
    public override string GetExtraPopupName() {
        return "Prefabs/Item/M_ExpBottlePopup";
    }

}
