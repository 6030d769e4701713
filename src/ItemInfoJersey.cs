/*
 * Defines the shop item for jerseys. A buy is refused with ITEM_HAVE_JERSEY when the user already
 * owns the jersey for nJerseyEmblemId. A successful buy result carries a FreeData block that
 * replaces the user's stored free data, and then an open shop screen redraws its jersey UI. In the
 * Club scene, the club popup is also rebuilt.
 */
using UnityEngine;
using System;

public class ItemInfoJersey : ItemInfo
{
    public ItemInfoJersey() : base() { }
    public override string ToString()
    { return string.Format("[ItemInfoJersey::ToString] nItemId[{0}] eItemCode[{1}]", nItemId, eItemCode); }

    public override void DecodeBuyResultPacket(NetworkModule.InPacket iPacket)
    {
        base.DecodeBuyResultPacket(iPacket);

        FreeData newFreeData = new FreeData();
        newFreeData.DecodeFrom(iPacket);
        Singleton<UserManager>.UniqueInstance.freeDataManager.UpdateFreeData(newFreeData);

        MoShopUIController shopController = UnityEngine.Object.FindObjectOfType(typeof(MoShopUIController)) as MoShopUIController;
        if (shopController != null) { shopController.UpdateJerseyUI(); }
    }

    public override ErrorCode.E_TYPE CanBuyItem()
    {
        ErrorCode.E_TYPE iCode = base.CanBuyItem();
        // The ownership check runs only when the base result is ITEM_ERROR_CODE_BEGIN, which is
        // the value treated here as no error. Any other base error is returned unchanged.
        if (iCode == ErrorCode.E_TYPE.ITEM_ERROR_CODE_BEGIN)
        {
            if (Singleton<UserManager>.UniqueInstance.HasJersey(nJerseyEmblemId))
            { iCode = ErrorCode.E_TYPE.ITEM_HAVE_JERSEY; }
        }

        return iCode;
    }

    public override void BuyResultSuccessAction()
    {
        base.BuyResultSuccessAction();
        
        if (Application.loadedLevelName == "Club")
        {
            // Any failure to find the panel or its ClubPopup is caught and only logged, so the buy
            // still counts as finished.
            try
            {
                ClubPopup popupReinforce = GameObject.Find("Panel_ClubPopup").GetComponent<ClubPopup>();
                popupReinforce.InitClubPopup(popupReinforce.ePopup);
            }
            catch
            {
                Debug.LogWarning("Not Find Club!");
            }
        }
    }
}
