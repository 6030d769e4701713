/*
 * Runs a multi-step popup that moves experience from one team player to another using an item that
 * is either bought or given as a gift. SetItemId validates the item and its trade rate, then
 * enters the first step. GoNext and GoBack walk the PlayerExpTradeStep values, and ChangeStep
 * swaps the active step object while informing the shared UI. Picks are kept in sourcePlayerInfo
 * and targetPlayerInfo, with extractionExp holding what the source gives per category. Advancing
 * past Confirm sends the request, GoResult shows the outcome, and ExitPopup closes.
 */
using System;
using UnityEngine;

public class PlayerExpTradePopup : ItemInfoExtraPopup {

    /// <summary>
    /// Values double as indexes into stepUI and the common UI's arrays; Begin and End are sentinels
    /// that are never entered.
    /// </summary>
    public enum PlayerExpTradeStep
    {
        Begin = -1,
        SelectSourcePlayer = 0,
        ConfirmSourcePlayer = 1,
        SelectTargetPlayer = 2,
        ConfirmTargetPlayer = 3,
        Confirm = 4,
        End = 5
    }

    [SerializeField] private GameObject commonUI;
    [SerializeField] private GameObject[] stepUI;


    [NonSerialized] public PlayerInfo sourcePlayerInfo;
    [NonSerialized] public PlayerInfo targetPlayerInfo;
    [NonSerialized] public TFPlayerExpTradeRate expTradeRate;
    /// <summary>
    /// Starting at End means no step is active, so the first ChangeStep skips the exit phase.
    /// </summary>
    [NonSerialized] public PlayerExpTradeStep eStep = PlayerExpTradeStep.End;

    [NonSerialized]
    public long[] extractionExp = new long[3];


    public override void SetItemId( int _nItemId )
    {
        nItemId = _nItemId;

        ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(nItemId);
        if ( itemInfo == null )
        {
            Debug.Log(string.Format("PlayerExpTradePopup, Invalid ItemId = {0}", nItemId));
            Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NO_INFO);
            OnClose();
            return;
        }        

        // Gifts skip the purchase check; for a purchase, ITEM_ERROR_CODE_BEGIN is the value
        // treated as success.
        if (IsGift == false)
        {
            ErrorCode.E_TYPE errorCode =
            Singleton<ShopManager>.UniqueInstance.CanBuyItem(nItemId);
            if (errorCode != ErrorCode.E_TYPE.ITEM_ERROR_CODE_BEGIN)
            {
                Debug.Log(string.Format("PlayerExpTradePopup, Cannot Buy Item = {0}", errorCode));
                itemInfo.BuyResultFailAction(errorCode);
                OnClose();
                return;
            }
        }

        nItemPrice = itemInfo.GetCost();

        // Without a trade rate no extraction amounts can be computed, so the popup closes.
        expTradeRate = Singleton<TFPermanentData>.UniqueInstance.GetPlayerExpTradeRate(nItemId);
        if (expTradeRate == null)
        {
            Debug.Log(string.Format("PlayerExpTradePopup, Invalid Exp Trade Rate = {0}", nItemId));
            OnClose();
            return;
        }

        if (attachPopupManager != null) attachPopupManager.Show();

        commonUI.SendMessage("Init", itemInfo, SendMessageOptions.DontRequireReceiver);
        stepUI[0].SendMessage("Init", SendMessageOptions.DontRequireReceiver);

