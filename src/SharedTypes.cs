/*
 * Holds the game-wide enums, delegates, small structs and interfaces that other code shares:
 * player positions, match, cup and league stages, skill and gift ids, card and injury codes, UI
 * states, and the numeric defaults in Constant.DEFAULTVALUE. Many enums give several names to one
 * value, as range bounds or as aliases. Such names compare equal, cannot both be case labels in
 * one switch, and Enum.ToString on that value may return either name. The interfaces set contracts
 * for event dispatch by name or numeric id, downloadable-content requests stepped as coroutines,
 * local string tables and an order picker.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Stages are 0 to 6 and CONTINENT_LIMIT_MAX is 7, the count, so it can size an array indexed by
/// stage.
/// </summary>
public enum CONTINENT_LIMITSTAGE
{
	CONTINENT_LIMIT_ASIA_1			= 0,
	CONTINENT_LIMIT_ASIA_2			= 1,
	CONTINENT_LIMIT_AFRICA			= 2,
	CONTINENT_LIMIT_AMERICA1		= 3,
	CONTINENT_LIMIT_AMERICA2		= 4,
	CONTINENT_LIMIT_EUROPE1			= 5,
	CONTINENT_LIMIT_EUROPE2			= 6,
	CONTINENT_LIMIT_MAX				= 7,
};
/// <summary>
/// Stored as one byte; the values 0 to 3 match Constant.CARD_TYPE, but the two are separate types
/// and need a cast between them.
/// </summary>
[System.Serializable]
public enum Card : byte { NONE = 0, YELLOW = 1, YELLOW2 = 2, RED = 3 };

public enum DialogResult
{
    YES,
    NO,
    RATED,
    REMIND,
    DECLINED,
    CLOSED,
}

/// <summary>
/// Indices 0 to 2 with MAX as the count 3, unlike Constant.CONTRACT_TYPE, whose values are the day
/// counts 30, 60 and 90 themselves.
/// </summary>
public enum E_CONTRACT_TYPE {
	E_CONTRACT_TYPE_30,
	E_CONTRACT_TYPE_60,
	E_CONTRACT_TYPE_90,
	E_CONTRACT_TYPE_MAX,
}

/// <summary>
/// The values are sparse ids rather than indices 0 to 3, so they cannot index an array;
/// E_GIFT_BUTTON_TYPE below is the contiguous set.
/// </summary>
public enum E_FRIEND_GIFT_ID
{
    E_FRIEND_GIFT_ID_ENERGY    = 70006,
    E_FRIEND_GIFT_ID_HEALTH    = 50001,
    E_FRIEND_GIFT_ID_FP        = 130001,
    E_FRIEND_GIFT_ID_TREATMENT = 40001,
}

public enum E_GIFT_BUTTON_TYPE
{
    E_GIFT_BUTTON_TYPE_ENERGY,
    E_GIFT_BUTTON_TYPE_HEALTH,
    E_GIFT_BUTTON_TYPE_SPORT,
    E_GIFT_BUTTON_TYPE_TREATMENT,
}

public enum E_GIFT_POPUP_TYPE
{
    SEND_GIFT,
    REQUEST_ITEM,
}

/// <summary>
/// Implicit values run NONE 0, FIRST_ALPHA 1, POS 2, SECOND_ALPHA 3 and MAX 4, so MAX counts the
/// members before it.
/// </summary>
public enum E_SWITCH_STEP 
{	
	E_SWITCH_STEP_NONE		 		= 0,
	E_SWITCH_STEP_FIRST_ALPHA,
	E_SWITCH_STEP_POS,		
	E_SWITCH_STEP_SECOND_ALPHA,
	E_SWITCH_STEP_MAX,
}

/// <summary>
/// COMPLETE starts at 1, so CURRENT and COOLDOWN take 2 and 3 and the explicit NEXT 4 continues the
/// run; default(FACILITY_COMPLETE_STATE) is 0, which has no name.
/// </summary>
public enum FACILITY_COMPLETE_STATE
{
    FACILITY_COMPLETE_STATE_COMPLETE		 	= 1,
	FACILITY_COMPLETE_STATE_CURRENT,
	FACILITY_COMPLETE_STATE_COOLDOWN,
	FACILITY_COMPLETE_STATE_NEXT                = 4,
}

/// <summary>
/// Two handler shapes: this one receives an FFEvent, the next takes nothing, and IDispatcher has
/// overloads for each.
/// </summary>
public delegate void FFDataEventHandlerFunc(FFEvent e);
public delegate void FFEventHandlerFunc();

public struct FFOppFormation
{
    public uint nOppFormationNum;
    public uint nStrongOrWeak;
    public uint nWinRate;
}

/// <summary>
/// A struct, so assigning or passing it copies every field; nFromDrag takes its values from
/// Constant.DRAG_DROP_FROM.
/// </summary>
public struct FORMATION_DRAG_MESSAGE_OBJECT
{
    public Constant.DRAG_DROP_FROM nFromDrag;
    public long nFromSrl;
    public bool bFromFR;
    public long nToSrl;
    public bool bToFR;
}


/// <summary>
/// eFeatureEnd is 2, the count of features before it.
/// </summary>
public enum Feature
{
	_ePlayerRecycle			= 0, // 선수 방출 관련 추가.
	_eIndividualExpTraining                   = 1,
	eFeatureEnd             = 2,
}

/// <summary>
/// One byte per value; EITHER is 2, after the two single feet.
/// </summary>
[System.Serializable]
public enum Foot : byte { RIGHT = 0, LEFT = 1, EITHER = 2 };

public enum HIGHLIGHT {
	GOAL,
	SUBSTITUTE_IN,
	SUBSTITUTE_OUT,
	YELLOW_CARD,
	RED_CARD,
	INJURY_SERIOUS,
	INJURY_LIGHT,
	ASSIST,
    SHOOTOUT_GOAL,
    SHOOTOUT_NO_GOAL,
	LINE,	// a separator row in the highlight list
};

/// <summary>
/// Listeners are keyed by a string name or an int id, each with a no-argument or an FFEvent
/// handler, and every RemoveEventListener overload mirrors an AddEventListener overload in key and
/// delegate type. DispatchEvent and Dispatch carry the same four overloads, with or without a data
/// object.
/// </summary>
public interface IDispatcher
{
    void AddEventListener(string eventName, FFEventHandlerFunc handler);
    void AddEventListener(int eventID, FFEventHandlerFunc handler);

    void AddEventListener(string eventName, FFDataEventHandlerFunc handler);
    void AddEventListener(int eventID, FFDataEventHandlerFunc handler);

    void RemoveEventListener(string eventName, FFEventHandlerFunc handler);
    void RemoveEventListener(int eventID, FFEventHandlerFunc handler);

    void RemoveEventListener(string eventName, FFDataEventHandlerFunc handler);
    void RemoveEventListener(int eventID, FFDataEventHandlerFunc handler);

    void DispatchEvent(int eventID);
    void DispatchEvent(int eventID, object data);
    void DispatchEvent(string eventName);
    void DispatchEvent(string eventName, object data);
	
	void Dispatch(int eventID);
    void Dispatch(int eventID, object data);
    void Dispatch(string eventName);
    void Dispatch(string eventName, object data);
    void clearEvents();
}

/// <summary>
/// Request returns a task whose Run enumerator can be driven as a coroutine, and _endCallback
/// receives an IDlcRequest. Because IDlcRequestTask extends IDlcRequest, the returned task also
/// exposes error, bytes, text, texture and audioClip.
/// </summary>
public interface IDlcProvider
{
    IDlcRequestTask Request(string _uri, ulong _version, System.Action<IDlcRequest> _endCallback);
    void RemoveCache();
}

public interface IDlcRequest : System.IDisposable
{
    string error { get;}
    bool isDone { get;}
    byte[] bytes { get;}
    string text { get;}
    Texture texture { get;}
    AudioClip audioClip { get;}
    bool isCancled { get;}
    bool isRunning { get;}
    void Cancle();
}

public interface IDlcRequestTask : System.IDisposable, IDlcRequest
{
    System.Collections.IEnumerator Run();
}

public interface ILocalStringTable
{
    System.Collections.Generic.List<LocalStringItem> Items { get;}
}




public interface IOrderSelect
{
    void Show(int _initialValue, System.Action<int> _selectDelegate);
}

/// <summary>
/// Values are 0, 1 and 3; a byte of 2 cast to Injury is valid C# but has no name.
/// </summary>
[System.Serializable]
public enum Injury : byte { NONE = 0, LIGHT = 1, HARD = 3 };

public enum MATCHSTATE
{
	MATCH_WAITING	= 0,
	MATCH_SIMULATING,
	MATCH_PREFINISH,
	MATCH_FINISHED,
	MATCH_PENDING,
};

internal enum MESSAGEID
{
    CLICK,
    CHECKED,
}
/// <summary>
/// Each menu reuses 1 to 4 for its own sub-tabs, so names from different menus compare equal, a
/// switch can hold only one name per value, and ToString on 1 may return any name set to 1.
/// </summary>
public enum MobileSubMenu {
	None					 		= 0,
	_TrainingTeam					= 1,
	_TrainingIndividual				= 2,
    TrainingIndividualEXP           = 3,
	_TeamManagePlayerList			= 1,
	_TeamManageTeamFormation		= 2,
	_RankingLeague					= 1,
	_RankingCup						= 2,
	_RankingSuperLeague				= 3,
	_1							    = 1,
	_2							    = 2,
	_3							    = 3,
	_4							    = 4,
};
/// <summary>
/// GK is 0 and each member after it counts up by one, so the slots are GK 0 to RS 23, SUB1 24 to
/// SUB7 30, SUB_OUT 31, FR 32, RES 33, RES_END 34 and END 35.
/// </summary>
public enum Position
{
    // 포지션 개수만큼 배열로 초기화 하기 때문에 포지션 ID가 중간에 삽입되지 않도록 주의한다.

    GK,     // Goal Keeper
    LB,     // Leftback
	LCB,	// Left Center Back
    CB,     // Centerback
	RCB,	// Right Center Back
    RB,     // Rightback
    LDM,    // Left Defenmsive Midfielder
	LCDM,	// Left Center Defensive Midfielder
    CDM,    // Center Defensive Midfielder
	RCDM,	// Right Center Defensive Midfielder
    RDM,    // Right Defensive Midfielder
    LM,     // Left Midfielder
    LCM,    // Left Center Midfielder
	CM,	 	// Center Midfielder
	RCM,	// Right Center Midfielder
	RM,	 	// Right Midfielder
    LAM,    // Left Attacking Midfielder
	LCAM,	// Left Center Attacking Midfielder
    CAM,    // Center Attacking Midfielder
	RCAM,	// Right Center Attacking Midfielder
    RAM,    // Right Attacking Midfielder
    LS,     // Left Striker
    ST,     // Striker
    RS,     // Right Striker
    SUB1,
    SUB2,
    SUB3,
    SUB4,
    SUB5,
    SUB6,
    SUB7,
    SUB_OUT,
	FR,		// Free
	RES,	// Reserve
	RES_END,
    END,

    /// <summary>
    /// Each _END names the first member past its range, so ranges are half-open: defenders LB to RB
    /// are 1 to 5, midfielders LDM to RAM 6 to 20, forwards LS to RS 21 to 23, and SUB_BEGIN to
    /// SUB_END spans 24 to 31, taking in SUB_OUT.
    /// </summary>
    BEGIN               = GK,
    DEFENDER_BEGIN      = LB,
    DEFENDER_END        = LDM,
    MIDFIEDLER_BEGIN    = LDM,
    MIDFIEDER_END       = LS,
    FORWARD_BEGIN       = LS,
    FORWARD_END         = SUB1,
    SUB_BEGIN           = SUB1,
    SUB_END             = FR,
	RES_BEGIN			= RES,
    STARTING_BEGIN      = BEGIN,
    STARTING_END        = SUB1,

    // Names the formation code uses for the same slots.
    GOALKEEPER          = GK,
    POS_START           = GK,
    /// <summary>
    /// Since LCB is 2 and RCB 4, CB1 and CB2 leave CB 3 between them; LW and RW likewise fall on
    /// LAM 16 and RAM 20.
    /// </summary>
    CB1                 = LCB,
    CB2                 = RCB,
    DM                  = CDM,
    AM                  = CAM,
    LW                  = LAM,
    ST1                 = ST,
    RW                  = RAM,
    /// <summary>
    /// MAX_FORMATION_POS is 24, the starting slots GK to RS; POS_COUNT and EMPTY_RESERVE are both
    /// 31.
    /// </summary>
    MAX_FORMATION_POS   = STARTING_END,
    EMPTY_SUB           = SUB_BEGIN,
    AUTOSUB_IN_1        = SUB1,
    EMPTY_RESERVE       = SUB_OUT,   // first slot past the bench
    POS_COUNT           = SUB_OUT,   // formation entries hold GK..SUB7
};

public enum PositionCategory
{
    GK,
    DF,
    DMF,
    MF,
    AMF,
    FW,
};

/// <summary>
/// Values are sparse, so a Skill cannot index an array, and an int outside this list casts to an
/// unnamed value.
/// </summary>
public enum Skill
{
	Super_Dive          = 100000,
	PK_Stopper          = 100100,
	One_on_One_GK       = 100200,
	Cross_Stopper       = 100300,
	Perfact_Throwin     = 200000,
	Defensive_Wall      = 200100,
	Best_Tackle         = 200200,
	Super_Intercept     = 200300,
	Best_SlidingTackle  = 200400,
	Dribbler            = 300000,
	Killer_Pass         = 300100,
	Crossing            = 300200,
	Long_Shoot          = 300300,
	Through_Pass_Master = 300400,
	Power_Strike        = 400000,
	Tackle_Evasion      = 400100,
	One_On_One_ST       = 400200,
	Lightning_Speed     = 400300,
	Volley_shoot        = 400400,
	Penaltykick_Taker   = 1000000,
	Freekick_Taker      = 1000100,
	Cornerkick_Taker    = 1000200,
	Tireless            = 1000300,
	Play_Maker          = 1000400,
}

/// <summary>
/// STATE_NONE is 0, so default(StateStageSelect) is STATE_NONE; STATE_END is 11, the count of
/// states before it.
/// </summary>
public enum StateStageSelect
{
    STATE_NONE,
	STATE_CONTINENTSELECT,
	STATE_COUNTRYSELECT,
	STATE_CITYSELECT,
	STATE_FRIENDSELECT,
	STATE_TEAMMANAGE,
	STATE_PVE_IN_GAME,
	STATE_PVP_IN_GAME,
	STATE_RESULT_PVE,
	STATE_RESULT_PVP,
	STATE_PVE_RETRY,
    STATE_END,
}

public enum TFRolePenaltyLevel
{
	_0 = 0,
	_1 = 1,
	_2 = 2,
	_3 = 3
}

/// <summary>
/// STATE_ACTIVE and STATE_NEXT are both 0, the value of STATE_NOW, while STATE_NONE is 5, so
/// default(TOURSTATE) is STATE_NOW rather than STATE_NONE.
/// </summary>
public enum TOURSTATE
{
	STATE_NOW,
	STATE_LOCK,
	STATE_NEXTPOSSIBLE,
	STATE_ALLMATCH_POSSIBLE,
	STATE_CLEAR,
	STATE_NONE,

	STATE_ACTIVE = STATE_NOW,	// the stage to play now
	STATE_NEXT = STATE_NOW,
};

/// <summary>
/// The continent names take 0 to 2, the country names restart at 0 to 2 and the city name is 0
/// again, so names from different groups compare equal.
/// </summary>
public enum VEC_INDEX
{
	VEC_CONTINENT_CHECKPOS	= 0,
	VEC_CONTINENT_PROGRESSPOS =1,
	VEC_CONTINENT_MAPPOS	= 2,
	VEC_COUNTRY_CHECKPOS	= 0,
	VEC_COUNTRY_FLAGPOS	= 1,
	VEC_COUNTRY_MAPPOS = 2,
	VEC_CITY_CHECKPOS = 0,
};
/**
 * Universal definitions
 */
