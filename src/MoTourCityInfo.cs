/*
 * Fills a city detail panel for one tour stage. It reads the stage, city, opponent team and
 * formation from the permanent table data. It then decides from the user's cleared-stage record
 * whether the first-clear or the repeat rewards apply, and pushes the results into labels, reward
 * widgets, the field board and the difficulty bar. Activate shows the panel first and then calls
 * the Build helpers; OnCloseClick hides it again. The opponent list it builds is the shared list
 * held by the user's PvE info, so showing a panel overwrites that list's contents.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoTourCityInfo : MonoBehaviour
{
    [SerializeField] private MoFieldBoard _FieldBoard;
    [SerializeField] private UILabel _FormationLabel;
    [SerializeField] private MediumEmblemUi _EmblemTexture;
    [SerializeField] private UILabel _CityLabel;
    [SerializeField] private UILabel _TsLabel;
    [SerializeField] private UILabel _EnergyLabel;

    [SerializeField] private PvEDifficultBar _Difficulty;
    [SerializeField] private MoRewardUi _PointUi;
    [SerializeField] private MoRewardUi _CashUi;
    [SerializeField] private MoRewardUi _ExpUi;
    [SerializeField] private MoRewardItemUI _CouponUi;
    [SerializeField] private VerticalLayout _VerticalLayOut;

    public void Activate(int _id)
    {
        this.gameObject.SetActive(true);

        TFPermanentData tfData = Singleton<TFPermanentData>.UniqueInstance;
        // The same id keys both the stage table and the city table, so one id yields both records.
        TFTourStage stageData = tfData.GetTourStage(_id);
        TFTourCity cityData = tfData.GetTourCity(_id);

        var userClearInfo = Singleton<UserManager>.UniqueInstance.UserInfo.pPVEInfo.dictClearTourMap;
        int lastClearStageId;
        // A continent with no entry in the clear map has nothing cleared yet, so the selected city
        // stands in as the last cleared one and its rewards count as first.
        if (userClearInfo.TryGetValue(stageData.nContinentID, out lastClearStageId) == false)
        {
            lastClearStageId = stageData.nStageID;
        }

        int lastClearCityId = lastClearStageId;
        // Integer division drops the last two digits to get the country id, e.g. stage 10305 gives
        // country 103.
        int lastClearCountryId = lastClearCityId / 100;
        TFTourCountry lastCountryData = Singleton<TFPermanentData>.UniqueInstance.GetTourCountry(lastClearCountryId);
        TFTourCountry selectedCountryData = Singleton<TFPermanentData>.UniqueInstance.GetTourCountry(stageData.nCountryID);

        int indexOfLastClearCityId = -1;
        int indexOfSelectedCityId = -1;
        // Stage lists are indexed from zero while continent ids are used from one, so continent 1
        // reads aStageList[0].
        var continentIndex = stageData.nContinentID - 1;
        for (int i = 0; i < Singleton<UserManager>.UniqueInstance.PveInfo.aStageList[continentIndex].Count; ++i)
        {
            if (Singleton<UserManager>.UniqueInstance.PveInfo.aStageList[continentIndex][i] == lastClearCityId) indexOfLastClearCityId = i;
            if (Singleton<UserManager>.UniqueInstance.PveInfo.aStageList[continentIndex][i] == stageData.nStageID) indexOfSelectedCityId = i;

            // Stops scanning once both positions are known; a stage that is not in the list keeps
            // the index -1.
            if (indexOfLastClearCityId != -1 && indexOfSelectedCityId != -1) break;
        }

        // Rewards count as repeat when the last cleared country comes later in order than the
        // selected one, or when the selected city sits before the last cleared city in the
        // continent's stage list; otherwise they are first. E.g. last cleared at index 4 and
        // selected at index 2 gives repeat; selecting index 4 itself gives first; a selected stage
        // missing from the list (-1) against a found last one gives repeat.
        bool isFirst = !(lastCountryData.nOrder > selectedCountryData.nOrder || indexOfSelectedCityId < indexOfLastClearCityId);

        // Item, cash and item quantity are given only on first clear, while point and exp switch
        // between their first and repeat values.
        int itemID = isFirst ? stageData.nItemRewardID : 0;
        int cash = isFirst ? stageData.nCashRewardFirst : 0;
        int point = isFirst ? stageData.nPointRewardFirst : stageData.nPointRewardRepeat;
        long exp = isFirst ? stageData.nManagerExpRewardFirst : stageData.nManagerExpRewardRepeat;
        int itemQuantity = isFirst ? stageData.nItemQuantity : 0;
        TFTeam teamData = tfData.GetTeam(stageData.nOpponentTeamID);
        TFFormation formationData = tfData.GetFormationInfo(teamData.nFormationID);
        List<PlayerInfo> playerList = BuildPlayerList(stageData.nOpponentTeamID);
        int totalTs = CalculateTotalTs(playerList);

        BuildStage(stageData);
        BuildCity(cityData, stageData.nEmblemID);
        BuildReward(cash, point, itemID, itemQuantity, exp);
        BuildBoard(playerList, formationData.strName);

        // N0 adds group separators and no decimals, e.g. 12345 shows as 12,345 under an English
        // culture.
        _TsLabel.text = string.Format("{0:N0}", totalTs);

        _Difficulty.SetDifficult(stageData.nDifficulty);
    }

    private void BuildBoard(List<PlayerInfo> _playerList, string _formationName)
    {
        // Clears the board before placing, so players from a previously shown stage do not remain.
        _FieldBoard.Reset();
        for (int i = 0; i < _playerList.Count; ++i)
        {
            GameObject playerObject = _FieldBoard.PlacePlayer(_playerList[i].Position);

            // PlacePlayer can return null for a position; such players are skipped.
            if (playerObject != null)
            {
                playerObject.SendMessage("SetPosition", _playerList[i].Position);
            }
        }

        _FormationLabel.text = _formationName;
    }

    private void BuildReward(int _cash, int _point, int _itemID, int _itemQuantity, long _exp)
    {
        _CashUi.value = _cash;
        _PointUi.value = _point;
        _ExpUi.value = (int)_exp; // Don't cast the _exp into int. You will must be call 2147483648 Battle to max level.
        _CouponUi.SetRewardItem(_itemID, _itemQuantity);
        // Runs after all four reward widgets have their values, so the layout is arranged from
        // their final contents.
        _VerticalLayOut.Reposition();
    }

    private void BuildCity(TFTourCity _cityData, int _nEmblemID)
    {
        _CityLabel.text = _cityData.sCityName;
        _EmblemTexture.id = _nEmblemID;
    }

    private void BuildStage(TFTourStage _stageData)
    {
        _EnergyLabel.text = _stageData.nConsumeEnergy.ToString();
    }

    private List<PlayerInfo> BuildPlayerList(int _opponentTeamId)
    {
        TFPermanentData tfData = Singleton<TFPermanentData>.UniqueInstance;
        // Reuses the list owned by the user's PvE info rather than a new one, and the caller gets
        // back that same object.
        List<PlayerInfo> playerList = Singleton<UserManager>.UniqueInstance.PveInfo.m_listPlayer;
        List<TFTeamPlayerLink> playerTFList = tfData.GetPlayerListOfTeam(_opponentTeamId);
        // With no team link list, the shared list is returned with whatever it already held.
        if (playerTFList == null) return playerList;
        playerList.Clear();

        for (int i = 0; i < playerTFList.Count; ++i)
        {
            TFPlayer tfPlayer = tfData.GetPlayerInfo(playerTFList[i].nPlayerID);
            // Links whose player id has no table entry are dropped, so the result can be shorter
            // than the link list.
            if (tfPlayer == null) continue;
            PvEOpponentInfo playerInfo = new PvEOpponentInfo();

            // Opponents get fixed values for serial, condition, fatigue, stamina, morale, skill,
            // contract and levels. Only id, jersey, position and attributes come from the tables.
            playerInfo.nPlayerSrl = 0;
            playerInfo.nPlayerID = tfPlayer.caConstAttr.nPlayerID;
            playerInfo.nJerseyNumber = playerTFList[i].nJersey;
            playerInfo.Position = (Position)playerTFList[i].nPosition;
            playerInfo.bCondition = 80;
            playerInfo.nFatigue = 4;
            playerInfo.nStamina = 100;
            playerInfo.nMorale = 70;
            playerInfo.nTendency = 0;

            playerInfo.nSkillID = 0;
            playerInfo.nSkillExp = 0;

            playerInfo.nRemainContract = 0;

            playerInfo.caConstAttr = tfPlayer.caConstAttr;
            // caConstAttr is assigned as is, while caVarAttr goes through Clone; caVarAttr holds
            // the stats that CalculateTotalTs sums.
            playerInfo.caVarAttr = tfPlayer.caVarAttr.Clone();

            playerInfo.Level[0] = 0;
            playerInfo.Level[1] = 0;
            playerInfo.Level[2] = 0;

            playerList.Add(playerInfo);
        }

        return playerList;
    }

    private static int CalculateTotalTs(List<PlayerInfo> _playerList)
    {
        // An empty list gives a total of 0.
        int totalTs = 0;

        for (int i = 0; i < _playerList.Count; ++i)
        {
            totalTs += _playerList[i].caVarAttr.GetStatSum();
        }

        return totalTs;
    }
    #region callback
    private void OnCloseClick() { this.gameObject.SetActive(false); }
    #endregion
}
