/*
 * Holds a player's PvE world-tour state: the current StateStageSelect step, the selected
 * continent, country and city IDs, and per-continent clear progress. SetPvEStageData, given an
 * empty error string, rebuilds the continent, country and city UI position tables from hard-coded
 * coordinates, assigns atlas paths, and fills the per-continent stage counts and all-star
 * thresholds. The progress queries (GetContinentProgress, OfContinent, OfCountry, OfCity,
 * GetCurStageId) compare those counts with dictClearTourMap and dictStageList, which no method
 * here writes, and with tour tables read from the TFPermanentData singleton. OfContinent and
 * GetContinentProgress therefore need SetPvEStageData to have run first.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using NetworkModule;

using ArabicSupport;

/// <summary>
/// Exposes its tables as public mutable fields, so callers read and write the dictionaries and
/// arrays directly rather than through methods.
/// </summary>
public class PVEInfo
{
    /// <summary>
    /// A new instance starts outside the tour; EnterTour moves it to continent selection.
    /// </summary>
    public PVEInfo()
    {
        State = StateStageSelect.STATE_NONE;
    }

    /// <summary>
    /// The transition methods below treat this value as an integer, so they depend on the numeric
    /// order of the StateStageSelect members.
    /// </summary>
    public StateStageSelect State { get; set; }           //! 現在的 PVE State
    public uint ParentItemId { get; set; }                //! 點到的 ITEM ID

    /// <summary>
    /// GetSelectedStageID passes SelectedContientId, SelectedCountryId and SelectedCityId, in that
    /// order, to GetTourStageID; ResetPvEID sets all three to 0.
    /// </summary>
    public int SelectedCountryId { get; set; }
    public int SelectedContientId { get; set; }
    public int SelectedCityId { get; set; }
    /// <summary>
    /// Clears only the three selection IDs; State and the progress dictionaries are left unchanged.
    /// </summary>
    public void ResetPvEID()
    {
        this.SelectedCountryId = 0;
        this.SelectedContientId = 0;
        this.SelectedCityId = 0;
    }

    #region UI Map Data ( for VIP UI )
    /// <summary>
    /// Keyed by continent ID. The value is treated as a stage ID: OfContinent, OfCountry and OfCity
    /// divide it by 100 to get a country ID, so 1203 maps to country 12, and GetCurStageId also
    /// tries the value minus one.
    /// </summary>
    public Dictionary<int,int>      dictClearTourMap        = new Dictionary<int,int>();    ///< 每個 continent 最新解開的 stage id
    /// <summary>
    /// Keyed by stage ID. The value is used as a stage number within its continent:
    /// GetContinentProgress divides it by nContinentMaxStage and OfContinent compares it with
    /// fContinentLimitStage.
    /// </summary>
    public Dictionary<int,int>      dictStageList           = new Dictionary<int,int>();    ///< 紀錄每個 tour stage 之 state
    /// <summary>
    /// Only the array of seven slots is created here; each list stays null until assigned, and
    /// OfContinent reads aStageList[continent index][countStage], so that list must exist and be
    /// long enough before the check runs.
    /// </summary>
    public List<int>[]              aStageList              = new List<int>[7];             ///< 紀錄每個 continent 的 stage id 清單
	/// <summary>
	/// Treasure ID to open count; DecodeFromTreasure replaces the whole content on each call.
	/// </summary>
	public Dictionary<int,byte>     dictTreasureOpen        = new Dictionary<int,byte>();

    #endregion

    /// <summary>
    /// world tour info
    /// </summary>
    public List<PlayerInfo> m_listPlayer = new List<PlayerInfo>();

    public int nAllStarStageID;
    public int nJustClearStageID;

    public int nNowPlayingLeagueID;
    public int nNowPlayingLeagueType;
    public int nNowPlayingRound;
    public int nNowPlayingMatchSlot;

    public FriendInfo SelectedFriend;

    #region Stage and match info

    #region  Limit data of Continent
    ///< 每個 continent 幾個 stage、什麼時候可以 all star match
    private float fLimitStagePercent = 0.8f;
    /// <summary>
    /// Indexed by position in the continent list, not by continent ID. SetPvEStageData stores city
    /// count × 0.8 here, so 20 cities give 16.0; OfContinent reports STATE_ALLMATCH_POSSIBLE once
    /// the stage number reaches it.
    /// </summary>
    public float[] fContinentLimitStage = new float[7];
    /// <summary>
    /// Same indexing; holds the continent's city count minus one, floored at 0, so 20 cities give
    /// 19. With seven slots, a continent list longer than seven makes SetPvEStageData throw
    /// IndexOutOfRangeException.
    /// </summary>
    public int[] nContinentMaxStage = new int[7];
	#endregion
    #endregion




    #region Map Data
    /// <summary>
    /// Continent tables keyed by the names passed in InitContinent, such as "Africa" or "Europe1".
    /// Map, check and progress positions come from AddDictContinentData; button offsets are added
    /// directly in InitContinent.
    /// </summary>
    public Dictionary<string, Vector2> dictContinentMapPos = new Dictionary<string, Vector2>();
    public Dictionary<string, Vector2> dictContinentCheckPos = new Dictionary<string, Vector2>();
    public Dictionary<string, Vector2> dictContinentProgressPos = new Dictionary<string, Vector2>();
    public Dictionary<string, Vector2> dictMoContinentButtonPos = new Dictionary<string, Vector2>();
    public Dictionary<string, Vector2[]> dictContinentData = new Dictionary<string, Vector2[]>();
    #endregion

    #region Country Data
    /// <summary>
    /// Country tables keyed by the names passed in InitCountry; each AddDictCountryData call writes
    /// one entry into each of these three.
    /// </summary>
    public Dictionary<string, Vector2> dictCountryMapPos = new Dictionary<string, Vector2>();
    public Dictionary<string, Vector2> dictCountryCheckPos = new Dictionary<string, Vector2>();
    public Dictionary<string, Vector2> dictCountryFlagPos = new Dictionary<string, Vector2>();
    #endregion

    #region City Data
    /// <summary>
    /// Keyed by country ID × 100 + city position + 1 as computed in InitCity; dictCityCheckPos
    /// receives columns 0–1 of the Pos row and dictCityName columns 2–3.
    /// </summary>
    public Dictionary<int, Vector2> dictCityCheckPos = new Dictionary<int, Vector2>();
    public Dictionary<int, Vector2> dictCityName = new Dictionary<int, Vector2>();
    #endregion

	#region Atlas Data
	/// <summary>
	/// Resource paths filled by SetPvEStageData: continent ID to one of two continent atlas paths,
	/// and country ID to a PvEAtlas path shared by each run of six countries.
	/// </summary>
	public Dictionary<int, string> dictPvEContinentAtlas = new Dictionary<int, string>();
	public Dictionary<int, string> dictPvECountryAtlas   = new Dictionary<int, string>();
	#endregion

    // initial
    public void InitContinent()
    {
        // The Clear calls let InitContinent run more than once; without them later calls would hit
        // the duplicate-key branch in AddDictContinentData and keep the old positions.
        dictContinentCheckPos.Clear();
        dictContinentProgressPos.Clear();
        dictContinentMapPos.Clear();

        // Arguments per continent are check X/Y, progress X/Y and map X/Y, in the order
        // AddDictContinentData expects.
        AddDictContinentData("Asia&Oceania1", 415.5f  ,-55.0f   , 402.5f  , -143.5f , 403.5f    , -53.0f);
        AddDictContinentData("Asia&Oceania2", 129.5f  ,180.0f   , 226.5f  , 153.5f  , 226.5f    , 130.0f);
        AddDictContinentData("Africa"       , -125.0f ,80.0f    , -23.5f  , 50.5f   , -59.5f    , -5.0f);
        AddDictContinentData("America1"     , -441.5f ,211.0f   , -345.5f , 180.5f  , -359.0f   , 182.0f);
        AddDictContinentData("America2"     , -297.5f ,-40.0f   , -200.5f , -68.5f  , -236.5f   , -108.5f);
        AddDictContinentData("Europe1"      , 125.5f  ,287.0f   , 223.5f  , 260.5f  , 205.0f    , 235.5f);
        AddDictContinentData("Europe2"      , -134.5f ,212.0f   , -39.5f  , 186.5f  , -102.0f   , 219.5f);

        // AddDictContinentData does not touch button offsets, so this dictionary is cleared and
        // filled on its own.
        dictMoContinentButtonPos.Clear();
        // Adding through the IDictionary interface still calls Dictionary.Add, which throws
        // ArgumentException on a repeated key, so the Clear above is required on every call.
        IDictionary<string, Vector2> dictTemp = (IDictionary<string, Vector2>)dictMoContinentButtonPos;
        dictTemp.Add("Asia&Oceania1", new Vector2(6.0f, -26.0f));
        dictTemp.Add("Asia&Oceania2", new Vector2(-10.0f, -26.0f));
        dictTemp.Add("Africa", new Vector2(-10.0f, -26.0f));
        dictTemp.Add("America1", new Vector2(-10.0f, -26.0f));
        dictTemp.Add("America2", new Vector2(-10.0f, -26.0f));
        dictTemp.Add("Europe1", new Vector2(-10.0f, -22.0f));
        dictTemp.Add("Europe2", new Vector2(-10.0f, -26.0f));
    }
    public void InitCountry()
    {
        // Cleared first for the same reason as in InitContinent: AddDictCountryData keeps the
        // first value for a key and only logs a warning.
        dictCountryCheckPos.Clear();
        dictCountryFlagPos.Clear();
        dictCountryMapPos.Clear();

        // Arguments per country are check X/Y, flag X/Y and map X/Y.
        AddDictCountryData("Thailand",                   -174.0f ,185.0f    , -151.0f ,169.0f   , -155.0f   , 146.5f);
        AddDictCountryData("Indonesia",                  -39.0f  ,23.0f     , -14.0f  ,8.0f     , -24.0f    , 20.5f);
        AddDictCountryData("Philippines",                29.0f   ,125.0f    , 55.0f   ,111.0f   , 29.0f     , 139.5f);
        AddDictCountryData("Singapore",                  -140.0f ,67.0f     , -116.0f ,55.0f    , -141.0f   , 44.5f);
        AddDictCountryData("Vietnam",                    -119.0f ,138.0f    , -97.0f  ,122.0f   , -120.0f   , 172.5f);
        AddDictCountryData("Bangladesh",                 -259.0f ,258.0f    , -231.0f ,260.0f   , -252.0f   , 240.5f);
        AddDictCountryData("Myanmar",                    -213.0f ,221.0f    , -184.0f ,221.0f   , -196.0f   , 201.5f);
        AddDictCountryData("Malaysia",                   -49.0f  ,82.0f     , -23.0f  ,69.0f    , -87.0f    , 65.5f);
        AddDictCountryData("New Zealand",                294.0f  ,-170.0f   , 277.0f  ,-202.0f  , 302.0f    , -172.5f);
        AddDictCountryData("Australia",                  55.0f   ,-81.0f    , 79.0f   ,-97.0f   , 107.0f    , -117.5f);
        AddDictCountryData("India",                      -103.0f ,145.0f    , -72.5f  ,132.0f   , -67.0f    , 103.0f);
        AddDictCountryData("Korea DPR",                  194.0f  ,255.0f    , 225.0f  ,261.0f   , 209.0f    , 236.0f);
        AddDictCountryData("Iraq",                       -326.0f ,196.0f    , -297.0f ,183.0f   , -309.0f   , 182.0f);
        AddDictCountryData("China PR",                   5.0f    ,200.0f    , 35.0f   ,187.0f   , 64.0f     , 189.0f);
        AddDictCountryData("Saudi Arabia",               -328.0f ,111.0f    , -299.0f ,98.0f    , -299.0f   , 118.0f);
        AddDictCountryData("Uzbekistan",                 -186.0f ,252.0f    , -155.0f ,240.5f   , -180.0f   , 245.0f);
        AddDictCountryData("United Arab Emirates",       -250.0f ,131.0f    , -221.0f ,118.0f   , -245.0f   , 117.0f);
        AddDictCountryData("Korea Republic",             218.0f  ,225.0f    , 246.0f  ,218.0f   , 211.0f    , 204.0f);
        AddDictCountryData("Japan",                      230.0f  ,186.0f    , 258.0f  ,174.0f   , 273.0f    , 221.0f);
        AddDictCountryData("Iran",                       -252.0f ,208.0f    , -219.0f ,195.0f   , -247.0f   , 177.0f);
        AddDictCountryData("Uganda",                     122.0f  ,45.0f     , 150.0f  ,31.0f    , 121.0f    , 17.0f);
        AddDictCountryData("Morocco",                    -161.0f ,255.0f    , -133.0f ,242.0f   , -144.0f   , 236.0f);
        AddDictCountryData("Togo",                       -96.0f  ,102.0f    , -68.0f  ,88.0f    , -93.0f    , 66.0f);
        AddDictCountryData("South Africa",               66.0f   ,-175.0f   , 95.0f   ,-188.0f  , 67.0f     , -191.0f);
        AddDictCountryData("Cameroon",                   -10.0f  ,51.0f     , 19.0f   ,38.0f    , -18.0f    , 57.0f);
        AddDictCountryData("Tunisia",                    -30.0f  ,259.0f    , -1.0f   ,247.0f   , -33.0f    , 252.0f);
        AddDictCountryData("Nigeria",                    -22.0f  ,113.0f    , 8.0f    ,100.0f   , -42.0f    , 69.0f);
        AddDictCountryData("Mali",                       -143.0f ,158.0f    , -114.0f ,145.0f   , -136.0f   , 124.0f);
        AddDictCountryData("Egypt",                      82.0f   ,221.0f    , 111.0f  ,208.0f   , 108.0f    , 198.0f);
        AddDictCountryData("Algeria",                    -112.0f ,196.0f    , -83.0f  ,183.0f   , -88.0f    , 209.0f);
        AddDictCountryData("Ghana",                      -114.0f ,66.0f     , -85.0f  ,53.0f    , -107.0f   , 62.0f);
        AddDictCountryData("Ivory Coast",                -148.0f ,59.0f     , -148.0f ,25.0f    , -139.0f   , 59.0f);
        AddDictCountryData("Canada",                     -188.0f ,242.0f    , -157.0f ,228.0f   , 47.0f     , 199.0f);
        AddDictCountryData("Cuba",                       145.0f  ,-54.0f    , 176.0f  ,-50.0f   , 164.0f    , -89.0f);
        AddDictCountryData("Jamaica",                    187.0f  ,-103.0f   , 216.0f  ,-115.0f  , 184.0f    , -123.0f);
        AddDictCountryData("Honduras",                   85.0f   ,-127.0f   , 114.0f  ,-137.0f  , 101.0f    , -155.0f);
        AddDictCountryData("Panama",                     173.0f  ,-193.0f   , 207.0f  ,-195.0f  , 156.0f    , -209.0f);
        AddDictCountryData("Costa Rica",                 120.0f  ,-171.0f   , 150.0f  ,-160.0f  , 119.0f    , -198.0f);
        AddDictCountryData("Mexico",                     -55.0f  ,-55.0f    , -25.0f  ,-68.0f   , -35.0f    , -71.0f);
        AddDictCountryData("United States",              -129.0f ,141.0f    , -99.0f  ,127.0f   , 23.0f     , 76.0f);
        AddDictCountryData("Bolivia",                    -70.0f  ,23.0f     , -40.0f  ,9.0f     , -20.0f    , 6.0f);
        AddDictCountryData("Paraguay",                   26.0f   ,-54.0f    , 56.0f   ,-68.0f   , 33.0f     , -73.0f);
        AddDictCountryData("Peru",                       -144.0f ,105.0f    , -114.0f ,91.0f    , -140.0f   , 80.0f);
        AddDictCountryData("Venezuela",                  -30.0f  ,255.0f    , 1.0f    ,242.0f   , -50.0f    , 233.0f);
        AddDictCountryData("Ecuador",                    -166.0f ,181.0f    , -135.0f ,168.0f   , -171.0f   , 160.0f);
        AddDictCountryData("Chile",                      -82.0f  ,-62.0f    , -51.0f  ,-75.0f   , -89.0f    , -129.0f);
        AddDictCountryData("Brazil",                     30.0f   ,75.0f     , 61.0f   ,62.0f    , 76.0f     , 18.0f);
        AddDictCountryData("Uruguay",                    48.0f   ,-164.0f   , 79.0f   ,-177.0f  , 60.0f     , -178.0f);
        AddDictCountryData("Colombia",                   -151.0f ,249.0f    , -120.0f ,236.0f   , -118.0f   , 208.0f);
        AddDictCountryData("Argentina",                  -76.0f  ,-141.0f   , -45.0f  ,-154.0f  , -9.0f     , -154.0f);
        AddDictCountryData("Poland",                     -134.0f ,64.0f     , -103.0f ,51.0f    , -102.0f   , 44.0f);
        AddDictCountryData("Finland",                    -48.0f  ,258.0f    , -17.0f  ,245.0f   , -17.0f    , 248.0f);
        AddDictCountryData("Norway",                     -264.0f ,256.0f    , -233.0f ,242.0f   , -225.0f   , 227.0f);
        AddDictCountryData("Turkey",                     67.0f   ,-170.0f   , 98.0f   ,-183.0f  , 94.0f     , -181.0f);
        AddDictCountryData("Slovenia",                   -167.0f ,-42.0f    , -158.0f ,-8.0f    , -152.0f   , -63.0f);
        AddDictCountryData("Serbia",                     -85.0f  ,-57.0f    , -55.0f  ,-70.0f   , -80.0f    , -99.0f);
        AddDictCountryData("Sweden",                     -158.0f ,213.0f    , -128.0f ,200.0f   , -147.0f   , 197.0f);
        AddDictCountryData("Russia",                     136.0f  ,161.0f    , 167.0f  ,148.0f   , 188.0f    , 68.0f);
        AddDictCountryData("Bosnia Herzegovina",         -110.0f ,-92.0f    , -79.0f  ,-98.0f   , -117.0f   , -101.0f);
        AddDictCountryData("Ukraine",                    -14.0f  ,10.0f     , 15.0f   ,-3.0f    , 42.0f     , -21.0f);
        AddDictCountryData("Croatia",                    -147.0f ,-72.0f    , -187.0f ,-102.0f  , -131.0f   , -91.0f);
        AddDictCountryData("Greece",                     -73.0f  ,-175.0f   , -44.0f  ,-188.0f  , -51.0f    , -178.0f);
        AddDictCountryData("Albania",                    -88.0f  ,-135.0f   , -55.0f  ,-133.0f  , -94.0f    , -139.0f);
        AddDictCountryData("Wales",                      -141.0f ,133.0f    , -113.0f ,121.0f   , -143.0f   , 123.0f);
        AddDictCountryData("Scotland",                   -152.0f ,259.0f    , -125.0f ,247.0f   , -152.0f   , 239.0f);
        AddDictCountryData("Hungary",                    177.0f  ,11.0f     , 205.0f  ,0.0f     , 210.0f    , 3.0f);
        AddDictCountryData("Romania",                    262.0f  ,-36.0f    , 291.0f  ,-46.0f   , 292.0f    , -24.0f);
        AddDictCountryData("Czech Republic",             123.0f  ,66.0f     , 152.0f  ,56.0f    , 149.0f    , 62.0f);
        AddDictCountryData("Denmark",                    48.0f   ,240.0f    , 77.0f   ,230.0f   , 71.0f     , 218.0f);
        AddDictCountryData("France",                     -99.0f  ,11.0f     , -70.0f  ,0.0f     , -57.0f    , -2.0f);
        AddDictCountryData("England",                    -120.0f ,201.0f    , -91.0f  ,191.0f   , -111.0f   , 142.0f);
        AddDictCountryData("Belgium",                    -8.0f   ,93.0f     , 21.0f   ,83.0f    , -16.0f    , 79.0f);
        AddDictCountryData("Switzerland",                23.0f   ,11.0f     , 52.0f   ,0.0f     , 41.0f     , -4.0f);
        AddDictCountryData("Italy",                      98.0f   ,-77.0f    , 127.0f  ,-87.0f   , 107.0f    , -108.0f);
        AddDictCountryData("Portugal",                   -205.0f ,-164.0f   , -176.0f ,-175.0f  , -203.0f   , -158.0f);
        AddDictCountryData("Germany",                    83.0f   ,106.0f    , 112.0f  ,95.0f    , 76.0f     , 96.0f);
        AddDictCountryData("Spain",                      -162.0f ,-115.0f   , -133.0f ,-125.0f  , -127.0f   , -149.0f);
        AddDictCountryData("Holland",                    12.0f   ,160.0f    , 40.0f   ,145.0f   , -3.0f     , 122.0f);
        // The AllStar entries share one coordinate triple and go into the same three dictionaries
        // as the named countries.
        AddDictCountryData("AllStar1"  ,                 0.0f    ,-1000.0f  , 0.0f    , -1000.0f , 0.0f      , -1000.0f);
        AddDictCountryData("AllStar2"  ,                 0.0f    ,-1000.0f  , 0.0f    , -1000.0f , 0.0f      , -1000.0f);
        AddDictCountryData("AllStar3"  ,                 0.0f    ,-1000.0f  , 0.0f    , -1000.0f , 0.0f      , -1000.0f);
        AddDictCountryData("AllStar4"  ,                 0.0f    ,-1000.0f  , 0.0f    , -1000.0f , 0.0f      , -1000.0f);
        AddDictCountryData("AllStar5"  ,                 0.0f    ,-1000.0f  , 0.0f    , -1000.0f , 0.0f      , -1000.0f);
        AddDictCountryData("AllStar6"  ,                 0.0f    ,-1000.0f  , 0.0f    , -1000.0f , 0.0f      , -1000.0f);
        AddDictCountryData("AllStar7"  ,                 0.0f    ,-1000.0f  , 0.0f    , -1000.0f , 0.0f      , -1000.0f);
    }
    public void InitCity()
    {
        // Rows are matched to cities only by position: InitCity walks continents 1 to 7, each
        // continent's country list and each country's city list, taking the next row each time.
        // Inserting, removing or reordering a city in those tables shifts every later row, and
        // visiting more cities than there are rows throws IndexOutOfRangeException.
        float[,] Pos =
        {
            // float fCheckPosX, float fCheckPosY, float fNameX, float fNameY
            {74f, 62f, 73.5f, 46f}, {25f, -80f, 26.5f, -95f}, {-94f, -1f, -92.5f, -17f}, {-211f, 223f, -208.5f, 208f}, {38f, 133f, 37.5f, 118f},
            {-300f, 143f, -300.5f, 128f}, {184f, 129f, 182.5f, 113.5f}, {278f, 4f, 277.5f, -11f}, {68f, -54f, 68f, -69f}, {-106f, -24f, -107f, -39f},
            {3f, -10f, 3f, -25f}, {-166f, 75f, -165.5f, 59f}, {19f, 55f, 20.5f, 40f}, {193f, 27f, 194.5f, 11f}, {108f, -61f, 108.5f, -76.5f},
            {-46f, -197f, -42.5f, -196f}, {-113f, -102f, -113.5f, -113f}, {-124f, 242f, -129.5f, 228f}, {-42f, 167f, -44.5f, 152f}, {62f, 185f, 62.5f, 185f},
            {87f, 147f, 84.5f, 131f}, {40f, 83f, 36.5f, 68f}, {-8f, 14f, -12.5f, 0f}, {-51f, 51f, -49.5f, 47f}, {-187f, 222f, -186.5f, 207f},
            {101f, 212f, 100.5f, 196f}, {122f, 67f, 122.5f, 51.5f}, {168f, -187f, 174.5f, -180f}, {-45f, -15f, -44.5f, -30f}, {82f, -170f, 80.5f, -186f},
            {239f, -66f, 238.5f, -81f}, {163f, 83f, 165.5f, 68f}, {95f, 180f, 92.5f, 163f}, {113f, 253f, 115.5f, 237f}, {48f, 210f, 47.5f, 193.5f},
            {-147f, 75f, -145.5f, 58f}, {-87f, -81f, -85.5f, -97f}, {53f, -87f, 53.5f, -103f}, {-11f, 70f, -9.5f, 54f}, {130f, -183f, 129.5f, -197.5f},
            {-23f, -139f, -22.5f, -153f}, {28f, -22f, 30.5f, -37f}, {-5f, 51f, -2.5f, 35f}, {-76f, 251f, -73.5f, 236f}, {-37f, -179f, -31.5f, -194f},
            {47f, -42f, 49.5f, -56f}, {75f, 64f, 73.5f, 48f}, {146f, 234f, 146.5f, 218f}, {132f, 71f, 134.5f, 55f}, {-251f, 36f, -240f, 16f},
            {85f, -18f, 86.5f, -34f}, {172f, -72f, 172f, -88f}, {284f, 125f, 285.5f, 110.5f}, {296f, 79f, 301f, 63f}, {269f, -2f, 272f, -17f},
            {0f, -1000f, 0f, -1000f},
            {-160f, 128f, -160f, 112f}, {-124f, 27f, -124f, 11f}, {13f, -99f, 13f, -114f}, {206f, 112f, 206f, 97f}, {38f, 212f, 37f, 196f},
            {-42f, 257f, -43f, 241f}, {-110f, 20f, -110f, 4f}, {-49f, 147f, -48f, 131f}, {128f, 214f, 128f, 197f}, {65f, 34f, 65f, 20f},
            {-92f, -63f, -92f, -79f}, {-89f, 254f, -89f, 237f}, {-29f, 212f, -28f, 196f}, {71f, -8f, 71f, -24f}, {194f, -160f, 194f, -176f},
            {-36f, -58f, -36f, -75f}, {-27f, 50f, -27f, 33f}, {-137f, 21f, -137f, 5f}, {6f, -131f, 6f, -146f}, {150f, 25f, 150f, 10f},
            {28f, 20f, 28f, 4f}, {-123f, 140f, -123f, 124f}, {82f, 199f, 82f, 183f}, {-100f, -172f, -100f, -187f}, {-184f, 29f, -184f, 13f},
            {-289f, 179f, -289f, 163f}, {-31f, 97f, -31f, 81f}, {160f, 119f, 160f, 103f}, {60f, 28f, 60f, 12f}, {-320f, 173f, -320f, 157f},
            {-270f, 88f, -270f, 72f}, {-86f, -47f, -86f, -63f}, {-1f, -113f, -1f, -129f}, {78f, -21f, 78f, -36f}, {195f, 75f, 195f, 60f},
            {112f, -108f, 112f, -125f}, {186f, 34f, 186f, 18f}, {231f, 118f, 231f, 103f}, {146f, 253f, 146f, 237f}, {7f, 138f, 7f, 122f},
            {-181f, -41f, -181f, -56f}, {-79f, 163f, -79f, 147f}, {183f, -11f, 183f, -27f}, {150f, -136f, 150f, -152f}, {-115f, -138f, -115f, -154f},
            {-52f, 39f, -52f, 22f}, {-109f, 208f, -109f, 193f}, {-195f, -138f, -195f, -153f}, {-98f, 27f, -98f, 12f}, {58f, 43f, 58f, 26f},
            {127f, 75f, 110f, 42f}, {199f, 66f, 199f, 50f}, {268f, 108f, 268f, 92f}, {114f, -184f, 114f, -197f}, {-22f, -89f, -22f, -105f},
            {-164f, -14f, -164f, -29f}, {-54f, 43f, -54f, 27f}, {240f, 202f, 240f, 187f}, {-65f, 177f, -65f, 162f}, {-132f, 250f, -132f, 234f},
            {0f, -1000f, 0f, -1000f},
            {22f, 219f, 22f, 202f}, {27f, 90f, 27f, 74f}, {116f, 25f, 116f, 10f}, {186f, -55f, 186f, -70f}, {184f, -106f, 184f, -122f},
            {65f, -137f, 65f, -144f}, {-13f, -151f, -13f, -169f}, {-113f, -132f, -113f, -148f}, {-41f, -23f, -41f, -38f}, {24f, 33f, 24f, 17f},
            {112f, 80f, 112f, 64f}, {166f, 165f, 166f, 150f}, {87f, 167f, 81f, 151f}, {-47f, 223f, -47f, 207f}, {22f, 139f, 22f, 124f},
            {18f, 75f, 18f, 60f}, {17f, -62f, 17f, -79f}, {25f, -197f, 25f, -207f}, {-204f, -147f, -204f, -162f}, {-64f, -156f, -64f, -164f},
            {78f, -147f, 78f, -166f}, {172f, -100f, 172f, -119f}, {296f, 47f, 291f, 30f}, {220f, 191f, 220f, 174f}, {186f, 233f, 186f, 224f},
            {102f, 254f, 102f, 238f}, {52f, 189f, 52f, 173f}, {61f, 84f, 61f, 68f}, {-106f, -14f, -106f, -30f}, {-144f, -89f, -144f, -105f},
            {-47f, -99f, -47f, -115f}, {129f, -93f, 129f, -108f}, {110f, 54f, 110f, 40f}, {55f, 32f, 55f, 13f}, {-110f, 102f, -110f, 86f},
            {-37f, 182f, -37f, 163f}, {12f, 227f, 12f, 225f}, {62f, 194f, 62f, 177f}, {255f, 196f, 255f, 178f}, {148f, 189f, 148f, 172f},
            {17f, 206f, 17f, 190f}, {-25f, 155f, -25f, 139f}, {-141f, 121f, -141f, 105f}, {-115f, 53f, -112f, 24f}, {-49f, 58f, -49f, 40f},
            {233f, 131f, 233f, 114f}, {44f, 46f, 44f, 28f}, {11f, -12f, 11f, -29f}, {-16f, -59f, -16f, -75f}, {-59f, 2f, -59f, -15f},
            {-131f, -41f, -131f, -58f}, {51f, -160f, 51f, -176f}, {42f, -34f, 42f, -50f}, {-42f, 28f, -42f, 11f}, {-62f, 142f, -62f, 125f},
            {35f, 207f, 35f, 189f}, {-38f, 210f, -38f, 192f}, {-275f, 109f, -275f, 92f}, {-166f, 152f, -166f, 135f}, {-154f, 88f, -154f, 71f},
            {122f, 42f, 122f, 25f}, {269f, 83f, 269f, 67f}, {177f, 161f, 177f, 144f}, {-45f, 183f, -45f, 166f}, {31f, 258f, 31f, 240f},
            {30f, 167f, 30f, 150f}, {-38f, 58f, -38f, 42f}, {-55f, 13f, -55f, -3f}, {-30f, -52f, -30f, -68f}, {83f, -139f, 83f, -155f},
            {205f, -37f, 205f, -50f}, {29f, 26f, 29f, 10f}, {-49f, 65f, -46f, 70f}, {-212f, 147f, -212f, 130f}, {-25f, 179f, -24f, 191f},
            {36f, 156f, 36f, 140f},
            {0f, -1000f, 0f, -1000f},
            {-208f, 137f, -208f, 121f}, {-218f, 71f, -218f, 55f}, {-22f, 55f, -22f, 39f}, {179f, -48f, 179f, -64f}, {222f, -19f, 222f, -35f},
            {283f, -53f, 216f, -82f}, {184f, 32f, 184f, 16f}, {67f, 87f, 67f, 71f}, {-44f, 127f, -44f, 111f}, {-178f, 204f, -178f, 188f},
            {-309f, 242f, -309f, 226f}, {-229f, 186f, -229f, 170f}, {-321f, 125f, -321f, 109f}, {-171f, 44f, -171f, 28f}, {-39f, 10f, -39f, -6f},
            {103f, 24f, 64f, -9f}, {166f, 17f, 166f, 0f}, {-95f, 247f, -95f, 230f}, {-111f, 185f, -111f, 168f}, {-93f, 70f, -88f, 77f},
            {-58f, 26f, -54f, 34f}, {4f, -10f, 4f, -25f}, {-227f, 64f, -228f, 49f}, {12f, 9f, 12f, -6f}, {84f, 48f, 84f, 33f},
            {115f, 79f, 115f, 64f}, {206f, 138f, 206f, 123f}, {247f, 163f, 247f, 148f}, {-128f, 10f, -128f, -5f}, {-170f, 53f, -167f, 52f},
            {-133f, 135f, -133f, 118f}, {-50f, 86f, -50f, 69f}, {12f, -16f, 12f, -33f}, {184f, -35f, 185f, -52f}, {-228f, 235f, -228f, 218f},
            {-63f, 218f, -63f, 201f}, {28f, 97f, 28f, 80f}, {-14f, 39f, -14f, 22f}, {32f, -86f, 36f, -77f}, {103f, -123f, 97f, -145f},
            {174f, -130f, 174f, -146f}, {-289f, 245f, -289f, 230f}, {-287f, 102f, -288f, 86f}, {-241f, 46f, -241f, 30f}, {12f, 29f, 11f, 13f},
            {26f, 116f, 26f, 101f}, {97f, 159f, 102f, 166f}, {127f, 110f, 128f, 94f}, {144f, 40f, 145f, 24f}, {224f, 116f, 225f, 101f},
            {0f, -1000f, 0f, -1000f},
            {223f, 165f, 224f, 150f}, {118f, -98f, 118f, -114f}, {47f, 40f, 48f, 24f}, {81f, 82f, 81f, 66f}, {25f, 195f, 26f, 179f},
            {-106f, 252f, -106f, 236f}, {135f, 202f, 136f, 187f}, {209f, -19f, 209f, -35f}, {125f, -154f, 125f, -170f}, {31f, -4f, 32f, -20f},
            {-7f, 21f, -48f, -11f}, {56f, -161f, 56f, -177f}, {40f, -58f, 40f, -74f}, {-40f, -38f, -80f, -68f}, {-184f, 175f, -186f, 160f},
            {-203f, 135f, -205f, 119f}, {-172f, 85f, -174f, 70f}, {-130f, -4f, -132f, -20f}, {211f, 146f, 209f, 130f}, {241f, 65f, 239f, 49f},
            {-294f, 29f, -296f, 14f}, {-262f, 201f, -264f, 186f}, {-132f, 163f, -134f, 147f}, {-56f, 168f, -58f, 152f}, {5f, 189f, 3f, 173f},
            {-43f, 199f, -45f, 183f}, {-31f, 136f, -32f, 121f}, {0f, 77f, -2f, 61f}, {-32f, -1f, -33f, -17f}, {-80f, -121f, -82f, -137f},
            {57f, -24f, 56f, -40f}, {72f, 84f, 70f, 68f}, {-54f, -188f, -55f, -204f}, {-43f, -89f, -45f, -105f}, {-24f, -11f, -26f, -27f},
            {51f, 146f, 49f, 130f}, {72f, 199f, 70f, 183f}, {79f, 259f, 78f, 243f}, {53f, -96f, 51f, -112f}, {81f, 4f, 79f, -11f},
            {156f, 55f, 154f, 39f}, {231f, 73f, 229f, 58f}, {192f, 153f, 190f, 137f}, {99f, 231f, 97f, 215f}, {-178f, 201f, -180f, 186f},
            {-186f, 98f, -187f, 82f}, {-1f, 163f, -3f, 147f}, {69f, -126f, 67f, -141f}, {-21f, -179f, -23f, -195f}, {-51f, 256f, -53f, 240f},
            {-109f, 146f, -111f, 130f}, {-92f, 13f, -94f, -3f}, {-101f, -66f, -103f, -82f}, {-143f, -140f, -182f, -172f}, {-79f, -162f, -77f, -178f},
            {-13f, -78f, -11f, -94f}, {-45f, 205f, -44f, 190f}, {-40f, 136f, -39f, 121f}, {-12f, 7f, -6f, 14f}, {15f, -27f, 7f, -50f},
            {88f, -48f, 89f, -61f}, {136f, -106f, 137f, -122f},
            {0f, -1000f, 0f, -1000f},
            {-272f, 167f, -272f, 151f}, {-33f, 254f, -33f, 238f}, {-134f, 65f, -134f, 49f}, {-124f, -59f, -124f, -75f}, {48f, -157f, 48f, -173f},
            {169f, -160f, 169f, -176f}, {110f, 48f, 110f, 32f}, {-26f, 240f, -26f, 224f}, {-18f, -7f, -18f, -23f}, {-162f, 10f, -162f, -6f},
            {-98f, -69f, -98f, -85f}, {-176f, -71f, -178f, -86f}, {-158f, -151f, -161f, -166f}, {-52f, -169f, -55f, -184f}, {60f, 234f, 57f, 219f},
            {-98f, 150f, -101f, 135f}, {-146f, -18f, -149f, -33f}, {-126f, -131f, -129f, -146f}, {-32f, -193f, -35f, -208f}, {30f, -125f, 27f, -140f},
            {67f, -55f, 64f, -70f}, {-133f, 197f, -136f, 182f}, {-112f, 145f, -115f, 130f}, {-133f, 30f, -136f, 15f}, {-25f, -138f, -28f, -153f},
            {162f, 77f, 159f, 62f}, {-33f, 106f, -36f, 91f}, {-41f, 206f, -44f, 191f}, {-335f, 67f, -338f, 52f}, {-170f, -15f, -173f, -30f},
            {39f, -15f, 36f, -30f}, {262f, 38f, 259f, 23f}, {326f, 162f, 280f, 130f}, {21f, 191f, 21f, 176f}, {-75f, 156f, -76f, 141f},
            {254f, 233f, 254f, 217f}, {162f, 139f, 161f, 124f}, {-114f, 177f, -115f, 162f}, {-70f, 39f, -70f, 24f}, {-13f, 69f, -14f, 54f},
            {258f, -111f, 257f, -126f}, {187f, -90f, 191f, -73f}, {-20f, -16f, -18f, -31f}, {-21f, 183f, -19f, 168f}, {38f, 199f, 39f, 184f},
            {43f, 118f, 45f, 103f}, {143f, 237f, 141f, 221f}, {76f, 146f, 74f, 130f}, {84f, 41f, 82f, 25f}, {-43f, -14f, -45f, -30f},
            {-78f, -137f, -80f, -153f}, {27f, -100f, 25f, -116f}, {115f, -41f, 113f, -57f}, {146f, 125f, 147f, 110f}, {144f, 44f, 146f, 29f},
            {63f, 78f, 68f, 83f}, {-2f, 19f, 1f, 4f}, {-84f, -52f, -82f, -67f}, {-198f, -29f, -196f, -44f}, {-238f, 75f, -236f, 60f},
            {-140f, 211f, -137f, 196f}, {9f, 198f, 12f, 183f}, {109f, 213f, 112f, 198f}, {174f, 148f, 177f, 133f}, {-8f, 63f, -5f, 48f},
            {-29f, -154f, -26f, -169f}, {80f, -23f, 83f, -38f}, {-181f, -117f, -178f, -132f}, {108f, -84f, 110f, -99f}, {235f, -48f, 238f, -63f},
            {252f, 31f, 255f, 16f}, {346f, 81f, 289f, 50f}, {159f, 215f, 158f, 199f}, {59f, 170f, 58f, 154f}, {-180f, 243f, -180f, 226f},
            {27f, -143f, 26f, -159f}, {-114f, -46f, -115f, -62f}, {-208f, 158f, -209f, 142f}, {-79f, 178f, -79f, 162f}, {214f, 127f, 214f, 111f},
            {296f, 189f, 296f, 173f}, {-28f, 235f, -28f, 219f}, {357f, 231f, 295f, 198f}, {230f, 231f, 231f, 229f}, {112f, 160f, 110f, 145f},
            {2f, 1f, 1f, -14f}, {59f, -69f, 57f, -84f}, {-64f, -131f, -66f, -146f}, {195f, -192f, 199f, -183f},
            {0f, -1000f, 0f, -1000f},
            {-14f, 248f, -15f, 234f}, {-24f, 180f, -25f, 165f}, {10f, 125f, 9f, 110f}, {-10f, 54f, -11f, 39f}, {-60f, -101f, -61f, -116f},
            {25f, -147f, 23f, -162f}, {127f, -181f, 126f, -196f}, {12f, 149f, 11f, 134f}, {108f, 186f, 106f, 171f}, {234f, 92f, 233f, 77f},
            {147f, -41f, 145f, -56f}, {10f, -158f, 9f, -173f}, {122f, -143f, 121f, -158f}, {-249f, 91f, -250f, 76f}, {6f, 133f, 5f, 118f},
            {185f, 226f, 184f, 211f}, {276f, 136f, 275f, 122f}, {120f, -56f, 119f, -71f}, {-5f, -73f, -6f, -88f}, {-209f, -27f, -210f, -42f},
            {148f, 129f, 147f, 114f}, {100f, 232f, 99f, 217f}, {-196f, 180f, -198f, 166f}, {-244f, 50f, -245f, 35f}, {-66f, -90f, -67f, -105f},
            {76f, -131f, 75f, -146f}, {95f, -72f, 94f, -87f}, {320f, 72f, 271f, 37f}, {187f, 11f, 187f, -4f}, {141f, -38f, 141f, -53f},
            {-83f, 8f, -83f, -7f}, {-224f, 59f, -224f, 44f}, {-191f, 192f, -191f, 177f}, {-106f, 115f, -106f, 100f}, {-24f, 230f, -24f, 215f},
            {-13f, 116f, -13f, 101f}, {-64f, 64f, -64f, 49f}, {-178f, -62f, -177f, -77f}, {27f, -81f, 28f, -96f}, {255f, -32f, 255f, -47f},
            {-169f, 115f, -169f, 100f}, {-122f, -43f, -122f, -58f}, {-29f, -123f, -29f, -137f}, {152f, -140f, 152f, -155f}, {232f, -109f, 232f, -124f},
            {123f, 15f, 123f, 0f}, {186f, 209f, 186f, 195f}, {92f, 241f, 92f, 226f}, {10f, 222f, 10f, 207f}, {142f, 149f, 142f, 134f},
            {142f, 56f, 142f, 41f}, {104f, 21f, 104f, 6f}, {63f, 6f, 12f, -26f}, {141f, -26f, 141f, -41f}, {88f, -136f, 88f, -151f},
            {143f, -192f, 147f, -193f}, {213f, -138f, 212f, -151f}, {320f, -9f, 269f, -41f}, {85f, 182f, 85f, 166f}, {-56f, 119f, -55f, 103f},
            {-118f, -23f, -118f, -39f}, {-9f, -70f, -9f, -86f}, {180f, -65f, 180f, -81f}, {71f, 55f, 72f, 39f}, {283f, 246f, 283f, 230f},
            {276f, 189f, 276f, 173f}, {133f, 41f, 133f, 25f}, {156f, -73f, 156f, -90f}, {109f, -173f, 109f, -189f}, {2f, -136f, 2f, -152f},
            {-43f, -52f, -43f, -68f}, {-71f, -14f, -66f, -10f}, {22f, 64f, 28f, 68f}, {201f, 186f, 202f, 171f}, {99f, 209f, 100f, 195f},
            {66f, 173f, 68f, 158f}, {-23f, -72f, -22f, -87f}, {-317f, -99f, -316f, -114f}, {-240f, -16f, -239f, -31f}, {-106f, 80f, -105f, 65f},
            {-282f, 186f, -283f, 171f}, {-200f, 136f, -199f, 122f}, {-178f, 224f, -176f, 210f}, {-64f, 219f, -63f, 205f}, {-69f, 148f, -68f, 133f},
            {53f, 72f, 54f, 57f}, {144f, -57f, 146f, -72f}, {239f, -128f, 240f, -142f}, {146f, -185f, 147f, -200f}, {25f, -100f, 26f, -115f},
            {-23f, 230f, -23f, 214f}, {-46f, 175f, -45f, 159f}, {31f, 104f, 32f, 89f}, {-22f, 38f, -21f, 22f}, {119f, -144f, 120f, -160f},
            {30f, -190f, 30f, -205f}, {-107f, -164f, -106f, -180f}, {61f, -168f, 63f, -183f}, {-54f, -139f, -53f, -154f}, {-73f, -33f, -72f, -48f},
            {-162f, 45f, -161f, 30f}, {-30f, 144f, -29f, 129f}, {-74f, 204f, -73f, 189f}, {-19f, 243f, -18f, 228f}, {64f, 121f, 65f, 107f},
            {142f, 148f, 143f, 133f}, {26f, 258f, 28f, 244f}, {-54f, 145f, -53f, 130f}, {-103f, 101f, -102f, 86f}, {-112f, -140f, -111f, -155f},
            {-25f, -189f, -24f, -204f}, {153f, -109f, 154f, -124f}, {185f, -16f, 186f, -31f}, {317f, 128f, 266f, 96f}, {-9f, 45f, -8f, 29f},
            {0f, -1000f, 0f, -1000f},
        };

        // Both city dictionaries are cleared so a second call rebuilds them instead of logging
        // duplicates and keeping old positions.
        dictCityCheckPos.Clear();
        dictCityName.Clear();

        // Row cursor into Pos; it keeps counting across countries and continents instead of
        // restarting.
        int idx = 0;

        // Uses continent IDs 1 through 7 directly, not the continent list that SetPvEStageData
        // walks.
        for (int i = 1; i <= 7; i++)
        {
            List<TFTourCountry> countryTable = Singleton<TFPermanentData>.UniqueInstance.GetTourCountryList(i);

            for (int j = 0; j < countryTable.Count; j++)
            {
                // The order of cities in the returned list decides both their Pos row and the k
                // used in the key below.
                List<TFTourCity> cityTable = Singleton<TFPermanentData>.UniqueInstance.GetTourCityList(countryTable[j].nCountryID);

                for (int k = 0; k < cityTable.Count; k++)
                {
                    // Key is the city's country ID × 100 + k + 1, so the third city (k = 2) of
                    // country 12 gets 1203, the same form OfCity builds as compareId.
                    AddDictCityData(cityTable[k].nCountryID * 100 + k + 1, Pos[idx, 0], Pos[idx, 1], Pos[idx, 2], Pos[idx, 3]);
                    idx++;
                }
            }
        }
    }

    // setter
    public void AddDictCityData(int nKey, float fCheckPosX, float fCheckPosY, float fNameX, float fNameY)
    {
        // Each dictionary is checked on its own; a repeated key logs a warning and keeps the first
        // position instead of throwing.
        if (!dictCityCheckPos.ContainsKey(nKey))
        {
            Vector2 vTemp = new Vector2(fCheckPosX, fCheckPosY);
            dictCityCheckPos.Add(nKey, vTemp);
        }
        else
        {
            Debug.LogWarning("Duplication PVE Map Data?");
        }

        if (!dictCityName.ContainsKey(nKey))
        {
            Vector2 vTemp = new Vector2(fNameX, fNameY);
            dictCityName.Add(nKey, vTemp);
        }
        else
        {
            Debug.LogWarning("Duplication PVE Map Data?");
        }
    }
    /// <summary>
    /// Same keep-first rule as AddDictCityData, applied to the check, flag and map dictionaries in
    /// turn.
    /// </summary>
    public void AddDictCountryData(string strKey, float fCheckX, float fCheckY, float fFlagX, float fFlagY, float fMapX, float fMapY)
    {

        if (!dictCountryCheckPos.ContainsKey(strKey))
        {
            dictCountryCheckPos.Add(strKey, new Vector2(fCheckX, fCheckY));
        }
        else
        {
            Debug.LogWarning("Duplication PVE Map Data?");
        }

        if (!dictCountryFlagPos.ContainsKey(strKey))
        {
            dictCountryFlagPos.Add(strKey, new Vector2(fFlagX, fFlagY));
        }
        else
        {
            Debug.LogWarning("Duplication PVE Map Data?");
        }

        if (!dictCountryMapPos.ContainsKey(strKey))
        {
            dictCountryMapPos.Add(strKey, new Vector2(fMapX, fMapY));
        }
        else
        {
            Debug.LogWarning("Duplication PVE Map Data?");
        }
    }
    /// <summary>
    /// Continent counterpart of AddDictCountryData, writing check, progress and map positions;
    /// button offsets are filled in InitContinent instead.
    /// </summary>
    public void AddDictContinentData(string strKey, float fCheckX, float fCheckY, float fProgressX, float fProgressY, float fMapX, float fMapY)
    {
        if (!dictContinentCheckPos.ContainsKey(strKey))
        {
            dictContinentCheckPos.Add(strKey, new Vector2(fCheckX, fCheckY));
        }
        else
        {
            Debug.LogWarning("Duplication PVE Map Data?");
        }

        if (!dictContinentProgressPos.ContainsKey(strKey))
        {
            dictContinentProgressPos.Add(strKey, new Vector2(fProgressX, fProgressY));
        }
        else
        {
            Debug.LogWarning("Duplication PVE Map Data?");
        }

        if (!dictContinentMapPos.ContainsKey(strKey))
        {
            dictContinentMapPos.Add(strKey, new Vector2(fMapX, fMapY));
        }
        else
        {
            Debug.LogWarning("Duplication PVE Map Data?");
        }
    }

    #region Functions
    /// <summary>
    /// Sets continent selection regardless of the previous state.
    /// </summary>
    public void EnterTour()
    {
        State = StateStageSelect.STATE_CONTINENTSELECT;
    }

    /// <summary>
    /// Sets city selection directly from any current state.
    /// </summary>
    public void GoBackToTour()
    {
        State = StateStageSelect.STATE_CITYSELECT;
    }

    public void ExitTour()
    {
        State = StateStageSelect.STATE_NONE;
    }

    /// <summary>
    /// Relies on the numeric order of StateStageSelect. Stepping onto or past STATE_END lands on
    /// STATE_PVE_RETRY instead.
    /// </summary>
    public void TransitionNextState()
    {
        // Adding 1 to an enum yields the next underlying value even when no member has it; the
        // check below catches only values at or above STATE_END.
        State = State + 1;
        if (State >= StateStageSelect.STATE_END)
        {
            State = StateStageSelect.STATE_PVE_RETRY;
        }
    }

    public void TransitionPrevState()
    {
        // Steps one value back; any result below STATE_CONTINENTSELECT is pulled back up, so this
        // never goes lower than continent selection.
        State = State - 1;
        if (State < StateStageSelect.STATE_CONTINENTSELECT)
        {
            State = StateStageSelect.STATE_CONTINENTSELECT;
        }
    }

    /// <summary>
    /// Counts the countries of every continent in the list, treating a null country list as zero,
    /// and divides by six rounding up. Example: 40 countries give 40 / 6 = 6 remainder 4, so 7
    /// atlases; 42 countries give exactly 7.
    /// </summary>
    private int GetAtlasQuantity()
    {
        List<TFTourContinent> continentlist = Singleton<TFPermanentData>.UniqueInstance.GetTourContinentList();

        int iCounrtyQuantity = 0;
        for (int i = 0; i < continentlist.Count; i++)
        {
            List<TFTourCountry> countrylist = Singleton<TFPermanentData>.UniqueInstance.GetTourCountryList(continentlist[i].nContinentID);
            if (null != countrylist)
            {
                iCounrtyQuantity = iCounrtyQuantity + countrylist.Count;
            }
        }

        int iAtlasQuantity = 0;
        if (!(iCounrtyQuantity % 6 == 0))
        {
            iAtlasQuantity = (iCounrtyQuantity / 6) + 1;
        }
        else
        {
            iAtlasQuantity = iCounrtyQuantity / 6;
        }

        return iAtlasQuantity;
    }

    /// <summary>
    /// Any non-empty error returns at once and leaves all tables from the previous call unchanged.
    /// Otherwise it rebuilds the position tables, then the atlas maps, then the per-continent stage
    /// counts.
    /// </summary>
    public void SetPvEStageData(string error)
    {
        if (!String.IsNullOrEmpty(error)) //!有錯誤訊息
        {
            return;
        }

        InitContinent();
        InitCountry();
        InitCity();

		// Both atlas dictionaries are filled with Add, which throws on a repeated key, so they are
		// cleared first.
		dictPvEContinentAtlas.Clear();
		dictPvECountryAtlas.Clear();
		
		// Continent IDs 1–3 share one atlas path and 4–7 another; continents with other IDs get no
		// entry.
		dictPvEContinentAtlas.Add(1, "Atlas/Continent0 Atlas");
        dictPvEContinentAtlas.Add(2, "Atlas/Continent0 Atlas");
		dictPvEContinentAtlas.Add(3, "Atlas/Continent0 Atlas");
		dictPvEContinentAtlas.Add(4, "Atlas/Continent1 Atlas");
		dictPvEContinentAtlas.Add(5, "Atlas/Continent1 Atlas");
		dictPvEContinentAtlas.Add(6, "Atlas/Continent1 Atlas");
		dictPvEContinentAtlas.Add(7, "Atlas/Continent1 Atlas");

		
		int iAtlasQuantity = GetAtlasQuantity();

		// One path per group of six countries, built by combining "Atlas/PvEAtlas" with the group
		// number 0, 1, 2 and so on.
		string[] atlaspath = new string[iAtlasQuantity];
		for (int i = 0; i < iAtlasQuantity; i++)
        {
            atlaspath[i] = Util.GetCombineString("Atlas/PvEAtlas", i.ToString());
		}

        List<TFTourContinent> continentlist = Singleton<TFPermanentData>.UniqueInstance.GetTourContinentList();
        // iCounrtyOrder counts countries inside the current group of six and iContinentOrder is
        // the atlas index; despite its name it advances after every sixth country across continent
        // boundaries, not once per continent. The countries counted here are fetched the same way
        // GetAtlasQuantity counts them, which keeps iContinentOrder inside atlaspath.
        int iCounrtyOrder = 0;
        int iContinentOrder = 0;
        for (int i = 0; i < continentlist.Count; i++)
        {
            // i is the position in the continent list and indexes nContinentMaxStage and
            // fContinentLimitStage.
            List<TFTourCountry> countrylist = Singleton<TFPermanentData>.UniqueInstance.GetTourCountryList(continentlist[i].nContinentID);
            int iMaxStage = 0;
            if (null != countrylist)
            {
                for (int j = 0; j < countrylist.Count; j++)
                {
                    List<TFTourCity> citylist = Singleton<TFPermanentData>.UniqueInstance.GetTourCityList(countrylist[j].nCountryID);
                    // iMaxStage sums the city counts of all countries in this continent.
                    iMaxStage = iMaxStage + citylist.Count;
                    // Countries 1–6 in overall order get atlaspath[0], the 7th to 12th
                    // atlaspath[1], and so on; a country ID seen twice makes Add throw.
                    dictPvECountryAtlas.Add(countrylist[j].nCountryID, atlaspath[iContinentOrder]);
                    iCounrtyOrder++;
                    if (iCounrtyOrder % 6 == 0)
                    {
                        iCounrtyOrder = 0;
                        iContinentOrder++;
                    }
                }
            }
            // Example: a continent with four countries of five cities has iMaxStage 20, so
            // nContinentMaxStage becomes 19 and fContinentLimitStage 16.0. A continent with no
            // cities gives -1, clamped to 0, and a threshold of 0.
            nContinentMaxStage[i] = iMaxStage - 1;
            if (nContinentMaxStage[i] < 0)
            {
                nContinentMaxStage[i] = 0;
            }
            float iAllStarMatchStage = (iMaxStage * fLimitStagePercent);
            fContinentLimitStage[i] = iAllStarMatchStage;
        }
    }

    /// <summary>
    /// Returns a stage ID only while State is STATE_PVE_IN_GAME or STATE_RESULT_PVE; in any other
    /// state it logs an error with the current state and returns 0.
    /// </summary>
    public int GetSelectedStageID()
    {
        if (this.State == StateStageSelect.STATE_PVE_IN_GAME || this.State == StateStageSelect.STATE_RESULT_PVE)
            return Singleton<TFPermanentData>.UniqueInstance.GetTourStageID(this.SelectedContientId, this.SelectedCountryId, this.SelectedCityId);
        else
        {
            // The logged state is read through the UserManager singleton's PveInfo, not through
            // this instance.
            Debug.LogError("shut fuck!" + Singleton<UserManager>.UniqueInstance.PveInfo.State);
            return 0;
        }
    }

    #region Receive data

    /// <summary>
    /// Packet layout: a 4-byte entry count, then for each entry a 4-byte treasure ID and a 1-byte
    /// count. The dictionary is cleared first, so the packet replaces all earlier data; a treasure
    /// ID repeated within one packet makes Add throw ArgumentException.
    /// </summary>
    public void DecodeFromTreasure(InPacket iPacket)
    {
        dictTreasureOpen.Clear();

        int iDictCount = (int)iPacket.Decode4();

        for (int i = 0; i < iDictCount; i++)
        {
            int iTreasureID = (int)iPacket.Decode4();
            byte btTreasureCount = iPacket.Decode1();

            dictTreasureOpen.Add(iTreasureID, btTreasureCount);
        }

    }

    public void DecodeFrom(InPacket iPacket)
    {

    }

    #endregion

    /// <summary>
    /// Scans the continent list from last to first and returns the first continent whose progress
    /// is above zero, that is the furthest one with a recorded clear. With no progress anywhere it
    /// falls back to the first continent; an empty list throws on lstCont[0].
    /// </summary>
    public int GetCurContinentId()
    {
        Debug.Log(string.Format("[PVEInfo::GetCurContinentId] start."));

        var lstCont = Singleton<TFPermanentData>.UniqueInstance.GetTourContinentList();
        for (int i = lstCont.Count - 1; i >= 0; i--)
        {
            if (GetContinentProgress(lstCont[i].nContinentID) > 0)
            {
                return lstCont[i].nContinentID;
            }
        }
        return lstCont[0].nContinentID;
    }

    /// <summary>
    /// Finds the continent's position in the list so nContinentMaxStage can be indexed; no
    /// dictClearTourMap entry gives 0. Otherwise progress is stage number / nContinentMaxStage,
    /// e.g. 12 / 24 = 0.5; the division is in float, so a max stage of 0 yields Infinity or NaN
    /// rather than an exception.
    /// </summary>
    public float GetContinentProgress(int _nContinentId)
    {
        var lstCont = Singleton<TFPermanentData>.UniqueInstance.GetTourContinentList();
        for (int i = 0; i < lstCont.Count; i++)
        {
            if (_nContinentId == lstCont[i].nContinentID)
            {
                if (dictClearTourMap.ContainsKey(lstCont[i].nContinentID))
                {
                    int _stageID = dictClearTourMap[lstCont[i].nContinentID];
                    if (dictStageList.ContainsKey(_stageID))
                    {
                        // stage 進度/(stage上限 - 1) 為 countinent 完成度
                        return (float)(dictStageList[_stageID]) / (float)(nContinentMaxStage[i]);
                    }
                    else
                    {
                        // A cleared stage ID with no dictStageList entry returns 100.0f, which
                        // GetCurContinentId counts as progress.
                        return 100.0f;
                    }
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the ID that follows the current continent in list order, or -1 when the current
    /// continent is the last one.
    /// </summary>
    public int GetNextContinentId()
    {
        int cur_id = GetCurContinentId();
        var lstCont = Singleton<TFPermanentData>.UniqueInstance.GetTourContinentList();
        for (int i = 0; i < lstCont.Count; i++)
        {
            if (lstCont[i].nContinentID == cur_id)
            {
                if (i < lstCont.Count - 1)
                {
                    return lstCont[i + 1].nContinentID;
                }
                break;
            }
        }
        return -1;
    }

    /// <summary>
    /// GetCurCountryId and GetCurCityId both resolve the stage from GetCurStageId through
    /// GetTourStageKey and read one field of it; when GetCurStageId returns 0, that 0 is what gets
    /// looked up.
    /// </summary>
    public int GetCurCountryId()
    {
        var table_stage = Singleton<TFPermanentData>.UniqueInstance.GetTourStageKey(GetCurStageId());
        return table_stage.nCountryID;
    }
    public int GetCurCityId()
    {
        var table_stage = Singleton<TFPermanentData>.UniqueInstance.GetTourStageKey(GetCurStageId());
        return table_stage.nCityID;
    }
    
    /// <summary>
    /// Takes the cleared stage ID of the current continent and returns it if dictStageList has it,
    /// otherwise the ID one below if that is present, otherwise logs a warning and returns 0.
    /// Example: a map value of 1205 with only 1204 in dictStageList returns 1204.
    /// </summary>
    public int GetCurStageId()
    {
        int cur_id = GetCurContinentId();
        if (dictClearTourMap.ContainsKey(cur_id))
        {
            if (dictStageList.ContainsKey(dictClearTourMap[cur_id]))
            {
                return dictClearTourMap[cur_id];
            }
            else if (dictStageList.ContainsKey(dictClearTourMap[cur_id] - 1))
            {
                return dictClearTourMap[cur_id] - 1;
            }
        }

        F1Logger.Logger.LogWarning("GetCurStageID() - Stage is NULL");
        return 0;
    }

    /// <summary>
    /// Result of OfContinent; countStage holds nContinentMaxStage, the continent's city count minus
    /// one.
    /// </summary>
    public struct Coninent
    {
        public int currentStage;
        public int countStage;
        public TOURSTATE state;
        public float progress
        {
            get
            {
                // progress is (currentStage - 1) / countStage when countStage is above 1,
                // otherwise 0. Example: currentStage 13 and countStage 24 give 0.5; currentStage 0
                // gives -1/24, about -0.04.
                if(countStage - 1 > 0)
                {
                    return (float)(currentStage - 1) / (float)(countStage);
                }
                else
                {
                    return 0.0f;
                }
            }
        }
    }

    /// <summary>
    /// _continentIndex is the position in the continent list, not a continent ID. The result starts
    /// locked and each check below returns as soon as it matches: no clear record, whole continent
    /// cleared, all-star stage reached, then the general in-progress case.
    /// </summary>
    public Coninent OfContinent(int _continentIndex)
    {
        var retData = new Coninent();
        retData.state = TOURSTATE.STATE_LOCK;

        PVEInfo info = this;

        var continentTable = Singleton<TFPermanentData>.UniqueInstance.GetTourContinentList()[_continentIndex];
        int _nContinentID = continentTable.nContinentID;            ///< Continute Id
        int nMaxClearId = -1;                                       ///< 已清最大 stage id
        retData.countStage = nContinentMaxStage[_continentIndex];   ///< 總個 stage 數
        float fAllStatPCT = fContinentLimitStage[_continentIndex];  ///< 設定 個比例能來 AllStar Match

        //! 查看紀錄表 dictClearTourMap 裡有無相對 continent 的 stage id
        if (!dictClearTourMap.TryGetValue(_nContinentID, out nMaxClearId))
        {
            // No clear record for this continent: locked with currentStage 0.
            retData.currentStage = 0;
            retData.state = TOURSTATE.STATE_LOCK;

            return retData;
        }

        //! 在景區域中找到 累積已清 stage id 中 的國家 id
        int idCountry = (nMaxClearId / 100);
        // That country's last city marks the end of the continent; its city list must be
        // non-empty, or indexing Count - 1 throws.
        List<TFTourCity> thisCountryCityTable = Singleton<TFPermanentData>.UniqueInstance.GetTourCityList(idCountry);
        TFTourStage finalTour = Singleton<TFPermanentData>.UniqueInstance.GetTourStage(thisCountryCityTable[thisCountryCityTable.Count-1].nCityID);
        //! 景區域全清
        if (nMaxClearId == finalTour.nStageID + 1) 
        {
            // The continent counts as cleared when the recorded ID is one past the last city's
            // stage ID, e.g. 1206 after a final stage 1205; currentStage is then set to
            // countStage.
            retData.currentStage = retData.countStage;
            retData.state = TOURSTATE.STATE_CLEAR;
            return retData;
        }

        //! 景區域 all star match
        if (info.aStageList[_continentIndex][retData.countStage] == nMaxClearId) 
        {
            // The check above indexes aStageList at countStage outside the try below, so that list
            // must exist and have more than countStage entries. When that entry equals the cleared
            // ID, the stage number comes from dictStageList and the state is
            // STATE_ALLMATCH_POSSIBLE.
            retData.currentStage = info.dictStageList[nMaxClearId];
            retData.state = TOURSTATE.STATE_ALLMATCH_POSSIBLE;        
            return retData;
        }

        //! 景區域 clear 中
        try
        {
            // A cleared ID missing from dictStageList throws KeyNotFoundException, which is caught
            // and logged; the result then keeps currentStage 0 and STATE_LOCK.
            retData.currentStage = info.dictStageList[nMaxClearId];
            // Example: with 20 cities the threshold is 16.0, so stage number 16 gives
            // STATE_ALLMATCH_POSSIBLE and 15 gives STATE_NOW.
            retData.state = retData.currentStage >= fAllStatPCT ? TOURSTATE.STATE_ALLMATCH_POSSIBLE : TOURSTATE.STATE_NOW;
        }
        catch(Exception ex)
        {
            Debug.LogError(" CONTINENT DICT CLEAR TOUR MAP ERROR " + ex);
        }
        return retData;
    }

    /// <summary>
    /// Result of OfCountry. beginStage is the first city's stage ID and endStage one past the last
    /// city's; currentStage is also a stage ID, so progress is the fraction of the country's ID
    /// range already passed.
    /// </summary>
    public struct Country
    {
        public int currentStage;
        public int beginStage;
        public int endStage;
        public TOURSTATE state;
        public float progress
        {
            get
            {
                // Example: begin 1201, end 1206, current 1203 gives 2 / 5 = 0.4; an empty range
                // gives 0.
                int nCountryStageQuantity = endStage- beginStage;
                if (nCountryStageQuantity != 0)
                {
                    return (float)(currentStage - beginStage) / (float)(nCountryStageQuantity);
                }
                else
                {
                    return 0.0f;
                }

            }
        }
    }

    /// <summary>
    /// Compares this country's nOrder with that of the country holding the continent's cleared
    /// stage ID. Lower order is cleared, equal is the current country with currentStage set to that
    /// ID, higher is locked; with no clear record for the continent the result stays locked.
    /// </summary>
    public Country OfCountry(int _countryId)
    {
        var retData = new Country();
        retData.state = TOURSTATE.STATE_LOCK;
        TFPermanentData tfData = Singleton<TFPermanentData>.UniqueInstance;

        var clearWorldTourDict = dictClearTourMap;


        List<TFTourCity> thisCityTable = tfData.GetTourCityList(_countryId);
        // A null city list returns a locked result with both stage bounds 0; an empty but non-null
        // list throws on thisCityTable[0].
        if (null == thisCityTable)
        {
            return retData;
        }

        retData.beginStage = tfData.GetTourStage(thisCityTable[0].nCityID).nStageID;
        retData.endStage = tfData.GetTourStage(thisCityTable[thisCityTable.Count - 1].nCityID).nStageID + 1;

        var currentContinentMaxID = 0;
        var _myCountry = tfData.GetTourCountry(_countryId);
        if (clearWorldTourDict.TryGetValue(_myCountry.nContinentID, out currentContinentMaxID))
        {
            // Cleared stage ID / 100 gives the country the player has reached, e.g. 1203 gives 12.
            var _maxCountryId = currentContinentMaxID / 100;
            var _maxCountry = tfData.GetTourCountry(_maxCountryId);
            
            if (_maxCountry == null)
            {
                // No country matches that id, so the country counts as cleared, as in OfCity.
                retData.state = TOURSTATE.STATE_CLEAR;
            }
            else if (_myCountry.nOrder < _maxCountry.nOrder)
            {
                // currentId > end
                retData.state = TOURSTATE.STATE_CLEAR;
            }
            else if (_myCountry.nOrder == _maxCountry.nOrder)
            {
                retData.state = TOURSTATE.STATE_NOW;
                // currentStage holds the cleared stage ID itself, which Country.progress measures
                // against beginStage and endStage.
                retData.currentStage = currentContinentMaxID;
            }
            else if (_myCountry.nOrder > _maxCountry.nOrder)
            {
                // begin > currentId
                retData.state = TOURSTATE.STATE_LOCK;
            }
        }

        return retData;
    }

    /// <summary>
    /// _cityId is passed to GetTourStage, and _cityIndex is the city's zero-based position within
    /// its country, used only when this country is ordered after the reached one. Missing country
    /// data or no clear record for the continent both give STATE_LOCK after logging.
    /// </summary>
    public TOURSTATE OfCity(int _cityIndex, int _cityId)
    {
        TFPermanentData tfData = Singleton<TFPermanentData>.UniqueInstance;
        var clearWorldTourDict = dictClearTourMap;

        var _city = tfData.GetTourStage(_cityId);
        // The stage record supplies both the country ID and the continent ID used below.
        var _countryId = _city.nCountryID;
        
        TFTourCountry tbl_country = tfData.GetTourCountry(_countryId);
        if (tbl_country == null)
        {
            F1Logger.Logger.LogWarning("OfCity TFTourCountry is Null!");
            return TOURSTATE.STATE_LOCK;
        }

        // TryGetValue overwrites the int.MinValue start with 0 on failure, and that path returns
        // before the value is used.
        var currentContinentMaxID = int.MinValue;
        if (!clearWorldTourDict.TryGetValue(_city.nContinentID, out currentContinentMaxID))
        {
            // error
            Debug.LogError("MoUserTourState Of City FAIL");
            return TOURSTATE.STATE_LOCK;
        }

        // The cleared stage ID divided by 100 is used as a country ID, though the variable is
        // named _continentId; when no country has that ID every city counts as cleared.
        var _continentId = currentContinentMaxID / 100;
        TFTourCountry maxCountry = tfData.GetTourCountry(_continentId);

        if (maxCountry == null)
        {
            return TOURSTATE.STATE_CLEAR;
        }        

        if (tbl_country.nOrder < maxCountry.nOrder)
        {
            // Countries ordered before the reached one are cleared outright. In the reached
            // country the city's stage ID is compared with the cleared ID, so with 1203 recorded,
            // stage 1202 is cleared, 1203 is current and 1204 is locked.
            return TOURSTATE.STATE_CLEAR;
        }
        else if (tbl_country.nOrder == maxCountry.nOrder)
        {
            // 取得已清進度
            return currentContinentMaxID > _city.nStageID ? 
                TOURSTATE.STATE_CLEAR :
                currentContinentMaxID == _city.nStageID ? TOURSTATE.STATE_NOW : TOURSTATE.STATE_LOCK;
        }
        else if (tbl_country.nOrder > maxCountry.nOrder)
        {
            // Country ordered after the reached one: the city's key is rebuilt as in InitCity and
            // compared with the cleared ID. Example: country 14, index 0 gives 1401; against 1203
            // the difference is 198, so the city is locked.
            int compareId = _countryId * 100 + _cityIndex + 1;
            int compareValue = compareId - currentContinentMaxID;
            return compareValue < 0 ? TOURSTATE.STATE_CLEAR : compareValue == 0 ? TOURSTATE.STATE_NOW : TOURSTATE.STATE_LOCK;
        }

        return TOURSTATE.STATE_LOCK;
    }
    #endregion
}
