/*
 * Holds the game's static data tables in memory as a single shared instance. LoadAll registers one
 * parser per data file; each file arrives as '~'-separated rows of '|'-separated columns, and each
 * parser fills dictionaries, lists or other managers from those rows. _OnLoaded then sets isLoaded
 * only when the run ends without an error string. Some tables depend on others: the team table
 * reads the league-team links, the star, normal and transfer-default lists and the search index
 * read the player map, and tour stages also fill the user's PvE stage lists. After loading, most
 * getters return null or a default on a missing key instead of throwing.
 */
using System;
using System.Collections.Generic;
using F1Logger;

public class TFPermanentData : Singleton<TFPermanentData> {
    Dictionary<int, TFContinent> m_mContinent;
    Dictionary<int, TFCountry> m_mCountry;
    public Dictionary<int, TFLeague> m_mLeague;
    /// <summary>
    /// League id to the ids of its teams, in file order. LoadTeamTable searches these lists to give
    /// each team its league, so they have to be filled before the team table is parsed.
    /// </summary>
    Dictionary<int, List<int>> m_mLeagueTeamLink;
    public Dictionary<int, TFTeam> m_mTeam;
    /// <summary>
    /// Team id to its player link rows. Both presetteamplayerlink.txt and teamplayerlink.txt are
    /// parsed by LoadTeamPlayerLink, so rows from both files are appended to the same per-team
    /// lists.
    /// </summary>
    Dictionary<int, List<TFTeamPlayerLink>> m_mTeamPlayerLink;
    public Dictionary<int, TFPlayer> m_mPlayer;
    /// <summary>
    /// Keyed by level number. After LoadPlayerLevel a level 0 entry always exists, which the
    /// level-by-exp scans rely on as their starting row.
    /// </summary>
    Dictionary<ushort, TFPlayerLevel> m_mPlayerLevel;
    Dictionary<int, TFTeamTraining> m_mTeamTraining;
    Dictionary<int, TFIndividualTraining> m_mIndividualTraining;
    Dictionary<int, F1SimulationEngine.TFSkillLevel> m_mSkillLevel;
    /// <summary>
    /// Subset of m_mSkillLevel holding only skill ids whose last two digits are 01, filled in the
    /// same pass as the full table.
    /// </summary>
    Dictionary<int, F1SimulationEngine.TFSkillLevel> m_mBuyingSkillList;
    Dictionary<int, TFFormation> m_mFormation;
    Dictionary<int, TFOrder> m_mOrder;
    Dictionary<int, TFTourCountry> m_mTourCountry;
    Dictionary<int, TFTourContinent> m_mTourContinent;
    Dictionary<int, TFTourCity> m_mTourCity;
    Dictionary<int, TFTourStage> m_mTourStage;
    Dictionary<int, TFTourReward> m_mTourReward;

    /// <summary>
    /// Keyed by UtilObject.MakeTourStageKey(continent, country, city) so GetTourStageID can find a
    /// stage from its three location ids. A repeated key makes Dictionary.Add throw during loading.
    /// </summary>
    Dictionary<int, TFTourStage> m_mTourStageForFind;
    Dictionary<int, TFTreasure> m_mTourTreasure;
    Dictionary<int, List<TFTourCountry>> m_mTourContinentCountryMap;
    Dictionary<int, List<TFTourCity>> m_mTourCountryCityMap;
    /// <summary>
    /// City id to the first stage read for that city; later stages with the same city are logged
    /// and not stored here.
    /// </summary>
    public Dictionary<int, TFTourStage> m_mTourCityStageMap;
    Dictionary<Constant.LEAGUE_TYPE, TFLeagueReward> m_mLeagueRewardMap;
    Dictionary<int, FinanceSponsorInfo> m_mFinanceSponsor;
    Dictionary<int, TFAgent> m_mAgentMap;
    Dictionary<int, TFNews> m_mNewsMap;
    Dictionary<int, TFManagerExp> m_mManagerExp;

    Dictionary<int, TFFacility> m_mFacilityStadium;
    /// <summary>
    /// One list per stadium facility type, indexed by the type's integer value. There are seven
    /// slots, and a slot stays null until a row of that type is loaded.
    /// </summary>
    List<TFFacility>[] m_lFacilityStadiumByType;
    Dictionary<int, TFFacility> m_mFacilitySub;
    /// <summary>
    /// Same layout as the stadium lists, indexed by the sub-facility type value, seven slots, null
    /// until filled.
    /// </summary>
    List<TFFacility>[] m_lFacilitySubByType;
    public Dictionary<int, TFAchievement> m_mAchievement;

    Dictionary<int, TFReduceContract> m_mReduceContract;

    Dictionary<string, TFFacebookCountryMatch> m_mFacebookCountryMatch;
    /// <summary>
    /// Maps an in-game country id to the first Facebook match row naming it; rows with country 0
    /// are left out.
    /// </summary>
    Dictionary<int, TFFacebookCountryMatch> m_mFacebookCountryMatchInt;
    Dictionary<int, TFGiveItemWhenStart> m_mGiveItemWhenStart;
    /// <summary>
    /// Banned words, stored lower-cased so IsValidClubName can compare them against a lower-cased
    /// name.
    /// </summary>
    List<string> m_lClubNameBanList;

    Dictionary<int, TutorialData> m_mTutorial;

    /// <summary>
    /// Four lists indexed by the ECREATE_USER_PLAYER_TYPE value. All four slots are created when
    /// LoadStarPlayer runs.
    /// </summary>
    List<int>[] m_lStarPlayerList;
    /// <summary>
    /// Twenty-four lists indexed by a player's first preferred position, created by
    /// LoadNormalPlayer.
    /// </summary>
    List<int>[] m_lNormalPlayerList;

    Dictionary<int, TFIndividualEXPTraining> m_mIndividualEXPTraining;
    Dictionary<int, TFIndividualEXPTrainingRoom> m_mIndividualEXPTrainingRoom;
    Dictionary<int, TFPlayerExpTradeRate> m_mPlayerExpTradeRate;
    Dictionary<int, TFDailyLoginItem> m_mDailyLoginItem;
    Dictionary<int, TFPlayerExpBottleLevel> m_mPlayerExpBottleLevel;
    /// <summary>
    /// Preferred position to a 24-entry row of penalty values, one per target position. Rows are
    /// created lazily by SetRolePenaltyValue.
    /// </summary>
    Dictionary<Position, int[]> m_rolePenalty;
    /// <summary>
    /// Provider names read from localpayment.txt; CanLocalPayment checks names against this list.
    /// </summary>
    List<string> localPaymentProvider = new List<string>();

    /// <summary>
    /// Smallest and largest player height seen while parsing player rows. A value of 0 means not
    /// yet set, so the first row sets both.
    /// </summary>
    public int nMinPlayerHeight;
    public int nMaxPlayerHeight;

    /// <summary>
    /// Exposes the country-id keyed Facebook match map itself, not a copy, so callers see and share
    /// the loaded entries.
    /// </summary>
    public Dictionary<int, TFFacebookCountryMatch> FacebookCountryDict
    {
        get
        {
            return m_mFacebookCountryMatchInt;
        }
    }

    public string strIP { get; set; }
    /// <summary>
    /// Recycle settings, replaced each time LoadRecycleTable runs.
    /// </summary>
    public TFRecycle recycle { get; internal set; }

    /// <summary>
    /// Creates every map empty and every array of lists with null slots. Loaders fill the slots
    /// later, so getters that index these arrays can return null until the matching file has been
    /// parsed.
    /// </summary>
    public TFPermanentData() {
        m_mContinent = new Dictionary<int, TFContinent>();
        m_mCountry = new Dictionary<int, TFCountry>();
        m_mLeague = new Dictionary<int, TFLeague>();
        m_mLeagueTeamLink = new Dictionary<int, List<int>>();
        m_mTeam = new Dictionary<int, TFTeam>();
        m_mTeamPlayerLink = new Dictionary<int, List<TFTeamPlayerLink>>();
        m_mPlayer = new Dictionary<int, TFPlayer>();
        m_mPlayerLevel = new Dictionary<ushort, TFPlayerLevel>();
        m_mTeamTraining = new Dictionary<int, TFTeamTraining>();
        m_mIndividualTraining = new Dictionary<int, TFIndividualTraining>();
        m_mSkillLevel = new Dictionary<int, F1SimulationEngine.TFSkillLevel>();
        m_mBuyingSkillList = new Dictionary<int, F1SimulationEngine.TFSkillLevel>();
        m_mFormation = new Dictionary<int, TFFormation>();
        m_mOrder = new Dictionary<int, TFOrder>();
        m_mTourCountry = new Dictionary<int, TFTourCountry>();
        m_mTourContinent = new Dictionary<int, TFTourContinent>();
        m_mTourCity = new Dictionary<int, TFTourCity>();
        m_mTourStage = new Dictionary<int, TFTourStage>();
        m_mTourReward = new Dictionary<int, TFTourReward>();
        m_mTourStageForFind = new Dictionary<int, TFTourStage>();
        m_mTourTreasure = new Dictionary<int, TFTreasure>();
        m_mTourContinentCountryMap = new Dictionary<int, List<TFTourCountry>>();
        m_mTourCountryCityMap = new Dictionary<int, List<TFTourCity>>();
        m_mTourCityStageMap = new Dictionary<int, TFTourStage>();
        m_mLeagueRewardMap = new Dictionary<Constant.LEAGUE_TYPE, TFLeagueReward>();
        m_mFinanceSponsor = new Dictionary<int, FinanceSponsorInfo>();
        m_mAgentMap = new Dictionary<int, TFAgent>();
        m_mNewsMap = new Dictionary<int, TFNews>();
        m_mManagerExp = new Dictionary<int, TFManagerExp>();
        m_mFacilityStadium = new Dictionary<int, TFFacility>();
        m_lFacilityStadiumByType = new List<TFFacility>[7];
        m_mFacilitySub = new Dictionary<int, TFFacility>();
        m_lFacilitySubByType = new List<TFFacility>[7];
        m_mAchievement = new Dictionary<int, TFAchievement>();
        m_mReduceContract = new Dictionary<int, TFReduceContract>();
        m_mFacebookCountryMatch = new Dictionary<string, TFFacebookCountryMatch>();
        m_mFacebookCountryMatchInt = new Dictionary<int, TFFacebookCountryMatch>();
        m_mGiveItemWhenStart = new Dictionary<int, TFGiveItemWhenStart>();
        m_lClubNameBanList = new List<string>();
        m_mTutorial = new Dictionary<int, TutorialData>();

        m_lStarPlayerList = new List<int>[4];
        m_lNormalPlayerList = new List<int>[24];

        m_mIndividualEXPTraining = new Dictionary<int, TFIndividualEXPTraining>();
        m_mIndividualEXPTrainingRoom = new Dictionary<int, TFIndividualEXPTrainingRoom>();

        m_mPlayerExpTradeRate = new Dictionary<int, TFPlayerExpTradeRate>();
        m_mDailyLoginItem = new Dictionary<int, TFDailyLoginItem>();
        m_mPlayerExpBottleLevel = new Dictionary<int, TFPlayerExpBottleLevel>();
        m_rolePenalty = new Dictionary<Position, int[]>();
        isLoaded = false;
    }

    /// <summary>
    /// Stays false until the whole load series ends, and is then true only if no error string was
    /// reported.
    /// </summary>
    public bool isLoaded { get; internal set; }

    /// <summary>
    /// Completion hook for the load series. Any non-empty error leaves isLoaded false.
    /// </summary>
    void _OnLoaded(string _error)
    {
        isLoaded = string.IsNullOrEmpty(_error);
    }

    #region ===  DlcRequestManager loading

    /// <summary>
    /// Registers each data file with its parser and starts the series. The order matters where
    /// parsers read each other's results. For example, leagueteamlink.txt is listed before
    /// presetteam.txt because LoadTeamTable reads the link map. Likewise, player.txt comes before
    /// starplayer.txt, normalplayer.txt and transperdefplayer.txt, whose parsers look players up by
    /// id. _endCallback is passed on with _OnLoaded to the series' end handler.
    /// </summary>
    public void LoadAll(System.Action<string> _endCallback)
    {
        new DotDbSerieslLoader()
            .Add("tfdata/playercard.txt", LoadPlayerCard)
            .Add("tfdata/playercard_pool.txt", LoadPlayerCardPool)
            .Add("tfdata/playercard_playerslist.txt", LoadPlayerCardPlayerList)
            .Add("tfdata/player.txt", LoadPlayer)
            .Add("tfdata/continent.txt", LoadContinent)
            .Add("tfdata/country.txt", LoadCountry)
            .Add("tfdata/leagues.txt", LoadLeague)
            .Add("tfdata/leagueteamlink.txt", LoadLeagueTeamLink)
            .Add("tfdata/playerlevel.txt", LoadPlayerLevel)
            .Add("tfdata/presetteam.txt", LoadTeamTable)
            .Add("tfdata/presetteamplayerlink.txt", LoadTeamPlayerLink)
            .Add("tfdata/teamplayerlink.txt", LoadTeamPlayerLink)
            .Add("tfdata/teamtraining.txt", LoadTeamTraining)
            .Add("tfdata/individualtraining.txt", LoadIndividualTraining)
            .Add("tfdata/skilllevel.txt", LoadSkillLevel)
            .Add("tfdata/tourcountry.txt", LoadTourCountryTable)
            .Add("tfdata/motourcontinent.txt", LoadTourContinentTable)
            .Add("tfdata/tourcity.txt", LoadTourCityTable)
            .Add("tfdata/tourreward.txt", LoadTourRewardTable)
            .Add("tfdata/tourstage.txt", LoadTourStageTable)
            .Add("tfdata/formation.txt", LoadFormation)
            .Add("tfdata/order.txt", LoadOrder)
            .Add("tfdata/matchprize.txt", LoadLeagueRewardTable)
            .Add("tfdata/treasure.txt", LoadTourTreasureTable)
            .Add("tfdata/finance.txt", LoadFinanceTable)
            .Add("tfdata/agent.txt", LoadAgentTable)
            .Add("tfdata/news.txt", LoadNewsTable)
            .Add("tfdata/managerexp.txt", LoadManagerExp)
            .Add("tfdata/facility_stadium.txt", LoadFacilityStadiumTable)
            .Add("tfdata/facility_sub.txt", LoadFacilitySubTable)
            .Add("tfdata/achievement.txt", LoadAchievementTable)
            .Add("tfdata/contractreducepercent.txt", LoadReduceContract)
            .Add("tfdata/notice.txt", LoadBottomNotice)
            .Add("tfdata/starplayer.txt", LoadStarPlayer)
            .Add("tfdata/normalplayer.txt", LoadNormalPlayer)
            .Add("tfdata/facebookcountrymatch.txt", LoadFacebookCountryMatch)
            .Add("tfdata/startpack.txt", LoadGiveItemWhenStart)
            .Add("tfdata/banlist.txt", LoadClubNameBanList)
            .Add("tfdata/transperdefplayer.txt", LoadTransferDefaultPlayer)
            .Add("tfdata/tutorial.txt", LoadTutorial)
            .Add("tfdata/trainingroom.txt", LoadIndividualEXPRoom)
            .Add("tfdata/individualexptraining.txt", LoadIndividualEXPTraining)
            .Add("tfdata/recyclebasic.txt", LoadRecycleTable)
            .Add("tfdata/playerexptrade.txt", LoadPlayerExpTrade)
            .Add("tfdata/dailyloginreward.txt", LoadDailyLoginReward)
            .Add("tfdata/playerexpbottle.txt", LoadPlayerExpBottle)
            .Add("tfdata/rolepenalty.txt", LoadRolePenalty)
            .Add("tfdata/localpayment.txt", LoadLocalPayment)
            .OnEnd(_endCallback, _OnLoaded)
            .Run();
    }
    #endregion