namespace AnimationOrTween
{
	/// <summary>
	/// Direction runs -1, 0, 1 and DisableCondition uses the same -1 and 1 for reverse and forward,
	/// so the two line up when cast to int.
	/// </summary>
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1, }
	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1, }
	public enum EnableCondition { DoNothing = 0, EnableThenPlay = 1, }
	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
namespace Constant
{
	/// <summary>
	/// D is 0 and S is 4; AGENT_GRADE_MAX is 5, the number of grades.
	/// </summary>
	public enum AGENT_GRADE
	{
		AGENT_GRADE_D					= 0,
		AGENT_GRADE_C					= 1,
		AGENT_GRADE_B					= 2,
		AGENT_GRADE_A					= 3,
		AGENT_GRADE_S					= 4,
		AGENT_GRADE_MAX					= 5,
	}

	public enum ATTRIBUTE_TYPE
	{
		SINGLE							= 1,
		GROUP							= 2,
		ALL								= 3,
	}

	/// <summary>
	/// The group and all values are multiples of the single ones: 480 and 540 are 6 times 80 and
	/// 90, and 1440 and 1620 are 18 times.
	/// </summary>
	public enum ATTRIBUTE_VALUE
	{
		SINGLE_80						= 80,
		SINGLE_90						= 90,
		GROUP_80						= 480,
		GROUP_90						= 540,
		ALL_80							= 1440,
		ALL_90							= 1620,
	}

