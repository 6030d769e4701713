/*
 * Popup that asks to buy a player slot extension and reports the result through the delegate given
 * to Activate. OK hides it and sends a buy request after local checks. Close only hides it and
 * leaves the delegate uncalled.
 */
using UnityEngine;

public class MoExtendPlayerSlotPopup : MoInstancingPopup< MoExtendPlayerSlotPopup >
{
	[SerializeField]
	MoExtendSlotUi ui;

    System.Action<bool> responseDelegate;

    
	public void Activate(System.Action<bool> response)
    {
		responseDelegate = response;
        gameObject.SetActive(true);
		ui.Refresh();
    }

    #region UI Event

    void OnOkClick()
    {
        gameObject.SetActive(false);
        _RequestExtendSlot();
    }

    void OnCloseClick()
    {
        gameObject.SetActive(false);
    }

    #endregion

    #region private method

    void _RequestExtendSlot()
	{
        ItemInfo slotInfo = MoExtendSlotUi.GetItemInfo();
        if (null == slotInfo)
        {
            Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NO_INFO);
            return;
        }
        
        int _item_slot_id = 100001;
        ErrorCode.E_TYPE buyResult = Singleton<ShopManager>.UniqueInstance.CanBuyItem(_item_slot_id);

        // ITEM_ERROR_CODE_BEGIN is the success value here; any other code goes to the item's fail
        // handling and nothing is sent.
        if (ErrorCode.E_TYPE.ITEM_ERROR_CODE_BEGIN != buyResult)
        {
            slotInfo.BuyResultFailAction(buyResult);
            return;
        }

        Util.LoadingEffect(0f);
        Singleton<PacketHandler>.UniqueInstance.OnBuyItemResultAction = _OnResponseExtendSlot;

        new PacketSender(Protocol.ECLIENTINTER.CI_BuyItem).Encode4(_item_slot_id).Run();
    }

    void _OnResponseExtendSlot(int itemId, ErrorCode.E_TYPE errorCode)
    {
        Util.DeleteLoadingEffect();
        
        if ( responseDelegate != null )
        {
            responseDelegate(errorCode == ErrorCode.E_TYPE.ITEM_ERROR_CODE_BEGIN);
			// Cleared after one call so a later buy response does not notify this caller again.
			responseDelegate = null;
        }
    }

    #endregion
}
