/*
 * Shared enum constants for a football management game: team orders, tooltips, league and PvE
 * types, training kinds, injury and stamina rules, match statistics, player attribute indices,
 * facilities, news, gifts, achievements, nationalities and social rewards. No type here holds
 * state or methods; each is a set of named integers. Most members have explicit values, so those
 * numbers stay fixed when members are added. In implicitly numbered enums such as STATISTICS_TYPE,
 * inserting a member shifts every later value. Many enums end with a count or end member one past
 * the last real value, for array sizes and loop bounds, and several give one value more than one
 * name, so a number cannot always be mapped back to a single name.
 */
namespace Constant
{
    /// <summary>
    /// TempData has a single member, TempEnterRoomPacket, which takes the implicit value 0 and so
    /// is also default(TempData).
    /// </summary>
    public enum TempData
    {
        TempEnterRoomPacket,
    }

    #region game enums.

    /// <summary>
    /// 팀 오더 관련.
    /// </summary>
    public enum TEAM_ORDER_KIND
    {
        /// <summary>
        /// Level bounds and kind ids share this enum and overlap in value:
        /// MAX_ORDER_TEAM_MENTALITY_LEVEL, MAX_ORDER_FOCUS_PASSING_LEVEL and ORDER_PASSING_KIND are
        /// all 5, so casting 5 back cannot tell which is meant. A level for one order runs from
        /// MIN_ORDER_LEVEL to that order's own MAX, for example 1 to 4 for pressing and 1 to 2 for
        /// marking.
        /// </summary>
        MIN_ORDER_LEVEL = 1,
        MAX_ORDER_TEAM_MENTALITY_LEVEL = 5,
        MAX_ORDER_FOCUS_PASSING_LEVEL = 5,
        MAX_ORDER_PRESSING_LEVEL = 4,
        MAX_ORDER_TACKLING_LEVEL = 4,
        MAX_ORDER_PASSING_LEVEL = 3,
        MAX_ORDER_MARKING_LEVEL = 2,

        /// <summary>
        /// Kind ids run 1 to 6 and MAX_ORDER_KIND is 7, one past the last, so a loop from
        /// ORDER_TEAM_MENTALITY_KIND while below MAX_ORDER_KIND visits all six kinds; an array
        /// indexed directly by kind needs 7 slots, with slot 0 unused.
        /// </summary>
        ORDER_TEAM_MENTALITY_KIND = 1,
        ORDER_FOCUS_PASSING_KIND = 2,
        ORDER_PRESSING_KIND = 3,
        ORDER_TACKLING_KIND = 4,
        ORDER_PASSING_KIND = 5,
        ORDER_MARKING_KIND = 6,
        MAX_ORDER_KIND = 7
    }

    public enum TOOLTIP_TYPE
    {
        /// <summary>
        /// Values run without gaps from 0 to 14 and are all set explicitly, so each name keeps its
        /// number whatever is inserted around it.
        /// </summary>
        TOOLTIP_NORMAL                      = 0,                //첨부된 타입이 없ㅇ므.
        TOOLTIP_TITLE_NORMAL                = 1,                // Title(text, icon 포함되어 있다)

        TOOLTIP_PLAYERINFO                  = 2,                //선수 정보.
        TOOLTIP_RATING                      = 3,                //선수 랭킹.
        TOOLTIP_ROLE                        = 4,                //선수 매치롤.
        TOOLTIP_PLAYERSCORE                 = 5,                //점수.
        TOOLTIP_SKILL                       = 6,                //스킬설명.
        TOOLTIP_STATUS                      = 7,                //상태설명.
        TOOLTIP_NATIONAL                    = 8,                //팀슬로건.
        TOOLTIP_LEAGUE                      = 9,                //리그강화.
        TOOLTIP_FINANCEEQUIP                = 10,               //재정시설장비.
        TOOLTIP_FINANCE                     = 11,               //재정.
        TOOLTIP_CONDITION                   = 12,               //상태.
        TOOLTIP_CONTRACTFEE                 = 13,               //계약금.
        TOOLTIP_RESET_ATTRIBUTE_POINT       = 14,               //능력치 초기화 
    };

    //리그종류.
    public enum LEAGUE_TYPE
    {
        LEAGUETYPE_NORMAL = 0,
        LEAGUETYPE_CUP = 1,
        LEAGUETYPE_CHAMPIONS = 2,                               //챔피언스리그.
        LEAGUETYPE_FRIEND = 3,
        LEAGUE_TYPE_PVE = 4,
        LEAGUETYPE_CNT = 5,                                     //리그 갯수.

        //사실 위에 0~2부분은 아래 있는 티켓 부분이므로 위에 LEAGUETYPE_CNT 총합은, 실상 뜻하지 않는 값이 들어간다.
        //바꾸면 게임 에러가 나서 일단 놔둠.
        LEAGUETYPE_TICKET_CNT = 4,                              //티켓 갯수.

        /// <summary>
        /// LEAGUETYPE_LEAGUE and LEAGUETYPE_WEEK are aliases for 0, so the three names compare
        /// equal, a switch can use only one of them for that case, and ToString on 0 may print any
        /// of the three.
        /// </summary>
        LEAGUETYPE_LEAGUE = LEAGUETYPE_NORMAL,
        LEAGUETYPE_WEEK = LEAGUETYPE_NORMAL,                    // the weekly league
        /// <summary>
        /// NULL is -1 and sits below every real league type, which all start at LEAGUETYPE_NORMAL
        /// (0).
        /// </summary>
        NULL = -1,
        // Friend schedule packets (FriendLeagueInfo) send 100 + the type for a type with no schedule.
        LEAGUETYPE_NO_LEAGUE = 100,
        /// <summary>
        /// Subtracting 100 recovers the scheduled type: 101 - 100 = 1, LEAGUETYPE_CUP, and 102 -
        /// 100 = 2, LEAGUETYPE_CHAMPIONS. No offset member exists for LEAGUETYPE_FRIEND or
        /// LEAGUE_TYPE_PVE.
        /// </summary>
        LEAGUETYPE_NO_CUP = 101,
        LEAGUETYPE_NO_CHAMPS = 102,
    };

