/*
 * Shows a stage's city tooltip after the pointer has rested on the marker for 0.6 seconds. OnHover
 * arms a show time. Once that time passes, Update checks that the shared panel is hidden, then
 * moves it beside the marker, fills it and activates it. Leaving the marker disarms the timer and
 * hides the panel. Filling first replaces the shared PvE player list with the stage's opponent
 * players and sums their stats into a team score. It then chooses first-clear or repeat rewards by
 * comparing this stage with the continent's recorded clear.
 */
using UnityEngine;

using PlayerSkillInfo = System.Collections.Generic.Dictionary<int, int>;

public class TourCityTooltip : MonoBehaviour
{
    #region Variable
    public TourCityTooltipInfo  cityTooltip = null;
    public TooltipCorrectionPos correctPos  = null;

    public UILabel  labelCityName           = null;

    public int      nID = 0;

    /// <summary>
    /// Zero means not armed; otherwise this is the Time.time at which Update may show the tooltip.
    /// </summary>
    float           fTooltipTime            = 0.0f;
    #endregion

    #region MonoBehaviour

	void Start ()
    {
        // Found by object names; the panel is shared by every city marker.
        cityTooltip = GameObject.Find("StageSelect_UI").transform.FindChild("Panel_City_Tooltip").GetComponent<TourCityTooltipInfo>();
        correctPos = cityTooltip.GetComponent<TooltipCorrectionPos>();
        correctPos.SetLimitValue(-380.0f, 287.5f, 380.0f, -238.5f);
	}

	void Update ()
    {
        if (fTooltipTime == 0.0f)
        {
            return;
        }

        if (fTooltipTime > Time.time)
        {
            return;
        }

        // An already visible panel is left as it is, so it is filled once per showing rather than
        // every frame.
        if (cityTooltip.gameObject.activeSelf == true)
        {
            return;
        }

        // 폴더블 팝업 위치를 조절 한다.
        Vector3 vecPosition = transform.localPosition;
        // Places the panel 70 units right of the marker and at z -5.
        vecPosition.x += 70.0f;
        vecPosition.z = -5.0f;
        cityTooltip.transform.localPosition = vecPosition;

        correctPos.SetRectCenter(262.0f, 210.0f);
        correctPos.CheckIntersectRect(0, 0.0f, 0.0f);

        SetTooltipData();

        cityTooltip.gameObject.SetActive(true);
    }

    #endregion

    #region Function

    private void SetTooltipData()
    {
        // Must run first, because the score loop below reads m_listPlayer, which SetPlayer refills
        // with the opponent's players.
        SetPlayer();

        System.Collections.Generic.List<PlayerInfo> playerList = Singleton<UserManager>.UniqueInstance.PveInfo.m_listPlayer;
        int nTeamScore = 0;
        for (int i = 0; i < playerList.Count; i++)
        {
            // Only players whose Position value is 24 or less add their stat sum to the team
            // score.
            if ((int)playerList[i].Position <= 24)
            {
                nTeamScore += playerList[i].caVarAttr.GetStatSum();
            }
        }

        TFTourStage tfStage = Singleton<TFPermanentData>.UniqueInstance.GetTourStage(nID);
        TFTeam tfTeam = Singleton<TFPermanentData>.UniqueInstance.GetTeam(tfStage.nOpponentTeamID);
        // A null team logs a warning and skips every panel field, after SetPlayer has already
        // changed the player list.
        if (tfTeam == null)
        {
            F1Logger.Logger.LogWarning("TourCityTooltip - TFTeam is Null. TFStage.nOpponentTeamID is invalid.");
            return;
        }
        cityTooltip.SetCityInfo(labelCityName.text, nTeamScore, tfStage.nConsumeEnergy, tfStage.nDifficulty, tfStage.nEmblemID);

        PlayerSkillInfo dictClearTourMap = Singleton<UserManager>.UniqueInstance.UserInfo.pPVEInfo.dictClearTourMap;
        // With no cleared entry for the continent, first-clear rewards are shown.
        if (dictClearTourMap.ContainsKey(tfStage.nContinentID) == true)
        {
            int nContinent = dictClearTourMap[tfStage.nContinentID];
            // The recorded value is a stage id. Integer division by 100 gives the country id
            // looked up next, e.g. 1203 gives 12.
            int nCountry = nContinent / 100;
            TFTourCountry tfTourLastCountry = Singleton<TFPermanentData>.UniqueInstance.GetTourCountry(nCountry);
            TFTourCountry tfTourCountry = Singleton<TFPermanentData>.UniqueInstance.GetTourCountry(tfStage.nCountryID);

            int nNowIndex = -1;
            int nLastIndex = -1;
            // aStageList is indexed by continent id minus one. The loop records where the cleared
            // stage and this stage sit and stops once both are found; either one that is absent
            // stays at -1.
            for (int i = 0; i < Singleton<UserManager>.UniqueInstance.PveInfo.aStageList[tfStage.nContinentID - 1].Count; i++)
            {
                if (Singleton<UserManager>.UniqueInstance.PveInfo.aStageList[tfStage.nContinentID - 1][i] == nContinent)
                {
                    nLastIndex = i;
                }

                if (Singleton<UserManager>.UniqueInstance.PveInfo.aStageList[tfStage.nContinentID - 1][i] == tfStage.nStageID)
                {
                    nNowIndex = i;
                }

                if (nLastIndex != -1 && nNowIndex != -1)
                {
                    break;
                }
            }

            // First-clear rewards show when this stage's country comes no earlier than the cleared
            // stage's country and its index is at or past the cleared index. For example, with
            // cleared index 4, this index 5 shows first rewards, while this index 3 shows repeat
            // rewards, which carry no cash or item.
            if (tfTourLastCountry.nOrder <= tfTourCountry.nOrder &&
                nNowIndex >= nLastIndex)
            {
                cityTooltip.SetRewardInfo(tfStage.nPointRewardFirst, tfStage.nCashRewardFirst, tfStage.nManagerExpRewardFirst, tfStage.nItemRewardID, tfStage.nItemQuantity);
            }
            else
            {
                cityTooltip.SetRewardInfo(tfStage.nPointRewardRepeat, 0, tfStage.nManagerExpRewardRepeat, 0, 0);
            }
        }
        else
        {
            cityTooltip.SetRewardInfo(tfStage.nPointRewardFirst, tfStage.nCashRewardFirst, tfStage.nManagerExpRewardFirst, tfStage.nItemRewardID, tfStage.nItemQuantity);
        }
        cityTooltip.SetFormationInfo(tfTeam.nFormationID);

    }

