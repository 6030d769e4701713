/*
 * Groups the match statistic rows and feeds each one home and away values from MatchStatistics.
 * Updates that arrive while the object is inactive are stored and applied on the next OnEnable,
 * and Reset zeroes every row and drops any stored update.
 */
using UnityEngine;

public class MoStatistics : MonoBehaviour
{
    public MoMatchStatisticSetter posession;
    public MoMatchStatisticSetter totalShot;
    public MoMatchStatisticSetter shotOnTarget;
    public MoMatchStatisticSetter shotEfficiency;
    public MoMatchStatisticSetter passesCompleted;
    public MoMatchStatisticSetter freeKicks;
    public MoMatchStatisticSetter corners;
    public MoMatchStatisticSetter saves;
    public MoMatchStatisticSetter tackles;

    private MatchStatistics lazyHomeStats;
    private MatchStatistics lazyAwayStats;

    public void Reset()
    {
        posession.Reset();
        totalShot.Reset();
        shotOnTarget.Reset();
        shotEfficiency.Reset();
        passesCompleted.Reset();
        freeKicks.Reset();
        corners.Reset();
        saves.Reset();
        tackles.Reset();

        lazyHomeStats = null;
        lazyAwayStats = null;
    }

    public void UpdateStatistics(MatchStatistics home, MatchStatistics away)
    {
        // Only the latest pair is kept while inactive; earlier ones are overwritten.
        if (!gameObject.activeSelf) {
            lazyHomeStats = home;
            lazyAwayStats = away;
            return;
        }

        corners.SetStats(home.CornerKick, away.CornerKick);
        shotOnTarget.SetStats(home.ValidShootCount, away.ValidShootCount);
        freeKicks.SetStats(home.Freekick, away.Freekick);
        // Tackles, passes and possession are shown as percentage shares, the other rows as raw
        // counts.
        tackles.SetStatsUsingPecent(home.Tackle, away.Tackle);
        passesCompleted.SetStatsUsingPecent(home.PassCount, away.PassCount);
        totalShot.SetStats(home.ShootCount, away.ShootCount);
        saves.SetStats(home.SuperSave, away.SuperSave);
        posession.SetStatsUsingPecent(home.Posession, away.Posession);
        // Shot efficiency is goals per shot on target as a truncated whole percent, or 0 with no
        // shots on target: 2 goals from 3 shots give 66.
        int homePercent = home.ValidShootCount > 0 ? (int)(((float)home.Goal / (float)home.ValidShootCount) * 100d) : 0;
        int awayPercent = away.ValidShootCount > 0 ? (int)(((float)away.Goal / (float)away.ValidShootCount) * 100d) : 0;
        shotEfficiency.SetStats(homePercent, awayPercent);

        lazyHomeStats = null;
        lazyAwayStats = null;
    }

    private void OnEnable() {
        // A null home value means no update is pending.
        if(lazyHomeStats == null)
            return;
        UpdateStatistics(lazyHomeStats, lazyAwayStats);
    }
}