    public enum PVE_GAUGECOLOR
    {
        /// <summary>
        /// Gauge levels run 1 to 7, but PVE_DIFFICULT has only five levels, so a gauge level above
        /// 5 has no matching difficulty member.
        /// </summary>
        ASIA1_LEVEL1     = 1,
        ASIA2_LEVEL2     = 2,
        AFRICA_LEVEL3    = 3,
        AMERICA1_LEVEL4  = 4,
        AMERICA2_LEVEL5  = 5,
        EUROPE1_LEVEL6   = 6,
        EUROPE2_LEVEL7   = 7
    }

    public enum PVE_DIFFICULT
    {
        LEVEL1 = 1,
        LEVEL2 = 2,
        LEVEL3 = 3,
        LEVEL4 = 4,
        LEVEL5 = 5
    }
	
	public enum PVE_ALLSTAR_ID
	{
		/// <summary>
		/// The seven ids are contiguous from 200 to 206 and list the regions in the same order as
		/// PVE_GAUGECOLOR, whose values are 1 to 7.
		/// </summary>
		ASIA1			= 200,
		ASIA2			= 201,
		AFRICA			= 202,
		AMERICA1		= 203,
		AMERICA2		= 204,
		EUROPE1			= 205,
		EUROPE2			= 206
	}

    public enum REWARD_TYPE
    { 
        /// <summary>
        /// REWARD_NONE is 0, so an unset field of this type reads as no reward.
        /// </summary>
        REWARD_NONE         = 0,
        REWARD_PVP_PVEWIN   = 1,
        REWARD_PVELOSE      = 2
    }
	
    public enum REWARD_ITEM
    { 
        /// <summary>
        /// Items are zero-based slots 0 to 2, and ITEM_MAX is 3, the count, usable as an array
        /// length or an exclusive loop bound.
        /// </summary>
        ITEM1       = 0,
        ITEM2       = 1,
        ITEM3       = 2,
        ITEM_MAX    = 3
    }

    #endregion

    //훈련부분.

    public enum TEAM_TRAINING_KIND
    {
        /// <summary>
        /// BEGIN and the first kind share the value 1, and END is 5, one past the four kinds, so
        /// BEGIN &lt;= kind &lt; END visits attack, defense, physical and overall in that order.
        /// </summary>
        BEGIN = 1,

        TEAM_TRAINING_KIND_ATTACK = 1,                                                  //공격팀 훈련
        TEAM_TRAINING_KIND_DEFENSE = 2,                                                  //방어팀 훈련
        TEAM_TRAINING_KIND_PM = 3,                                                  //피지컬 훈련
        TEAM_TRAINING_KIND_OVERALL = 4,                                                  //종합 훈련

        END = 5
    };

    public enum INDIVIDUAL_TRAINING_KIND
    {
        /// <summary>
        /// This follows the same half-open pattern: BEGIN 1 up to END 4 visits the three kinds. EXP
        /// is a further name for 1, so it equals both BEGIN and INDIVIDUAL_TRAINING_KIND_COACH.
        /// </summary>
        BEGIN = 1,

        INDIVIDUAL_TRAINING_KIND_COACH = 1,                                                //코치형.
        INDIVIDUAL_TRAINING_KIND_TECHNICAL = 2,                                                //테크니컬.
        INDIVIDUAL_TRAINING_KIND_LABORATORY = 3,                                               //연구소.
        EXP = INDIVIDUAL_TRAINING_KIND_COACH,                                                  // the kind the menu opens; the others show as coming soon

        END = 4
    };

    //부상. 
    public enum INJURY
    {
        /// <summary>
        /// The two members are unrelated quantities, a day count and a per-day item count, that
        /// only share this enum; neither bounds the other.
        /// </summary>
        INJURY_GREEN = 2,                                               //녹색 부상은 2일.
        ITEM_COUNT_ONE_DAY = 3,                                               //부상당시 1일에 복용할수 있는 녹색 및 회복 아이템 개수.
    };

    //3. 체력.
    public enum STAMINA
    {
        /// <summary>
        /// The members mix units: a cap, an hour count, a second count, a bonus amount and an item
        /// id. Read each by its own comment rather than as one scale.
        /// </summary>
        STAMINA_MAX = 100,                                             //체력 최대치.
        /// <summary>
        /// The second count must match the hour count, since 3 × 3600 = 10800; changing one of the
        /// pair without the other leaves them disagreeing.
        /// </summary>
        STAMINA_NEXT_RECOVERY_HOUR = 3,                                            //3시간동안 체력 회복.
        STAMINA_NEXT_RECOVERY_SECOND = 10800,                                         //3시간을 초에 저장한 값.
        STAMINA_BONUS = 5                                               //체력 시설 완료되면 추가됨.
        , HEALTH_DRINK_BONUS = 35                                              //HealthDrink 아이템 ID

        ,
    };

