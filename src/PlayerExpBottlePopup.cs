/*
 * Runs the flow for using a player experience bottle item, either bought or received as a gift.
 * SetItemId validates the item, computes the experience to grant, and enters SelectTargetPlayer.
 * GoNext and GoBack step through the PlayerExpBottleStep values, rebinding the main bar's back
 * button at each step. Stepping past ConfirmTargetPlayer sends a buy or provide-gift packet for
 * the chosen player. GoResult then shows the result animation. ChangeStep sends "ExitStep" and
 * "EnterStep" by name to the per-step UI objects and to the shared UI, so stepUI must be indexed
 * by step value.
 */
using UnityEngine;
using System;
using F1Logger;

public class PlayerExpBottlePopup : ItemInfoExtraPopup
{
    [SerializeField]
    GameObject commonUI;
    [SerializeField]
    GameObject[] stepUI;

    [SerializeField]
    UILabel labelTitle;
    [SerializeField]
    UILabel labelTopNotice;
    [SerializeField]
    UILabel labelEXPAmount;

    [SerializeField]
    GameObject topUI;

    [SerializeField]
    UIImageButton btnBack;
    [SerializeField]
    UIImageButton btnNext;
    [SerializeField]
    UIImageButton btnOK;

    [SerializeField]
    PlayerExpBottleResultPlayer goResult;

    [System.NonSerialized]
    public PlayerInfo targetPlayerInfo;

    [System.NonSerialized]
    public TFPlayerExpBottleLevel expBottleLevel;

    /// <summary>
    /// Starts at End so the first ChangeStep has no previous step UI to exit.
    /// </summary>
    [System.NonSerialized]
    public PlayerExpBottleStep eStep = PlayerExpBottleStep.End;

    /// <summary>
    /// Per-category experience taken from the level table in SetItemId. It has three slots, one per
    /// score category.
    /// </summary>
    [System.NonSerialized]
    public long[] toAddExp = new long[3];

    public enum PlayerExpBottleStep
    {
        /// <summary>
        /// Begin is a sentinel that GoBack uses to detect leaving the first step. It is never
        /// entered.
        /// </summary>
        Begin = -1,

        SelectTargetPlayer, // 들어간 후 테이블 리스트에서 선수 카드를 선택한다

        ConfirmTargetPlayer,  // 사용할 수 있는 선수 선택 후 Yes, No
        End,
    }

    //==============================================================================
    // 주요 연산
    //==============================================================================
    public override void SetItemId(int _nItemId)
    {
        nItemId = _nItemId;
        ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(nItemId);
        if (itemInfo == null)
        {
            Debug.Log(string.Format("PlayerExpBottlePopup, Invalid ItemId = {0}", nItemId));
            Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NO_INFO);
            OnClose();
            return;
        }

        if (!IsGift)
        {
            ErrorCode.E_TYPE ret = Singleton<ShopManager>.UniqueInstance.CanBuyItem(nItemId);
            // ITEM_ERROR_CODE_BEGIN serves as the success value of CanBuyItem. Any other code
            // aborts with that code's failure action.
            if (ret != ErrorCode.E_TYPE.ITEM_ERROR_CODE_BEGIN)
            {
                Debug.Log(string.Format("PlayerExpBottlePopup, Cannot Buy Item = {0}", ret));
                itemInfo.BuyResultFailAction(ret);
                OnClose();
                return;
            }
        }

        nItemPrice = itemInfo.GetCost();

        expBottleLevel = Singleton<TFPermanentData>.UniqueInstance.GetPlayerExpBottleAmount(nItemId);

        if (expBottleLevel == null)
        {
            Debug.Log(string.Format("PlayerExpBottlePopup, Invalid Exp Trade Rate = {0}", nItemId));
            OnClose();
            return;
        }

        // The table level is the bottle level divided by 3 using integer division: a bottle level
        // of 7 reads level-info entry 2.
        TFPlayerLevel levelInfo = Singleton<TFPermanentData>.UniqueInstance.GetPlayerLevelInfo((ushort)(expBottleLevel.nLevel / 3));
        long bottleExp = 0;
        // Sums every category's experience into the total shown in the title, and fills toAddExp
        // along the way.
        for (int i = 0; i < Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_NUM.GetHashCode(); ++i)
        {
            toAddExp[i] = levelInfo.aExp[i];
            bottleExp += toAddExp[i];
        }