	/// <summary>
	/// Slots 0 to 9; AUTOSUB_ORDER_MAX is PENALTY5 + 1 = 10, so it follows PENALTY5 if that value
	/// moves.
	/// </summary>
	public enum AUTOSUB_ORDER
	{
		AUTOSUB_ORDER_CAPTAIN			= 0,
		AUTOSUB_ORDER_FREEKICKLEFT		= 1,
		AUTOSUB_ORDER_FREEKICKRIGHT		= 2,
		AUTOSUB_ORDER_CORNERKICKLEFT	= 3,
		AUTOSUB_ORDER_CORNERKICKRIGHT	= 4,
		AUTOSUB_ORDER_PENALTY1			= 5,
		AUTOSUB_ORDER_PENALTY2			= 6,
		AUTOSUB_ORDER_PENALTY3			= 7,
		AUTOSUB_ORDER_PENALTY4			= 8,
		AUTOSUB_ORDER_PENALTY5			= 9,
		AUTOSUB_ORDER_MAX				= AUTOSUB_ORDER_PENALTY5 + 1,
	}

	/// <summary>
	/// BEST_PLAYER_RECORD_TYPE_CNT is RP + 1 = 3.
	/// </summary>
	public enum BEST_PLAYER_RECORD_TYPE
	{
		BEST_PLAYER_RECORD_TYPE_GOAL	= 0,
		BEST_PLAYER_RECORD_TYPE_ASSISTS	= 1,
		BEST_PLAYER_RECORD_TYPE_RP		= 2,
		BEST_PLAYER_RECORD_TYPE_CNT		= BEST_PLAYER_RECORD_TYPE_RP + 1,
	}