    /// <summary>
    /// 성향.
    /// </summary>
    public enum TENDENCY_GRADE
    {
        /// <summary>
        /// Offensive grades are 1 and 2 and defensive grades 3 and 4, so the number does not rise
        /// steadily from defensive to offensive. TENDENCY_GRADE_MAX takes the implicit value 5, the
        /// count of grades.
        /// </summary>
        TENDENCY_GRADE_NORMAL = 0,				                                        //보통
        TENDENCY_GRADE_OFFENSIVE1 = 1,				                                        //공격1단계
        TENDENCY_GRADE_OFFENSIVE2 = 2,				                                        //공격2단계
        TENDENCY_GRADE_DEFENSIVE1 = 3,				                                        //수비1단계
        TENDENCY_GRADE_DEFENSIVE2 = 4,				                                        //수비2단계
        TENDENCY_GRADE_MAX
    };

    //경기 시뮬레이션.
    //경기 통계 종류.
    public enum STATISTICS_TYPE
    {
        /// <summary>
        /// Only POSESSION is set explicitly and the rest count up from it, so TACKLES is 8 and
        /// STATISTICS_MAX is 9, the number of statistics. Inserting a member shifts every later
        /// value, STATISTICS_MAX included.
        /// </summary>
        POSESSION = 0,					                                //점유율.
        TOTAL_SHOT,					                                //총슈팅.
        SHOTS_ON_TARGET,			                                //유효슈팅.
        EFFICIENCY,					                                //효율.
        PASSES_COMPLETED,			                                //패스 성공.
        FREEKICKS,					                                //프리킥.
        CORNERS,					                                //코너킥.
        SAVES,						                                //세이브..
        TACKLES,					                                //태클.

        STATISTICS_MAX
    };

    //스킵 종류.
    public enum MATCH_SKIP_TYPE
    {
        /// <summary>
        /// No member has the value 0, so default(MATCH_SKIP_TYPE) is an unnamed value distinct from
        /// both skip kinds.
        /// </summary>
        MATCH_SKIP_HALF = 1,                                                         //하프스킵.
        MATCH_SKIP_FULL = 2, 				                                        //풀스킵.
    };

    // 경기상황 관련.
    public enum MATCH_HOMEAWAY_TYPE
    {
        /// <summary>
        /// MATCH_POSITION_NONE (0) is what an unset field holds; home and away are 1 and 2.
        /// </summary>
        MATCH_POSITION_NONE = 0, 				                                        //경기장 위치 정보.
        MATCH_POSITION_HOME = 1, 				                                        //경기장 위치 정보.
        MATCH_POSITION_AWAY = 2
    };

    /// <summary>
    /// 능력치 관련.
    /// </summary>
    //선수능력치
    public enum PVAIDX
    {
        /// <summary>
        /// PVA_BEGIN and PVA_PASS are two names for 0, the first attribute index.
        /// </summary>
        PVA_BEGIN = 0,
        PVA_PASS = 0,							                                    //원래 PVA_PASS = 0
        PVA_DRIBBLE = 1,							                                //원래 PVA_DRIBBLE = 1
        PVA_CROSS = 2,                                                              //원래 PVA_CROSS = 2
        PVA_SHOOTDISTANCE = 3,							                            //원래 PVA_SHOOTDISTANCE = 3
        PVA_SHOOTACCURACY = 4,							                            //원래 PVA_SHOOTACCURACY = 4
        PVA_TECHNIQUE = 5,							                                //원래 PVA_TECHNIQUE = 5
        PVA_TACKLE = 6,							                                //원래 PVA_TACKLE = 6
        PVA_MARKING = 7,							                                //원래 PVA_MARKING = 7
        PVA_POSITIONING = 8,							                            //원래 PVA_POSITIONING = 8
        PVA_HEADING = 9,							                                //원래 PVA_HEADING = 9
        PVA_JUMP = 10,						                                        //원래 PVA_JUMP = 10
        PVA_HANDLING = 11,						                                    //원래 PVA_HANDLING = 11
        PVA_FITNESS = 12,					                                        //원래 PVA_FITNESS = 12
        PVA_STRENGTH = 13,					                                        //원래 PVA_STRENGTH = 13
        PVA_AGGRESSION = 14,					                                    //원래 PVA_AGGRESSION = 14
        PVA_SPEED = 15,						                                        //원래 PVA_SPEED = 15
        PVA_OFFTHEBALL = 16,					                                    //원래 PVA_OFFTHEBALL = 16
        PVA_DECISION = 17,                                                          //판단력

        /// <summary>
        /// NUM_PVA takes the implicit value 18, one past PVA_DECISION, so an array sized by it has
        /// slots 0 to 17, one per attribute.
        /// </summary>
        NUM_PVA,

        // Last attribute of each category (offense 0-5, defense 6-11, PM 12-17), the bounds the
        // category loops run to; PVA_MARK and PVA_POSITIOING are not PVA_MARKING and PVA_POSITIONING.
        PVA_POWER = PVA_TECHNIQUE,
        /// <summary>
        /// The three category bounds take the values 5, 11 and 17, so each category holds six
        /// attributes.
        /// </summary>
        PVA_MARK = PVA_HANDLING,
        PVA_POSITIOING = PVA_DECISION,
        /// <summary>
        /// PVA_END, PVAIDX_END and PLAYER_SCORE_NUM all equal NUM_PVA (18), so they move with it if
        /// attributes are added before NUM_PVA.
        /// </summary>
        PVA_END = NUM_PVA,
        PVAIDX_END = NUM_PVA,
        PLAYER_SCORE_NUM = NUM_PVA,
    };

    public enum FATIGUE
    {
        /// <summary>
        /// Conditions rise from the worst at 0 to the best at 4, so a larger value means a better
        /// condition; FATIGUE_NUM_CONDITIONTYPE is 5, the count.
        /// </summary>
        FATIGUE_VERYPOOR = 0,						                                //최악
        FATIGUE_POOR = 1,						                                    //별로
        FATIGUE_MODERATE = 2,						                                //보통
        FATIGUE_GOOD = 3,						                                    //상쾌
        FATIGUE_EXCELLENT = 4,						                                //최고
        FATIGUE_NUM_CONDITIONTYPE
    };

