/*
 * Defines identifiers for match events, from kickoffs and passes through fouls, cards, injuries,
 * penalty shootout outcomes and half markers, plus error codes that describe why a simulation
 * failed.
 */
namespace F1SimulationEngine
{
    /// <summary>
    /// The attribute lets EventNodeID values go through .NET serialization; the members carry no
    /// explicit values, so they are numbered from zero in declaration order, and inserting or
    /// reordering members changes the numbers stored or sent.
    /// </summary>
    [System.SerializableAttribute()]
    public enum EventNodeID
    {
        /// <summary>
        /// Being first, this is 0 and also the default value; counting on from it, eEventPassCatch
        /// is 7, eEventPenaltyKickShoot is 51 and eEvent2ndHalfExtraTime is 64.
        /// </summary>
        eEventKickoff,
        eEventKickoff1stHalf,
        eEventKickoff2ndHalf,
        eEventKickoffExtra1stHalf,
        eEventKickoffExtra2ndHalf,
        eEventPenaltyShootout,
        eEventBallCatch,
        eEventPassCatch,
        eEventBallCatchGK,
        eEventPenaltyCatchGK,
        eEventIdle,
        eEventDribble,
        eEventPass,
        eEventPassIntercept,
        eEventThrowInIntercept,
        eEventGoalKickIntercept,
        eEventFreeKickIntercept,
        eEventSteal,
        eEventLineout,
        eEventThrowIn,
        eEventGoalKick,
        eEventOffside,
        eEventIndirectFreeKick,
        eEventDirectFreeKick,
        eEventBounceOff,
        eEventCornerKick,
        eEventShoot,
        eEventGoalLineout,
        eEventShootLineout,
        eEventPunchingGK,
        eEventCornerLineout,
        eEventGoal,
        eEventPenaltyGoal,
        eEventCrossbar,
        eEventMarking,
        eEventBodyCheck,
        eEventTackle,
        eEventSlidingTackle,
        eEventFoul,
        eEventYellowCard,
        eEventRedCard,
        eEventLightInjury,
        eEventLightInjuryYellowCard,
        eEventLightInjuryRedCard,
        eEventSeriousInjury,
        eEventSeriousInjuryYellowCard,
        eEventSeriousInjuryRedCard,
        eEventYellowCard2nd,
        eEventLightInjuryYellowCard2nd,
        eEventSeriousInjuryYellowCard2nd,
        eEventFreeKickShoot,
        eEventPenaltyKickShoot,
        eEventPenaltyKick,
        eEventGameOver,
        eEventSubstitution,
        eEventShootoutGoal,
        eEventShootoutLineout,
        eEventShootoutPunching,
        eEventShootoutShoot,
        eEventShootoutCrossbar,
        eEventShootoutCatch,
        eEvent1stHalfTime,
        eEvent2ndHalfTime,
        eEvent1stHalfExtraTime,
        eEvent2ndHalfExtraTime
    }

    /// <summary>
    /// NONE is 0, so a default or zeroed SIMULATION_ERROR means success; the other codes run from 1
    /// to 8 in order, ending with UNKNOWN.
    /// </summary>
    public enum SIMULATION_ERROR
    {
        NONE,			// 정상
        PLAYER_UNKNOWN,	// 선수 오류
        SQUAD_PLAYER_COUNT,	//  진영별 선수 숫자 오류 ( 11명이어야 시뮬레이션 가능 )
        SUBSTITUTION_COUNT,	//  최대 교체 횟수 오류 ( 5회 초과)
        SUBSTITUTION_MISS,	//  비정상적 교체 오류 ( IOU 때 발생 )
        PLAYER_TENDENCY_BOUND,	//  선수 성향 수치가 정해진 범위를 벗어남 1~300 만 유효.
        NEED_MORE_TIME,			// 시간 체크 오류
        PENALTY_SHOOTOUT_TIME,	// 승부 차기 시간 오류
        UNKNOWN,				// 알 수 없는 오류
    };
}