        labelTitle.text = String.Format(Singleton<StringTable>.UniqueInstance.GetString(91040101), bottleExp);

        if (null != attachPopupManager)
        {
            attachPopupManager.Show();
        }

        commonUI.SendMessage("Init", itemInfo, SendMessageOptions.DontRequireReceiver);

        stepUI[0].SendMessage("Init", SendMessageOptions.DontRequireReceiver);
        // Because eStep starts as End, this call only enters the first step and exits nothing.
        ChangeStep(PlayerExpBottleStep.SelectTargetPlayer);


    }

    void ChangeStep(PlayerExpBottleStep _eStep)
    {
        // Re-entering the current step is a no-op, so step UIs never receive EnterStep twice in a
        // row.
        if (_eStep == eStep)
        {
            return;
        }

        // The step being left gets ExitStep and is deactivated before the new step becomes active.
        // End is skipped as the initial state.
        if (eStep != PlayerExpBottleStep.End)
        {
            stepUI[(int)eStep].SendMessage("ExitStep", SendMessageOptions.DontRequireReceiver);
            stepUI[(int)eStep].SetActive(false);
        }

        eStep = _eStep;

        if (PlayerExpBottleStep.ConfirmTargetPlayer == _eStep)
        {
            labelTopNotice.text = Singleton<StringTable>.UniqueInstance.GetString(91040106);
        }
        else if (PlayerExpBottleStep.SelectTargetPlayer == _eStep)
        {
            labelTopNotice.text = Singleton<StringTable>.UniqueInstance.GetString(91040103);
        }

        Debug.Log(eStep);
        commonUI.SendMessage("EnterStep", eStep, SendMessageOptions.DontRequireReceiver);
        stepUI[(int)eStep].SetActive(true);
        stepUI[(int)eStep].SendMessage("EnterStep", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Behaviour depends on the step: in SelectTargetPlayer it advances, in End it shows the
    /// upgraded player, and in ConfirmTargetPlayer it closes.
    /// </summary>
    void OnOKClicked()
    {
        if (eStep == PlayerExpBottleStep.SelectTargetPlayer)
        {
            GoNext();
        }
        else if (eStep == PlayerExpBottleStep.End)
        {
            ShowPlayerInfo();
        }
        else
        {
            OnClose();
        }
    }

    //==============================================================================
    // 유틸리티 함수
    //==============================================================================
    public void GoNext()
    {
        // Steps are consecutive enum values, so adding 1 gives the next step. From
        // ConfirmTargetPlayer this yields End, which triggers the server request.
        PlayerExpBottleStep eNextStep = eStep + 1;

        if (eNextStep == PlayerExpBottleStep.End)
        {
            // Once the request is under way, the back button acts like OK, so it opens the player
            // info instead of stepping back.
            MoMainbarSetter.instance.backButtonListener.onClick = (_ => { OnOKClicked(); });

            if (null != topUI)
            {
                topUI.gameObject.SetActive(false);
            }

            if (targetPlayerInfo != null)
            {
                commonUI.SendMessage("WaitResult", SendMessageOptions.DontRequireReceiver);
                stepUI[(int)eStep].SendMessage("WaitResult", SendMessageOptions.DontRequireReceiver);

                long nPlayerSrl = targetPlayerInfo.nPlayerSrl;
                // 선수카드를 소진시킨 로컬에서의 선수정보를 기억하기 위함
                PlayerInfo localInfoPrev = new PlayerInfo();
                localInfoPrev.nPlayerSrl = targetPlayerInfo.nPlayerSrl;
                localInfoPrev.nPlayerID = targetPlayerInfo.nPlayerID;
                for (int i = 0, max = Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_NUM.GetHashCode(); i < max; ++i)
                {
                    localInfoPrev.Level[i] = targetPlayerInfo.Level[i];
                    localInfoPrev.Exp[i] = targetPlayerInfo.Exp[i];
                }
                targetPlayerInfo = localInfoPrev;

                // The loading effect stays up until GoResult removes it.
                Util.LoadingEffect(0);
                // A gift sends the gift serial and the player serial. A purchase sends the item ID
                // and the player serial.
                if (IsGift)
                {
                    NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_ProvideGift);
                    packet.Encode8(nGiftSrl);
                    packet.Encode8(nPlayerSrl);
                    MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet);
                }
                else
                {
                    NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_BuyItem);
                    packet.Encode4(nItemId);
                    packet.Encode8(nPlayerSrl);
                    MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet);
                }
            }
            else
            {
                // With no player chosen, a message box is shown and the step stays unchanged.
                int nStringId = 91040204;
                nStringId = -nStringId;
                string sMsg = Singleton<StringTable>.UniqueInstance.GetString(nStringId);
                Util.AddMessageBox(sMsg, MessageBox.TYPE.OK);

                return;
            }

            return;
        }
        else if (eNextStep < PlayerExpBottleStep.End)
        {
            MoMainbarSetter.instance.backButtonListener.onClick = (_ => { GoBack(); });
        }

        ChangeStep(eNextStep);
    }

    public void GoBack()
    {
        PlayerExpBottleStep ePrestep = eStep - 1;

        // From the first step there is nothing to go back to. Instead of changing step, the back
        // button is rebound so the next press closes the popup.
        if (ePrestep == PlayerExpBottleStep.Begin)
        {
            MoMainbarSetter.instance.backButtonListener.onClick = (_ => { OnClose(); });
            return;
        }

        ChangeStep(ePrestep);
    }

    //==============================================================================
    // 선수 선택
    //==============================================================================
    public void OnTargetPlayerSelected(PlayerInfo _playerInfo)
    {
        // Selection is accepted only during SelectTargetPlayer. Calls in any other step are logged
        // and ignored.
        if (eStep != PlayerExpBottleStep.SelectTargetPlayer)
        {
            Debug.Log("PlayerExpBottlePopup.OnTargetPlayerSelected, Invalid Step " + eStep.ToString());
            return;
        }

        // The previously chosen player is deselected first, so at most one card shows as selected.
        if (null != targetPlayerInfo)
        {
            stepUI[(int)PlayerExpBottleStep.SelectTargetPlayer].SendMessage("DeselectTargetPlayer", targetPlayerInfo, SendMessageOptions.DontRequireReceiver);
        }

        targetPlayerInfo = _playerInfo;
        stepUI[(int)PlayerExpBottleStep.SelectTargetPlayer].SendMessage("SelectTargetPlayer", targetPlayerInfo, SendMessageOptions.DontRequireReceiver);
        commonUI.SendMessage("SelectTargetPlayer", eStep, SendMessageOptions.DontRequireReceiver);
    }

    public void GoResult()
    {
        Util.DeleteLoadingEffect();
        // ChangeStep enters End and activates its UI. The explicit SetActive calls keep the
        // selection UI hidden and the result UI visible.
        ChangeStep(PlayerExpBottleStep.End);
        stepUI[(int)PlayerExpBottleStep.SelectTargetPlayer].SetActive(false);
        stepUI[(int)PlayerExpBottleStep.End].SetActive(true);

        // targetPlayerInfo holds the pre-use snapshot from GoNext. The result view animates from
        // it to the player's current record.
        goResult.SetPlayerInfo(targetPlayerInfo);

        if ((null != btnBack))
        {
            btnBack.gameObject.SetActive(false);
        }

        if ((null != btnNext))
        {
            btnNext.gameObject.SetActive(false);
        }

        if ((null != btnOK))
        {
            btnOK.gameObject.SetActive(true);
        }
    }

    public void EnterResult()
    {
        ShowPlayerInfo();
    }

    //==============================================================================
    // 최종 선수 보여줌
    //==============================================================================
    public void ShowPlayerInfo()
    {
        if (null != targetPlayerInfo)
        {
            // The current record is fetched by serial, because targetPlayerInfo is only the
            // snapshot. If no record is found, only the popup closes.
            PlayerInfo playerInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(targetPlayerInfo.nPlayerSrl);

            if (null != playerInfo)
            {
                MoFullMaskPopup<MoPlayerInfoPopup>.instance.Show(playerInfo);
            }
        }

        // The popup closes in every case, whether or not the info popup was shown.
        OnClose();
    }

    //==============================================================================
    // Handler
    //==============================================================================
    void OnNextClicked()
    {
        // Both selection steps advance. Any other step closes the popup.
        if (eStep == PlayerExpBottleStep.SelectTargetPlayer)
        {
            GoNext();
        }
        else if (eStep == PlayerExpBottleStep.ConfirmTargetPlayer)
        {
            GoNext();
        }
        else
        {
            OnClose();
        }
    }

    void OnBackClicked()
    {
        GoBack();
    }
}