    /// <summary>
    /// 팀 포메이션 유저 슬롯.
    /// </summary>
    public enum FORMATION_USER_SLOT
    {
        /// <summary>
        /// Only one slot exists: FORMATION_USER_SLOT_1 is 0 and FORMATION_USER_SLOT_MAX is 1.
        /// </summary>
        FORMATION_USER_SLOT_1,
        FORMATION_USER_SLOT_MAX
    };

    public enum EventOpenClientScene
    { 
        /// <summary>
        /// None is 0, the scenes follow implicitly from 1 to 7, and Num is 8, one past the last
        /// scene.
        /// </summary>
        None = 0,
        Finance,
        Agent,
        TeamTraining,
        IndividualTraining,
        Shop,
        IndividualEXPRoom,
        IndividualEXPTraining,
        Num,
    }

    //뉴스관련.
    public enum NEWS_STATE
    {
        /// <summary>
        /// The states are implicitly 0, 1 and 2, so NEWS_STATE_NEW is also the value of an unset
        /// field.
        /// </summary>
        NEWS_STATE_NEW,
        NEWS_STATE_NOREAD,
        NEWS_STATE_READ
    }

    public enum NEWS_SYMBOL
    {
        /// <summary>
        /// NEWS_SYMBOL_ALL is 0 and NEWS_SYMBOL_MAX is 6, so the five specific symbols are 1 to 5.
        /// </summary>
        NEWS_SYMBOL_ALL,
        NEWS_SYMBOL_NOTICE,
        NEWS_SYMBOL_MATCH,
        NEWS_SYMBOL_PLAYER,
        NEWS_SYMBOL_FRIEND,
        NEWS_SYMBOL_MANAGEMENT,
        NEWS_SYMBOL_MAX
    }

    public enum NEWS_TYPE
    {
        /// <summary>
        /// Values are grouped by tens: 1 to 3 for league kinds, 10 to 13 for results, 20 to 22 for
        /// facility, fitness and youth, 30 to 32 for finance, 40 to 47 for player events, 60 for
        /// notices, and 71 to 74 for rentals and friend wins. A type's group follows from its
        /// number range, not its position in the list.
        /// </summary>
        E_NEWS_DEFAULT               = 0,
        E_NEWS_NORMALLEAGUE          = 1,  
        E_NEWS_SUPERLEAGUE           = 2,
        E_NEWS_CUP                   = 3,
        E_NEWS_FRIENDLY_MATCH_RESULT = 10,
        E_NEWS_NORMAL_LEAGUE_RESULT  = 11,
        E_NEWS_SUPER_LEAGUE_RESULT   = 12,
        E_NEWS_CUP_RESULT            = 13,
        E_NEWS_FACILITY_UPGRADE      = 20,
        E_NEWS_FITNESS_ITEM          = 21,
        E_NEWS_YOUTH_ACAMEDY         = 22,
        E_NEWS_FINANCE_TV            = 30,
        E_NEWS_FINANCE_MAIN          = 31,
        E_NEWS_FINANCE_EQUIP         = 32,
        E_NEWS_PLAYER_IN             = 40,
        E_NEWS_PLAYER_INJURY         = 41,
        E_NEWS_PLAYER_RECURE         = 42,
        E_NEWS_PLAYER_REDCARD        = 43,
        E_NEWS_PLAYER_CONTRACT_LEFT  = 44,
        E_NEWS_PLAYER_CONTRACT_END   = 45,
        E_NEWS_PLAYER_RETIRE_LEFT    = 46,
        E_NEWS_PLAYER_RETIRE_LAST_SEASON = 47,
        E_NEWS_NOTICE = 60,
        E_NEWS_PLAYER_RENT = 71,
        E_NEWS_FRIEND_NORMALLEAGUE_WIN = 72,
        E_NEWS_FRIEND_SUPERLEAGUE_WIN = 73,
        E_NEWS_FRIEND_CUP_WIN = 74,
    }

    public enum NEWS_STRINGTYPE
    {
        /// <summary>
        /// These are implicitly numbered 0 to 3, so inserting a member renumbers every one after
        /// it.
        /// </summary>
        NEWSTYPE_PLAYER_IN_AUCTION,
        NEWSTYPE_PLAYER_IN_MARKET,
        NEWSTYPE_PLAYER_IN_SCOUT,
        NEWSTYPE_PLAYER_IN_YOUTH_ACADEMY
    }

    //재정 장비 .
    public enum FACILITY_TYPE
    { 
        /// <summary>
        /// No member is 0, so default(FACILITY_TYPE) names neither facility group.
        /// </summary>
        FACILITY_TYPE_STADIUM = 1,
        FACILITY_TYPE_SUB = 2,
    };

    //경기장 시설.
    public enum FACILITY_STADIUM_TYPE
    {
        /// <summary>
        /// Both facility enums share one layout: NONE at 0, six facilities at 1 to 6, and MAX at 7.
        /// A loop from 1 while below MAX therefore visits each facility once.
        /// </summary>
        FACILITY_STADIUM_TYPE_NONE = 0,
        FACILITY_STADIUM_TYPE_STADIUM = 1,
        FACILITY_STADIUM_TYPE_SEAT = 2,
        FACILITY_STADIUM_TYPE_LIGHT = 3,
        FACILITY_STADIUM_TYPE_SPLINKLERS = 4,
        FACILITY_STADIUM_TYPE_PLAYER_WAITING_ROOM = 5,
        FACILITY_STADIUM_TYPE_VIP_SEAT = 6,
        FACILITY_STADIUM_TYPE_MAX = 7,
    };