        ChangeStep(PlayerExpTradeStep.SelectSourcePlayer);
    }

    private void ChangeStep( PlayerExpTradeStep _eStep)
    {
        // Re-entering the current step does nothing, so ExitStep and EnterStep never run twice in
        // a row for one step.
        if (_eStep == eStep) return;

        // exit current phase
        if (eStep != PlayerExpTradeStep.End)
        {
            stepUI[(int)eStep].SendMessage("ExitStep", SendMessageOptions.DontRequireReceiver);
            stepUI[(int)eStep].SetActive(false);
        }

        // change current phase
        eStep = _eStep;
        Debug.Log(eStep);

        // enter current phase
        commonUI.SendMessage("EnterStep", eStep, SendMessageOptions.DontRequireReceiver);
        // The shared UI is told before the step object activates, and the step receives EnterStep
        // only once active.
        stepUI[(int)eStep].SetActive(true);
        stepUI[(int)eStep].SendMessage("EnterStep", SendMessageOptions.DontRequireReceiver);
    }

    public void GoNext()
    {
        // Steps advance by one; from Confirm this yields End, which submits instead of changing
        // step.
        PlayerExpTradeStep eNextStep = eStep + 1;

        // check early exit
        if (eNextStep < PlayerExpTradeStep.End)
        {
            // The main bar back button is rebound to match the state: GoBack during steps,
            // ExitPopup once submitted, and OnClose from the first step.
            MoMainbarSetter.instance.backButtonListener.onClick = (GameObject go) => { GoBack(); };
        }
        else if (eNextStep == PlayerExpTradeStep.End)
        {
            MoMainbarSetter.instance.backButtonListener.onClick = (GameObject go) => { ExitPopup(); };

            // If either player is missing nothing is sent, and the popup stays on Confirm with its
            // back button bound to ExitPopup.
            if (sourcePlayerInfo != null && targetPlayerInfo != null)
            {
                commonUI.SendMessage("WaitResult", SendMessageOptions.DontRequireReceiver);
                stepUI[(int)eStep].SendMessage("WaitResult", SendMessageOptions.DontRequireReceiver);

                // Serials are captured before the references are reset. The target becomes a new
                // object holding only its serial, ID and three levels and experiences, and
                // ExitPopup later uses that serial to find the team's record.
                long playerSrl = sourcePlayerInfo.nPlayerSrl;
                long targetPlayerSrl = targetPlayerInfo.nPlayerSrl;
                sourcePlayerInfo = null;

                PlayerInfo newTargetPlayer = new PlayerInfo();
                newTargetPlayer.nPlayerSrl = targetPlayerInfo.nPlayerSrl;
                newTargetPlayer.nPlayerID = targetPlayerInfo.nPlayerID;

                for (int i = 0; i < 3; i++)
                {
                    newTargetPlayer.Level[i] = targetPlayerInfo.Level[i];
                    newTargetPlayer.Exp[i] = targetPlayerInfo.Exp[i];
                }
                targetPlayerInfo = newTargetPlayer;

                // 최종 Confirm
                if (IsGift)
                {
                    // Gift requests carry the gift serial, then the source and target serials,
                    // each as eight bytes; purchases carry the four-byte item id instead of the
                    // gift serial.
                    Util.LoadingEffect();
                    NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_ProvideGift);
                    outPacket.Encode8(nGiftSrl);
                    outPacket.Encode8(playerSrl);
                    outPacket.Encode8(targetPlayerSrl);
                    MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);
                }
                else
                {
                    NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_BuyItem);
                    outPacket.Encode4(nItemId);
                    outPacket.Encode8(playerSrl);
                    outPacket.Encode8(targetPlayerSrl);
                    MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);
                }

            }
            // The step stays Confirm; the outcome is shown through GoResult.
            return;
        }

        ChangeStep(eNextStep);
        
    }

    public void GoBack()
    {
        PlayerExpTradeStep eNextStep = eStep - 1;

        // check early exit
        if (eNextStep == PlayerExpTradeStep.Begin)
        {
            // From the first step, Back only rebinds the main bar button to close, and the popup
            // stays on its current step.
            MoMainbarSetter.instance.backButtonListener.onClick = (GameObject go) => { OnClose(); };
            return;
        }

        ChangeStep(eNextStep);
    }

    public void OnSourcePlayerSelected( PlayerInfo _playerInfo )
    {
        if (eStep != PlayerExpTradeStep.SelectSourcePlayer)
        {
            Debug.Log("PlayerExpTradePopup.OnSourcePlayerSelected Invalid Step " + eStep.ToString());
            return;
        }

        if (sourcePlayerInfo != null)
        {
            stepUI[0].SendMessage("DeselectSourcePlayer", sourcePlayerInfo, SendMessageOptions.DontRequireReceiver);
        }

        sourcePlayerInfo = _playerInfo;
        if (sourcePlayerInfo != null)
        {
            for (int e = 0, max = 3; e < max; ++e)
            {
                // Each category gives source experience times the item's percent rate, computed in
                // long and truncated. For example, 999 experience at rate 30 gives 29970 / 100 =
                // 299.
                extractionExp[e] = (long)sourcePlayerInfo.Exp[e] * expTradeRate.nRate[e] / 100;
            }

            // A player cannot be both source and target, so picking the current target as source
            // drops the target.
            if (sourcePlayerInfo == targetPlayerInfo)
            {
                targetPlayerInfo = null;
            }
        }
        
        stepUI[0].SendMessage("SelectSourcePlayer", sourcePlayerInfo, SendMessageOptions.DontRequireReceiver);
        commonUI.SendMessage("SelectSourcePlayer", eStep, SendMessageOptions.DontRequireReceiver);
    }
    
    public void OnTargetPlayerSelected( PlayerInfo _playerInfo )
    {
        if (eStep != PlayerExpTradeStep.SelectTargetPlayer)
        {
            Debug.Log("PlayerExpTradePopup.OnTargetPlayerSelected, Invalid Step " + eStep.ToString());
            return;
        }

        // The same rule from the other side: the source is refused as target, compared by
        // reference.
        if (sourcePlayerInfo == _playerInfo)
        {
            Debug.Log("PlayerExpTradePopup.OnTargetPlayerSelected, Source = Target " + _playerInfo.GetFullName());
            return;
        }

        if (targetPlayerInfo != null)
        {
            stepUI[2].SendMessage("DeselectTargetPlayer", targetPlayerInfo, SendMessageOptions.DontRequireReceiver);
        }

        targetPlayerInfo = _playerInfo;
        stepUI[2].SendMessage("SelectTargetPlayer", targetPlayerInfo, SendMessageOptions.DontRequireReceiver);
        commonUI.SendMessage("SelectTargetPlayer", eStep, SendMessageOptions.DontRequireReceiver);
    }

    public void GoResult()
    {
        commonUI.SendMessage("EnterResult", SendMessageOptions.DontRequireReceiver);
        stepUI[(int)PlayerExpTradeStep.Confirm].SendMessage("EnterResult", SendMessageOptions.DontRequireReceiver);
    }

    public void ExitPopup()
    {
        // The target is looked up by serial in the team, so the info view shows the team's record
        // rather than the stored copy.
        if ( targetPlayerInfo != null )
        {
            PlayerInfo player = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(targetPlayerInfo.nPlayerSrl);
            if ( player != null )
            {
                MoFullMaskPopup<MoPlayerInfoPopup>.instance.Show( player, false );
            }
        }

		OnClose();
    }
}
