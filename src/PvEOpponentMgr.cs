/*
 * Fills the PvE opponent screen's top bar and team status panel. It first sums the stats of the
 * opponent players whose position value is 24 or less. It then picks the tour stage from the
 * all-star stage ID or the selected city, and chooses first-clear or repeat rewards from the
 * user's clear progress. Last, it shows the opponent team's name, strength sum, difficulty,
 * emblem, tactics and formation.
 */
using UnityEngine;

public class PvEOpponentMgr : MonoBehaviour {
    public PvEOpponentTopInfo topInfo;
    public PvETeamStatus rightInfo;
	// Use this for initialization
	void Start () {
        //사용자 정보를 가지고 와서 팀정보를 표시 합니다.

        System.Collections.Generic.List<PlayerInfo> listplayer = Singleton<UserManager>.UniqueInstance.PveInfo.m_listPlayer;
        // Only players with a position value of 24 or below are counted. After
        // PvEOpponentController's reset, the entry renumbered to 24 counts, while those renumbered
        // to 25–30 do not.
        int sum = 0;

        for (int i = 0; i < listplayer.Count; i++)
        {
            if ((int)listplayer[i].Position <= 24)
            {
                sum += listplayer[i].caVarAttr.GetStatSum();
            }
        }

        //Team 정보 가져오기
        TFTourStage tfTourStage = null;
        TFTeam tfTeam = null;
        // A nonzero all-star stage ID takes priority and always shows the first-clear rewards.
        if (Singleton<UserManager>.UniqueInstance.PveInfo.nAllStarStageID != 0)
        {
            tfTourStage = Singleton<TFPermanentData>.UniqueInstance.GetTourStageKey(Singleton<UserManager>.UniqueInstance.PveInfo.nAllStarStageID);
            topInfo.SetRewardInfo(tfTourStage.nPointRewardFirst,
                tfTourStage.nCashRewardFirst,
                tfTourStage.nManagerExpRewardFirst,
                tfTourStage.nItemRewardID, tfTourStage.nItemQuantity);
        }
        else
        {
            tfTourStage = Singleton<TFPermanentData>.UniqueInstance.GetTourStage(Singleton<UserManager>.UniqueInstance.PveInfo.SelectedCityId);
            System.Collections.Generic.Dictionary<int, int> dictClearTourMap = Singleton<UserManager>.UniqueInstance.UserInfo.pPVEInfo.dictClearTourMap;
            // If this continent has no cleared entry, the first-clear rewards are shown.
            if (dictClearTourMap.ContainsKey(tfTourStage.nContinentID))
            {
                // Integer division gives the country of the cleared stage; for example, stage 1203
                // belongs to country 12.
                int nAchievedStageID = dictClearTourMap[tfTourStage.nContinentID];
                int nCountryID = nAchievedStageID / 100;
                TFTourCountry tfAchievedCountry = Singleton<TFPermanentData>.UniqueInstance.GetTourCountry(nCountryID); // 2.Current Stage
                TFTourCountry tfUsingCountry = Singleton<TFPermanentData>.UniqueInstance.GetTourCountry(tfTourStage.nCountryID); // 1. Selected Stage

                // Finds where the cleared stage and the selected stage sit in this continent's
                // stage list. The continent ID is 1-based, hence the minus one. An index stays -1
                // if its stage is not found.
                int nAchievedStageIndex = -1;
                int nUsingStageIndex = -1;
                for (int j = 0; j < Singleton<UserManager>.UniqueInstance.PveInfo.aStageList[tfTourStage.nContinentID - 1].Count; j++)
                {
                    if (Singleton<UserManager>.UniqueInstance.PveInfo.aStageList[tfTourStage.nContinentID - 1][j] == nAchievedStageID) nAchievedStageIndex = j;
                    if (Singleton<UserManager>.UniqueInstance.PveInfo.aStageList[tfTourStage.nContinentID - 1][j] == tfTourStage.nStageID) nUsingStageIndex = j;

                    if ((nAchievedStageIndex != -1) && (nUsingStageIndex != -1)) break;
                }

                // First-clear rewards show when the selected country's order is at or past the
                // cleared one and its stage index is at or past the cleared index. For example,
                // cleared index 3 and selected index 4 in equal-order countries gives first-clear,
                // while selected index 2 gives repeat.
                if ((tfAchievedCountry.nOrder <= tfUsingCountry.nOrder) && (nUsingStageIndex >= nAchievedStageIndex))
                {
                    topInfo.SetRewardInfo(tfTourStage.nPointRewardFirst,
                        tfTourStage.nCashRewardFirst,
                        tfTourStage.nManagerExpRewardFirst,
                        tfTourStage.nItemRewardID, tfTourStage.nItemQuantity);
                }
                else
                {
                    // Repeat rewards show no cash and no item.
                    topInfo.SetRewardInfo(tfTourStage.nPointRewardRepeat, 0, tfTourStage.nManagerExpRewardRepeat, 0, 0);
                }
            }
            else
            {
                topInfo.SetRewardInfo(tfTourStage.nPointRewardFirst,
                    tfTourStage.nCashRewardFirst,
                    tfTourStage.nManagerExpRewardFirst,
                    tfTourStage.nItemRewardID, tfTourStage.nItemQuantity);
            }
        }

        // Both branches must have found a tour stage, since its opponent team ID is read here.
        tfTeam = Singleton<TFPermanentData>.UniqueInstance.GetTeam(tfTourStage.nOpponentTeamID);
        //Top Info
        topInfo.SetTeamInfo(tfTeam.sLongTeamName,
            sum,
            tfTourStage.nDifficulty,
            tfTourStage.nEmblemID);

        //Team Status
        rightInfo.SetTeamStatus(tfTeam);
        rightInfo.SetFormation(tfTeam.nFormationID);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