	public enum CALENDER_DAY_TYPE
	{
		CALENDER_WEEKDAY				= 0,
		CALENDER_DAYOFF					= 1,
		CALENDER_TODAY					= 2,
	}

	/// <summary>
	/// The same numbers as the byte-backed Card enum, but this one is int-backed.
	/// </summary>
	public enum CARD_TYPE
	{
		CARD_TYPE_NONE					= 0,
		CARD_TYPE_YELLOW				= 1,
		CARD_TYPE_YELLOW2 				= 2,
		CARD_TYPE_RED					= 3,
	}

	public enum CHAMPS_MATCH_TYPE
	{
		CHAMPS_MATCH_TYPE_NONE			= 0,
		CHAMPS_MATCH_TYPE_ROUND1		= 1,
		CHAMPS_MATCH_TYPE_ROUND2		= 2,
		CHAMPS_MATCH_TYPE_ROUND3		= 3,
		CHAMPS_MATCH_TYPE_ROUND4		= 4,
		CHAMPS_MATCH_TYPE_ROUND5		= 5,
		CHAMPS_MATCH_TYPE_ROUND6		= 6,
		CHAMPS_MATCH_TYPE_TOP16			= 7,
		CHAMPS_MATCH_TYPE_TOP8			= 8,
		CHAMPS_MATCH_TYPE_SEMIFINAL		= 9,
		CHAMPS_MATCH_TYPE_FINAL			= 10,
	}