    //부대 시설.
    public enum FACILITY_SUB_TYPE
    {
        FACILITY_SUB_TYPE_NONE = 0,
        FACILITY_SUB_TYPE_TRAINING_CAMP = 1,
        FACILITY_SUB_TYPE_FITNESS_CENTER = 2,
        FACILITY_SUB_TYPE_YOUTH_ACADEMY = 3,
        FACILITY_SUB_TYPE_CAR_PARK = 4,
        FACILITY_SUB_TYPE_MEDIA_CENTER = 5,
        FACILITY_SUB_TYPE_BUSINESS_CENTER = 6,
        FACILITY_SUB_TYPE_MAX = 7,
    };

    //시설 효과.
    public enum FACILITY_EFFECT
    {
        /// <summary>
        /// Effects run 1 to 17 between FACILITY_EFFECT_NONE (0) and FACILITY_EFFECT_MAX (18).
        /// </summary>
        FACILITY_EFFECT_NONE = 0,
        FACILITY_EFFECT_ADD_SPECTATOR_LIMIT = 1,
        FACILITY_EFFECT_INJURY_PROBABILITY = 2,
        FACILITY_EFFECT_REDUCE_PERCENT_OF_STAMINA = 3,
        FACILITY_EFFECT_ADD_POINT_PERCENT_PER_MATCH = 4,
        FACILITY_EFFECT_MAX_SPECTATOR = 5,
        FACILITY_EFFECT_TEAM_TRAINING_EXP = 6,
        FACILITY_EFFECT_INDIVIDUAL_TRAINING_EXP = 7,
        FACILITY_EFFECT_SKILL_CHANGEABLE = 8,
        FACILITY_EFFECT_STAMINA_RECOVERY_ADD_PERCENT = 9,
        FACILITY_EFFECT_GIVE_INJURY_RECOVERY_ITEM = 10,
        FACILITY_EFFECT_YOUTH_PLAYER_COUNT = 11,
        FACILITY_EFFECT_INCREASE_SPECTATOR_PERCENT = 12,
        FACILITY_EFFECT_FINANCE_POINT = 13,
        FACILITY_EFFECT_SCOUT_REFRESH_TIME = 14,
        FACILITY_EFFECT_SCOUT_POINT_DISCOUNT = 15,
        FACILITY_EFFECT_SCOUT_CASH_DISCOUNT = 16,
        FACILITY_EFFECT_USE_NEW_FINANCE = 17,
        FACILITY_EFFECT_MAX = 18,
    };

    //국가 구분.
    public enum Nationality
    { 
		/// <summary>
		/// Values are explicit country ids and follow neither the declaration order nor a
		/// contiguous range. Enum.GetValues lists them by value, not in the order written, and
		/// casting an id that is not listed yields a value with no name.
		/// </summary>
		COUNTRYID_NONE = 0,
		COUNTRYID_KOREA				= 167,
		COUNTRYID_US				= 95,
		COUNTRYID_BRAZIL			= 54,
		COUNTRYID_DPRKOREA			= 166,
		COUNTRYID_MEXICO			= 83,
        COUNTRYID_ALBANIA           = 1,
        COUNTRYID_ANDORRA           = 2,
        COUNTRYID_ALMENIA           = 3,
        COUNTRYID_AUSTRIA           = 4,
        COUNTRYID_AZERBAIJAN        = 5,
        COUNTRYID_BELARUS           = 6,
        COUNTRYID_BELGIUM           = 7,
        COUNTRYID_BOSNIA_HERZEGOVINA= 8,
        COUNTRYID_BULGARIA          = 9,
        COUNTRYID_CROATIA           = 10,
        COUNTRYID_CYPRUS            = 11,
        COUNTRYID_CZECH             = 12,
        COUNTRYID_DENMARK           = 13,
        COUNTRYID_ENGLAND           = 14,
        COUNTRYID_MONTENEGRO        = 15,
        COUNTRYID_FAROE_ISLANDS     = 16,
        COUNTRYID_FINLAND           = 17,
        COUNTRYID_FRANCE            = 18,
        COUNTRYID_MACEDONIA         = 19,
        COUNTRYID_GEORGIA           = 20,
        COUNTRYID_GERMANY           = 21,
        COUNTRYID_GREECE            = 22,
        COUNTRYID_HUNGARY           = 23,
        COUNTRYID_ICELAND           = 24,
        COUNTRYID_IRELAND           = 25,
        COUNTRYID_ISRAEL            = 26,
        COUNTRYID_ITALY             = 27,
        COUNTRYID_LATVIA            = 28,
        COUNTRYID_LIECHTENSTEIN     = 29,
        COUNTRYID_LITHUANIA         = 30,
        COUNTRYID_LUXEMBURG         = 31,
        COUNTRYID_MALTA             = 32,
        COUNTRYID_MOLDOVA           = 33,
        COUNTRYID_HOLLAND           = 34,
        COUNTRYID_NORTHERN_IRELAND  = 35,
        COUNTRYID_NORWAY            = 36,
        COUNTRYID_POLAND            = 37,
        COUNTRYID_PORTUGAL          = 38,
        COUNTRYID_ROMANIA           = 39,
        COUNTRYID_RUSSIA            = 40,
        COUNTRYID_SANMARINO         = 41,
        COUNTRYID_SCOTLAND          = 42,
        COUNTRYID_SLOVAKIA          = 43,
        COUNTRYID_SLOVENIA          = 44,
        COUNTRYID_SPAIN             = 45,
        COUNTRYID_SWEDEN            = 46,
        COUNTRYID_SWITZERLAND       = 47,
        COUNTRYID_TURKEY            = 48,
        COUNTRYID_UKRAINE           = 49,
        COUNTRYID_WALES             = 50,
        COUNTRYID_SERBIA            = 51,
        COUNTRYID_ARGENTINA         = 52,
		COUNTRYID_EGYPT				= 111,
		COUTNRYID_ESTONIA			= 208,
		COUNTRYID_CHINA				= 155,
		COUNTRYID_TAIWAN				= 213,
		COUNTRYID_JAPAN				= 163,
		COUNTRYID_THAILAND			= 188,
		COUNTRYID_VIETNAM			= 192,
		COUNTRYID_INDONESIA			= 160
    };

