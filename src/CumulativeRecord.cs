using UnityEngine;

/// <summary>
/// Lifetime totals for a club, filled only from the server packet; every field is a plain int with
/// no range check here.
/// </summary>
public class CumulativeRecord
{
    public int nLeagueWin;                                                          // 리그 승
    public int nLeagueDraw;                                                         // 리브 무
    public int nLeagueLose;                                                         // 리그 패
    public int nCupWin;                                                             // 컵대회 승
    public int nCupDraw;                                                            // 컵대회 무
    public int nCupLose;                                                            // 컵대회 패
    public int nSuperLeagueWin;                                                     // 슈퍼리그 승
    public int nSuperLeagueDraw;                                                    // 슈퍼리그 무
    public int nSuperLeagueLose;                                                    // 슈퍼리그 패
    public int nFriendlyWin;                                                        // 친선경기 승
    public int nFriendlyDraw;                                                       // 친선경기 무
    public int nFriendlyLose;                                                       // 친선경기 패
    public int nFriendlyHomeGame;                                                   // 친선경기 홈 게임 수
    public int nFriendlyAwayGame;                                                   // 친선경기 어웨이 게임 수
    public int nConsecutiveWin;                                                     // 연승
    public int nLeague1stCount;                                                     // 1부리그 우승횟수
    public int nCup1stCount;                                                        // 컵대회 우승횟수
    public int nSuperLeague1stCount;                                                // 슈퍼리그 우승횟수
    public int nSuperLeagueEnterCount;                                              // 슈퍼리그 참가 횟수
    public int nCupEnterCount;                                                      // 컵대회 참가 횟수
    public int nTotalGoal;                                                          // 골 넣은 수
    public int nTotalAllow;                                                         // 허용한 골 수
    public int nTotalAssist;                                                        // 어시스트 수
    public int nTotalPenaltyGoal;                                                   // 승부차기시 승부차기 성공 수
    public int nTotalPenaltyAllow;                                                  // 승부차기시 승부차기 허용 골 수
    public int nTotalPenaltyCatch;                                                  // 승부차기시 승부차기 방어한 수
    public int nTotalPenaltyFail;                                                   // 승부차기시 승부차기 실패 수
    public int nPossesionUnder40Count;                                              // 점유율 40% 미만시 승리한 횟수
    public int nPossesionOver60Count;                                               // 점유율 60% 넘을 때 승리 횟수
    public int nHattricCount;                                                       // 1경기에서 3골 이상 넣은 횟수
    public int nFreeKickCount;                                                      // 프리킥 수
    public int nFreeKickGoalCount;                                                  // 프리킥 골 수
    public int nCornerKickCount;                                                    // 코너킥 수
    public int nStealCount;                                                         // 기습, 역습 골 수
    public int nSetPieceGoalCount;                                                  // 세트피스 골 수
    public int nAttendDayCount;                                                     // 출석 체크 일수
    public int nConsecutiveAttendDayCount;                                          // 연속 출석 일수
    public int nEarnPoint;                                                          // 적립된  포인트
    public int nConsumePoint;                                                       // 사용한 포인트
    public int nBidCount;                                                           // 선수 입찰 횟수
    public int nSuccessfulBidCount;                                                 // 선수 입찰 성공 횟수
    public int nPlayerSellCount;                                                    // 선수 판매 횟수
    public int nPlayerResignCount;                                                  // 방출한 선수 수
    public int nMaxResignFee;                                                       // 1회 방출시 위약금 최대 금액
    public int nPVESkipCount;                                                       // pve 건너 펴기 횟수
    public int nPVEPlayCount;                                                       // pve 플레이 횟수
    public int nAttackTrainingCount;                                                // 공격훈련 횟수
    public int nDefenseTrainingCount;                                               // 수비훈련 횟수
    public int nPnMTrainingCount;                                                   // 패스 & 멘탈 훈련 횟수
    public int nOverallTrainingCount;                                               // 종합 훈련 횟수
    public int nTrainingGoodCount;                                                  // 좋음 난이도 훈련 횟수
    public int nTrainingVeryGoodCount;                                              // 매우 좋음 난이도 훈련 횟수
    public int nTrainingGreatCount;                                                 // 대단함 난이도 훈련 횟수
    public int nCoachHouseTrainingCount;                                            // 코치 하우스 훈련 횟수
    public int nTechnicalTrainingCount;                                             // 기술연마 훈련 횟수
    public int nResearchCenterTrainingCount;                                        // 첨단 연구 센터 훈련 횟수
    public int nResetTrainingCoolTimeCount;                                         // 훈련 쿨타임 초기화 횟수
    public int nEarnCash;                                                           // 번 캐쉬한 금액
    public int nPostFacebookCount;                                                  // facebook 공유 횟수
    public int nSendGiftCount;                                                      // 보낸 선물 선수 수
    public int nAskGiftCount;                                                       // 요청한 선물 선수 수
    public int nBestGoalInMatch;                                                    // 한경기에서 최다 득점
    public int nBestWinningStreak;                                                  // 최고 연승 기록
    public int nBestCleanSheetStreakMatch;                                          // 최대 무실점 연속 경기