	public enum CHAMPS_USER_GROUP
	{
		CHAMPS_USER_GROUP_A				= 0,
		CHAMPS_USER_GROUP_B             = 1,
        CHAMPS_USER_GROUP_C             = 2,
		CHAMPS_USER_GROUP_D				= 3,
		CHAMPS_USER_GROUP_E				= 4,
		CHAMPS_USER_GROUP_F				= 5,
		CHAMPS_USER_GROUP_G				= 6,
		CHAMPS_USER_GROUP_H				= 7,
	}

	public enum CLUBPOPUP
	{
		CLUB_EMBLEM						= 1,
		CLUB_HOME						= 2,
		CLUB_AWAY						= 3,
	}

	/// <summary>
	/// Thresholds climb in steps of 20 from 0 to 100.
	/// </summary>
	public enum CONDITION
	{
		VERYPOOR 						= 0,
		POOR 							= 20,
		MODERATE 						= 40,
		GOOD 							= 60,
		EXCELLENT 						= 80,
		MAX_CONDITION 					= 100,
	}
	
	public enum CONTRACT_TYPE
	{
		CONTRACT_TYPE_NONE				= 0,//처리상 임시 필요함.
		CONTRACT_TYPE_30				= 30,
		CONTRACT_TYPE_60				= 60,
		CONTRACT_TYPE_90				= 90,
	}

