/*
 * Handles player slot purchases, which are counted in the inventory through ItemInfoGoInventory. A
 * buy is refused with ITEM_OVER_PLAYERSLOT when the team cannot extend its slots. On success it
 * shows the ITEM_ERROR_CODE_BEGIN message box and resets an open squad screen, replacing the base
 * success action.
 */
using UnityEngine;
using System;

public class ItemInfoPlayerSlot : ItemInfoGoInventory
{
    public ItemInfoPlayerSlot() : base() { }

    public override ErrorCode.E_TYPE CanBuyItem()
    {
        ErrorCode.E_TYPE eCode = base.CanBuyItem();
        if (eCode == ErrorCode.E_TYPE.ITEM_ERROR_CODE_BEGIN)
        {
            if (!Singleton<UserManager>.UniqueInstance.TeamInfo.CanExtendPlayerSlot())
            { eCode = ErrorCode.E_TYPE.ITEM_OVER_PLAYERSLOT; }
        }

        return eCode;
    }

    public override void BuyResultSuccessAction()
    {
        Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_ERROR_CODE_BEGIN);

        SquadPlayer_UI_Controller controller = UnityEngine.Object.FindObjectOfType(typeof(SquadPlayer_UI_Controller)) as SquadPlayer_UI_Controller;
        if (controller != null) { controller.Reset(); }
    }
}