    //메일 타입.
    public enum GIFT_TYPE
    {
        /// <summary>
        /// E_GIST_TYPE_NONE is 0 and E_GIFT_END is 6, one past the five gift kinds 1 to 5.
        /// </summary>
        E_GIST_TYPE_NONE = 0,
        E_GIFT_TYPE_ITEM = 1,
        E_GIFT_TYPE_POINT = 2,
        E_GIFT_TYPE_CASH = 3,
        E_GIFT_TYPE_FP = 4,
        E_GIFT_TYPE_ENERGY = 5,
        E_GIFT_END = 6
    };

    public enum GIFT_SENDER_TYPE
    {
        /// <summary>
        /// Senders run 1 to 10 with no 0, and E_GIFT_SENDER_EXPIRE sits apart at 9999, so a range
        /// check up to 10 excludes it.
        /// </summary>
        E_GIFT_SENDER_FRIENDS = 1,
        E_GIFT_SENDER_GM = 2,
        E_GIFT_SENDER_REWARD = 3,
        E_GIFT_SENDER_ACHIEVEMENT = 4,      //업적.
        E_GIFT_SENDER_CASHSHOP = 5,
        E_GIFT_SENDER_REDEEM = 6,           //리딤.
        E_GIFT_SENDER_FINANCE_REWARD = 7,
        E_GIFT_SENDER_SEASON_REWARD = 8,
        E_GIFT_SENDER_SHOP_PACKAGE = 9,
        E_GIFT_SENDER_SPONSOR_REWARD = 10,

        E_GIFT_SENDER_EXPIRE = 9999,        //메일 만료.
    }

	//업적 타입.
	public enum E_ACHIEVEMENT_TYPE
	{
		/// <summary>
		/// Types are numbered 1 to 61 without gaps, with NONE at 0.
		/// </summary>
		E_ACHIEVEMENT_TYPE_NONE												= 0,
		E_ACHIEVEMENT_TYPE_FINISH_LEAGUE_BY_GOAL_FOR						= 1,
		E_ACHIEVEMENT_TYPE_FINISH_LEAGUE_BY_GOAL_CON						= 2,
		E_ACHIEVEMENT_TYPE_FINISH_LEAGUE_BY_POINT							= 3,
		E_ACHIEVEMENT_TYPE_FINISH_LEAGUE_TOP_GOAL_SCORER_IN_MY_TEAM			= 4,
		E_ACHIEVEMENT_TYPE_FINISH_LEAGUE_TOP_ASSIST_IN_MY_TEAM				= 5,
		E_ACHIEVEMENT_TYPE_FINISH_LEAGUE_TOP_RATING_IN_MY_TEAM				= 6,
		E_ACHIEVEMENT_TYPE_COLLECT_OF_YELLOW_RED_CARDS_IN_THE_LEAGUE		= 7,
		E_ACHIEVEMENT_TYPE_FRIENDLY_MATCH_WIN_HOME							= 8,
		E_ACHIEVEMENT_TYPE_FRIENDLY_MATCH_WIN_AWAY							= 9,
		E_ACHIEVEMENT_TYPE_WINNING_STREAK									= 10,
		E_ACHIEVEMENT_TYPE_SCORE_IN_ONE_MATCH								= 11,
		E_ACHIEVEMENT_TYPE_WIN_TITLE_IN_SEASON								= 12,
		E_ACHIEVEMENT_TYPE_PLAYER_SCORING_STREAK_MATCH						= 13,
		E_ACHIEVEMENT_TYPE_CLEAN_SHEET_STREAK_MATCH							= 14,
		E_ACHIEVEMENT_TYPE_TOTAL_MATCH_COUNT								= 15,
		E_ACHIEVEMENT_TYPE_TOTAL_WIN_COUNT									= 16,
		E_ACHIEVEMENT_TYPE_TOTAL_DRAW_COUNT									= 17,
		E_ACHIEVEMENT_TYPE_TOTAL_LOST_COUNT									= 18,
		E_ACHIEVEMENT_TYPE_GOAL_FOR_COUNT									= 19,
		E_ACHIEVEMENT_TYPE_GOAL_CON_COUNT									= 20,
		E_ACHIEVEMENT_TYPE_ASSIST_COUNT										= 21,
		E_ACHIEVEMENT_TYPE_GOAL_OF_PENALTY_KICK								= 22,
		E_ACHIEVEMENT_TYPE_BLOCKED_OUT_PENALTY_KICK							= 23,
		E_ACHIEVEMENT_TYPE_HAT_TRICK_COUNT									= 24,
		E_ACHIEVEMENT_TYPE_FREE_KICK_COUNT									= 25,
		E_ACHIEVEMENT_TYPE_CORNER_KICK_COUNT								= 26,
		E_ACHIEVEMENT_TYPE_WON_OF_LEAGUE									= 27,
		E_ACHIEVEMENT_TYPE_WON_OF_SUPER_LEAGUE								= 28,
		E_ACHIEVEMENT_TYPE_WON_OF_CUP										= 29,
		E_ACHIEVEMENT_TYPE_ADDED_FRIEND										= 30,
		E_ACHIEVEMENT_TYPE_LOANED_PLAYER_FROM_FRIEND						= 31,
		E_ACHIEVEMENT_TYPE_SHARED_IMAGE_ON_WALL								= 32,
		E_ACHIEVEMENT_TYPE_REQUEST_PRESENT_FROM_FRIEND						= 33,
		E_ACHIEVEMENT_TYPE_GIFT_PRESENT_TO_FRIEND							= 34,
		E_ACHIEVEMENT_TYPE_INVITE_COUNT										= 35,
		E_ACHIEVEMENT_TYPE_USED_TEAM_TRAINING								= 36,
		E_ACHIEVEMENT_TYPE_USED_INDIVIDUAL_TRAINING							= 37,
		E_ACHIEVEMENT_TYPE_TRAINING_RESULT_IS_GOOD_JOB						= 38,
		E_ACHIEVEMENT_TYPE_TRAINING_RESULT_IS_VERY_GOOD						= 39,
		E_ACHIEVEMENT_TYPE_TRAINING_RESULT_IS_GREAT							= 40,
		E_ACHIEVEMENT_TYPE_PVE_CLEAR_CONTINENT								= 41,
		E_ACHIEVEMENT_TYPE_SKIP_IN_THE_PVE_MATCH							= 42,
		E_ACHIEVEMENT_TYPE_PVE_WIN_COUNT									= 43,
		E_ACHIEVEMENT_TYPE_PLAYER_BOUGHT									= 44,
		E_ACHIEVEMENT_TYPE_PLAYER_SOLD										= 45,
		E_ACHIEVEMENT_TYPE_PLAYER_RELEASED									= 46,
		E_ACHIEVEMENT_TYPE_BUY_PLAYER_POINT_VALUE							= 47,
		E_ACHIEVEMENT_TYPE_MANAGER_LEVEL									= 48,
		E_ACHIEVEMENT_TYPE_PLAYER_LEVEL										= 49,
		E_ACHIEVEMENT_TYPE_TEAM_OVERALL_STATS								= 50,
		E_ACHIEVEMENT_TYPE_PLAYER_STAT										= 51,
		E_ACHIEVEMENT_TYPE_PLAYER_IN_TEAM									= 52,
		E_ACHIEVEMENT_TYPE_POINT_COLLECT									= 53,
		E_ACHIEVEMENT_TYPE_CASH_COLLECT										= 54,
		E_ACHIEVEMENT_TYPE_USED_ENERGY_UP									= 55,
		E_ACHIEVEMENT_TYPE_ALL_FACILITY_LEVEL								= 56,
		E_ACHIEVEMENT_TYPE_SQUAD_AVERAGE_AGE								= 57,
		E_ACHIEVEMENT_TYPE_USED_TREATMENT_PACK								= 58,
		E_ACHIEVEMENT_TYPE_USED_HEALTH_DRINK								= 59,
		E_ACHIEVEMENT_TYPE_USED_SPORTS_DRINK								= 60,
		E_ACHIEVEMENT_TYPE_ATTENDENCE										= 61,