    /// <summary>
    /// Reads exactly 63 four-byte values in declaration order with no length or tag, so any field
    /// added, removed or reordered must change the same way on the server, or every later field is
    /// shifted.
    /// </summary>
    public void DecodeFrom(NetworkModule.InPacket iPacket)
    {
        // The casts to int keep the raw 32 bits, so a server value above int.MaxValue shows up
        // here as a negative count.
        nLeagueWin = (int)iPacket.Decode4();                                        // 리그 승
        nLeagueDraw = (int)iPacket.Decode4();                                       // 리브 무
        nLeagueLose = (int)iPacket.Decode4();                                       // 리그 패
        nCupWin = (int)iPacket.Decode4();                                           // 컵대회 승
        nCupDraw = (int)iPacket.Decode4();                                          // 컵대회 무
        nCupLose = (int)iPacket.Decode4();                                          // 컵대회 패
        nSuperLeagueWin = (int)iPacket.Decode4();                                   // 슈퍼리그 승
        nSuperLeagueDraw = (int)iPacket.Decode4();                                  // 슈퍼리그 무
        nSuperLeagueLose = (int)iPacket.Decode4();                                  // 슈퍼리그 패
        nFriendlyWin = (int)iPacket.Decode4();                                      // 친선경기 승
        nFriendlyDraw = (int)iPacket.Decode4();                                     // 친선경기 무
        nFriendlyLose = (int)iPacket.Decode4();                                     // 친선경기 패
        nFriendlyHomeGame = (int)iPacket.Decode4();                                 // 친선경기 홈 게임 수
        nFriendlyAwayGame = (int)iPacket.Decode4();                                 // 친선경기 어웨이 게임 수
        nConsecutiveWin = (int)iPacket.Decode4();                                   // 연승
        nLeague1stCount = (int)iPacket.Decode4();                                   // 1부리그 우승횟수
        nCup1stCount = (int)iPacket.Decode4();                                      // 컵대회 우승횟수
        nSuperLeague1stCount = (int)iPacket.Decode4();                              // 슈퍼리그 우승횟수
        nSuperLeagueEnterCount = (int)iPacket.Decode4();                            // 슈퍼리그 참가 횟수
        nCupEnterCount = (int)iPacket.Decode4();                                    // 컵대회 참가 횟수
        nTotalGoal = (int)iPacket.Decode4();                                        // 골 넣은 수
        nTotalAllow = (int)iPacket.Decode4();                                       // 허용한 골 수
        nTotalAssist = (int)iPacket.Decode4();                                      // 어시스트 수
        nTotalPenaltyGoal = (int)iPacket.Decode4();                                 // 승부차기시 승부차기 성공 수
        nTotalPenaltyAllow = (int)iPacket.Decode4();                                // 승부차기시 승부차기 허용 골 수
        nTotalPenaltyCatch = (int)iPacket.Decode4();                                // 승부차기시 승부차기 방어한 수
        nTotalPenaltyFail = (int)iPacket.Decode4();                                 // 승부차기시 승부차기 실패 수
        nPossesionUnder40Count = (int)iPacket.Decode4();                            // 점유율 40% 미만시 승리한 횟수
        nPossesionOver60Count = (int)iPacket.Decode4();                             // 점유율 60% 넘을 때 승리 횟수
        nHattricCount = (int)iPacket.Decode4();                                     // 1경기에서 3골 이상 넣은 횟수
        nFreeKickCount = (int)iPacket.Decode4();                                    // 프리킥 수
        nFreeKickGoalCount = (int)iPacket.Decode4();                                // 프리킥 골 수
        nCornerKickCount = (int)iPacket.Decode4();                                  // 코너킥 수
        nStealCount = (int)iPacket.Decode4();                                       // 기습, 역습 골 수
        nSetPieceGoalCount = (int)iPacket.Decode4();                                // 세트피스 골 수
        nAttendDayCount = (int)iPacket.Decode4();                                   // 출석 체크 일수
        nConsecutiveAttendDayCount = (int)iPacket.Decode4();                        // 연속 출석 일수
        nEarnPoint = (int)iPacket.Decode4();                                        // 적립된  포인트
        nConsumePoint = (int)iPacket.Decode4();                                     // 사용한 포인트
        nBidCount = (int)iPacket.Decode4();                                         // 선수 입찰 횟수
        nSuccessfulBidCount = (int)iPacket.Decode4();                               // 선수 입찰 성공 횟수
        nPlayerSellCount = (int)iPacket.Decode4();                                  // 선수 판매 횟수
        nPlayerResignCount = (int)iPacket.Decode4();                                // 방출한 선수 수
        nMaxResignFee = (int)iPacket.Decode4();                                     // 1회 방출시 위약금 최대 금액
        nPVESkipCount = (int)iPacket.Decode4();                                     // pve 건너 펴기 횟수
        nPVEPlayCount = (int)iPacket.Decode4();                                     // pve 플레이 횟수
        nAttackTrainingCount = (int)iPacket.Decode4();                              // 공격훈련 횟수
        nDefenseTrainingCount = (int)iPacket.Decode4();                             // 수비훈련 횟수
        nPnMTrainingCount = (int)iPacket.Decode4();                                 // 패스 & 멘탈 훈련 횟수
        nOverallTrainingCount = (int)iPacket.Decode4();                             // 종합 훈련 횟수
        nTrainingGoodCount = (int)iPacket.Decode4();                                // 좋음 난이도 훈련 횟수
        nTrainingVeryGoodCount = (int)iPacket.Decode4();                            // 매우 좋음 난이도 훈련 횟수
        nTrainingGreatCount = (int)iPacket.Decode4();                               // 대단함 난이도 훈련 횟수
        nCoachHouseTrainingCount = (int)iPacket.Decode4();                          // 코치 하우스 훈련 횟수
        nTechnicalTrainingCount = (int)iPacket.Decode4();                           // 기술연마 훈련 횟수
        nResearchCenterTrainingCount = (int)iPacket.Decode4();                      // 첨단 연구 센터 훈련 횟수
        nResetTrainingCoolTimeCount = (int)iPacket.Decode4();                       // 훈련 쿨타임 초기화 횟수
        nEarnCash = (int)iPacket.Decode4();                                         // 번 캐쉬한 금액
        nPostFacebookCount = (int)iPacket.Decode4();                                // facebook 공유 횟수
        nSendGiftCount = (int)iPacket.Decode4();                                    // 보낸 선물 선수 수
        nAskGiftCount = (int)iPacket.Decode4();                                     // 요청한 선물 선수 수
        nBestGoalInMatch = (int)iPacket.Decode4();                                  // 한경기에서 최다 득점
        nBestWinningStreak = (int)iPacket.Decode4();                                // 최고 연승 기록
        nBestCleanSheetStreakMatch = (int)iPacket.Decode4();                        // 최대 무실점 연속 경기
    }
}
