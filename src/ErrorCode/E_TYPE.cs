namespace ErrorCode
{
    /// <summary>
    /// Codes are grouped in numeric blocks by feature; values inside a block count up by one from
    /// the block start, so inserting or reordering a member shifts every later code in that block.
    /// </summary>
    public enum E_TYPE
    {

		/// <summary>
		/// Zero is the only success value outside the feature blocks; each block below has its own
		/// success code, so checking for zero alone misses success from a feature.
		/// </summary>
		SUCCESS = 0,			/// 성공

		//----------------------------------
		// 아이템 메시지
		ITEM_ERROR_CODE_BEGIN = 50000000,
		/// <summary>
		/// Shares 50000000 with ITEM_ERROR_CODE_BEGIN, so a switch cannot list both as case labels.
		/// </summary>
		ITEM_SUCCESS = ITEM_ERROR_CODE_BEGIN,	/// 성공
		ITEM_NO_INFO,							/// 정보 없음
		ITEM_SOLD_OUT,							/// 재고 없음
		ITEM_NOT_ENOUGH_POINT,					/// 포인트 부족
		ITEM_NOT_ENOUGH_CASH,					/// 젬머니 부족
		ITEM_NOT_ENOUGH_FP,						/// 열정 부족
		ITEM_TIME_LIMITED_ITEM_ERROR,			/// 기간 제한 아이템 에러
		ITEM_OVER_ENERGY,						/// 에너지 최대치 초과
		ITEM_HAVE_JERSEY,						/// 유니폼 이미 보유
		ITEM_HAVE_EMBLEM,						/// 앰블럼 이미 보유
		ITEM_JERSEYNUMBER_ERROR,				/// 등번호 에러
		ITEM_JERSEYNUMBER_INVALID_NUMBER,		/// 존재하지 않는 등번호
		ITEM_NOT_ENOUGH_PLAYER_SLOT,			/// 선수 교체 팩, 판매 게임머니 재설정에 쓰이는 선수 슬롯이 부족함
		/// <summary>
		/// Purchase success is reported by both ITEM_SUCCESS and this code, so a success test has
		/// to accept both.
		/// </summary>
		ITEM_SUCCESS_PACKAGE,					/// 패키지 아이템 구매 성공
		ITEM_OVER_PLAYERSLOT,					/// 선수 슬롯 초과
		ITEM_NOT_SALE,							/// 받아서 팔수 없는 아이템
		ITEM_INVALID_PACKET,					/// 비정상 접근
		ITEM_INVALID_USER_PLAYER,				/// 존재하지 않는 플레이어
		ITEM_CANNOT_SELECT_MARKET_PLAYER,		/// 리더보드에 거래 플레이어를 선택 할수 없음
		ITEM_LIMIT_PLAYER_LEVEL,				// 사용 제한 레벨에 걸림
		ITEM_NO_USING_STATPOINT,				// 사용 가능 스탯 포인트가 없음 
		ITEM_NO_PACKAGE,						// 받아온 패키지 아이템이 없음
											
		//----------------------------------
		// Finance
		FINANCE_ERROR_CODE_BEGIN = 50010000,
		/// <summary>
		/// Shares 50010000 with FINANCE_ERROR_CODE_BEGIN.
		/// </summary>
		FINANCE_SUCCESS = FINANCE_ERROR_CODE_BEGIN,	/// 성공
		FINANCE_NO_INFO,						/// 정보 없음
		FINANCE_ALREADY_ACCEPT_SPONSOR, 		/// 이미 스폰서를 유치함
		FINANCE_UNLOCK_LEVEL,					/// 특성 해금 - Lv.
		FINANCE_UNLOCK_PAST_LEAGUE_RANK,		/// 특성 해금 - Ranked in ~
		FINANCE_UNLOCK_LEAGUE_LEVEL,			/// 특성 해금 - Lv.~ in underdog league
		FINANCE_UNLOCK_TEAM_STAT,				/// 특성 해금 - ~ team stat
		FINANCE_UNLOCK_TOP_PLAYER_STAT,			/// 특성 해금 - ~ player stat
		FINANCE_UNLOCK_FACILITY, 				/// 특성 해금 - Finish ~ growth of facilities

		//----------------------------------
		// 이적 시장 메시지 
		MARKET_ERROR_CODE_BEGIN = 50020000,	
		/// <summary>
		/// Shares 50020000 with MARKET_ERROR_CODE_BEGIN; MARKET_ERROR follows as 50020001.
		/// </summary>
		MARKET_SUCCESS = MARKET_ERROR_CODE_BEGIN,	/// 성공
		MARKET_ERROR,							/// 처리 에러
		MARKET_START_PRICE_ZERO,				/// 시작 가격을 0으로 할수 없음
		MARKET_NOT_ENOUGH_REGISTER_FEE,			/// 등록 수수료 부족
		MARKET_POSITION_ERROR,					/// 잘못된 포지션의 선수 등록
		MARKET_PLAYER_MINIMUM_18,				/// 18세 미만의 선수는 등록 할수 없음
		MARKET_TIME_ERROR,						/// 리플레이장 사용 시간이 아님
		MARKET_UNTRADEABLE_START_PLAYER,		/// 거래 불가능 스타팅 선수
		MARKET_NOT_ENOUGH_TRADE_MARKET_FEE,		/// 이적 시장 수수료 부족 
		MARKET_PASS_5_MINUTE,					/// 종료 5분전에 경매 입찰 불가능
		MARKET_EXIST_BIDDER,					/// 입찰자가 있을 경우의 취소, 수정 불가능
		MARKET_EXPIRE,							/// 경매 마감
		MARKET_MY_PLAYER,						/// 자신이 등록한 선수에 입찰 할수 없음
		MARKET_LOW_PRICE_THEN_CUR_PRICE,		/// 현재 가격보다 낮은 가격에 입찰할 수 없음
		MARKET_TRADE_PRICE_ERROR,				/// 바이아웃 가격보다 높음
		MARKET_NOT_ENOUGH_MONEY,				/// 구매 가격 부족
		MARKET_NOT_EXPIRE,						/// 경매 마감되지 않음
		MARKET_NOT_SELLER,						/// 선수 등록자가 아님
		MARKET_NOT_TOP_BIDDER,					/// 최고 가격 입찰자가 아님
		MARKET_TOP_BIDDER,						/// 최고 가격 입찰자이므로 취소 불가능
		MARKET_NOT_BID,							/// 입찰하지 않은 선수
		MARKET_EXIST_PLAYER,					/// 시장에 등록되어 있는 선수
		MARKET_NOT_ENOUGH_CONTRACT_PRICE,		/// 계약금 부족
		MARKET_CANT_SWTICH_BEST11,				/// 베스트 11 쿼리의 경우 스위치 불가능
		MARKET_NOT_ENOUGH_USER_LEVEL,			/// 선수 판매를 위한 레벨이 부족함

		//----------------------------------
		// 인벤토리 메시지
		INVENTORY_ERROR_CODE_BEGIN = 50030000,	
		/// <summary>
		/// Shares 50030000 with INVENTORY_ERROR_CODE_BEGIN.
		/// </summary>
		INVENTORY_SUCCESS = INVENTORY_ERROR_CODE_BEGIN,	/// 성공
		INVENTORY_ERROR,						/// 처리 에러
		INVENTORY_NO_HAVE_ITEM,					/// 보유하지 않은 아이템 							

		//----------------------------------
		// FaceBook 메시지
		FACEBOOK_FRIEND_INVITE_COOLTIME = 50040000,		/// 재초대시간 쿨타임 
		FACEBOOK_FRIEND_INVITE_WRONG_ID,				/// 잘못된 초대자 ID
		FACEBOOK_FRIEND_INVITE_COUNT_MAX,               /// 초대자수 초과

		//----------------------------------
		// 프랜들리 매치 메시지
		FRIENDLY_MATCH_SUCCESS = 50050000,				/// 프랜들리전 성공
		FRIENDLY_MATCH_NO_ENERGY,						/// 에너지가 모자름
		FRIENDLY_MATCH_NOT_FRIEND,						/// 친구가 아님
		FRIENDLY_MATCH_NO_EMPTY_TIME,					/// 프랜들리전 이용 가능한 시간이 없음
		FRIENDLY_MATCH_OVER_5TIMES,						/// 프랜들리전 시도 횟수 초과
		FRIENDLY_MATCH_CONFIRM,							/// 프랜들리매칭 시간 확인창 띄우기
		FRIENDLY_MATCH_CACNCEL_SUCCESS,					/// 프랜들리전 취소 성공
		FRIENDLY_MATCH_NO_TIME_IN_2HOURS,				/// 현재 시간으로부터 2시간동안 가능 시간 없음
		FRIENDLY_MATCH_NOT_CORRECT_COOLTIME,			/// 프랜들리매칭이 가능한 쿨타임이 10분이 아님 클라오류
		FRIENDLY_MATCH_LEAGUE_MAKING_TIME,				/// 프랜들리매칭 가능한 상태이지만 리그가 만들어지는 중으로 매칭이 불가함
		FRIENDLY_MATCH_UNKNOWN,							/// 서버 로직 : reservation으로 처리할 수 없는 상황
		FRIENDLY_MATCH_STRAIGHT_USER,					/// straightcooltimeuser로 처리해야할 유저

		//----------------------------------
		// 서버 뉴스
		SERVER_NEWS_SERIOUS_INJURY = 50060100,			/// 심각한 부상
		SERVER_NEWS_SLIGHT_INJURY,						/// 약한 부상
		SERVER_NEWS_WIN,								/// Win
		SERVER_NEWS_DRAW,								/// Draw
		SERVER_NEWS_LOSE,								/// Lose
		SERVER_NEWS_HOME,								/// Home
		SERVER_NEWS_AWAY,								/// Away
		SERVER_NEWS_POS_GK,								/// GK
		SERVER_NEWS_POS_LB,								/// LB
		SERVER_NEWS_POS_LCB,							/// LCB
		SERVER_NEWS_POS_CB,								/// CB
		SERVER_NEWS_POS_RCB,							/// RCB
		SERVER_NEWS_POS_RB,								/// RB
		SERVER_NEWS_POS_LDM,							/// LDM
		SERVER_NEWS_POS_LCDM,							/// LCDM
		SERVER_NEWS_POS_CDM,							/// CDM
		SERVER_NEWS_POS_RCDM,							/// RCDM
		SERVER_NEWS_POS_RDM,							/// RDM
		SERVER_NEWS_POS_LM,								/// LM
		SERVER_NEWS_POS_LCM,							/// LCM
		SERVER_NEWS_POS_CM,								/// CM
		SERVER_NEWS_POS_RCM,							/// RCM
		SERVER_NEWS_POS_RM,								/// RM
		SERVER_NEWS_POS_LAM,							/// LAM
		SERVER_NEWS_POS_LCAM,							/// LCAM
		SERVER_NEWS_POS_CAM,							/// CAM
		SERVER_NEWS_POS_RCAM,							/// RCAM
		SERVER_NEWS_POS_RAM,							/// RAM
		SERVER_NEWS_POS_LS,								/// LS
		SERVER_NEWS_POS_ST,								/// ST
		SERVER_NEWS_POS_RS,								/// RS
		SERVER_NEWS_POS_SUB1,							/// 1 넘버
		SERVER_NEWS_POS_SUB2,							/// 2 넘버
		SERVER_NEWS_POS_SUB3,							/// 3 넘버
		SERVER_NEWS_POS_SUB4,							/// 4 넘버
		SERVER_NEWS_POS_SUB5,							/// 5 넘버
		SERVER_NEWS_POS_SUB6,							/// 6 넘버
		SERVER_NEWS_POS_SUB7,							/// 7 넘버
		SERVER_NEWS_POS_SUB8,							/// 8 넘버
		SERVER_NEWS_POS_SUB9,							/// 9 넘버
		SERVER_NEWS_POS_SUB_OUT,						/// Out
		SERVER_NEWS_POS_FR,								/// Final Round
		SERVER_NEWS_POS_RES,							/// Residual

		// 리그뉴스
		SERVER_NEWS_LEAGUE_RANK_1ST = 50060200,			/// 우승
		SERVER_NEWS_LEAGUE_RANK_2ND,					/// 준우승
		SERVER_NEWS_LEAGUE_RANK_3RD,					/// 3위
		SERVER_NEWS_LEAGUE_RANK_4TH,					/// 4위
		SERVER_NEWS_LEAGUE_RANK_5TH,					/// 5위
		SERVER_NEWS_LEAGUE_RANK_6TH,					/// 6위
		SERVER_NEWS_LEAGUE_RANK_7TH,					/// 7위
		SERVER_NEWS_LEAGUE_RANK_8TH,					/// 8위
		SERVER_NEWS_LEAGUE_RANK_9TH,					/// 9위
		SERVER_NEWS_LEAGUE_RANK_10TH,					/// 10위
		SERVER_NEWS_LEAGUE_RANK_11TH,					/// 11위
		SERVER_NEWS_LEAGUE_RANK_12TH,					/// 12위
		SERVER_NEWS_LEAGUE_RANK_13TH,					/// 13위
		SERVER_NEWS_LEAGUE_RANK_14TH,					/// 14위
		SERVER_NEWS_LEAGUE_RANK_15TH,					/// 15위
		SERVER_NEWS_LEAGUE_RANK_16TH,					/// 16위

		// 토너먼트 뉴스
		SERVER_NEWS_TOURNAMENT_RANK_SEMIFINAL = 50060216,	/// 준결승전
		SERVER_NEWS_TOURNAMENT_RANK_TOP8,					/// Top  8
		SERVER_NEWS_TOURNAMENT_RANK_TOP16,					/// Top 16
		SERVER_NEWS_TOURNAMENT_RANK_PLAYOFF,				/// 플레이오프
		SERVER_NEWS_TOURNAMENT_RANK_QUALIFICATION,			/// 예선
		SERVER_NEWS_TOURNAMENT_RANK_PRELIMINARY,			/// 예비예선
		SERVER_NEWS_TOURNAMENT_RANK_GROUP,					/// 그룹 스테이지

		CONNECTION_CLOSED_BY_ADMINTOOL = 50070000,		/// 접속 종료

		//----------------------------------
		// 팀 트레이닝
		TRAINING_MAX_INDIVIDUAL_TRAINING_COUNT = 50080000,	/// 개인 트레이닝 최대 횟수 : ReceiveTrainingResponse
		TRAINING_INDIVIDUAL_CANNOT_INJURY,					/// 부상중 개인 트레이닝 불가능 : ReceiveTrainingResponse
		TRAINING_INDIVIDUAL_CANNOT_MARKET,					/// 이적 시장에 등록되어 있어 개인 트레이닝 불가능 :ReceiveTrainingResponse

		//----------------------------------
		// 개인 경험치 트레이닝
		INDIVIDUAL_EXP_TRAINING_SUCCESS = 50090000,						/// 성공 : ResultIndividualEXPTraining
		INDIVIDUAL_EXP_TRAINING_NO_PLAYER,								/// 해당 선수 없음 : ResultIndividualEXPTraining
		INDIVIDUAL_EXP_TRAINING_INCORRECT_TRAININGID,					/// 잘못된 트레이닝 ID : ResultIndividualEXPTraining
		INDIVIDUAL_EXP_TRAINING_INCORRECT_PLAYER_STATUS,				/// 가능하지 않은 상태의 선수 : ResultIndividualEXPTraining
		INDIVIDUAL_EXP_TRAINING_COOLTIME_LIMIT,							/// 쿨타임 제한 : ResultIndividualEXPTraining
		INDIVIDUAL_EXP_TRAINING_NO_TRAINING_ROOM,						/// 트레이닝 룸 미개봉 : ResultIndividualEXPTraining
		INDIVIDUAL_EXP_TRAINING_NOT_ENOUGHT_POINT,						/// 포인트 부족 : ResultIndividualEXPTraining
		INDIVIDUAL_EXP_TRAINING_NOT_ENOUGHT_CASH,						/// 캐시 부족 : ResultIndividualEXPTraining

		/// <summary>
		/// The room-purchase block starts at 50090100, leaving room after the training codes at
		/// 50090000.
		/// </summary>
		BUY_INDIVIDUAL_EXP_TRAINING_SUCCESS = 50090100,					/// 성공 : ResultBuyIndividualEXPTrainingRoom
		BUY_INDIVIDUAL_EXP_TRAINING_DUPLICATE,							/// 이미열려 있는 방 ResultBuyIndividualEXPTrainingRoom
		BUY_INDIVIDUAL_EXP_TRAINING_INCORRECT_ROOMID,					/// 잘못된 방id : ResultBuyIndividualEXPTrainingRoom
		BUY_INDIVIDUAL_EXP_TRAINING_DB_INSERT_FAIL,						/// 디비 오류 : ResultBuyIndividualEXPTrainingRoom
		BUY_INDIVIDUAL_EXP_TRAINING_NOT_ENOUGHT_CASH,					/// 캐시 부족 : ResultBuyIndividualEXPTrainingRoom

		SKIP_INDIVIDUAL_EXP_TRAINING_SUCCESS = 50090200,				/// 성공 : ResultSkipIndividualEXPTraining
		SKIP_INDIVIDUAL_EXP_TRAINING_NO_COOLTIME,						/// 트레이닝이 진행중이지 않음 : ResultSkipIndividualEXPTraining
		SKIP_INDIVIDUAL_EXP_TRAINING_INCORRECT_ROOMID,					/// 잘못된 방id : ResultSkipIndividualEXPTraining
		SKIP_INDIVIDUAL_EXP_TRAINING_INCORRECT_TRAINING_ID,				/// 존재 하지 않는 트레이닝 : ResultSkipIndividualEXPTraining 
		SKIP_INDIVIDUAL_EXP_TRAINING_DB_UPDATE_FAIL,					/// 디비 오류 : ResultSkipIndividualEXPTraining
		SKIP_INDIVIDUAL_EXP_TRAINING_NOT_ENOUGHT_CASH,					/// 캐시 부족 : ResultSkipIndividualEXPTraining

		//----------------------------------
		// Recycle
		RECYCLE_WRONG_PLAYERS = 50100000,								/// 리싸이클을 할 수 없는 선수가 선택됨 ResultPlayerRecycle
		RECYCLE_NOT_ENOUGH_PONT,										/// 한번에 500만 포인트 이상씩 리싸이클 못함 거래시장 가격이 500만이하일때만 가능함 ResultPlayerRecycle

		//----------------------------------
		// 감독 페이지 
		MANAGER_CLUB_NAME_CHANGE_SUCCESS = 50100000,					/// 구단주 명 변경 성공 - 리턴타입이 E_TYPE 이어서 같은 규약을 이용하고 있지만, 원래 IC_ChangeClubNameResult 타입.
		MANAGER_CLUB_NAME_CHANGE_NOT_ENOUGHT_CASH,						/// 캐시 부족 - 리턴타입이 E_TYPE 이어서 같은 규약을 이용하고 있지만, 원래 IC_ChangeClubNameResult 타입
		MANAGER_CLUB_NAME_CHANGE_DB_FAIL,								/// 기타 에러 - 리턴타입이 E_TYPE 이어서 같은 규약을 이용하고 있지만, 원래 IC_ChangeClubNameResult 타입
		
		/// <summary>
		/// Starts at 50100010 so nationality codes stay clear of the club-name codes below
		/// 50100003.
		/// </summary>
		MANAGER_NATIONAL_CHANGE_SUCCESS = 50100010,						/// 국적 변경 성공
		MANAGER_NATIONAL_CHANGE_NOT_ENOUGHT_COST,						/// 코스트 부족
		MANAGER_NATIONAL_CHANGE_NOT_CORRECT_NATION,						/// 잘못된 국적
		MANAGER_NATIONAL_CHANGE_DB_FAIL,								/// 디비 에러
	}
}