    #region ===  Load Player
    /// <summary>
    /// Looks up a loaded player by id. The KeyNotFoundException from the indexer is turned into a
    /// null result, so callers must check for null rather than catch.
    /// </summary>
    public TFPlayer GetPlayerInfo(int uPlayerID)
    {
        try {
            return m_mPlayer[uPlayerID];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }
    /// <summary>
    /// Returns the level row for a level number, or null if that level was not loaded.
    /// </summary>
    public TFPlayerLevel GetPlayerLevelInfo(ushort uPlayerLevel)
    {
        try {
            return m_mPlayerLevel[uPlayerLevel];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }

    /// <summary>
    /// Walks level numbers upward from 0 and returns one below the first level whose exp threshold
    /// for the category is above _nExp. Missing levels are skipped, not treated as the end. For
    /// example, with level 0 at 0 exp, level 1 at 100 and level 2 at 300, an exp of 150 fails the
    /// first two checks and stops at level 2, giving 1. If no threshold is ever above the exp, the
    /// loop runs up to ushort.MaxValue and returns -1.
    /// </summary>
    public int GetPlayerLevelbyExp(int _nExp, Constant.ESCORE_CATEGORY _eCategory)
    {
        for (ushort i = 0; i < ushort.MaxValue; ++i) {
            var level = GetPlayerLevelInfo(i);
            if (level != null && _nExp < level.aExp[(int)_eCategory]) {
                return level.nLevel - 1;
            }
        }
        return -1;
    }

    /// <summary>
    /// Same scan as the overload above, but it starts at _startLevel (negative values are clamped
    /// to 0) and stops at the first missing level. It then returns that level minus one, the
    /// highest level present. With levels 0 to 50 loaded and an exp above every threshold, i
    /// reaches 51, finds no row and returns 50. A start beyond the last level returns _startLevel -
    /// 1.
    /// </summary>
    public int GetPlayerLevelbyExp(int _nExp, Constant.ESCORE_CATEGORY _eCategory, int _startLevel)
    {
        if (_startLevel < 0) _startLevel = 0;
        for (ushort i = (ushort)_startLevel; i < ushort.MaxValue; ++i) {
            var level = GetPlayerLevelInfo(i);
            if (level != null) {
                if (_nExp < level.aExp[(int)_eCategory]) {
                    return level.nLevel - 1;
                }
            }
            else {
                return i - 1;
            }
        }
        return -1;
    }

    /// <summary>
    /// Adds the category's up-points of levels 1 through _level inclusive and stops at the first
    /// missing level. For _level 3 the result is up1 + up2 + up3. Level 0 is never counted, and a
    /// _level of 0 or less gives 0.
    /// </summary>
    public int GetSumAttributePointByLevel(Constant.ESCORE_CATEGORY _eCategory, int _level)
    {
        int sum = 0;
        var index = (int)_eCategory;
        for (ushort i = 1; i <= _level; ++i) {
            var level = GetPlayerLevelInfo(i);
            if (level != null) {
                sum += level.aUpPoint[index];
            }
            else {
                break;
            }
        }
        return sum;
    }

    #endregion


    #region ===  Load Skill
    /// <summary>
    /// Returns the skill level row for a skill id, or null when that id was not loaded.
    /// </summary>
    public F1SimulationEngine.TFSkillLevel GetSkillLevelInfo(int uSkillID)
    {
        try {
            return m_mSkillLevel[uSkillID];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }
    /// <summary>
    /// Returns the live dictionary of skills whose id ends in 01; changes made by callers affect
    /// later calls.
    /// </summary>
    public Dictionary<int, F1SimulationEngine.TFSkillLevel> GetBuyingSkillList()
    {
        return m_mBuyingSkillList;
    }

    /// <summary>
    /// Finds the level of a skill family reached by an exp value. It probes ids nBaseID + 1 to
    /// nBaseID + 10 and stops at the first missing id. For example, with base 1200 and thresholds
    /// 1201:0, 1202:50, 1203:150, an exp of 100 passes 1201 and 1202, then fails 1203 and returns
    /// 1202. An exp at or above every threshold returns the last existing id. If nBaseID + 1 itself
    /// is missing, the result stays 0.
    /// </summary>
    public int GetSkillIdbyExp(int _nSkillId, int _nExp)
    {
        int nSkillId = 0;

        F1SimulationEngine.TFSkillLevel tSkill = GetSkillLevelInfo(_nSkillId);

        for (int i = 1; i <= 10; ++i) {
            F1SimulationEngine.TFSkillLevel tLevel = GetSkillLevelInfo(tSkill.nBaseID + i);
            if (tLevel != null) {
                nSkillId = tLevel.nSkillID;

                if (_nExp < tLevel.nExp) {
                    nSkillId = tLevel.nSkillID - 1;
                    break;
                }
            }
            else {
                break;
            }
        }
        return nSkillId;
    }
    #endregion


    #region ===  Load Training
    public TFTeamTraining GetTeamTrainingInfo(int nTrainingID)
    {
        try {
            return m_mTeamTraining[nTrainingID];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }
    public TFIndividualTraining GetIndividualTrainingInfo(int nTrainingID)
    {
        try {
            return m_mIndividualTraining[nTrainingID];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }

    public TFIndividualEXPTraining GetIndividualEXPTraining(int _nID)
    {
        try {
            return m_mIndividualEXPTraining[_nID];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }

    public TFIndividualEXPTrainingRoom GetIndividualEXPTrainingRoom(int _nID)
    {
        try {
            return m_mIndividualEXPTrainingRoom[_nID];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }
    #endregion


    #region ===  Load Formation
    public TFFormation GetFormationInfo(int nFormationID)
    {
        try {
            return m_mFormation[nFormationID];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }
    /// <summary>
    /// The map getters in this region hand out the stored dictionaries themselves, so callers share
    /// the loaded data rather than receiving copies.
    /// </summary>
    public Dictionary<int, TFFormation> GetFormationMap()
    {
        return m_mFormation;
    }
    public Dictionary<int, TFTeamTraining> GetTeamTrainingMap()
    {
        return m_mTeamTraining;
    }
    public Dictionary<int, TFAgent> GetAgentMap()
    {
        return m_mAgentMap;
    }
    public Dictionary<int, TFIndividualTraining> GetIndividualTrainingMap()
    {
        return m_mIndividualTraining;
    }
    public Dictionary<int, TFIndividualEXPTraining> GetIndividualEXPTrainingListMap()
    {
        return m_mIndividualEXPTraining;
    }
    public Dictionary<int, TFIndividualEXPTrainingRoom> GetIndividualEXPTrainingRoomMap()
    {
        return m_mIndividualEXPTrainingRoom;
    }
    #endregion


    #region ===  Load Order
    public TFOrder GetOrder(int nOrderID)
    {
        try {
            return m_mOrder[nOrderID];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }
    /// <summary>
    /// Keyed by league type. Only one reward row per type can exist, because a repeated type makes
    /// Dictionary.Add throw while loading.
    /// </summary>
    public TFLeagueReward GetLeagueReward(Constant.LEAGUE_TYPE eType)
    {
        try {
            return m_mLeagueRewardMap[eType];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }
    public TFTourReward GetTourReward(int nRewardID)
    {
        try {
            return m_mTourReward[nRewardID];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }
    #endregion


    #region ===  Load League
    public TFContinent GetContinent(int nContinentID)
    {
        try {
            return m_mContinent[nContinentID];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }
    public TFCountry GetCountry(int nCountry)
    {
        try {
            return m_mCountry[nCountry];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }
    public Dictionary<int, TFCountry> GetCountryMap()
    {
        return m_mCountry;
    }
    public TFLeague GetLeague(int nLeagueID)
    {
        try {
            return m_mLeague[nLeagueID];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }
    #endregion


    #region ===  Load League Team
    public TFTeam GetTeam(int nTeamID)
    {
        try {
            return m_mTeam[nTeamID];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }
    /// <summary>
    /// Returns the stored list of team ids for a league, or null for an unknown league. The player
    /// search uses that null to reject a league id.
    /// </summary>
    public List<int> GetTeamListOfLeague(int nLeagueID)
    {
        try {
            return m_mLeagueTeamLink[nLeagueID];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }
    /// <summary>
    /// Returns the shared list of link rows for a team; the list already holds the rows from both
    /// team-player link files.
    /// </summary>
    public List<TFTeamPlayerLink> GetPlayerListOfTeam(int nTeamID)
    {
        try {
            return m_mTeamPlayerLink[nTeamID];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }
    public TFAgent GetAgent(int nAgentID)
    {
        try {
            return m_mAgentMap[nAgentID];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }
    public TFNews GetNews(int nNewsID)
    {
        try {
            return m_mNewsMap[nNewsID];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }
    public TFManagerExp GetManagerExp(int nLevelID)
    {
        try {
            return m_mManagerExp[nLevelID];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }

    public TFFacility GetFacilityStadiumInfo(int uID)
    {
        try {
            return m_mFacilityStadium[uID];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }

    /// <summary>
    /// Indexes the per-type array directly, so it returns null for a type with no loaded rows. The
    /// type's value must be below seven.
    /// </summary>
    public List<TFFacility> GetFacilityStadiumListByType(Constant.FACILITY_STADIUM_TYPE nType)
    {
        return m_lFacilityStadiumByType[(int)nType];
    }

    /// <summary>
    /// Counts all loaded facilities of one family. The stadium type selects the stadium lists, and
    /// any other value selects the sub lists. Null slots add nothing, so the sum equals the rows
    /// kept by that family's loader.
    /// </summary>
    public int GetAllFacilityCount(Constant.FACILITY_TYPE _eType)
    {
        List<TFFacility>[] lTG = null;
        if (_eType == Constant.FACILITY_TYPE.FACILITY_TYPE_STADIUM) lTG = m_lFacilityStadiumByType;
        else lTG = m_lFacilitySubByType;


        int sum = 0;
        for (int i = 0; i < lTG.Length; ++i) {
            if (lTG[i] != null) sum += lTG[i].Count;
        }
        return sum;
    }

    public TFFacility GetFacilitySubInfo(int uID)
    {
        try {
            return m_mFacilitySub[uID];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }

    public List<TFFacility> GetFacilitySubListByType(Constant.FACILITY_SUB_TYPE nType)
    {
        // Returns the list for one sub-facility type, or null if no row of that type was loaded.
        return m_lFacilitySubByType[(int)nType];
    }

    public TFAchievement GetAchievementInfo(int nID)
    {
        try {
            return m_mAchievement[nID];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }

    /// <summary>
    /// Linear count over all achievements whose type matches; it walks the whole map on each call.
    /// </summary>
    public int GetAchievementCountByType(Constant.E_ACHIEVEMENT_TYPE eType)
    {
        int nCount = 0;
        foreach (var kv in m_mAchievement) {
            var t = kv.Value;
            if (t.eType == eType) {
                ++nCount;
            }
        }
        return nCount;
    }

    /// <summary>
    /// Keyed by age, one percentage row per age as read from contractreducepercent.txt.
    /// </summary>
    public TFReduceContract GetReduceContract(int nAge)
    {
        try {
            return m_mReduceContract[nAge];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }

    /// <summary>
    /// Lookup by the Facebook country string exactly as written in the file's first column.
    /// </summary>
    public TFFacebookCountryMatch GetFacebookCountryMatch(string strFacebookCountry)
    {
        try {
            return m_mFacebookCountryMatch[strFacebookCountry];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }

    /// <summary>
    /// Lookup by in-game country id; any exception becomes null.
    /// </summary>
    public TFFacebookCountryMatch GetFacebookCountryMatchInt(int _nID)
    {
        try {
            return m_mFacebookCountryMatchInt[_nID];
        }
        catch {
            return null;
        }
    }
    #endregion


    #region ===  Player start and reroll

    /// <summary>
    /// Returns the shared list built by LoadStarPlayer for that type; it holds only ids that
    /// matched a loaded player.
    /// </summary>
    public List<int> GetStarPlayerList(Constant.ECREATE_USER_PLAYER_TYPE eType)
    {
        try {
            return m_lStarPlayerList[(int)eType];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }

    /// <summary>
    /// Returns the shared list of player ids whose first preferred position equals ePosition's
    /// value.
    /// </summary>
    public List<int> GetNormalPlayerList(Position ePosition)
    {
        try {
            return m_lNormalPlayerList[(int)ePosition];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }

    public TFGiveItemWhenStart GetGiveItemWhenStart(int nItemID)
    {
        try {
            return m_mGiveItemWhenStart[nItemID];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }

    public TFDailyLoginItem GetDailyLoginReward(int nIdx) 
    {
        try {
            return m_mDailyLoginItem[nIdx];
        }
        catch (System.Collections.Generic.KeyNotFoundException) {
            return null;
        }
    }
    #endregion

    /// <summary>
    /// Reads the penalty for playing a player whose preferred position is preferPos at position to.
    /// Targets at index 24 or above give 0. A preferred position with no loaded row throws inside
    /// the lookup and is answered with 100.
    /// </summary>
    public int GetRolePenalty(Position preferPos, Position to)
    {
        try {
            return ((int)to < 24) ? m_rolePenalty[preferPos][(int)to] : 0;
        }
        catch (System.Exception) {

            return 100;
        }
    }

    /// <summary>
    /// Turns a penalty into a level by counting how many of the thresholds 10, 25 and 50 it
    /// reaches. A penalty of 5 gives level 0, 30 reaches 10 and 25 and gives 2, and the fallback
    /// penalty of 100 gives 3.
    /// </summary>
    public TFRolePenaltyLevel GetRolePenaltyLevel(Position preferPos, Position to)
    {
        var val = GetRolePenalty(preferPos, to);

        int[] LIMITS = {10, 25, 50};

        int level = 0;
        for (; level < LIMITS.Length && val >= LIMITS[level]; ++level) {
        }
        return (TFRolePenaltyLevel)level;
    }
    
    /// <summary>
    /// Lower-cases the name and tests each banned word as a substring, in list order. The first hit
    /// is returned through outBanWord with false. Because the test is by substring, a banned word
    /// inside a longer word also rejects the name. When nothing matches, outBanWord is empty and
    /// the result is true.
    /// </summary>
    public bool IsValidClubName(string _sName, out string outBanWord)
    {
        foreach (var sBanWord in m_lClubNameBanList) {
            if (_sName.ToLower().IndexOf(sBanWord) >= 0)
            {
                outBanWord = sBanWord;
                return false;
            }
        }
        outBanWord = string.Empty;
        return true;
    }

    #region ===  Load Player
    /// <summary>
    /// Parses player rows into m_mPlayer and registers each new player with PlayerCardManager. The
    /// last '~' segment is never parsed: text "a~b~" splits into three parts and only a and b are
    /// read. Any parse error is logged by the outer catch and ends the remaining rows, yet the
    /// method still reports success.
    /// </summary>
    bool LoadPlayer(string[] rows)
    {
        try {
            
            for (int i = 0; i < rows.Length - 1; i++) {
                
                string[]        columns = rows[i].Split('|');

                int nColumIndex = 0;
                TFPlayer temp = new TFPlayer();


                temp.caConstAttr.nPlayerID      = System.Convert.ToInt32(columns[nColumIndex++]);
                temp.caConstAttr.sLastName      = columns[nColumIndex++];
                temp.caConstAttr.sFirstName     = columns[nColumIndex++];
                temp.caConstAttr.nNationality   = System.Convert.ToInt16(columns[nColumIndex++]);
                temp.caConstAttr.stBirthdate    = columns[nColumIndex++];
                // An empty height column falls back to 180 through GetUInt16FromString.
                temp.caConstAttr.nHeight        = (short)GetUInt16FromString(columns[nColumIndex++], 180);
                // The first row sets both bounds, because 0 marks them unset. After that a row can
                // move only one bound, which is enough since a height cannot be both below min and
                // above max. Heights 180, 175 and 190 end with min 175 and max 190.
                if (nMinPlayerHeight == 0 || nMaxPlayerHeight == 0) {
                    if (nMinPlayerHeight == 0) nMinPlayerHeight = temp.caConstAttr.nHeight;
                    if (nMaxPlayerHeight == 0) nMaxPlayerHeight = temp.caConstAttr.nHeight;
                }
                else if (nMinPlayerHeight > temp.caConstAttr.nHeight) nMinPlayerHeight = temp.caConstAttr.nHeight;
                else if (nMaxPlayerHeight < temp.caConstAttr.nHeight) nMaxPlayerHeight = temp.caConstAttr.nHeight;

                temp.caConstAttr.nWeight        = GetInt16FromString(columns[nColumIndex++], 80);
                temp.caConstAttr.nPreferPosition1 = GetInt16FromString(columns[nColumIndex++], 0);
                temp.caConstAttr.nPreferPosition2 = GetInt16FromString(columns[nColumIndex++], 0);

                string preferredFoot = columns[nColumIndex++];
                if (preferredFoot == "left")
                    temp.caConstAttr.nPreferredFoot = Foot.LEFT;
                else if (preferredFoot == "right")
                    temp.caConstAttr.nPreferredFoot = Foot.RIGHT;
                else
                    temp.caConstAttr.nPreferredFoot = Foot.EITHER;

                float fGrade = GetFloatFromString(columns[nColumIndex++], 0.0f);
                // The grade column holds a decimal that is stored times 100. Convert rounds
                // instead of truncating, so "4.5" becomes 450 and a float such as 0.7 * 100 that
                // lands just under 70 still becomes 70.
                temp.caConstAttr.nGrade = System.Convert.ToInt16(fGrade * 100.0f);
                // Skips the column after the grade.
                ++nColumIndex;

                // Reads the eighteen score columns in file order into aScore; an empty score
                // becomes 0.
                for (int j = 0; j < 18; j++) {
                    temp.caVarAttr.aScore[j] = GetInt16FromString(columns[nColumIndex++], 0);
                }

                temp.caConstAttr.nHeightDispersionFomula = GetInt16FromString(columns[nColumIndex++], 0);
                temp.caConstAttr.nAgeRange = GetInt16FromString(columns[nColumIndex++], 0);
                temp.caConstAttr.nHeightRange = GetInt16FromString(columns[nColumIndex++], 0);
                temp.caConstAttr.nWeightRange = GetInt16FromString(columns[nColumIndex++], 0);
                temp.caConstAttr.nPlayerScoreRange = GetInt16FromString(columns[nColumIndex++], 0);
                temp.caConstAttr.nHeightPercent = 0;
                temp.caConstAttr.nWeightPercent = 0;

                // An empty base id column makes the player its own base.
                temp.rosterInfo.playerBaseID = GetInt32FromString(columns[nColumIndex++], temp.caConstAttr.nPlayerID);
                temp.rosterInfo.rosterType = (TFPlayerRoasterInfo.E_ROSTER_TYPE)GetInt16FromString(columns[nColumIndex++], 0);
                temp.rosterInfo.rosterValid = (TFPlayerRoasterInfo.E_ROSTER_VALID)GetInt16FromString(columns[nColumIndex++], (short)TFPlayerRoasterInfo.E_ROSTER_VALID.E_ROSTER_USE);

                // Dictionary.Add throws on a repeated player id before AddPlayer runs, so a
                // duplicate row is only logged and is never handed to PlayerCardManager.
                try {
                    m_mPlayer.Add(temp.caConstAttr.nPlayerID, temp);
                    PlayerCardManager.UniqueInstance.AddPlayer(temp.caConstAttr.nPlayerID
                        , temp.caConstAttr.nPreferPosition1
                        , temp.GetPlayerScoreSum()
                        , temp.caConstAttr.nGrade);
                }
                catch (System.Exception) {
                    Logger.LogError("Player load Failed, same PlayerID:" + temp.caConstAttr.nPlayerID);
                }

            

            }
            // Sorts the card manager's player data once, after every row has been added; a parse
            // error in the loop skips this call.
            PlayerCardManager.UniqueInstance.Sort();
        }
        catch (System.Exception _e) {
            Logger.LogError("player load err " + _e.Message + _e.StackTrace);
        }
    
        
    
        // Logs the parsed row count (segments minus the trailing one) next to the number actually
        // stored, which differs by the duplicates.
        Logger.Log ("count of player db file = " + (rows.Length - 1) );
        Logger.Log ("Loading finished = " + m_mPlayer.Count );
        return true;
    }


    /// <summary>
    /// Loads player.txt from Unity Resources instead of the download series and times each phase
    /// with Profiler. Unlike LoadPlayer, it stores the grade column as an integer and fills the
    /// height and weight percent fields.
    /// </summary>
    bool LoadPlayer_Profile()
    {
        var text = (UnityEngine.Resources.Load("TFData/player") as UnityEngine.TextAsset).text;
        
        Profiler.Play("Total");
        string[] plrs;
        using ( Profiler.PlayScoped("Split") )
        {
            plrs = text.Split('~');
        }
        Logger.Log("count of player db file = " + (plrs.Length - 1));
        for ( int i = 0; i < plrs.Length - 1; i++ )
        {
            TFPlayer temp = new TFPlayer();
            string[] columns;
            using ( Profiler.PlayScoped("Split") )
            {
                columns = plrs[i].Split('|');
            }
            using ( Profiler.PlayScoped("Parsing") )
            {
                int nColumIndex = 0;

                temp.caConstAttr.nPlayerID = System.Convert.ToInt32(columns[nColumIndex++]);
                temp.caConstAttr.sLastName = columns[nColumIndex++];
                temp.caConstAttr.sFirstName = columns[nColumIndex++];
                temp.caConstAttr.nNationality = System.Convert.ToInt16(columns[nColumIndex++]);
                temp.caConstAttr.stBirthdate = columns[nColumIndex++];
                temp.caConstAttr.nHeight = (short)GetUInt16FromString(columns[nColumIndex++], 180);
                if ( nMinPlayerHeight == 0 || nMaxPlayerHeight == 0 )
                {
                    if ( nMinPlayerHeight == 0 ) nMinPlayerHeight = temp.caConstAttr.nHeight;
                    if ( nMaxPlayerHeight == 0 ) nMaxPlayerHeight = temp.caConstAttr.nHeight;
                }
                else if ( nMinPlayerHeight > temp.caConstAttr.nHeight ) nMinPlayerHeight = temp.caConstAttr.nHeight;
                else if ( nMaxPlayerHeight < temp.caConstAttr.nHeight ) nMaxPlayerHeight = temp.caConstAttr.nHeight;
                temp.caConstAttr.nWeight = GetInt16FromString(columns[nColumIndex++], 80);
                temp.caConstAttr.nPreferPosition1 = GetInt16FromString(columns[nColumIndex++], 0);
                temp.caConstAttr.nPreferPosition2 = GetInt16FromString(columns[nColumIndex++], 0);

                string preferredFoot = columns[nColumIndex++];
                if ( preferredFoot == "left" )
                    temp.caConstAttr.nPreferredFoot = Foot.LEFT;
                else if ( preferredFoot == "right" )
                    temp.caConstAttr.nPreferredFoot = Foot.RIGHT;
                else
                    temp.caConstAttr.nPreferredFoot = Foot.EITHER;
                // Here the grade column is read as an integer, not scaled by 100.
                temp.caConstAttr.nGrade = GetInt16FromString(columns[nColumIndex++], 0);
                ++nColumIndex; //nRate
                for ( int j = 0; j < 18; j++ )
                {
                    temp.caVarAttr.aScore[j] = GetInt16FromString(columns[nColumIndex++], 0);
                }
                // Skips one more column after the eighteen scores, and the range and roster
                // columns that LoadPlayer reads after the scores are not read here.
                ++nColumIndex;
            }
            using ( Profiler.PlayScoped("Add player") )
            {
                try
                {
                    m_mPlayer.Add(temp.caConstAttr.nPlayerID, temp);
                }
                catch ( System.Exception )
                {
                    Logger.LogError( "Player load Failed, same PlayerID:" + temp.caConstAttr.nPlayerID );
                }
            }
        }
        using ( Profiler.PlayScoped("Calculate overcount") )
        {
            // For each player, counts the players strictly taller and strictly heavier across the
            // whole map; the cost grows with the square of the player count.
            foreach (var me in m_mPlayer)
            {
                var _me = me.Value;
                int counterH = 0, counterW = 0;
                foreach(var other in m_mPlayer)
                {
                    var _other = other.Value;
                    if ( _me.caConstAttr.nHeight < _other.caConstAttr.nHeight )
                        counterH++;

                    if ( _me.caConstAttr.nWeight < _other.caConstAttr.nWeight )
                        counterW++;
                }
                // Percent of players above this one. With 1000 players and 250 taller, the height
                // percent is 250 / 1000 * 100 = 25; the cast truncates any fraction.
                _me.caConstAttr.nHeightPercent = (short)((float)counterH / (float)m_mPlayer.Count * 100f);
                _me.caConstAttr.nWeightPercent = (short)((float)counterW / (float)m_mPlayer.Count * 100f);
            }
        }
        Profiler.Stop("Total");
        Logger.Log( "Loading finished = " + m_mPlayer.Count );
        Logger.Log( Profiler.ToString() );
        return true;
    }

    /// <summary>
    /// Reads at most 200 level rows. Each row holds the level number, then an exp threshold and an
    /// up-point value for each score category, interleaved as exp, point, exp, point.
    /// </summary>
    bool LoadPlayerLevel(string[] rows)
    {
        Logger.Log ("count of playerlevel db file = " + (rows.Length - 1) );

        for ( int i = 0; i < rows.Length - 1 && i < 200; i++ )
        {
            string[]        columns = rows[ i ].Split('|');
            int             nColumIndex = 0;
            TFPlayerLevel   temp = new TFPlayerLevel();

            temp.nLevel = System.Convert.ToUInt16(columns[ nColumIndex++ ]);
            for ( int j = 0; j < temp.aExp.Length; ++j)
            {
                temp.aExp[ j ] = System.Convert.ToUInt32(columns[ nColumIndex++ ]);
                temp.aUpPoint[ j ] = System.Convert.ToUInt16(columns[ nColumIndex++ ]);
            }
            m_mPlayerLevel.Add(temp.nLevel, temp);
        }

        // Adds an all-zero level 0 when the file has none. This keeps the second
        // GetPlayerLevelbyExp overload from stopping at once with -1 when it starts from 0.
        if (!m_mPlayerLevel.ContainsKey(0)) {
            var temp = new TFPlayerLevel();
            temp.nLevel = 0;
            for (int j = 0; j < temp.aExp.Length; ++j) {
                temp.aExp[j] = 0;
                temp.aUpPoint[j] = 0;
            }
            m_mPlayerLevel.Add(temp.nLevel, temp);
        }

        Logger.Log ("Loading finished level = " + m_mPlayerLevel.Count );
        return true;
    }
    #endregion

    #region ===  Load Training
    /// <summary>
    /// Parses team training rows keyed by training id. Dictionary.Add throws on a repeated id, and
    /// nothing in this method catches it.
    /// </summary>
    bool LoadTeamTraining(string[] rows)
    {
        Logger.Log ("count of teamtraining db file = " + (rows.Length - 1) );

        for ( int i = 0; i < rows.Length - 1; i++ )
        {
            string[]            columns = rows[ i ].Split('|');
            int                 nColumIndex = 0;
            TFTeamTraining      temp = new TFTeamTraining();

            temp.nTrainingID        = System.Convert.ToInt32(columns[ nColumIndex++ ]);
            temp.nKind              = System.Convert.ToUInt16(columns[ nColumIndex++ ]);
            temp.sTrainingProgram   =                        columns[ nColumIndex++ ];
            temp.sTrainingName      =                        columns[ nColumIndex++ ];
            temp.nNameID            = GetInt32FromString(columns[nColumIndex++], 0);
            temp.nLimitStruction    = System.Convert.ToUInt32(columns[ nColumIndex++ ]);
            temp.nLimitManagerLevel = System.Convert.ToUInt32(columns[ nColumIndex++ ]);
            temp.nLP                = System.Convert.ToUInt32(columns[ nColumIndex++ ]);
            temp.nCash              = System.Convert.ToUInt32(columns[ nColumIndex++ ]);
            temp.nStamina           = System.Convert.ToUInt32(columns[ nColumIndex++ ]);
            temp.nFP                = System.Convert.ToUInt32(columns[ nColumIndex++ ]);
            temp.nRetryTime         = System.Convert.ToUInt32(columns[ nColumIndex++ ]);
            temp.nSpecialEffect     = System.Convert.ToUInt32(columns[ nColumIndex++ ]);
            temp.nAttackExp         = System.Convert.ToUInt32(columns[ nColumIndex++ ]);
            temp.nDefenseExp        = System.Convert.ToUInt32(columns[ nColumIndex++ ]);
            temp.nPMExp             = System.Convert.ToUInt32(columns[ nColumIndex++ ]);
            // Any nonzero value in the event or show column means true; 0 means false.
            temp.bEvent             = ( System.Convert.ToUInt32(columns[ nColumIndex++ ] ) == 0) ? false : true;
            temp.bShow              = ( System.Convert.ToUInt32( columns[ nColumIndex++ ] ) == 0 ) ? false : true;

            m_mTeamTraining.Add(temp.nTrainingID, temp);
        }

        Logger.Log ("Loading finished TeamTraining = " + m_mTeamTraining.Count );
        return true;

    }

    /// <summary>
    /// Parses individual training rows keyed by training id. The name column is kept as text, and
    /// the string-id column is stored as the negated id.
    /// </summary>
    bool LoadIndividualTraining(string[] rows)
    {
        Logger.Log ("count of individualtraining db file = " + (rows.Length - 1) );

        for ( int i = 0; i < rows.Length - 1; i++ )
        {
            string[]            columns = rows[ i ].Split('|');
            int                 nColumIndex = 0;
            TFIndividualTraining    temp = new TFIndividualTraining();

            temp.nTrainingID        = System.Convert.ToInt32(columns[ nColumIndex++ ]);
            temp.sName              =                        columns[ nColumIndex++ ];
            // GetStringIdFromString turns "15" into -15, and a column that is not a number into 0.
            temp.nNameStringID      = GetStringIdFromString(columns[nColumIndex++]);
            temp.nKind              = System.Convert.ToUInt16(columns[ nColumIndex++ ]);
            temp.nLimitStruction    = System.Convert.ToUInt32(columns[ nColumIndex++ ]);
            temp.nLimitManagerLevel = System.Convert.ToUInt32(columns[ nColumIndex++ ]);
            temp.sCoachName         =                        columns[ nColumIndex++ ];
            temp.sCoachSpeech       =                        columns[ nColumIndex++ ];
            temp.nLP                = System.Convert.ToUInt32(columns[ nColumIndex++ ]);
            temp.nFP                = System.Convert.ToUInt32(columns[ nColumIndex++ ]);
            temp.nCash              = System.Convert.ToUInt32(columns[ nColumIndex++ ]);
            temp.nRetryTime         = System.Convert.ToUInt32(columns[ nColumIndex++ ]);
            temp.nSpecialEffect     = System.Convert.ToUInt32(columns[ nColumIndex++ ]);
            temp.nSkillExp          = System.Convert.ToUInt32(columns[ nColumIndex++ ]);
            temp.bEvent             = ( System.Convert.ToUInt32(columns[ nColumIndex++ ]) == 0 ) ? false : true;
            temp.bShow              = ( System.Convert.ToUInt32( columns[ nColumIndex++ ] ) == 0 ) ? false : true;
            m_mIndividualTraining.Add(temp.nTrainingID, temp);
        }

        Logger.Log ("Loading finished IndividualTraining = " + m_mIndividualTraining.Count );
        return true;
    }

    /// <summary>
    /// Parses exp-training rows keyed by nID. Kind must fit in a byte or Convert throws.
    /// </summary>
    bool LoadIndividualEXPTraining(string[] rows)
    {
        Logger.Log("count of individualEXPtraining db file = " + (rows.Length - 1));

        for (int i = 0; i < rows.Length - 1; ++i) {
            string[] columns = rows[i].Split('|');

            int nColumIndex = 0;
            var temp = new TFIndividualEXPTraining();
            temp.nID = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nKind = System.Convert.ToByte(columns[ nColumIndex++ ] );
            // Skips a column between kind and the string id.
            ++nColumIndex;
            temp.nStringID = GetStringIdFromString(columns[nColumIndex++]);
            temp.nPoint = System.Convert.ToUInt32(columns[nColumIndex++]);
            temp.nCash = System.Convert.ToUInt32(columns[nColumIndex++]);
            temp.nRetryTime = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nAttack = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nDefense = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nPM = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nResetPrice = System.Convert.ToUInt32(columns[nColumIndex++]);
            temp.bEvent = (System.Convert.ToInt32(columns[nColumIndex++]) == 0) ? false : true;
            temp.bShow = (System.Convert.ToInt32(columns[nColumIndex++]) == 0) ? false : true;
            m_mIndividualEXPTraining.Add(temp.nID, temp);
        }


        Logger.Log ("Loading finished IndividualEXPTraining = " + m_mIndividualEXPTraining.Count );
        return true;
    }

    /// <summary>
    /// Parses training room rows keyed by nID. The second column is skipped, and unlock condition,
    /// value and price follow the string id.
    /// </summary>
    bool LoadIndividualEXPRoom(string[] rows)
    {
        Logger.Log ("count of individualEXPRoom db file = " + (rows.Length - 1) );

        for (int i = 0; i < rows.Length - 1; i++) {
            string[] columns = rows[i].Split('|');
            int nColumIndex = 0;
            var temp = new TFIndividualEXPTrainingRoom();

            temp.nID = System.Convert.ToInt32(columns[nColumIndex++]);
            ++nColumIndex;
            temp.nStringID = GetStringIdFromString(columns[nColumIndex++]);
            temp.nUnlockCondition = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nUnlockValue = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nUnlockPrice = System.Convert.ToUInt32(columns[nColumIndex++]);
            temp.bEvent = (System.Convert.ToInt32(columns[nColumIndex++]) == 0) ? false : true;
            temp.bShow = (System.Convert.ToInt32(columns[nColumIndex++]) == 0) ? false : true;
            m_mIndividualEXPTrainingRoom.Add(temp.nID, temp);
        }

        Logger.Log ("Loading finished IndividualEXPRoom = " + m_mIndividualEXPTrainingRoom.Count );
        return true;
    }
    #endregion

    #region ===  Load Skill
    /// <summary>
    /// Parses every skill level into m_mSkillLevel and copies the purchasable ones into
    /// m_mBuyingSkillList. Dictionary.Add throws on a repeated skill id.
    /// </summary>
    private bool LoadSkillLevel(string[] rows)
    {
        Logger.Log ("count of skilllevel db file = " + (rows.Length - 1) );

        for ( int i = 0; i < rows.Length - 1; i++ )
        {
            string[]            columns = rows[ i ].Split('|');
            int                 nColumIndex = 0;
            F1SimulationEngine.TFSkillLevel       temp = new F1SimulationEngine.TFSkillLevel();

            temp.nSkillID = System.Convert.ToInt32(columns[ nColumIndex++ ]);
            temp.nBaseID = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nExp = System.Convert.ToUInt32(columns[ nColumIndex++ ]);
            temp.nEffectID = System.Convert.ToInt32(columns[ nColumIndex++ ]);
            temp.nNameStringID = GetStringIdFromString(columns[nColumIndex++]);
            temp.sName = columns[ nColumIndex++ ];
            temp.sIconL = columns[nColumIndex++];
            temp.sIconS = columns[nColumIndex++];
            temp.nParam1 = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nParam2 = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.sSkillExplaneStringID = GetStringIdFromString(columns[nColumIndex++]);
            temp.nCashCost = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nPCost = System.Convert.ToInt32(columns[nColumIndex++]);
            // These 24 columns are converted and then discarded, so each still has to be a valid
            // integer or the load throws.
            for (int j = 0; j < 24; ++j) System.Convert.ToInt32(columns[nColumIndex++]);
            // Each of these five flags is true only when its column is greater than 0.
            temp.bMidSpecificPosition = (System.Convert.ToInt32(columns[nColumIndex++]) > 0) ? true : false;
            temp.bDefSpecificPosition = (System.Convert.ToInt32(columns[nColumIndex++]) > 0) ? true : false;
            temp.bStSpecificPosition = (System.Convert.ToInt32(columns[nColumIndex++]) > 0) ? true : false;
            temp.bGkSpecificPosition = (System.Convert.ToInt32(columns[nColumIndex++]) > 0) ? true : false;
            temp.bAllSpecificPosition = (System.Convert.ToInt32(columns[nColumIndex++]) > 0) ? true : false;

            m_mSkillLevel.Add(temp.nSkillID, temp);

            //스킬 구매 가능 리스트만 따로 뽑는다.
            if ((temp.nSkillID % 100) == 1 ) {
                // 1201 % 100 is 1, so 1201 is added here; 1202 is not.
                m_mBuyingSkillList.Add(temp.nSkillID, temp);
            }
        }

        Logger.Log ("Loading finished skilllevel = " + m_mSkillLevel.Count );
        return true;

    }
    #endregion

    #region ===  Load Formation
    /// <summary>
    /// Parses formations. Two opponent-formation triples come first, then the description and its
    /// string id, then 24 position flags, six skipped columns, the name and three cost bytes.
    /// </summary>
    private bool LoadFormation(string[] rows)
    {
        Logger.Log ("count of formation db file = " + (rows.Length - 1) );

        for ( int i = 0; i < rows.Length - 1; i++ )
        {
            string[]            columns			= rows[ i ].Split('|');
            int                 nColumIndex		= 0;
            TFFormation       	temp			= new TFFormation();

            temp.nFormationID = System.Convert.ToInt32(columns[nColumIndex++ ]);
            for (int j = 0; j < 2; ++j)
            {
                temp.aOppFormation[j].nOppFormationNum = System.Convert.ToUInt32(columns[nColumIndex++]);
                temp.aOppFormation[j].nStrongOrWeak = System.Convert.ToUInt32(columns[nColumIndex++]);
                temp.aOppFormation[j].nWinRate = System.Convert.ToUInt32(columns[nColumIndex++]);
            }
            temp.strDesc = columns[nColumIndex++];
            temp.nDescStringID = GetStringIdFromString(columns[ nColumIndex++ ]);
            // Position flags are read in file order into indexes 21–23, 16–20, 11–15, 6–10, 1–5
            // and finally 0. The file lists the positions in groups that map onto these index
            // ranges.
            temp.baEnablePosition[21] = System.Convert.ToByte(columns[nColumIndex++]);
            temp.baEnablePosition[22] = System.Convert.ToByte(columns[nColumIndex++]);
            temp.baEnablePosition[23] = System.Convert.ToByte(columns[nColumIndex++]);
            temp.baEnablePosition[16] = System.Convert.ToByte(columns[nColumIndex++]);
            temp.baEnablePosition[17] = System.Convert.ToByte(columns[nColumIndex++]);
            temp.baEnablePosition[18] = System.Convert.ToByte(columns[nColumIndex++]);
            temp.baEnablePosition[19] = System.Convert.ToByte(columns[nColumIndex++]);
            temp.baEnablePosition[20] = System.Convert.ToByte(columns[nColumIndex++]);
            temp.baEnablePosition[11] = System.Convert.ToByte(columns[nColumIndex++]);
            temp.baEnablePosition[12] = System.Convert.ToByte(columns[nColumIndex++]);
            temp.baEnablePosition[13] = System.Convert.ToByte(columns[nColumIndex++]);
            temp.baEnablePosition[14] = System.Convert.ToByte(columns[nColumIndex++]);
            temp.baEnablePosition[15] = System.Convert.ToByte(columns[nColumIndex++]);
            temp.baEnablePosition[6] = System.Convert.ToByte(columns[nColumIndex++]);
            temp.baEnablePosition[7] = System.Convert.ToByte(columns[nColumIndex++]);
            temp.baEnablePosition[8] = System.Convert.ToByte(columns[nColumIndex++]);
            temp.baEnablePosition[9] = System.Convert.ToByte(columns[nColumIndex++]);
            temp.baEnablePosition[10] = System.Convert.ToByte(columns[nColumIndex++]);
            temp.baEnablePosition[1] = System.Convert.ToByte(columns[nColumIndex++]);
            temp.baEnablePosition[2] = System.Convert.ToByte(columns[nColumIndex++]);
            temp.baEnablePosition[3] = System.Convert.ToByte(columns[nColumIndex++]);
            temp.baEnablePosition[4] = System.Convert.ToByte(columns[nColumIndex++]);
            temp.baEnablePosition[5] = System.Convert.ToByte(columns[nColumIndex++]);
            temp.baEnablePosition[0] = System.Convert.ToByte(columns[nColumIndex++]);
            // Six columns after the position flags are skipped before the name.
            nColumIndex++;
            nColumIndex++;
            nColumIndex++;
            nColumIndex++;
            nColumIndex++;
            nColumIndex++;
            temp.strName = columns[nColumIndex++];
            // Each of the three cost columns must fit in a byte.
            temp.bOffenceCost = System.Convert.ToByte(columns[nColumIndex++]);
            temp.bMiddleCost = System.Convert.ToByte(columns[nColumIndex++]);
            temp.bDefenseCost = System.Convert.ToByte(columns[nColumIndex++]);
            m_mFormation.Add(temp.nFormationID, temp);
        }

        

        Logger.Log ("Loading finished formation = " + m_mFormation.Count );
        return true;
    }

    /// <summary>
    /// Parses order rows keyed by order id. Only the status text gets a string id; the effect image
    /// and description stay as raw text.
    /// </summary>
    private bool LoadOrder(string[] rows)
    {
        Logger.Log ("count of order db file = " + (rows.Length - 1) );

        for ( int i = 0; i < rows.Length - 1; i++ )
        {
            string[]            columns = rows[ i ].Split('|');
            int                 nColumIndex = 0;
            TFOrder             temp = new TFOrder();

            temp.nOrderID = System.Convert.ToInt32(columns[ nColumIndex++ ]);
            temp.nKind = System.Convert.ToUInt16(columns[nColumIndex++]);
            temp.nEffectID = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.strEffectImage = columns[nColumIndex++];
            temp.strStatusDesc = columns[nColumIndex++];
            temp.strDesc = columns[nColumIndex++];
            temp.nStatusStringID = GetStringIdFromString(columns[nColumIndex++]);
            m_mOrder.Add(temp.nOrderID, temp);
        }

        Logger.Log ("Loading finished order = " + m_mOrder.Count );
        return true;

    }
    #endregion

    #region ===  Load League
    /// <summary>
    /// Parses continents keyed by id; a repeated id throws from Dictionary.Add.
    /// </summary>
    bool LoadContinent(string[] rows)
    {
        Logger.Log ("count of Continent db file = " + (rows.Length - 1) );

        for ( int i = 0; i < rows.Length - 1; i++ )
        {
            string[]        columns = rows[ i ].Split('|');
            int             nColumIndex = 0;
            TFContinent     temp = new TFContinent();

            temp.nContinentID = System.Convert.ToInt32(columns[ nColumIndex++ ]);
            temp.sContinentName = columns[nColumIndex++];

            m_mContinent.Add(temp.nContinentID, temp);
        }

        Logger.Log ("Loading finished Continent = " + m_mContinent.Count );
        return true;
    }

    /// <summary>
    /// Parses countries keyed by id, keeping both the raw and the localized name along with the
    /// continent id.
    /// </summary>
    bool LoadCountry(string[] rows)
    {
        Logger.Log ("count of country db file = " + (rows.Length - 1) );

        for ( int i = 0; i < rows.Length - 1; i++ )
        {
            string[]        columns = rows[ i ].Split('|');
            int             nColumIndex = 0;
            TFCountry       temp = new TFCountry();

            temp.nCountryID     = System.Convert.ToInt32(columns[ nColumIndex++ ]);
            temp.sCountryName   =                        columns[ nColumIndex++ ];
            temp.sLocalizedName =                        columns[ nColumIndex++ ];
            temp.nContinentID   = System.Convert.ToInt32(columns[ nColumIndex++ ]);

            m_mCountry.Add(temp.nCountryID, temp);
        }

        Logger.Log ("Loading finished country = " + m_mCountry.Count );

        return true;
    }

    /// <summary>
    /// Parses leagues keyed by id, with raw and localized names and the owning country id.
    /// </summary>
    bool LoadLeague(string[] rows)
    {
        Logger.Log ("count of league db file = " + (rows.Length - 1) );

        for ( int i = 0; i < rows.Length - 1; i++ )
        {
            string[]        columns = rows[ i ].Split('|');
            int             nColumIndex = 0;
            TFLeague       temp = new TFLeague();

            temp.nLeagueID              = System.Convert.ToInt32(columns[ nColumIndex++ ]);
            temp.sLeagueName            =                        columns[ nColumIndex++ ];
            temp.sLocalizedLeagueName   =                        columns[nColumIndex++];
            temp.nCountryID             = System.Convert.ToInt32(columns[ nColumIndex++ ]);

            m_mLeague.Add(temp.nLeagueID, temp);
        }

        Logger.Log ("Loading finished League = " + m_mLeague.Count );

        return true;
    }

    /// <summary>
    /// Groups team ids under their league id, keeping file order. A team listed under two leagues
    /// appears in both lists.
    /// </summary>
    bool LoadLeagueTeamLink(string[] rows)
    {
        Logger.Log ("count of leagueTeamLink db file = " + (rows.Length - 1) );

        for ( int i = 0; i < rows.Length - 1; i++ )
        {
            string[]        columns = rows[ i ].Split('|');
            int             nColumIndex = 0;

            int leagueID = System.Convert.ToInt32(columns[ nColumIndex++ ]);
            int teamID   = System.Convert.ToInt32(columns[ nColumIndex++ ]);

            // The first row of a league creates its list; later rows append to it.
            if (m_mLeagueTeamLink.ContainsKey(leagueID)) {
                List<int> old = m_mLeagueTeamLink[leagueID];
                old.Add(teamID);
            }
            else {
                List<int> newT = new List<int>();
                newT.Add(teamID);
                m_mLeagueTeamLink.Add(leagueID, newT);
            }
        }

        Logger.Log ("Loading finished leagueTeamLink = " + m_mLeagueTeamLink.Count );

        return true;
    }
    #endregion

    #region ===  Load League Team
    /// <summary>
    /// Parses preset teams. Each team is also given the id of the first league found whose linked
    /// list holds it; a team in no list keeps the default league id.
    /// </summary>
    bool LoadTeamTable(string[] rows)
    {
        Logger.Log ("count of team db file = " + (rows.Length - 1) );

        for ( int i = 0; i < rows.Length - 1; i++ )
        {
            string[]        columns = rows[ i ].Split('|');
            int             nColumIndex = 0;
            TFTeam          temp = new TFTeam();

            temp.nTeamID                = System.Convert.ToInt32(columns[ nColumIndex++ ]);
            temp.sRealTeamName          =                        columns[ nColumIndex++ ];
            temp.sLongTeamName          =                        columns[ nColumIndex++ ];
            temp.sShortTeamName         =                        columns[ nColumIndex++ ];
            temp.sAbbreviation          =                        columns[ nColumIndex++ ];
            temp.nFormationID           = System.Convert.ToInt32(columns[ nColumIndex++ ]);

            // Only "TRUE", "true" and "True" turn the offside trap on; any other text, including
            // "1", leaves it off.
            string offSideTrap = columns[nColumIndex++];
            if (offSideTrap == "TRUE" || offSideTrap == "true" || offSideTrap == "True")
                temp.fOffsideTrap = true;
            else
                temp.fOffsideTrap = false;

            // An empty player-role column (captain, penalty, free kick, corners) defaults to 0.
            temp.nCaptain				= GetUIntFromString(columns[nColumIndex++], 0);
            temp.nPenaltyTaker			= GetUIntFromString(columns[nColumIndex++], 0);
            temp.nFreekickTaker			= GetUIntFromString(columns[nColumIndex++], 0);
            temp.nLeftCornerkickTaker	= GetUIntFromString(columns[nColumIndex++], 0);
            temp.nRightCornerkickTaker	= GetUIntFromString(columns[nColumIndex++], 0);

            temp.nMentality             = GetByteFromString(columns[ nColumIndex++ ], 0);
            temp.nFocusPassing          = GetByteFromString(columns[ nColumIndex++ ], 0);
            temp.nPressing              = GetByteFromString(columns[ nColumIndex++ ], 0);
            temp.nTackling              = GetByteFromString(columns[ nColumIndex++ ], 0);
            temp.nPassing               = GetByteFromString(columns[ nColumIndex++ ], 0);
            temp.nMarking               = GetByteFromString(columns[ nColumIndex++ ], 0);

            // Linear search over every league's team list for each team, so this step assumes
            // LoadLeagueTeamLink has already run.
            foreach (var kv in m_mLeagueTeamLink) {
                if (kv.Value.Contains(temp.nTeamID)) {
                    temp.nLeagueID          = kv.Key;
                    break;
                }
            }
            m_mTeam.Add(temp.nTeamID, temp);
        }

        Logger.Log ("Loading finished team = " + m_mTeam.Count );

        return true;
    }

    /// <summary>
    /// Groups link rows by team id. It is called for two files, and rows from the second are
    /// appended to the lists from the first.
    /// </summary>
    bool LoadTeamPlayerLink(string[] rows)
    {
        Logger.Log ("count of teamplayerlink db file = " + (rows.Length - 1) );

        for ( int i = 0; i < rows.Length - 1; i++ )
        {
            string[]            columns = rows[ i ].Split('|');
            int                 nColumIndex = 0;
            TFTeamPlayerLink    temp = new TFTeamPlayerLink();

            temp.nTeamID                = System.Convert.ToInt32(columns[ nColumIndex++ ]);
            temp.nPlayerID              = System.Convert.ToInt32(columns[ nColumIndex++ ]);
            temp.nJersey                = System.Convert.ToByte(columns[nColumIndex++]);
            temp.nPosition              = System.Convert.ToByte(columns[nColumIndex++]);
            temp.nPositionPropensity    = System.Convert.ToByte(columns[nColumIndex++]);

            // The first row of a team creates its list; later rows append, so a player listed in
            // both files appears twice.
            if (m_mTeamPlayerLink.ContainsKey(temp.nTeamID)) {
                List<TFTeamPlayerLink> old = m_mTeamPlayerLink[temp.nTeamID];
                old.Add(temp);
            }
            else {
                List<TFTeamPlayerLink> newT = new List<TFTeamPlayerLink>();
                newT.Add(temp);
                m_mTeamPlayerLink.Add(temp.nTeamID, newT);
            }
        }

        Logger.Log ("Loading finished teamplayerlink = " + m_mTeamPlayerLink.Count );

        return true;
    }
    #endregion

    #region ===  Load Tour
    /// <summary>
    /// Parses tour countries keyed by country id and also groups them per continent for
    /// GetTourCountryList. The display name is resolved through StringTable at load time from the
    /// negated string id.
    /// </summary>
    bool LoadTourCountryTable(string[] rows)
    {
        Logger.Log ("count of dbTourCountryTable = " + (rows.Length - 1) );

        for ( int i = 0; i < rows.Length - 1; i++ )
        {
            string[]            columns = rows[i].Split('|');
            int                 nColumIndex = 0;
            TFTourCountry       temp = new TFTourCountry();

            temp.nCountryID         = System.Convert.ToInt32(columns[ nColumIndex++ ]);
            temp.nOrder             = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nNextCountryID     = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nContinentID       = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.sSpriteName        = columns[nColumIndex++];
            // Stores the looked-up text, not the id, so the name is fixed in the language
            // StringTable holds at this moment.
            temp.sCountryName       = Singleton<StringTable>.UniqueInstance.GetString(GetStringIdFromString(columns[nColumIndex++]));
            temp.nRewardID          = System.Convert.ToInt32(columns[nColumIndex++]);


            m_mTourCountry.Add(temp.nCountryID, temp);
            // The first country of a continent creates its list; later ones append in file order.
            if (m_mTourContinentCountryMap.ContainsKey(temp.nContinentID))
            {
                List<TFTourCountry> old = m_mTourContinentCountryMap[temp.nContinentID];
                old.Add(temp);
            }
            else
            {
                List<TFTourCountry> newT = new List<TFTourCountry>();
                newT.Add(temp);
                m_mTourContinentCountryMap.Add(temp.nContinentID, newT);
            }
        }

        Logger.Log ("Loading finished dbTourCountryTable = " + m_mTourCountry.Count );

        return true;
    }

    /// <summary>
    /// Parses tour continents and resolves their names through StringTable at load time, keeping
    /// the string id as well.
    /// </summary>
    bool LoadTourContinentTable(string[] rows)
    {
        Logger.Log ("count of dbTourContinentTable = " + (rows.Length - 1) );

        for ( int i = 0; i < rows.Length - 1; i++ )
        {
            string[]            columns = rows[i].Split('|');
            int                 nColumIndex = 0;
            TFTourContinent       temp = new TFTourContinent();

            temp.nContinentID   = System.Convert.ToInt32(columns[ nColumIndex++ ]);
            temp.sSpriteName    = columns[nColumIndex++];
            temp.nStringID      = GetStringIdFromString(columns[nColumIndex++]);
            temp.sContinentName = Singleton<StringTable>.UniqueInstance.GetString(temp.nStringID);

            m_mTourContinent.Add(temp.nContinentID, temp);
        }

        Logger.Log ("Loading finished dbTourContinentTable = " + m_mTourContinent.Count );

        return true;
    }

    /// <summary>
    /// Parses tour cities keyed by city id and groups them per country for GetTourCityList. Each
    /// city has two reward ids.
    /// </summary>
    bool LoadTourCityTable(string[] rows)
    {
        Logger.Log ("count of dbTourCityTable = " + (rows.Length - 1) );

        for ( int i = 0; i < rows.Length - 1; i++ )
        {
            string[]            columns = rows[i].Split('|');
            int                 nColumIndex = 0;
            TFTourCity          temp = new TFTourCity();

            temp.nCityID        = System.Convert.ToInt32(columns[ nColumIndex++ ]);
            temp.nCountryID     = System.Convert.ToInt32(columns[ nColumIndex++ ]);
            temp.sSpriteName    = columns[nColumIndex++];
            // Resolves the city name through StringTable at load time from the negated string id.
            temp.sCityName      =                        Singleton<StringTable>.UniqueInstance.GetString( GetStringIdFromString( columns[ nColumIndex++ ] ) );
            temp.nRewardID      = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nRewardID2     = System.Convert.ToInt32(columns[nColumIndex++]);

            m_mTourCity.Add(temp.nCityID, temp);
            if (m_mTourCountryCityMap.ContainsKey(temp.nCountryID))
            {
                List<TFTourCity> old = m_mTourCountryCityMap[temp.nCountryID];
                old.Add(temp);
            }
            else
            {
                List<TFTourCity> newT = new List<TFTourCity>();
                newT.Add(temp);
                m_mTourCountryCityMap.Add(temp.nCountryID, newT);
            }
        }

        Logger.Log ("Loading finished dbTourCityTable = " + m_mTourCity.Count );

        return true;
    }

    /// <summary>
    /// Parses tour rewards keyed by reward id. Player exp is read as a float, and Convert.ToSingle
    /// follows the current culture's number format.
    /// </summary>
    bool LoadTourRewardTable(string[] rows)
    {
        Logger.Log ("count of dbTourRewardTable = " + (rows.Length - 1) );

        for ( int i = 0; i < rows.Length - 1; i++ )
        {
            string[]            columns = rows[i].Split('|');
            int                 nColumIndex = 0;
            TFTourReward          temp = new TFTourReward();

            temp.nRewardID = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nExp = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.fPlayerExp = System.Convert.ToSingle(columns[nColumIndex++]);
            temp.nPoint = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nCash = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nStockID = System.Convert.ToInt32(columns[nColumIndex++]);
            // Skips the column between the stock id and the special match id.
            ++nColumIndex;
            temp.nSpecialMatchID = System.Convert.ToInt32(columns[nColumIndex++]);
            m_mTourReward.Add(temp.nRewardID, temp);
        }

        Logger.Log ("Loading finished dbTourRewardTable = " + m_mTourReward.Count );

        return true;
    }

    /// <summary>
    /// Parses tour stages, stores them three ways (by stage id, by location key and by city), and
    /// registers each stage with the user's PvE info under a region and a rank.
    /// </summary>
    bool LoadTourStageTable(string[] rows)
    {
        Logger.Log ("count of dbTourStageTable = " + (rows.Length - 1) );

        // Region counts continents in row order and rank numbers stages within the current region,
        // both starting at 1.
        int rank = 1;
        int region = 1;
        // Stages are written into UserManager's PvE info, so UserManager must already exist when
        // this file is parsed.
        PVEInfo pveInfo = UserManager.UniqueInstance.PveInfo;

        for ( int i = 0; i < rows.Length - 1; i++ )
        {
            string[]		columns			= rows[i].Split('|');
            int				nColumIndex		= 0;
            TFTourStage		temp			= new TFTourStage();

            temp.nStageID = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nContinentID = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nCountryID = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nCityID = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nOpponentTeamID = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nConsumeEnergy = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nTreasureID = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nCoefficient = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nDifficulty = System.Convert.ToByte(columns[nColumIndex++]);
            temp.nJerseyID = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nEmblemID = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nManagerExpRewardFirst = System.Convert.ToInt64(columns[nColumIndex++]);
            temp.nPlayerExpRewardFirst = System.Convert.ToUInt64(columns[nColumIndex++]);
            temp.nPointRewardFirst = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nCashRewardFirst = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nItemRewardID = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nItemQuantity = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nManagerExpRewardRepeat = System.Convert.ToInt64(columns[nColumIndex++]);
            temp.nPlayerExpRewardRepeat = System.Convert.ToUInt64(columns[nColumIndex++]);
            temp.nPointRewardRepeat = System.Convert.ToInt32(columns[nColumIndex++]);
            // Folds the country into the id: raw stage 3 in country 12 becomes 3 + 12 * 100 =
            // 1203. All later maps use this combined id.
            temp.nStageID = temp.nStageID + temp.nCountryID * 100;
            // The location key must be unique; a second stage with the same continent, country and
            // city makes Dictionary.Add throw here.
            int key = UtilObject.UniqueInstance.MakeTourStageKey(temp.nContinentID, temp.nCountryID, temp.nCityID);
            m_mTourStageForFind.Add(key, temp);


            m_mTourStage.Add(temp.nStageID, temp);
            
            // Only the first stage of a city is kept for GetTourStage; later ones are logged.
            if (!m_mTourCityStageMap.ContainsKey(temp.nCityID))
                m_mTourCityStageMap[temp.nCityID] = temp;
            else
                Logger.LogError("Error duplication city");

            // Region advances by one whenever the continent changes, not to the continent id
            // itself. Rows therefore have to be grouped by continent, with continents numbered 1,
            // 2, 3 in order. For continents 1, 1, 2 the ranks become 1, 2 and then 1 in region 2.
            if (region != temp.nContinentID)
            {
                region++;
                rank = 1;
            }

            // A stage id already in the PvE map is logged and neither ranked nor listed, and rank
            // does not advance for it.
            if(!pveInfo.dictStageList.ContainsKey(temp.nStageID)) {
                pveInfo.dictStageList.Add(temp.nStageID, rank);
                if (pveInfo.aStageList[region - 1] == null) pveInfo.aStageList[region - 1] = new List<int>();
                pveInfo.aStageList[region - 1].Add(temp.nStageID);
                rank++;
            }
            else {
                Logger.Log("PvE Info Init Error!");
            }
        }

        Logger.Log ("Loading finished dbTourStageTable = " + m_mTourStage.Count );

        return true;
    }

    /// <summary>
    /// Parses prize rows keyed by league type. Each row has eight grade prizes, then seven step
    /// prizes, then a description id and text.
    /// </summary>
    bool LoadLeagueRewardTable(string[] rows)
    {
        Logger.Log ("count of dbLeagueReward = " + (rows.Length - 1) );

        for ( int i = 0; i < rows.Length - 1; i++ )
        {
            string[]            columns = rows[ i ].Split('|');
            int                 nColumIndex = 0;
            TFLeagueReward          temp = new TFLeagueReward();

            // The type column is read as an unsigned number and cast straight to the enum, so it
            // must hold the enum's numeric value.
            temp.eLeagueType = (Constant.LEAGUE_TYPE)(int)System.Convert.ToUInt32(columns[nColumIndex++]);
            for (int j = 0; j < 8; ++j)
            {
                temp.lGradePrize.Add(System.Convert.ToInt32(columns[nColumIndex++]));
            }

            for (int j = 0; j < 7; ++j)
            {
                temp.lStepPrize.Add(System.Convert.ToInt32(columns[nColumIndex++]));
            }

            temp.strDescID = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.strDesc = columns[nColumIndex++];

            m_mLeagueRewardMap.Add(temp.eLeagueType, temp);
        }

        Logger.Log ("Loading finished dbLeagueRewardTable = " + m_mLeagueRewardMap.Count );

        return true;
    }

    /// <summary>
    /// Parses treasures keyed by id. A repeated id is logged and skipped, and loading goes on with
    /// the next row.
    /// </summary>
    bool LoadTourTreasureTable(string[] rows)
    {
        Logger.Log ("count of dbTreasureTable = " + (rows.Length - 1) );

        for ( int i = 0; i < rows.Length - 1; i++ )
        {
            string[]            columns = rows[i].Split('|');
            int                 nColumIndex = 0;
            TFTreasure          temp = new TFTreasure();

            temp.nTreasureID = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nPoint = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nItemID = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nItemQuantity = System.Convert.ToInt32(columns[nColumIndex++]);

            if (!m_mTourTreasure.ContainsKey(temp.nTreasureID))
                m_mTourTreasure.Add(temp.nTreasureID, temp);
            else
                Logger.LogError("Error duplication Treasure");
        }

        Logger.Log ("Loading finished dbTreasureTable = " + m_mTourTreasure.Count );

        return true;
    }

    /// <summary>
    /// Parses sponsors keyed by sponsor id. A zero or negative id, or a repeated id, stops the load
    /// with false. Most numeric columns use int.TryParse, so bad text leaves the field at 0 instead
    /// of throwing.
    /// </summary>
    bool LoadFinanceTable(string[] rows)
    {
        Logger.Log(string.Format("[TFPermanentData::LoadFinanceTable] start. count of dbList[{0}]", rows.Length - 1));

        for ( int i = 0; i < rows.Length - 1; i++ )
        {
            string[] columns = rows[i].Split('|');
            int nColumIndex = 0;
            int nSponsorId = System.Convert.ToInt32(columns[nColumIndex++]);
            if (nSponsorId > 0)
            {
                var temp = new FinanceSponsorInfo();

                temp.nSponsorId = nSponsorId;
                // Sets the sponsor's finance type from the id before the other fields are read.
                temp.SetFinanceType();

                // TryParse writes 0 to the field whenever the text is not a number.
                int.TryParse(columns[nColumIndex++], out temp.nSort);
                ++nColumIndex; // description
                // Stores the negated string id, or 0 when the column is not a number.
                TryGetStringId(columns[nColumIndex++], out temp.nNameStringId);
                int.TryParse(columns[nColumIndex++], out temp.nDurationDays);

                int.TryParse(columns[nColumIndex++], out temp.nDifficulty);
                int.TryParse(columns[nColumIndex++], out temp.nUnlockManagerLevel);
                int.TryParse(columns[nColumIndex++], out temp.nDayQuestCount);
                int.TryParse(columns[nColumIndex++], out temp.nRewardDayQuestCash);
                // Leaves the unlock league type unchanged for an empty column and logs any text
                // other than league, cup or superleague.
                ParseLeagueType(columns[nColumIndex++], ref temp.eUnlockPastLeagueType);
                int.TryParse(columns[nColumIndex++], out temp.nUnlockPastRanking);
                int.TryParse(columns[nColumIndex++], out temp.nUnlockLeagueLevel);
                int.TryParse(columns[nColumIndex++], out temp.nUnlockTeamScore);
                int.TryParse(columns[nColumIndex++], out temp.nUnlockTopPlayerScore);
                int.TryParse(columns[nColumIndex++], out temp.nUnlockFacility);
                // Accepts true/false text or a number, where nonzero means true; an empty column
                // gives false.
                temp.fUnlockEvent = GetBooleanFromString(columns[nColumIndex++], false);
                int.TryParse(columns[nColumIndex++], out temp.nRewardPoint);
                int.TryParse(columns[nColumIndex++], out temp.nRewardCash);
                int.TryParse(columns[nColumIndex++], out temp.nRewardItemId);
                int.TryParse(columns[nColumIndex++], out temp.nRewardItemCount);

                // Comma-separated item ids for special jerseys, then for special emblems, appended
                // in order.
                var spjerseyItems = Util.SplitInt(columns[nColumIndex++], ',');
                foreach ( var itemId in spjerseyItems )
                {
                    temp.aSpecialJerseyItemId.Add(itemId);
                }

                var spemblemItems = Util.SplitInt(columns[nColumIndex++], ',');
                foreach ( var itemId in spemblemItems )
                {
                    temp.aSpecialEmblemItemId.Add(itemId);
                }

                if ( !m_mFinanceSponsor.ContainsKey(temp.nSponsorId) )
                    m_mFinanceSponsor.Add(temp.nSponsorId, temp);
                else
                {
                    Logger.LogError("[TFPermanentData::LoadFinanceTable] Error duplication Finance");
                    return false;
                }
            }
            else
            {
                Logger.LogError(string.Format("[TFPermanentData::LoadFinanceTable] nSponsorId[{0}] is null", nSponsorId));
                return false;
            }
        }

        Logger.Log(string.Format("[TFPermanentData::LoadFinanceTable] end. load count[{0}]", m_mFinanceSponsor.Count));

        return true;
    }
    #endregion

    #region ===  Load Agent
    /// <summary>
    /// Parses agents keyed by id. A repeated id stops the load with false. bEnable and the scout
    /// count stay raw bytes, while the reset flag is true only for the value 1.
    /// </summary>
    bool LoadAgentTable(string[] rows)
    {
        Logger.Log("[TFPermanentData::LoadAgentTable] count of dbAgent = " + (rows.Length - 1) );

        for ( int i = 0; i < rows.Length - 1; i++ )
        {
            string[]            columns = rows[i].Split('|');
            int                 nColumIndex = 0;
            TFAgent       temp = new TFAgent();

            temp.nID = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.bEnable = System.Convert.ToByte(columns[nColumIndex++]);
            ++nColumIndex; // combine
            temp.nNameStringID = GetStringIdFromString(columns[nColumIndex++]);
            temp.btQuality = System.Convert.ToByte(columns[nColumIndex++]);
            temp.nCooldown = System.Convert.ToInt64(columns[nColumIndex++]);
            temp.bScoutPlayerCount = System.Convert.ToByte(columns[nColumIndex++]);    // 탐방선수
            temp.nPricePoint = System.Convert.ToInt64(columns[nColumIndex++]);
            temp.nPriceCash = System.Convert.ToInt64(columns[nColumIndex++]);
            temp.nPriceFP = System.Convert.ToInt64(columns[nColumIndex++]);
            temp.bResetAble = System.Convert.ToByte(columns[nColumIndex++]) == 1 ? true : false;
            temp.nResetPoint = System.Convert.ToInt64(columns[nColumIndex++]);
            temp.nResetCash = System.Convert.ToInt64(columns[nColumIndex++]);
            temp.nManagerRank = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nLeagueLevel = System.Convert.ToInt32(columns[nColumIndex++]);


            if( !m_mAgentMap.ContainsKey(temp.nID) )
                m_mAgentMap.Add(temp.nID, temp);
            else
            {
                Logger.LogError(string.Format("[TFPermanentData::LoadAgentTable] nID[{0}] is duplicate", temp.nID));
                return false;
            }
        }

        Logger.Log ("Loading finished dbAgent = " + m_mAgentMap.Count );

        return true;
    }

    /// <summary>
    /// Parses news rows keyed by id, converting the short, detail, advice and link text columns to
    /// negated string ids. A repeated id stops the load with false.
    /// </summary>
    bool LoadNewsTable(string[] rows)
    {
        Logger.Log("[TFPermanentData::LoadNewsTable] count of dbAgent = " + (rows.Length - 1));

        for (int i = 0; i < rows.Length - 1; i++)
        {
            string[] columns = rows[i].Split('|');
            int nColumIndex = 0;
            TFNews temp = new TFNews();

            temp.nID = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nType = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.sNewsIcon = columns[nColumIndex++];
            temp.sNewsBackImg = columns[nColumIndex++];
            temp.nCategoryType = System.Convert.ToByte(columns[nColumIndex++]);
            temp.sCategoryIcon = columns[nColumIndex++];
            temp.nShortStringID = GetStringIdFromString(columns[nColumIndex++]);
            temp.nDetailStringID = GetStringIdFromString(columns[nColumIndex++]);
            temp.nAdviceStringID = GetStringIdFromString(columns[nColumIndex++]);
            temp.sLinkIcon = columns[nColumIndex++];
            temp.nLinkStringID = GetStringIdFromString(columns[nColumIndex++]);
            temp.sConversion = columns[nColumIndex++];
            temp.sSequence = columns[nColumIndex++];

            if (!m_mNewsMap.ContainsKey(temp.nID))
                m_mNewsMap.Add(temp.nID, temp);
            else
            {
                Logger.LogError(string.Format("[TFPermanentData::LoadNewsTable] nID[{0}] is duplicate", temp.nID));
                return false;
            }
        }

        Logger.Log("Loading finished dbNews = " + m_mNewsMap.Count);

        return true;
    }
    #endregion

    #region ===  Load ManagerExp
    /// <summary>
    /// Parses manager levels keyed by level. A repeated level stops the load with false. Energy
    /// recharge must fit in a byte.
    /// </summary>
    bool LoadManagerExp(string[] rows)
    {
        Logger.Log("[TFPermanentData::LoadManagerExpTable] count of dbManagerExp = " + (rows.Length - 1));

        for (int i = 0; i < rows.Length - 1; i++)
        {
            string[] columns = rows[i].Split('|');
            int nColumIndex = 0;
            TFManagerExp temp = new TFManagerExp();

            temp.nLevel = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nNeedExp = System.Convert.ToUInt64(columns[nColumIndex++]);
            temp.nAccExp = System.Convert.ToUInt64(columns[nColumIndex++]);
            temp.nLevelupEnergy = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nEngergyRecharge = System.Convert.ToByte(columns[nColumIndex++]);
            temp.nAdditionPoint = System.Convert.ToUInt64(columns[nColumIndex++]);
            temp.nAdditionCash = System.Convert.ToInt32(columns[nColumIndex++]);           

            if (!m_mManagerExp.ContainsKey(temp.nLevel))
                m_mManagerExp.Add(temp.nLevel, temp);
            else
            {
                Logger.LogError(string.Format("[TFPermanentData::LoadManagerExpTable] nLevel[{0}] is duplicate", temp.nLevel));
                return false;
            }
        }

        Logger.Log("Loading finished dbManagerExp = " + m_mManagerExp.Count);

        return true;
    }

    #endregion

    /// <summary>
    /// Parses stadium facilities keyed by id and also groups them per stadium type. A repeated id
    /// stops the load with false.
    /// </summary>
    bool LoadFacilityStadiumTable(string[] rows)
    {
        Logger.Log("[TFPermanentData::LoadFacilityStadiumTable] count of dbFacilityStadium = " + (rows.Length - 1));

        for (int i = 0; i < rows.Length - 1; i++)
        {
            string[] columns = rows[i].Split('|');
            int nColumIndex = 0;
            TFFacility temp = new TFFacility();
            // Stadium rows have no special effect columns, so both special slots are reset to the
            // none effect, zero values and empty text.
            for (int j = 0; j < 2; ++j)
            {
                temp.nSpecialEffectID[j] = Constant.FACILITY_EFFECT.FACILITY_EFFECT_NONE;
                temp.nSpecialEffectValue[j] = 0;
                temp.sSpecialEffect[j] = string.Empty;
                temp.nSpecialEffectStringID[j] = 0;
                temp.sSpecialEffectValue[j] = string.Empty;
                temp.sSpecialFunction[j] = string.Empty;
                temp.nSpecialFunctionStringID[j] = 0;
            }

            temp.nFacilityType = Constant.FACILITY_TYPE.FACILITY_TYPE_STADIUM;
            temp.nID = System.Convert.ToInt32(columns[nColumIndex++]);
            // The type value indexes the seven-slot per-type array below, so it has to be less
            // than seven.
            temp.nStadiumType = (Constant.FACILITY_STADIUM_TYPE)System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nLimitFacilityID = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nLimitOverAllNeed = 0;
            temp.bFacilityLevel = System.Convert.ToByte(columns[nColumIndex++]);
            temp.nPricePoint = System.Convert.ToInt64(columns[nColumIndex++]);
            temp.nPriceCash = System.Convert.ToInt64(columns[nColumIndex++]);
            temp.nEffectID = (Constant.FACILITY_EFFECT)System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nEffectValue = System.Convert.ToInt32(columns[nColumIndex++]);
            // The file gives building time in days; 3 days is stored as 3 * 86400 = 259200
            // seconds.
            temp.nDayForBuildingPeriodToSecond = System.Convert.ToInt32(columns[nColumIndex++]) * 86400;
            temp.sSprite = columns[nColumIndex++];
            temp.sName = columns[nColumIndex++];
            temp.nNameStringID = GetStringIdFromString(columns[nColumIndex++]);
            temp.sExplane = columns[nColumIndex++];
            temp.nExplaneStringID = GetStringIdFromString(columns[nColumIndex++]);
            temp.sFunction = columns[nColumIndex++];
            temp.nFunctionStringID = GetStringIdFromString(columns[nColumIndex++]);
            temp.sEffect = columns[nColumIndex++];
            temp.nEffectStringID = GetStringIdFromString(columns[nColumIndex++]);
            temp.sEffectValue = columns[nColumIndex++];

            if (!m_mFacilityStadium.ContainsKey(temp.nID))
            {
                m_mFacilityStadium.Add(temp.nID, temp);
                // The list for a type is created when that type's first row arrives.
                if (m_lFacilityStadiumByType[(int)temp.nStadiumType] == null)
                    m_lFacilityStadiumByType[(int)temp.nStadiumType] = new List<TFFacility>();

                m_lFacilityStadiumByType[(int)temp.nStadiumType].Add(temp);
            }
            else
            {
                Logger.LogError(string.Format("[TFPermanentData::LoadFacilityStadiumTable] id[{0}] is duplicate", temp.nID));
                return false;
            }
        }

        Logger.Log("Loading finished dbFacilityStadium = " + m_mFacilityStadium.Count);

        return true;
    }

    /// <summary>
    /// Parses sub-facilities the same way as stadium facilities, but with sub types, an overall
    /// requirement instead of a required facility, and two special effects with their texts.
    /// </summary>
    bool LoadFacilitySubTable(string[] rows)
    {
        Logger.Log("[TFPermanentData::LoadFacilitySubTable] count of dbFacilitySub = " + (rows.Length - 1));

        for (int i = 0; i < rows.Length - 1; i++)
        {
            string[] columns = rows[i].Split('|');
            int nColumIndex = 0;
            TFFacility temp = new TFFacility();
            for (int j = 0; j < 2; ++j)
            {
                temp.nSpecialEffectID[j] = Constant.FACILITY_EFFECT.FACILITY_EFFECT_NONE;
                temp.nSpecialEffectValue[j] = 0;
                temp.sSpecialEffect[j] = string.Empty;
                temp.nSpecialEffectStringID[j] = 0;
                temp.sSpecialFunction[j] = string.Empty;
                temp.nSpecialFunctionStringID[j] = 0;
            }

            temp.nFacilityType = Constant.FACILITY_TYPE.FACILITY_TYPE_SUB;
            temp.nID = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nSubType = (Constant.FACILITY_SUB_TYPE)System.Convert.ToInt32(columns[nColumIndex++]);
            temp.bFacilityLevel = System.Convert.ToByte(columns[nColumIndex++]);
            // The overall requirement column must fit in a byte; the required facility id is
            // always 0 for sub-facilities.
            temp.nLimitOverAllNeed = System.Convert.ToByte(columns[nColumIndex++]);
            temp.nLimitFacilityID = 0;
            temp.nPricePoint = System.Convert.ToInt64(columns[nColumIndex++]);
            temp.nPriceCash = System.Convert.ToInt64(columns[nColumIndex++]);
            // In this file the building days come before the effect columns, unlike the stadium
            // file.
            temp.nDayForBuildingPeriodToSecond = System.Convert.ToInt32(columns[nColumIndex++]) * 86400;
            temp.nEffectID = (Constant.FACILITY_EFFECT)System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nEffectValue = System.Convert.ToInt32(columns[nColumIndex++]);
            // Both special effect slots are filled from the file, overwriting the none values set
            // above.
            temp.nSpecialEffectID[0] = (Constant.FACILITY_EFFECT)System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nSpecialEffectValue[0] = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nSpecialEffectID[1] = (Constant.FACILITY_EFFECT)System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nSpecialEffectValue[1] = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.sSprite = columns[nColumIndex++];
            temp.sName = columns[nColumIndex++];
            temp.nNameStringID = GetStringIdFromString(columns[nColumIndex++]);
            temp.sExplane = columns[nColumIndex++];
            temp.nExplaneStringID = GetStringIdFromString(columns[nColumIndex++]);
            temp.sFunction = columns[nColumIndex++];
            temp.nFunctionStringID = GetStringIdFromString(columns[nColumIndex++]);
            temp.sEffect = columns[nColumIndex++];
            temp.nEffectStringID = GetStringIdFromString(columns[nColumIndex++]);
            temp.sEffectValue = columns[nColumIndex++];
            temp.sSpecialFunction[0] = columns[nColumIndex++];
            temp.nSpecialFunctionStringID[0] = GetStringIdFromString(columns[nColumIndex++]);
            temp.sSpecialEffect[0] = columns[nColumIndex++];
            temp.nSpecialEffectStringID[0] = GetStringIdFromString(columns[nColumIndex++]);
            temp.sSpecialEffectValue[0] = columns[nColumIndex++];
            temp.sSpecialFunction[1] = columns[nColumIndex++];
            temp.nSpecialFunctionStringID[1] = GetStringIdFromString(columns[nColumIndex++]);
            temp.sSpecialEffect[1] = columns[nColumIndex++];
            temp.nSpecialEffectStringID[1] = GetStringIdFromString(columns[nColumIndex++]);
            temp.sSpecialEffectValue[1] = columns[nColumIndex++];

            if (!m_mFacilitySub.ContainsKey(temp.nID))
            {
                m_mFacilitySub.Add(temp.nID, temp);
                if (m_lFacilitySubByType[(int)temp.nSubType] == null)
                    m_lFacilitySubByType[(int)temp.nSubType] = new List<TFFacility>();

                m_lFacilitySubByType[(int)temp.nSubType].Add(temp);
            }
            else
            {
                Logger.LogError(string.Format("[TFPermanentData::LoadFacilitySubTable] id[{0}] is duplicate", temp.nID));
                return false;
            }
        }

        Logger.Log("Loading finished dbFacilitySub = " + m_mFacilitySub.Count);

        return true;
    }

    /// <summary>
    /// Parses achievements keyed by id, each with two reward item slots plus point, cash and
    /// manager exp rewards. A repeated id stops the load with false.
    /// </summary>
    bool LoadAchievementTable(string[] rows)
    {
        Logger.Log("[TFPermanentData::LoadAchievementTable] count of dbAchievement = " + (rows.Length - 1));

        for (int i = 0; i < rows.Length - 1; i++)
        {
            string[] columns = rows[i].Split('|');
            int nColumIndex = 0;
            TFAchievement temp = new TFAchievement();

            temp.nID = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nNameStringID = GetStringIdFromString(columns[nColumIndex++]);
            temp.sIconFileName = columns[nColumIndex++];
            temp.nCategory = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nExplaneID = GetStringIdFromString(columns[nColumIndex++]);
            temp.sCondition = columns[nColumIndex++];
            temp.eType = (Constant.E_ACHIEVEMENT_TYPE)System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nStep = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nCount = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.bInequalitySign = System.Convert.ToByte(columns[nColumIndex++]);
            temp.nRewardItemID[0] = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nRewardItemCount[0] = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nRewardItemID[1] = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nRewardItemCount[1] = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nRewardPoint = System.Convert.ToInt64(columns[nColumIndex++]);
            temp.nRewardCash = System.Convert.ToInt64(columns[nColumIndex++]);
            temp.nRewardManagerExp = System.Convert.ToInt32(columns[nColumIndex++]);
            if (!m_mAchievement.ContainsKey(temp.nID))
            {
                m_mAchievement.Add(temp.nID, temp);
            }
            else
            {
                Logger.LogError(string.Format("[TFPermanentData::LoadAchievementTable] id[{0}] is duplicate", temp.nID));
                return false;
            }
        }

        Logger.Log("Loading finished dbAchievement = " + m_mAchievement.Count);

        return true;
    }

    /// <summary>
    /// Parses contract reduction percentages keyed by age. A repeated age stops the load with
    /// false.
    /// </summary>
    bool LoadReduceContract(string[] rows)
    {
        Logger.Log("[TFPermanentData::LoadReduceContract] count of dbReduceContract = " + (rows.Length - 1));

        for (int i = 0; i < rows.Length - 1; i++)
        {
            string[] columns = rows[i].Split('|');
            int nColumIndex = 0;
            TFReduceContract temp = new TFReduceContract();

            temp.nAge = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nPercent = System.Convert.ToInt32(columns[nColumIndex++]);
            if (!m_mReduceContract.ContainsKey(temp.nAge))
            {
                m_mReduceContract.Add(temp.nAge, temp);
            }
            else
            {
                Logger.LogError(string.Format("[TFPermanentData::LoadReduceContract] id[{0}] is duplicate", temp.nAge));
                return false;
            }
        }

        Logger.Log("Loading finished dbReduceContract = " + m_mReduceContract.Count);

        return true;
    }

    /// <summary>
    /// Hands each card row (card id, star player id, image index) to PlayerCardManager; empty
    /// columns become 0.
    /// </summary>
    bool LoadPlayerCard(string[] rows)
    {
        Logger.Log(string.Format("[TFPermanentData::LoadPlayerCard] start. count of dbList[{0}]", rows.Length - 1));

        for (int i = 0; i < rows.Length - 1; i++)
        {
            string[] columns = rows[i].Split('|');
            int nColumnIndex = 0;
            int playerCardId = GetInt32FromString(columns[nColumnIndex++], 0);
            int starPlayerId = GetInt32FromString(columns[nColumnIndex++], 0);
            int officialPlayerCardImgIdx = GetInt32FromString(columns[nColumnIndex++], 0);

            PlayerCardManager.UniqueInstance.AddPlayerCardData(playerCardId, starPlayerId, officialPlayerCardImgIdx);
        }

        Logger.Log(string.Format("[TFPermanentData::LoadPlayerCard] end."));

        return true;
    }

    /// <summary>
    /// Maps lower-cased text to a league type. Empty text leaves _type unchanged, and unknown text
    /// is logged and also leaves it unchanged.
    /// </summary>
    void ParseLeagueType(string _s, ref Constant.LEAGUE_TYPE _type)
    {
        _s = _s.ToLower();
        if (_s == "league") _type = Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL;
        else if (_s == "cup") _type = Constant.LEAGUE_TYPE.LEAGUETYPE_CUP;
        else if (_s == "superleague") _type = Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS;
        else if (!string.IsNullOrEmpty(_s)) Logger.LogError(string.Format("[TFPermanentData::ParseLeagueType] type error. _s[{0}]", _s));
    }

    /// <summary>
    /// Creates bottom notices through BottomNoticeManager and fills their fields from the remaining
    /// columns. When the manager returns null for a row, that row's other columns are ignored.
    /// </summary>
    public bool LoadBottomNotice(string[] rows)
    {
        for ( int i = 0; i < rows.Length - 1; i++ )
        {
            string[] columns = rows[i].Split('|');
            int nColumIndex = 0;
            // Unique_id	Type	Remain_term_second	Loop	Term_minute	Condition	Start_value	End_value	StringTable_ID	Move_scene	OpenPopup	Icon_name	Is_Delete

            int nUniqueId = GetInt32FromString(columns[nColumIndex++], 0);
            var eType = (BottomNotice.E_TYPE)GetInt32FromString(columns[nColumIndex++], 0);

            // Only the unique id and type are read before creation; everything else is read only
            // for a created notice.
            var bottomNotice = MonoSingleton<BottomNoticeManager>.UniqueInstance.CreateBottomNotice(nUniqueId, eType);
            if ( bottomNotice != null )
            {
                bottomNotice.fRemainTermSecond = GetFloatFromString(columns[nColumIndex++], 0);
                bottomNotice.fLoop = GetBooleanFromString(columns[nColumIndex++], false);
                bottomNotice.nTermMinute = GetInt32FromString(columns[nColumIndex++], 0);
                bottomNotice.eCondition = (BottomNotice.E_CONDITION)GetInt32FromString(columns[nColumIndex++], 0);
                bottomNotice.nStartValue = GetInt32FromString(columns[nColumIndex++], 0);
                bottomNotice.nEndValue = GetInt32FromString(columns[nColumIndex++], 0);
                bottomNotice.sText = columns[nColumIndex++];
                bottomNotice.nStringId = GetStringIdFromString(columns[nColumIndex++]);
                bottomNotice.sMoveScene = columns[nColumIndex++];
                try
                {
                    // Parses the popup column by enum name or numeric value; text that does not
                    // parse gives NONE.
                    bottomNotice.eOpenPopup = (BottomNotice.E_OPEN_POPUP_TYPE)System.Enum.Parse(typeof(BottomNotice.E_OPEN_POPUP_TYPE), columns[nColumIndex++]);
                }
                catch (System.Exception)
                {
                    bottomNotice.eOpenPopup = BottomNotice.E_OPEN_POPUP_TYPE.NONE;
                }
                bottomNotice.sIconName = columns[nColumIndex++];

                bottomNotice.fIsDelete = GetBooleanFromString(columns[nColumIndex++], false);                
            }
        }
          
        return true;
    }

    /// <summary>
    /// Returns a new list holding the continents, so callers can change the list without touching
    /// the map.
    /// </summary>
    public List<TFTourContinent> GetTourContinentList()
    {
        var lstTF = new List<TFTourContinent>();
        lstTF.AddRange(m_mTourContinent.Values);
        return lstTF;
    }

    /// <summary>
    /// Unlike GetTourContinentList, this returns the stored per-continent list itself, or null for
    /// an unknown continent.
    /// </summary>
    public List<TFTourCountry> GetTourCountryList(int nContinentID)
    {
        if (m_mTourContinentCountryMap.ContainsKey(nContinentID))
            return m_mTourContinentCountryMap[nContinentID];

        return null;
    }

    public List<TFTourCity> GetTourCityList(int nCountryID)
    {
        if (m_mTourCountryCityMap.ContainsKey(nCountryID))
            return m_mTourCountryCityMap[nCountryID];

        return null;
    }

    /// <summary>
    /// Builds the same key LoadTourStageTable used and returns the combined stage id, or 0 when no
    /// stage matches.
    /// </summary>
    public int GetTourStageID(int nContientId, int nCountryId, int nCityId)
    {
        int key = UtilObject.UniqueInstance.MakeTourStageKey(nContientId, nCountryId, nCityId);
        if (m_mTourStageForFind.ContainsKey(key))
            return m_mTourStageForFind[key].nStageID;

        return 0;
    }

    /// <summary>
    /// Expects the combined id (raw stage + country * 100), as stored in m_mTourStage.
    /// </summary>
    public TFTourStage GetTourStageKey(int nKey)
    {
        if (m_mTourStage.ContainsKey(nKey))
            return m_mTourStage[nKey];

        return null;
    }

    /// <summary>
    /// Returns the first stage loaded for the city.
    /// </summary>
    public TFTourStage GetTourStage(int nCityID)
    {
        if (m_mTourCityStageMap.ContainsKey(nCityID))
            return m_mTourCityStageMap[nCityID];

        return null;
    }

    public TFTourCountry GetTourCountry(int countryId)
    {
        if (m_mTourCountry.ContainsKey(countryId))
            return m_mTourCountry[countryId];

        return null;
    }

    public TFTourCity GetTourCity(int cityId)
    {
        if (m_mTourCity.ContainsKey(cityId))
            return m_mTourCity[cityId];

        return null;
    }

    public TFTreasure GetTourTreasure(int treasureID)
    {
        if (m_mTourTreasure.ContainsKey(treasureID))
            return m_mTourTreasure[treasureID];

        return null;
    }

    /// <summary>
    /// Collects sponsors of one finance type. A sponsor flagged as event-unlocked is included only
    /// while its finance event is active, or when it is the sponsor the user currently holds for
    /// that type. Other sponsors are always included.
    /// </summary>
    public List<FinanceSponsorInfo> GetFinanceList(FinanceSponsorInfo.E_TYPE _eType)
    {
        var lResult = new List<FinanceSponsorInfo>();

        foreach (var kv in m_mFinanceSponsor)
        {
            var sponsorInfo = kv.Value;

            if (sponsorInfo.eFinanceType == _eType)
            {
                if ( sponsorInfo.fUnlockEvent == true )
                {
                    // Checking the user's current sponsor keeps an event sponsor listed after its
                    // event has closed.
                    if ( Singleton<TFEventManager>.UniqueInstance.IsActiveEventOpenClientSceneID(Constant.EventOpenClientScene.Finance, sponsorInfo.nSponsorId) )
                        lResult.Add(sponsorInfo);
                    else if ( Singleton<UserManager>.UniqueInstance.financeInfo.GetSponsorId(_eType) == sponsorInfo.nSponsorId )
                        lResult.Add( sponsorInfo );
			    }
                else
                    lResult.Add (sponsorInfo);
            }
        }

        return lResult;
    }

    public FinanceSponsorInfo GetFinanceSponsor(int _nSponsorId)
    {
        if (m_mFinanceSponsor.ContainsKey(_nSponsorId))
            return m_mFinanceSponsor[_nSponsorId];

        return null;
    }

    /// <summary>
    /// Joins the ids of unlocked sponsors in ascending order with '~'. Unlocked ids 5, 2 and 9 give
    /// "2~5~9", and none gives an empty string.
    /// </summary>
    public string GetUnlockSponsorListString()
    {
        var lIds = new List<int>();
        foreach ( var kv in m_mFinanceSponsor )
        {
            var tSp = kv.Value;
            if ( tSp.IsUnlock() )
                lIds.Add( tSp.nSponsorId );
        }
        lIds.Sort();

        // A separator is added before every id except the first, which is detected by the result
        // still being empty.
        string szResult = string.Empty;
            for ( int i = 0; i < lIds.Count; ++i )
            {
            if ( string.IsNullOrEmpty( szResult ) == false )
                szResult += '~';
            szResult += lIds[i];
        }
        Logger.Log("[TFPermanentData::GetUnlockSponsorListString] " + szResult);

        return szResult;
    }


    /// <summary>
    /// Returns the tutorial step for an index, logging and returning null for an unknown index.
    /// </summary>
    public TutorialData GetTutorialData(int _nIndex)
    {
        try {
            return m_mTutorial[_nIndex];
        }
        catch (System.Exception ex) {
            Logger.LogError(string.Format("[TFPermanentData::GetTutorialData] error[{0}] _nIndex[{1}]", ex, _nIndex));
            return null;
        }
    }
    #region ===  Load Start And ReRoll
    /// <summary>
    /// Rebuilds the four star player lists and adds each row's player id under the type given in
    /// the first column, but only if that player was loaded. The type column must be 0 to 3 or the
    /// array index throws.
    /// </summary>
    bool LoadStarPlayer(string[] rows)
    {
        for (int i = 0; i < 4; ++i)
        {
            m_lStarPlayerList[i] = new List<int>();
        }

        Logger.Log ("[TFPermanentData::LoadStarPlayer] count of dbStarPlayer = " + (rows.Length - 1) );

        for (int i = 0; i < rows.Length - 1; i++)
        {
            string[]    columns     = rows[ i ].Split('|');
            int         nColumIndex = 0;

            int eType       = System.Convert.ToInt32(columns[nColumIndex++]);
            int nPlayerId   = System.Convert.ToInt32(columns[nColumIndex++]);

            TFPlayer ptemp = GetPlayerInfo(nPlayerId);
            if (ptemp != null)
                m_lStarPlayerList[eType].Add(nPlayerId);
        }

        // Logs counts for types 1 to 3 only.
        for ( int i = 1; i < 4; ++i )
        {
            Logger.Log("Starplayer count " + (Constant.ECREATE_USER_PLAYER_TYPE)i + " " + m_lStarPlayerList[i].Count);
        }

        return true;
    }

    /// <summary>
    /// Rebuilds the 24 normal player lists and files each loaded player under its first preferred
    /// position. The first column is ignored.
    /// </summary>
    bool LoadNormalPlayer(string[] rows)
    {
        for( int i = 0; i < 24; ++i)
        {
            m_lNormalPlayerList[i] = new List<int>();
        }

        Logger.Log("[TFPermanentData::LoadNormalPlayer] count of dbNormalPlayer = " + (rows.Length - 1));

        for (int i = 0; i < rows.Length - 1; i++)
        {
            string[] columns = rows[i].Split('|');
            int nColumIndex = 0;

            nColumIndex++;
            int nPlayerId = System.Convert.ToInt32(columns[nColumIndex++]);

            TFPlayer ptemp = GetPlayerInfo(nPlayerId);
            if (ptemp != null)
            {
                // A loaded player's first preferred position must be 0 to 23 to index the array.
                m_lNormalPlayerList[ptemp.caConstAttr.nPreferPosition1].Add(nPlayerId);
            }

        }

        return true;
    }

    /// <summary>
    /// Parses Facebook country matches into two maps: by Facebook country string, where a repeated
    /// string throws, and by in-game country id, where the first row wins.
    /// </summary>
    bool LoadFacebookCountryMatch(string[] rows)
    {
        Logger.Log("[TFPermanentData::LoadFacebookCountryMatch] count of dbFacebookCountryMatch = " + (rows.Length - 1));

        for (int i = 0; i < rows.Length - 1; i++)
        {
            string[] columns = rows[i].Split('|');
            int nColumIndex = 0;
            TFFacebookCountryMatch temp = new TFFacebookCountryMatch();

            temp.strFacebookID = columns[nColumIndex++];
            temp.nInGameCountry = System.Convert.ToInt32(columns[nColumIndex++]);
            ++nColumIndex;
            temp.sFacebookCountryName = columns[nColumIndex++];

            // The third column is skipped before the country name.
            m_mFacebookCountryMatch.Add(temp.strFacebookID, temp);

            // Country 0 is never added to the id map, and later rows for an id already present are
            // dropped.
            if (!m_mFacebookCountryMatchInt.ContainsKey(temp.nInGameCountry) && temp.nInGameCountry != 0)
                m_mFacebookCountryMatchInt.Add(temp.nInGameCountry, temp);
        }

        return true;
    }

    /// <summary>
    /// Parses starting items keyed by item id; reading begins at the third column, so the first two
    /// columns are not used.
    /// </summary>
    bool LoadGiveItemWhenStart(string[] rows)
    {
        Logger.Log("[TFPermanentData::LoadGiveItemWhenStart] count of dbGiveItemWhenStart = " + (rows.Length - 1));

        for (int i = 0; i < rows.Length - 1; i++)
        {
            string[] columns = rows[i].Split('|');
            int nColumIndex = 2;
            TFGiveItemWhenStart temp = new TFGiveItemWhenStart();

            temp.nItemID = System.Convert.ToInt32(columns[nColumIndex++]);
            temp.nCount = System.Convert.ToInt32(columns[nColumIndex++]);

            m_mGiveItemWhenStart.Add(temp.nItemID, temp);
        }

        return true;
    }

    /// <summary>
    /// Each row is one whole banned word, stored lower-cased. The membership test uses the row as
    /// written, so a mixed-case row can be stored again.
    /// </summary>
    bool LoadClubNameBanList(string[] rows)
    {
        Logger.Log("[TFPermanentData::LoadClubNameBanList] count of dbBanList = " + (rows.Length - 1));

        for (int i = 0; i < rows.Length - 1; i++)
        {
            var ban = rows[i];
            
            if (!m_lClubNameBanList.Contains(ban))
                m_lClubNameBanList.Add(ban.ToLower());
        }

        return true;
    }


    /// <summary>
    /// Parses tutorial steps with columns located by header name rather than by position. The first
    /// row is the header and maps names to indexes, and each later row is read through those names.
    /// </summary>
    bool LoadTutorial(string[] rows)
    {
        Logger.Log(string.Format("[TFPermanentData::LoadTutorial] start. count of dbList[{0}]", rows.Length - 1));

        for (int i = 0; i < rows.Length - 1; i++)
        {
            // Only the first row is treated as a header.
            if (i == 0)
            {
                InitTableHeader(rows[i], "LoadTutorial");
            }
            else
            {
                string[] columns = rows[i].Split('|');
                int nColumIndex = 0;
                TutorialData temp = new TutorialData();

                temp.nIndex = GetIntFromIndexName("index", columns);
                temp.sButtonName = GetStringFromIndexName("button_name", columns);
                temp.nTitleStringId = GetStringIdFromIndexName("title_stringid", columns);
                temp.nDescStringId = GetStringIdFromIndexName("desc_stringid", columns);
                temp.sIconName = GetStringFromIndexName("icon", columns);
                temp.eAlign = GetEnumFromIndexName<TutorialData.E_ALIGN>("align", columns);
                temp.sMoveScene = GetStringFromIndexName("move_scene", columns);

                // The mobile index and mobile alignment replace the values read just before, so
                // the map is keyed by index_moblie. A repeated key makes Dictionary.Add throw.
                temp.nIndex = GetIntFromIndexName("index_moblie", columns);
                temp.eAlign = GetEnumFromIndexName<TutorialData.E_ALIGN>("align_mobile", columns);

                m_mTutorial.Add(temp.nIndex, temp);
            }
        }
        Logger.Log(string.Format("[TFPermanentData::LoadTutorial] end. load count[{0}]", m_mTutorial.Count));

        return true;
    }

    /// <summary>
    /// Reads only the first row's three columns (two quality variation bounds and a cost) into a
    /// fresh TFRecycle. Any error is logged and returns false.
    /// </summary>
    bool LoadRecycleTable(string[] rows)
    {
        Logger.Log(string.Format("[TFPermanentData::LoadRecycleTable] start. count of dbList[{0}]", rows.Length - 1));
        try {
            recycle = null;
            // recycle is cleared first, so if parsing fails it is left as the newly created object
            // with some fields unset or stays null.
            var columns = rows[0].Split('|');
            if( recycle == null )
                recycle = new TFRecycle();

            recycle.quaulityVariationLower = System.Convert.ToInt32(columns[0]);
            recycle.quaulityVariationUpper = System.Convert.ToInt32(columns[1]);
            recycle.cost = System.Convert.ToInt32(columns[2]);

            return true;
        }
        catch (System.Exception ex) {
            Logger.LogError("[TFPermanentData::LoadRecycleTable]" + ex.ToString());
            return false;
        }
    }

    /// <summary>
    /// Parses exp trade rates keyed by item id, with three rates taken from columns 1 to 3. Any
    /// error, including a repeated item id, stops the load with false.
    /// </summary>
    bool LoadPlayerExpTrade(string[] rows)
    {
        Logger.Log(string.Format("[TFPermanentData::LoadPlayerExpTrade] start. count of dbList[{0}]", rows.Length - 1));
	    try
	    {
            for (int i = 0; i < rows.Length - 1; i++)
            {
                string[] columns = rows[i].Split('|');
                TFPlayerExpTradeRate tTrade = new TFPlayerExpTradeRate();
                tTrade.nItemId = System.Convert.ToInt32(columns[0]);
                for (int j = 0; j < 3; ++j)
                {
                    tTrade.nRate[j] = System.Convert.ToInt32(columns[j + 1]);
                }
                m_mPlayerExpTradeRate.Add(tTrade.nItemId, tTrade);
            }
            return true;
	    }
	    catch (System.Exception ex)
	    {
            Logger.LogError("[TFPermanentData::LoadPlayerExpTrade]" + ex.ToString());
            return false;
	    }
    }

    /// <summary>
    /// Returns the trade rates for an item, logging and returning null for an unknown item.
    /// </summary>
    public TFPlayerExpTradeRate GetPlayerExpTradeRate(int nItemId)
    {
        try {
            return m_mPlayerExpTradeRate[nItemId];
        }
        catch (System.Exception ex) {
            Logger.LogError(string.Format("[TFPermanentData::GetPlayerExpTradeRate] error[{0}] nItemId[{1}]", ex, nItemId));
            return null;
        }
    }

    #region ===  Player_ExpBottle
    /// <summary>
    /// Parses exp bottle rows as item id to level. Any error, including a repeated item id, stops
    /// the load with false.
    /// </summary>
    bool LoadPlayerExpBottle(string[] rows)
    {
        Logger.Log(string.Format("[TFPermanentData::LoadPlayerExpBottle] start. count of dbList[{0}]", rows.Length - 1));
        try {
            for ( int i = 0; i < rows.Length - 1; i++ )
            {
                string[] columns = rows[i].Split('|');
                TFPlayerExpBottleLevel tTrade = new TFPlayerExpBottleLevel();
                tTrade.nItemId = System.Convert.ToInt32( columns[0] );
                tTrade.nLevel = System.Convert.ToInt32( columns[1] );
                m_mPlayerExpBottleLevel.Add( tTrade.nItemId, tTrade );
            }
            return true;
        }
        catch ( System.Exception ex )
        {
            Logger.LogError( "[TFPermanentData::LoadPlayerExpBottle]" + ex.ToString() );
            return false;
        }
    }

    public TFPlayerExpBottleLevel GetPlayerExpBottleAmount(int nItemId)
    {
        try {
            return m_mPlayerExpBottleLevel[nItemId];
        }
        catch (System.Exception ex) {
            Logger.LogError(string.Format("[TFPermanentData::GetPlayerExpBottleAmount] error[{0}] nItemId[{1}]", ex, nItemId));
            return null;
        }
    }
    #endregion

    #endregion

    #region " RolePenalty "
    /// <summary>
    /// Callback passed to SimPreparer.LoadRolePenalty. The first value for a position creates its
    /// 24-entry row, and later calls write single cells. column must be 0 to 23.
    /// </summary>
    void SetRolePenaltyValue(Position pos, int column, int value)
    {
        var columnCount = 24;
        int[] array;
        if (!m_rolePenalty.TryGetValue(pos, out array)) {
            array = new int[columnCount];
            m_rolePenalty[pos] = array;
        }
        array[column] = value;
    }

    /// <summary>
    /// The row format is parsed by the simulation engine, which writes each value back through
    /// SetRolePenaltyValue; its result becomes this loader's result.
    /// </summary>
    bool LoadRolePenalty(string[] rows)
    {
        return F1SimulationEngine.SimPreparer.LoadRolePenalty(rows, SetRolePenaltyValue);
    }
    #endregion

    #region " LocalPayment "
    /// <summary>
    /// Clears earlier providers and adds each non-empty row as written, so loading again replaces
    /// the list instead of adding to it.
    /// </summary>
    bool LoadLocalPayment(string[] rows)
    {
        localPaymentProvider.Clear();
        for ( int i = 0; i < rows.Length-1; i++ ) {
            var str = rows[i];
            if (String.IsNullOrEmpty(str)) {
                continue;
            }
            localPaymentProvider.Add(rows[i]);
        }
        return true;
    }

    /// <summary>
    /// True only for an exact, case-sensitive match with a loaded provider name.
    /// </summary>
    public bool CanLocalPayment(string provier)
    {
        return localPaymentProvider.FindIndex(0, delegate(string temp) {
            return provier == temp;
        }) >= 0;
    }
    #endregion

    /// <summary>
    /// Parses daily login rewards keyed by index. The day column is skipped, and the item type must
    /// fit in a byte. A repeated index or any parse error stops the load with false.
    /// </summary>
    bool LoadDailyLoginReward(string[] rows)
    {
        Logger.Log(string.Format("[TFPermanentData::LoadDailyLoginReward] start. count of dbList[{0}]", rows.Length - 1));
        try {

            for ( int i = 0; i < rows.Length - 1; i++ )
            {
                string[] columns = rows[i].Split('|');
                int nColumIndex = 0;
                TFDailyLoginItem tTrade = new TFDailyLoginItem();
                tTrade.nIdx = System.Convert.ToInt32( columns[nColumIndex++] );
                ++nColumIndex; // day
                tTrade.nItemType = System.Convert.ToByte( columns[nColumIndex++] );
                tTrade.nItemID = System.Convert.ToInt32( columns[nColumIndex++]);
                tTrade.nQuantity = System.Convert.ToInt32( columns[nColumIndex++]);

                if ( !m_mDailyLoginItem.ContainsKey( tTrade.nIdx ) )
                    m_mDailyLoginItem.Add( tTrade.nIdx, tTrade );
                else
                {
                    Logger.LogError( "Error duplication DailyLoginReward" );
                    return false;
                }
            }
            Logger.Log( "Loading finished dbDailyLoginItem = " + m_mDailyLoginItem.Count );
            return true;
        }
        catch ( System.Exception ex )
        {
            Logger.LogError( "[TFPermanentData::LoadDailyLoginReward]" + ex.ToString() );
            return false;
        }
    }

    /// <summary>
    /// Passes pool rows to PlayerCardManager. The first row the manager rejects, or any parse
    /// error, ends the load with false.
    /// </summary>
    bool LoadPlayerCardPool(string[] rows)
    {
        Logger.Log(string.Format("[TFPermanentData::LoadPlayerCardPool] start. count of dbList[{0}]", rows.Length - 1));

        try
        {
            for (int i = 0; i < rows.Length - 1; i++)
            {
                string[] columns = rows[i].Split('|');
                int nColumIndex = 0;

                int poolId = System.Convert.ToInt32(columns[nColumIndex++]);
                int playerCardId = System.Convert.ToInt32(columns[nColumIndex++]);
                int categoryIdx = System.Convert.ToInt32(columns[nColumIndex++]);
                int addChance = System.Convert.ToInt32(columns[nColumIndex++]);
                int proMinusValue = System.Convert.ToInt32(columns[nColumIndex++]);
                int lowerLimit = System.Convert.ToInt32(columns[nColumIndex++]);

                var result = PlayerCardManager.UniqueInstance.AddPlayerCardPool(poolId, playerCardId, categoryIdx, addChance, proMinusValue, lowerLimit);
                if (!result)
                    return false;
            }

            Logger.Log("Loading finished dbPlayerCardPool = " + PlayerCardManager.UniqueInstance.GetPlayerCardPoolCount());
            return true;
        }
        catch (System.Exception ex)
        {
            Logger.LogError("[TFPermanentData::LoadPlayerCardPool]" + ex.ToString());
            return false;
        }
    }

    /// <summary>
    /// Passes card-to-player rows to PlayerCardManager and counts the rows it handed over for the
    /// log.
    /// </summary>
    bool LoadPlayerCardPlayerList(string[] rows)
    {
        Logger.Log(string.Format("[TFPermanentData::LoadPlayerCardPlayerList] start. count of dbList[{0}]", rows.Length - 1));

        try
        {
            int playerCardPlayerListCount = 0;

            for (int i = 0; i < rows.Length - 1; i++)
            {
                string[] columns = rows[i].Split('|');
                int nColumIndex = 0;

                int playerCardId = System.Convert.ToInt32(columns[nColumIndex++]);
                int playerId = System.Convert.ToInt32(columns[nColumIndex++]);

                PlayerCardManager.UniqueInstance.AddPlayerCardPlayerList(playerCardId, playerId);

                playerCardPlayerListCount++;
            }

            Logger.Log("Loading finished dbPlayerCardPlayerList = " + playerCardPlayerListCount);
            return true;
        }
        catch (System.Exception ex)
        {
            Logger.LogError("[TFPermanentData::LoadPlayerCardPlayerList]" + ex.ToString());
            return false;
        }
    }
    #region Columns Util

    /// <summary>
    /// The Get…FromString helpers return the given default for an empty column. Any other text goes
    /// to Convert, which throws if it is not a number or is out of range.
    /// </summary>
    uint GetUIntFromString(string sSource, uint nDefault)
    {
        if (sSource.Length <= 0)
            return nDefault;

        return System.Convert.ToUInt32(sSource);
    }

    byte GetByteFromString(string sSource, byte nDefault)
    {
        if (sSource.Length <= 0)
            return nDefault;

        return System.Convert.ToByte(sSource);
    }

    ushort GetUInt16FromString(string sSource, ushort nDefault)
    {
        if (sSource.Length <= 0)
            return nDefault;

        return System.Convert.ToUInt16(sSource);
    }

    short GetInt16FromString(string sSource, short nDefault)
    {
        if (sSource.Length <= 0)
            return nDefault;

        return System.Convert.ToInt16(sSource);
    }

    int GetInt32FromString(string sSource, int nDefault)
    {
        if (sSource.Length <= 0)
            return nDefault;

        return System.Convert.ToInt32(sSource);
    }

    float GetFloatFromString(string sSource, float fDefault)
    {
        if (sSource.Length <= 0)
            return fDefault;

        return System.Convert.ToSingle(sSource);
    }

    /// <summary>
    /// Accepts "true"/"false" in any case, or a number where 0 is false and anything else is true.
    /// Text that is neither throws from ToInt32.
    /// </summary>
    bool GetBooleanFromString(string sSource, bool fDefault)
    {
        if (sSource.Length <= 0)
            return fDefault;
        try {
            return System.Convert.ToBoolean(sSource);
        }
        catch (FormatException) {
            return System.Convert.ToBoolean(System.Convert.ToInt32(sSource));
        }
    }

    /// <summary>
    /// Returns the negated id for numeric text and 0 otherwise. "0" and non-numeric text therefore
    /// both give 0.
    /// </summary>
    private static int GetStringIdFromString(string text)
    {
        int id = 0;
        if (!TryGetStringId(text, out id))
            return 0;
        return id;
    }

    /// <summary>
    /// Ids are stored negated, so "42" yields -42. On failure, TryParse has already set id to 0.
    /// </summary>
    private static bool TryGetStringId(string text, out int id)
    {
        if (int.TryParse(text, out id) == false) {
            return false;
        }
        id = -id;
        return true;
    }
    #endregion Columns Util

    #region ===  DB Header to Index Util
    /// <summary>
    /// Header name to column index for the table being parsed by name, with funcName naming that
    /// table in error logs. Both are replaced by each InitTableHeader call.
    /// </summary>
    Dictionary<string, int> m_mTableHeaderIndex = new Dictionary<string, int>();
    string funcName = string.Empty;

    /// <summary>
    /// Lower-cases each header name so lookups ignore case. A repeated header name makes
    /// Dictionary.Add throw.
    /// </summary>
    void InitTableHeader(string _row, string _funcName)
    {
        m_mTableHeaderIndex.Clear();

        string[] columns = _row.Split('|');
        for (int i = 0; i < columns.Length; ++i) {
            m_mTableHeaderIndex.Add(columns[i].ToLower(), i);
        }
        funcName = _funcName;
    }

    /// <summary>
    /// Each of these by-name readers reports any failure (unknown header, short row, bad text)
    /// through Util.Error and returns 0, an empty string or default(T) instead of throwing.
    /// </summary>
    int GetIntFromIndexName(string _name, string[] _columns)
    {
        try {
            var index = m_mTableHeaderIndex[_name.ToLower()];
            return System.Convert.ToInt32(_columns[index]);
        }
        catch (System.Exception ex) {
            Util.Error(funcName + " error", string.Format("name[{0}] ex[{1}]", _name, ex.Message));
            return 0;
        }
    }

    int GetStringIdFromIndexName(string _name, string[] _columns)
    {
        try {
            var index = m_mTableHeaderIndex[_name.ToLower()];
            return GetStringIdFromString(_columns[index]);
        }
        catch (System.Exception ex) {
            Util.Error(funcName + " error", string.Format("name[{0}] ex[{1}]", _name, ex.Message));
            return 0;
        }
    }

    string GetStringFromIndexName(string _name, string[] _columns)
    {
        try {
            var index = m_mTableHeaderIndex[_name.ToLower()];
            return _columns[index];
        }
        catch (System.Exception ex) {
            Util.Error(funcName + " error", string.Format("name[{0}] ex[{1}]", _name, ex.Message));
            return string.Empty;
        }
    }

    /// <summary>
    /// Enum.Parse accepts either the member name or its numeric value, and default(T) is the enum's
    /// zero value.
    /// </summary>
    T GetEnumFromIndexName<T>(string _name, string[] _columns) where T : struct
    {
        try {
            var index = m_mTableHeaderIndex[_name.ToLower()];
            return (T)Enum.Parse(typeof(T), _columns[index]);
        }
        catch (System.Exception ex) {
            Util.Error(funcName + " error", string.Format("name[{0}] ex[{1}]", _name, ex.Message));
            return default(T);
        }
    }
    #endregion


    #region Player Search

    /// <summary>
    /// Search filters, also used as indexes into mPlayerSearchData and into
    /// PlayerSearchCondition.searchType. Begin and Nation are both 0 and End is 7. The later names
    /// are aliases for the same values, so Max is 6, the last real filter.
    /// </summary>
    public enum PlayerSearchType
    {
        Begin = 0,
        Nation = Begin,
        Age,
        Height,
        Weight,
        Score,
        PreferredPos,
        PreferredFoot,
        End,

        Country = Nation,
        Position = PreferredPos,
        Leg = PreferredFoot,
        Foot = PreferredFoot,
        Max = End - 1,                  // the last filter
    }

    public enum PlayerSearchConst
    {
        BestPlayerCountOnPos = 5,
    }

    /// <summary>
    /// One index per filter: filter value to the players having it. The slots are null until
    /// InitPlayerSearchData runs.
    /// </summary>
    public Dictionary<short, List<TFPlayer>>[] mPlayerSearchData = new Dictionary<short, List<TFPlayer>>[(int)PlayerSearchType.End];
    /// <summary>
    /// Valid players named in transperdefplayer.txt, in file order.
    /// </summary>
    public List<TFPlayer> lTransferDefaultPlayer = new List<TFPlayer>();

    /// <summary>
    /// Value range and step for a search filter. The values are set in InitPlayerSearchData and
    /// kept for callers; the search itself here does not read them.
    /// </summary>
    public class PlayerSearchIntervalKey
    {
        public int min;
        public int max;
        public int interval;

        public PlayerSearchIntervalKey(int _min, int _max, int _interval)
        {
            min = _min;
            max = _max;
            interval = _interval;
        }
    }

    public Dictionary<PlayerSearchType, PlayerSearchIntervalKey> mPlayerSearchIntervalKey = new Dictionary<PlayerSearchType, PlayerSearchIntervalKey>();

    /// <summary>
    /// A filter value of -1 means the filter is off, and a leagueID of -1 means any league.
    /// </summary>
    public class PlayerSearchCondition
    {
        public int      leagueID;
        public short[]  searchType;

        public PlayerSearchCondition()
        {
            leagueID = -1;
            searchType = new short[(int)PlayerSearchType.End];
            for ( int i = 0; i < searchType.Length; ++i )
                searchType[i] = -1;
        }
    }

    /// <summary>
    /// Set once the indexes are built; SearchPlayer returns an empty result until then.
    /// </summary>
    bool          initPlayerSearchData = false;
    
    /// <summary>
    /// Builds the per-filter indexes once from all valid players; later calls return at once. It
    /// must run after the player table is loaded, because players loaded afterwards are not
    /// indexed.
    /// </summary>
    public void InitPlayerSearchData()
    {
        if ( initPlayerSearchData ) return;
        for ( int i = 0; i < mPlayerSearchData.Length; ++i )
            mPlayerSearchData[i] = new Dictionary<short, List<TFPlayer>>();

        // Ranges as min, max and step. Age starts with max 0 and gets the largest age range seen
        // in the scan below.
        mPlayerSearchIntervalKey[PlayerSearchType.Score]    = new PlayerSearchIntervalKey(400, 1400, 100);
        mPlayerSearchIntervalKey[PlayerSearchType.Height]   = new PlayerSearchIntervalKey(159, 200, 10);
        mPlayerSearchIntervalKey[PlayerSearchType.Weight]   = new PlayerSearchIntervalKey(59, 100, 10);
        mPlayerSearchIntervalKey[PlayerSearchType.Age]      = new PlayerSearchIntervalKey(19, 0, 3);

        int maxAge = 0;
        foreach ( var kv in m_mPlayer )
        {
            var _player = kv.Value;

            // Invalid players are not indexed, so no filtered search can return them.
            if ( !_player.IsValid() ) continue;

            _AddPlayerSearchData(PlayerSearchType.PreferredPos, _player.caConstAttr.nPreferPosition1, _player);        // PreferredPos
            // Score is indexed by the precomputed score range column from the player file, not by
            // the summed scores.
            _AddPlayerSearchData(PlayerSearchType.Score, _player.caConstAttr.nPlayerScoreRange, _player);               // Score
            _AddPlayerSearchData(PlayerSearchType.PreferredFoot, (byte)_player.caConstAttr.nPreferredFoot, _player);    // PreferredFoot

            var age = _player.caConstAttr.nAgeRange;
            _AddPlayerSearchData(PlayerSearchType.Age, age, _player);
            if ( maxAge < age ) maxAge = age;
            _AddPlayerSearchData(PlayerSearchType.Height, _player.caConstAttr.nHeightRange, _player);              // Height
            _AddPlayerSearchData(PlayerSearchType.Weight, _player.caConstAttr.nWeightRange, _player);              // Weight
            _AddPlayerSearchData(PlayerSearchType.Begin, _player.caConstAttr.nNationality, _player);                // Country
        }
        // Example: if the largest nAgeRange among valid players is 7, the age range ends up as 19
        // to 7 with step 3.
        mPlayerSearchIntervalKey[PlayerSearchType.Age].max = maxAge;

        initPlayerSearchData = true;
        
    }

    /// <summary>
    /// Appends a player under a value in one filter's index, creating the list for a value seen for
    /// the first time.
    /// </summary>
    void _AddPlayerSearchData(PlayerSearchType eType, short key, TFPlayer value)
    {
        Dictionary<short, List<TFPlayer>> mPlayerSearchDataElem = mPlayerSearchData[(int)eType];
        if ( !mPlayerSearchDataElem.ContainsKey(key) )
            mPlayerSearchDataElem[key] = new List<TFPlayer>();
        mPlayerSearchDataElem[key].Add(value);
    }

    /// <summary>
    /// 선수를 조건에 맞게 검색한다.
    /// </summary>
    /// <param name="condition">검색 조건</param>
    /// <param name="result">검색 결과</param>
    public void SearchPlayer(PlayerSearchCondition condition, out List<TFPlayer> result)
    {
        // Returns an empty list when the indexes are not built, the league is unknown or has no
        // linked players, or any active filter value has no indexed players.
        result = new List<TFPlayer>();

        if ( !initPlayerSearchData )
            return;

        List<TFTeamPlayerLink> teamPlayerList;
        // resultCount is the number of link rows in the league, or 0 when no league is given.
        if ( !_GetPlayerListInTeam(condition.leagueID, out teamPlayerList) )
            return;
        int resultCount = teamPlayerList.Count;

        // Finds the smallest non-empty candidate set among the active filters. Inactive filters
        // yield empty sets and are ignored.
        int min = int.MaxValue;
        PlayerSearchType minIndex = PlayerSearchType.End;
        var searchDatas = new List<TFPlayer>[(int)PlayerSearchType.End];
        for ( int i = 0; i < searchDatas.Length; ++i )
        {
            PlayerSearchType eType = (PlayerSearchType)i;
            // An active filter value that nobody has fails the lookup, and the search ends with no
            // result.
            if ( !_GetPlayerListInSearchData(eType, condition.searchType[i], out searchDatas[i]) )
                return;

            int dataCount = searchDatas[i].Count;
            // 0 개가 나올 수 있으니 검사해줌
            if ( dataCount != 0 && min > dataCount )
            {
                minIndex = eType;
                min = dataCount;
            }
        }

        // 팀별 선수 수를 검사하지 않는 이유는
        // 사용자는 결과를 인지하기가 힘들기 때문
        if ( resultCount != 0 && resultCount < min )
        {
            // Iterates the league's link rows when there are fewer of them than the smallest
            // filter set, checking every filter on each player. With a league and no filters, min
            // stays at int.MaxValue, so this branch always runs. A player linked twice is added
            // twice.
            foreach ( var _data in teamPlayerList )
            {
                var _player = GetPlayerInfo(_data.nPlayerID);
                if ( _player == null || !_player.IsValid() ) continue;

                if ( _CheckPlayerSearchCondition(_player, condition) )
                    result.Add(_player);
            }
        }
        else if (minIndex != PlayerSearchType.End)
        {
            // Otherwise iterates the smallest filter set. With a league, each candidate is checked
            // against the link list by a linear scan. For example, a league with 60 links and a
            // nation set of 40 walks the 40 nation players. With no league and no filters,
            // minIndex stays End and nothing is added.
            foreach ( var _player in searchDatas[(int)minIndex] )
            {
                if ( !_player.IsValid() ) continue;

                if ( condition.leagueID != -1 )
                {
                    for ( int i = 0; i < teamPlayerList.Count; ++i )
                    {
                        var _teamPlayer = teamPlayerList[i];
                        if ( _teamPlayer.nPlayerID == _player.caConstAttr.nPlayerID )
                        {
                            if ( _CheckPlayerSearchCondition(_player, condition) )
                                result.Add(_player);
                            break;
                        }
                    }
                }
                else
                {
                    if ( _CheckPlayerSearchCondition(_player, condition) )
                        result.Add(_player);
                }
            }
        }

        // Orders the result by summed player score, highest first.
        result.Sort(delegate(TFPlayer a, TFPlayer b)
        {
            return (a.GetPlayerScoreSum().CompareTo(b.GetPlayerScoreSum())) * -1;
        });
    }

    // 리그별 ID 값을 팀선수 정보로 바꾼다.
    bool _GetPlayerListInTeam(int leagueID, out List<TFTeamPlayerLink> teamPlayerList)
    {
        // A leagueID of -1 means no league filter: the list is empty and the call succeeds.
        teamPlayerList = new List<TFTeamPlayerLink>();
        if ( leagueID == -1 ) return true;

        List<int> teamIDList = GetTeamListOfLeague(leagueID);
        // An unknown league fails the search.
        if ( teamIDList == null ) return false;

        foreach ( var teamID in teamIDList )
        {
            List<TFTeamPlayerLink> tempList = GetPlayerListOfTeam(teamID);
            if ( tempList == null )
                continue;

            teamPlayerList.AddRange(tempList);
        }
        // Teams without link rows are skipped, and a league whose teams have no links at all also
        // fails.
        return teamPlayerList.Count != 0;
    }

    /// <summary>
    /// An inactive filter (-1) gives an empty set and succeeds. An active value that is not in the
    /// index fails, and then players comes back null.
    /// </summary>
    bool _GetPlayerListInSearchData(PlayerSearchType eType, short key, out List<TFPlayer> players)
    {
        players = new List<TFPlayer>();
        if ( key == -1 ) return true;

        Dictionary<short, List<TFPlayer>> mPlayerSearchDataElem = mPlayerSearchData[(int)eType];
        bool tryget = mPlayerSearchDataElem.TryGetValue(key, out players);

        return tryget;
    }

    /// <summary>
    /// Checks every active filter against the player's stored fields. The first mismatch returns
    /// false, and a player passes when all active filters match.
    /// </summary>
    bool _CheckPlayerSearchCondition(TFPlayer player, PlayerSearchCondition condition)
    {
        for (PlayerSearchType i = PlayerSearchType.Begin; i < PlayerSearchType.End; ++i)
        {
            var key = condition.searchType[(int)i];

            if (key == -1) continue;

            switch(i)
            {
                case PlayerSearchType.PreferredPos:
                    if ( player.caConstAttr.nPreferPosition1 != key )
                        return false;
                    break;
                case PlayerSearchType.Score:
                    if ( player.caConstAttr.nPlayerScoreRange != key ) 
                        return false;
                    break;
                case PlayerSearchType.PreferredFoot:
                    if ( (byte)player.caConstAttr.nPreferredFoot != (byte)key )
                        return false;
                    break;
                case PlayerSearchType.Age:
                    if ( player.caConstAttr.nAgeRange != key ) 
                        return false;
                    break;
                case PlayerSearchType.Height:
                    if ( player.caConstAttr.nHeightRange != key ) 
                        return false;
                    break;
                case PlayerSearchType.Weight:
                    if ( player.caConstAttr.nWeightRange != key ) 
                        return false;
                    break;
                // Begin has the same value as Nation, so this case compares nationality.
                case PlayerSearchType.Begin:
                    if ( player.caConstAttr.nNationality != key ) 
                        return false;
                    break;
            }
        }

        return true;
    }

    /// <summary>
    /// Case-insensitive substring match on the first name, then on the last name. Each player is
    /// added at most once, and an empty query returns an empty list.
    /// </summary>
    public void SearchPlayerByName(string name, out List<TFPlayer> result)
    {
        result = new List<TFPlayer>();
        if ( string.IsNullOrEmpty(name) ) return;

        foreach ( var kv in m_mPlayer )
        {
            var _player = kv.Value;

            if ( !_player.IsValid() ) continue;

            if ( _player.caConstAttr.sFirstName.ToLower().Contains(name.ToLower()) )
                result.Add(_player);
            else if( _player.caConstAttr.sLastName.ToLower().Contains(name.ToLower()) )
                result.Add(_player);
        }
    }

    /// <summary>
    /// Collects the valid players whose id is in the second column; ids that are missing or invalid
    /// are dropped without a log.
    /// </summary>
    bool LoadTransferDefaultPlayer(string[] rows)
    {
        Logger.Log("[TFPermanentData::LoadTransferDefaultPlayer] count of TransferDefaulePlayer = " + (rows.Length - 1));

        for ( int i = 0; i < rows.Length - 1; i++ )
        {
            string[] columns = rows[i].Split('|');

            int playerId = System.Convert.ToInt32(columns[1]);

            TFPlayer _player;
            if ( m_mPlayer.TryGetValue(playerId, out _player) && _player.IsValid() )
            {
                lTransferDefaultPlayer.Add(_player);
            }
        }

        return true;
    }

    #endregion

    /// <summary>
    /// Load series whose entries take a parser over split rows instead of a raw request. Each Add
    /// returns the loader so calls can be chained as LoadAll does.
    /// </summary>
    class DotDbSerieslLoader : DlcUtil.SeriesDownloader
    {
        public DotDbSerieslLoader Add(string _uri, System.Func<string[], bool> _loadCallback)
        {
            // The URI is lower-cased before registration, and the parser is wrapped so the series
            // gets back an error string instead of a bool.
            base.Add( _uri.ToLower(), (request) => { return _RunLoadCallback(request, _loadCallback); } );
            return this;
        }

        /// <summary>
        /// Returns the request's error unchanged if there is one. Otherwise it splits the text on
        /// '~', runs the parser, and turns a false result into "Db loading failure". An empty
        /// string means success.
        /// </summary>
        string _RunLoadCallback(IDlcRequest _request, System.Func<string[], bool> _loadCallback)
        {
            if ( !string.IsNullOrEmpty(_request.error) )
            {
                Logger.LogError(_request.error);
                return _request.error;
            }

            var content = _request.text;
            // Every parser expects this '~' split and skips the last element, which is the text
            // after the final separator.
            var rows = content.Split('~');

            var isSuccess = _loadCallback(rows);
            if ( !isSuccess )
            {
                Logger.LogError("Db loading failure");
            }
            return isSuccess ? string.Empty : "Db loading failure";
        }
    }

}