	public enum CUP_MATCH_TYPE
	{
		CUP_MATCH_TYPE_NONE				= 0,
		CUP_MATCH_TYPE_PRELIMINARY		= 1,
		CUP_MATCH_TYPE_QUALIFICATION	= 2,
		CUP_MATCH_TYPE_PLAYOFF			= 3,
		CUP_MATCH_TYPE_TOP16			= 4,
		CUP_MATCH_TYPE_TOP8				= 5,
		CUP_MATCH_TYPE_SEMIFINAL		= 6,
		CUP_MATCH_TYPE_FINAL			= 7,
	}

	/// <summary>
	/// Every value is an int behind an enum, so code reads it with a cast such as
	/// (int)DEFAULTVALUE.MAX_STAMINA. Several members share a value, such as the three 11s and the
	/// 60s, so ToString on a cast number may give any of them.
	/// </summary>
	public enum DEFAULTVALUE
	{
		INVALID_VALUE					= -1,
		DEFAULT_CONTRACTGAMES			= 60,
		DEFAULT_MORALE					= 70,
		FORMATION_POSITION_CNT			= 11,
		DEFAULT_FORMATION_ID			= 13,
		BEST_ELEVEN_COUNT				= 11,
		SUBSTITUTE_COUNT				= 7,
		/// <summary>
		/// FIRST_TEAM_COUNT 18 is BEST_ELEVEN_COUNT 11 plus SUBSTITUTE_COUNT 7, and the 7 matches
		/// Position SUB1 to SUB7.
		/// </summary>
		FIRST_TEAM_COUNT				= 18,
		AUTOSUB_SLOT_COUNT				= 11,
		DEFAULT_RESERVE_SLOT_COUNT		= 10,
		/// <summary>
		/// 18 + 10 = 28 slots by default; MAX_PLAYER_SLOT_COUNT below is 50 + 18 = 68.
		/// </summary>
		DEFAULT_PLAYER_SLOT_COUNT	    = FIRST_TEAM_COUNT + DEFAULT_RESERVE_SLOT_COUNT,
		MAX_RESERVE_SLOT_COUNT			= 50,
		MAX_PLAYER_SLOT_COUNT			= MAX_RESERVE_SLOT_COUNT + FIRST_TEAM_COUNT,
		MIN_VALID_PLAYER_FOR_MATCH		= 7,
		MAX_STAMINA						= 100,
		MIN_SKILL_POINT_COUNT			= 5,
		MAX_POSITION_COUNT				= 24,
		MAX_NORMAL_LEAGUE_SCHEDULE		= 30,
		MAX_CUP_LEAGUE_SCHEDULE			= 13,
		MAX_CHAMPS_LEAGUE_SCHEDULE		= 13,
		WINPOINTS_WIN					= 3,
		WINPOINTS_DRAW					= 1,
		WINPOINTS_LOSE					= 0,
		MAX_CHAMPS_GROUP_USER_COUNT		= 4,
		MAX_SAVE_LAST_MATCH_COUNT		= 5,
		MAX_MATCH_GRADE					= 8,
		MAX_MATCH_STEP					= 7,
		MAX_BEST_PLAYER_COUNT			= 5,
		MAX_SCORE_COUNT					= 600,
		PLAYER_TOTAL_SCORE_YELLOW		= 3000,
		PLAYER_TOTAL_SCORE_RED			= 3100,
		PLAYER_TOTAL_SCORE_VIOLET		= 3200,
		CUP_TOURNAMENT_BEGIN_ROUND		= 6,
		CHAMPS_TOURNAMENT_BEGIN_ROUND	= 6,
		SEND_MY_LEAGUE_INFO_TERM		= 30,
		DAY_OF_MONTH					= 30,
		MAX_COUNT_OF_ONE_SCORE			= 100,
		MAX_CONTRACT_DAY				= 100,
		NEEDED_UP_POINT_AT_YELLOW_LINE	= 2,
		NEEDED_UP_POINT_AT_RED_LINE		= 3,
		MIN_NUM_PLAYER_ON_TEAM			= 18,
		SECOND_OF_MINUTE				= 60,
		DIVIDE_PLAYER_GRADE				= 4,
		BUY_AGENT_PLAYER_CASH_MUL_VALUE	= 10,
		MINUTE_OF_HOUR					= 60,
		HOUR_OF_DAY						= 24,
		/// <summary>
		/// 60 * 60 * 24 = 86400, and SECOND_OF_HOUR below is 60 * 60 = 3600; members may build on
		/// others in the same enum as long as no cycle forms.
		/// </summary>
		SECOND_OF_DAY					= SECOND_OF_MINUTE * MINUTE_OF_HOUR * HOUR_OF_DAY,
		MAX_ENERGY_COUNT				= 999,
		SECOND_OF_HOUR					= SECOND_OF_MINUTE * MINUTE_OF_HOUR,
		FACILITY_ACCEL_CASH_MUL			= 2,
		MATCH_SKIP_HALF_COST			= 5,
		MATCH_SKIP_FULL_COST			= 1,
		MAX_FACILITY_SPECIAL_EFFECT_COUNT	= 2,
		SCOUT_EVENT_MARK				= 6,
		SCOUT_EVENT_MARK_FORCE			= 7,
		PLAYER_EXPIRE_ALARM_DAY			= 7,
		JERSEY_CHANGE_COST				= 1000,
		USE_FRIENDLY_MATCH_ENERGY		= -5,						// 친선 경기 신청시 -5 에너지 차감
		TEMP_DEFAULT_MAX_SPECTATOR		= 100,
		MAX_FREE_YOUTH_PLAYER			= 2,
		YOUTH_REFRASH_TIME_DAY			= 30,
		FACILITY_ITEM_REFRASH_TIME_DAY	= 7,		
		MAX_GIFT_COUNT					= 100,						// 선물 상자 최대 100개
		GIFT_EXPIRE_RED_FONT_DAY		= 3,						// 만기 3일 팝업
		MAX_ACHIEVEMENT_REWARD_ITEM_COUNT = 2,
		MAX_PLAYER_SCORE				= 1800,
		MAX_INDIVIDUAL_TRAINING_COUNT   = 3,
		MAX_SKILL_LEVEL                 = 10,
		CHANGE_FACILITY_NAME_COST		= 50,
		COUNT_SCORE_PER_CATEGORY		= 6,	
		MAX_PLAYER_SCORE_PER_CATEGORY	= 600,
		CONATRACT_SALE_PERCENT_ABOUT_60DAYS = 10,
		CONATRACT_SALE_PERCENT_ABOUT_90DAYS = 20,
		MAX_SHOOTOUT_ROUND				= 8,
		CONTRACT_PRICE_MUL_VALUE		= 4,
		YOUTH_CASH_TO_POINT_RATE		= 2375,
		ADMINTOOL_GIFT_EXPIRETIME_DAY	= 15,
		CHANGE_CLUB_NAME_PRICE			= 120,
		CHANGE_NATIONAL_PRICE           = 10000, //국가 변경시 지불할 금액.
	}
	