    void OnHover(bool IsOver)
    {
        if (IsOver == true)
        {
            // A repeated hover-in while the timer is armed keeps the earlier show time.
            if (fTooltipTime != 0.0f)
            {
                return;
            }
            fTooltipTime = Time.time + 0.6f;
        }
        else
        {
            fTooltipTime = 0.0f;
            cityTooltip.gameObject.SetActive(false);
        }
    }

    void SetPlayer()
    {
        System.Collections.Generic.List<PlayerInfo> playerList = Singleton<UserManager>.UniqueInstance.PveInfo.m_listPlayer;

        // Tour Stage 정보를 가져온다.
        TFTourStage tfStage = Singleton<TFPermanentData>.UniqueInstance.GetTourStage(nID);

        // Tour Stage 에 상대하는 팀의 플레이어 정보를 가져온다.
        System.Collections.Generic.List<TFTeamPlayerLink> playerLinkList = 
                    Singleton<TFPermanentData>.UniqueInstance.GetPlayerListOfTeam(tfStage.nOpponentTeamID);
        if (playerLinkList != null)
        {
            // Clears the shared list only when link data exists; a null link list leaves the list
            // unchanged.
            playerList.Clear();
            for (int i = 0; i < playerLinkList.Count; i++)
            {
                TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(playerLinkList[i].nPlayerID);
                // Players missing from the data are skipped, so the list can end up shorter than
                // the link list.
                if (tfPlayer == null)
                {
                    continue;
                }
                // Each opponent gets fixed condition 80, fatigue 4, stamina 100 and morale 70,
                // with no skill, contract or levels.
                PlayerInfo playerInfo                       = new PvEOpponentInfo();
                playerInfo.nPlayerSrl                       = 0;
                playerInfo.nPlayerID                        = tfPlayer.caConstAttr.nPlayerID;
                playerInfo.nJerseyNumber                    = playerLinkList[i].nJersey;
                playerInfo.Position                         = (Position)playerLinkList[i].nPosition;
                playerInfo.bCondition                       = 80;
                playerInfo.nFatigue                         = 4;
                playerInfo.nStamina                         = 100;
                playerInfo.stRecoveryDate                   = System.DateTime.MinValue;
                playerInfo.nMorale                          = 70;
                playerInfo.nTendency                        = 0;
                playerInfo.nSkillID                         = 0;
                playerInfo.nSkillExp                        = 0;
                playerInfo.nRemainContract                  = 0;
                playerInfo.caConstAttr                      = tfPlayer.caConstAttr;
                playerInfo.caVarAttr                        = tfPlayer.caVarAttr.Clone();
                playerInfo.Level[0]                         = 0;
                playerInfo.Level[1]                         = 0;
                playerInfo.Level[2]                         = 0;
                playerList.Add(playerInfo);
            }
        }
    }
    #endregion
}