		/// <summary>
		/// E_ACHIEVEMENT_TYPE_MAX has no value of its own and follows the 61 member, so it becomes
		/// 62. E_ACHIEVEMENT_TYPE_CONNECT_FROM_MOBILE is also given 62, so the two compare equal
		/// and a switch cannot list both.
		/// </summary>
		E_ACHIEVEMENT_TYPE_MAX,

		E_ACHIEVEMENT_TYPE_CONNECT_FROM_MOBILE								= 62,
		E_ACHIEVEMENT_TYPE_CONNECT_FROM_WEB									= 63,
	};

	//업적 카테고리.
	public enum E_ACHIEVEMENT_CATEGORY
	{
		/// <summary>
		/// Categories are 0 to 5, and E_ACHIEVEMENT_CATEGORY_MAX takes the implicit value 6, the
		/// count.
		/// </summary>
		E_ACHIEVEMENT_CATEGORY_SEASON										= 0,
		E_ACHIEVEMENT_CATEGORY_PVP											= 1,
		E_ACHIEVEMENT_CATEGORY_SOCIAL										= 2,
		E_ACHIEVEMENT_CATEGORY_COMMON										= 3,
		E_ACHIEVEMENT_CATEGORY_TRAINING										= 4,
		E_ACHIEVEMENT_CATEGORY_PVE											= 5,
		E_ACHIEVEMENT_CATEGORY_MAX											
	};

	//업적 종류.
	public enum E_ACHIEVEMENT_REWARD_UPDATE_TYPE
	{
		/// <summary>
		/// No member is 0; 1 and 2 are the only named values.
		/// </summary>
		E_ACHIEVEMENT_REWARD_UPDATE_TYPE_INSERT								= 1,
		E_ACHIEVEMENT_REWARD_UPDATE_TYPE_UPDATE								= 2,
	}

    //비용 아이디값.
    public enum E_COST_DATA_ID
    {
        CHANGE_CLUB_NAME_COST_ID = 101001,                                                      //클럽명 변경에 들어가는 비용.
    };

	//소셜 보상 타입.
	public enum E_FP_GIVE_VALUE
	{
		/// <summary>
		/// Some members share a value: E_FP_FRIENDLY_MATCH and E_FP_RENTAL_PLAYER_FROM_FRIEND are
		/// both 10, and E_FP_GIVE_GIFT and E_FP_FRIEND_RENTAL_PLAYER_FROM_ME are both 5. They
		/// compare equal, and a switch can name only one member per value.
		/// </summary>
		E_FP_INVITE_FACEBOOK		= 20,							//페이스북에서 초대할때.
		E_FP_GIVE_GIFT				= 5,							//선물 줄떄.
		E_FP_FRIENDLY_MATCH			= 10,							//친선경기 이겼을때.
		E_FP_RENTAL_PLAYER_FROM_FRIEND = 10,						//친구로부터 대여했을때.
		E_FP_FRIEND_RENTAL_PLAYER_FROM_ME = 5,						//친구가 내 선수를 빌려줬을때.
	};
	