	public enum DRAG_DROP_FROM
	{
		DRAG_DROP_FROM_NONE				= 0,
		DRAG_DROP_FROM_PLAYER_LIST		= 1,
		DRAG_DROP_FROM_FORMATION_DEFAULT = 2,
		DRAG_DROP_FROM_AUTOSUB			= 3,						// 오토사인 슬롯 이동가능 체크용.
		DRAG_DROP_FROM_AUTOSUB_DOWN		= 4,						// 오토사인 traget 배열 이동 가능 체크용.
	}

	public enum ECREATE_USER_PLAYER_TYPE
	{
		ATTACKER						= 1,
		MIDFIELDER						= 2,
		DEFENDER						= 3,
		TYPE_MAX,		
	}

	public enum EPaymentType
	{
		Cash							= 0,
		Point							= 1,
		FP								= 2,
		Energy							= 3,
		Item							= 4,
	};

	/// <summary>
	/// Attack, defense and PM are 0 to 2, and all five trailing names equal 3, the category count.
	/// </summary>
	public enum ESCORE_CATEGORY
	{
		ESCORE_CATEGORY_ATTACK			= 0,
		ESCORE_CATEGORY_DEFENSE			= 1,
		ESCORE_CATEGORY_PM				= 2,
		ESCORE_CATEGORY_MAX				= 3,
		ESCORE_CATEGORY_NUM				= ESCORE_CATEGORY_MAX,
		ESCORE_COUNT					= ESCORE_CATEGORY_MAX,
		ECATEGORY_END					= ESCORE_CATEGORY_MAX,
		MAX								= ESCORE_CATEGORY_MAX,
	}
	
	/// <summary>
	/// No member is 0, so default(E_ACCOUNT_TYPE) has no name.
	/// </summary>
	public enum E_ACCOUNT_TYPE
	{
		E_FACEBOOK						= 1,
		E_GUESTLOGIN					= 2,
		E_ADMINTOOL						= 99,
	}
}