	//소셜 기능 관련.
	public enum E_SOCIAL_FUNCTION_VALUE
	{
		/// <summary>
		/// The members are independent settings that reuse values: 30 appears five times, 10 three
		/// times and 20 twice, so turning a number back into a name is ambiguous. Read each member
		/// on its own.
		/// </summary>
		E_SOCIAL_INVITE_COOL_DAY						= 30,
		E_SOCIAL_INVITE_LIMIT_COUNT_IN_DAY				= 30,
		E_SOCIAL_GIVE_GIFT_COUNT_DAY					= 10,
		E_SOCIAL_GET_FP_COUNT_AT_MATCHED_FM				= 5,
		E_SOCIAL_GET_FP_COUNT_AT_RENTAL_FRIENDS_PLAYER	= 10,
		E_SOCIAL_GET_FP_COUNT_AT_RENTAL_USERS_PLAYER	= 20,
		E_SOCIAL_GET_POINT_BY_INVITE_EVENT				= 50000,	
		E_SOCIAL_GET_CASH_BY_INVITE_EVENT				= 300,
		E_SOCIAL_GET_ITEM_ID_BY_INVITE_EVENT			= 70005,	
		/// <summary>
		/// The three invite-count thresholds rise as 10, 20 and 30 for the item, point and cash
		/// rewards, in that order.
		/// </summary>
		E_SOCIAL_INVITE_COUNT_GET_REWARD_ITEM			= 10,
		E_SOCIAL_INVITE_COUNT_GET_REWARD_POINT			= 20,
		E_SOCIAL_INVITE_COUNT_GET_REWARD_CASH			= 30,
		E_SOCIAL_GIVE_GIFT_PER_DAY_COUNT				= 30,
		E_SOCIAL_SEND_REQUEST_PER_DAY_COUNT				= 30,
	};

	public enum E_USERINFO_SETTER
	{
		/// <summary>
		/// These are zero-based indices 0 to 6, with NUM as 7, usable as an array length.
		/// </summary>
		CASH					 = 0,
		POINT					 = 1,
		FRIEND_POINT			 = 2,
		TREATMENT_PACK			 = 3,	//new natural HealthDrink(old treatmentPack)
		HEALTH_DRINK			 = 4,	//Medical Pack => Health Drink
		SPORT_DRINK				 = 5,	//Sports Drink
		ENERGY					 = 6,
		NUM,
	}

	public enum FRIEND_CREATE_TYPE
	{
		/// <summary>
		/// The values are implicitly 0 and 1, so SOCIAL_UI is the value of an unset field.
		/// </summary>
		SOCIAL_UI,
		FRIENDLY_MATCH,
	}

	//PVP파트에서 사용.
	public enum PVP_RECEIVE_TYPE
	{
		/// <summary>
		/// Mine, friend and other are 1 to 3, and RECEIVE_TYPE_MAX is 4, one past them; there is no
		/// 0 member.
		/// </summary>
		RECEIVE_TYPE_MINE = 1,
		RECEIVE_TYPE_FRIEND = 2,
		RECEIVE_TYPE_OTHER = 3,
		RECEIVE_TYPE_MAX = 4,
	};

	public enum INVITE_FRIEND_TYPE
	{
		INVITE_FRIEND_TYPE_IN_GAME = 0,
		INVITE_FRIEND_TYPE_IN_FACEBOOK = 1,
		/// <summary>
		/// INVITE_FRIEND_NONE is 2, placed after the two real types rather than at 0, so an unset
		/// field (0) reads as INVITE_FRIEND_TYPE_IN_GAME.
		/// </summary>
		INVITE_FRIEND_NONE = 2,
		INVITE_FRIEND_TYPE_MAX = 3
	}

	//뉴스.
	public enum NEWS_RECEIVE_TYPE
	{
		/// <summary>
		/// NEWS_ALL_LIST (0) is the value of an unset field.
		/// </summary>
		NEWS_ALL_LIST = 0,
		NEWS_ADD_LIST = 1,
	}
    
    //일일 달력.
    enum E_DAILY_STATUS
    {
        /// <summary>
        /// E_DAILY_STATUS has no access modifier, so it is internal, unlike the public enums around
        /// it; its states run 0 to 2.
        /// </summary>
        ALREADY_RECEIVE = 0,                                                        //이미 받은 상태.
        TODAY_RECEIVE,                                                              //오늘 받을 수 있는 상태.
        YET_RECEIVE                                                                 //아직 못받는 상태.
    };

    //조건식.
    public enum E_INEQUALITY_SIGN
    { 
        /// <summary>
        /// The five signs are numbered explicitly from 0 to 4, with E_INEQUALITY_SIGN_EQUAL last.
        /// </summary>
        E_INEQUALITY_SIGN_RIGHT_EQUAL = 0,
        E_INEQUALITY_SIGN_RIGHT       = 1,
        E_INEQUALITY_SIGN_LEFT_EQUAL  = 2,
        E_INEQUALITY_SIGN_LEFT        = 3,
        E_INEQUALITY_SIGN_EQUAL       = 4
    };

    public enum SCHEDULE_CHECK
    {
        /// <summary>
        /// No member is 0, so an unset value matches neither MINE nor NOW_PLAYING.
        /// </summary>
        MINE = 1,
        NOW_PLAYING = 2,
    };
}
