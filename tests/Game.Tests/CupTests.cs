using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The cup and champions league beside the club's league: their schedules and tables as the
    /// PvP timer brings them, the next match across the league types, the cup's knockout bracket
    /// drawn by the game's own bracket panels; and the server's rules for who goes through.
    /// </summary>
    public class CupTests
    {
        static UserManager Users => UserManager.UniqueInstance;

        [Fact]
        public void TheCupBracketAndTheChampionsGroupsFollowThePlayedRounds()
        {
            // The season began 10 days and 2.4 hours ago: the cup quarter-finals (days 8-9) and the
            // champions groups (days 0-5) are played, league round 10 too; the semi-finals are drawn.
            using (var s = GameSession.InMain("Harbour", "Ann", GameSession.ClockAt(12), "--league-start-seconds=-872640"))
            {
                int before = s.Requests("CI_LeagueInfo");
                Users.PvpInfo.UpdatePvPSchedule(0);
                s.RunUntil(() => s.Requests("CI_LeagueInfo") > before && Users.LeagueInfo.m_lLeagueChamps.Count > 0 && Users.PvpInfo.m_lAllLeague.Count > 0
                    && Users.PvpInfo.aRecvSchedule.All(x => x == -1), 5, "schedule");
                s.RunFrames(10);
                var league = s.Server.Accounts.ByCsn((uint)Users.UserInfo.CSN).League;
                var info = Users.LeagueInfo;

                // The bracket's quarter-final panels, filled by the game's own controller: each tie's
                // two legs, and the side the line marks going through is in the semi-finals.
                var quarter = new GameObject("Object8").AddComponent<LeagueCupKnockoutDataController>();
                quarter.MatchType = Constant.CUP_MATCH_TYPE.CUP_MATCH_TYPE_TOP8;
                quarter.gameObject.SendMessage("ClearObject");
                quarter.gameObject.SendMessage("SetData");
                var semi = info.m_lLeagueCup.Where(m => m.nRound == 10).OrderBy(m => m.nMatchSlot).ToList();
                Assert.Equal(2, semi.Count);
                var through = semi.SelectMany(m => new[] { m.homeUser.strTeamName, m.awayUser.strTeamName }).ToList();
                for (int i = 0; i < 4; i++)
                {
                    var panel = quarter.PanelObject[i];
                    var first = league.Cup.Matches.Single(m => m.Round == 8 && m.Slot == i);
                    Assert.Equal((league.Cup.Clubs[first.Home].Team, league.Cup.Clubs[first.Away].Team), (panel.HomeNameLabel.text, panel.AwayNameLabel.text));
                    Assert.Equal(first.HomeGoal.ToString(), panel.HomeScoreLabel1.text);
                    // Winners of panels 1-2 meet in the first semi-final, of 3-4 in the second.
                    Assert.Equal(through[i], panel.WinPlayerNameAtNextGame.text);
                }
                // The club's own tie comes first in every stage it plays.
                Assert.Contains(league.Cup.Matches.Where(m => m.Slot == 0), m => league.Cup.Clubs[m.Home].User || league.Cup.Clubs[m.Away].User);

                // Champions: two groups of four, each club's place in its group as the server ranks it; A1-B2 and B1-A2 in the semi-finals.
                Assert.Equal(8, info.m_lChampsUserInfo.Count);
                var a = Cup.Table(league.Champions, Enumerable.Range(0, 4));
                var b = Cup.Table(league.Champions, Enumerable.Range(4, 4));
                Assert.All(Enumerable.Range(0, 8), i => Assert.Equal(i < 4 ? a.IndexOf(i) : b.IndexOf(i),
                    info.m_lChampsUserInfo[i].GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS, SimpleUserInfo.E_DATA_TYPE.GROUP_RANK)));
                // The club's place in its group, as Main's league widget shows it.
                int mine = league.Champions.UserIndex;
                Assert.Equal((mine < 4 ? a : b).IndexOf(mine) + 1, info.GetRank(Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS));
                var semis = info.m_lLeagueChamps.Where(m => m.nRound == 10).Select(m => new[] { m.homeUser.nCSN, m.awayUser.nCSN }.OrderBy(x => x)).ToList();
                int Csn(int i) => (int)league.Champions.Clubs[i].Csn;
                Assert.Contains(semis, p => p.SequenceEqual(new[] { Csn(a[0]), Csn(b[1]) }.OrderBy(x => x)));
                Assert.Contains(semis, p => p.SequenceEqual(new[] { Csn(b[0]), Csn(a[1]) }.OrderBy(x => x)));

                // The next match is the club's earliest not yet over, whatever its competition.
                                var times = new List<(DateTime, Constant.LEAGUE_TYPE)>();
                int me = league.UserIndex;
                times.AddRange(league.Fixtures.Where(f => !f.Finished && (f.Home == me || f.Away == me)).Select(f => (league.KickOff(f), Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)));
                foreach (var c in new[] { league.Cup, league.Champions })
                    times.AddRange(c.Matches.Where(m => !m.Finished && (c.Clubs[m.Home].User || c.Clubs[m.Away].User)).Select(m => (c.KickOff(m), c.LeagueType)));
                var expected = times.OrderBy(t => t.Item1).First();
                var next = Users.PvpInfo.GetNextMatch();
                Assert.Equal((expected.Item1.Ticks / TimeSpan.TicksPerSecond, expected.Item2), (next.stMatchTime.Ticks / TimeSpan.TicksPerSecond, next.nLeagueType));

                // A played leg's result, opened as the ranking's bracket opens it (MoRankingManager.OnMatchClick): the record of that cup match.
                var leg = info.m_lLeagueCup.First(m => m.nRound == 8 && m.nMatchSlot == 1);
                MoFullMaskPopup<MoMatchResultPopup>.instance.Show(leg);
                s.RunUntil(() => s.Requests("CI_RequestMatchRecord") == 1 && Users.recordInfo.nLeagueID == (int)league.Cup.Id && Users.recordInfo.sHomeTeamRecord.mRecordPlayer.Count > 0, 5, "cup record");
                var record = Users.recordInfo;
                Assert.Equal((8, leg.nHomeGoal, leg.nAwayGoal), (record.nRound, record.sHomeTeamRecord.statistics.Goal, record.sAwayTeamRecord.statistics.Goal));
                Assert.Equal(leg.homeUser.nCSN, record.sHomeTeamRecord.nManagerCSN);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void ACupMatchKickingOffIsWatchedLiveToTheResultTheServerKeeps()
        {
            // Day 8 of the season at 03:00: the cup quarter-final's first leg kicks off now, the league's round 8 was yesterday evening.
            using (var s = GameSession.InMain("Harbour", "Ann", GameSession.ClockAt(3), "--match-seconds=6", "--league-start-seconds=-712800"))
            {
                MatchTests.RefreshSchedule(s);
                var cup = s.Server.Accounts.ByCsn((uint)Users.UserInfo.CSN).League.Cup;
                cup.Dates[8] = Clock.Now.AddSeconds(-1);
                MatchTests.RefreshSchedule(s);
                Assert.Equal(Constant.LEAGUE_TYPE.LEAGUETYPE_CUP, Users.PvpInfo.GetNextMatch().nLeagueType);
                MatchTests.TouchFirstMatch(s);
                s.RunUntil(() => s.Scene == "Match", 10, "Match");
                s.RunUntil(() => Users.PveInfo.State == StateStageSelect.STATE_RESULT_PVP && Users.recordInfo.nLeagueID == (int)cup.Id, 20, "full time and its record");
                var leg = cup.Matches.Single(m => m.Round == 8 && m.Slot == 0);
                var ball = MoMatchScreenManager.instance.m_SimulationManager.resultContext.Last();
                Assert.True(leg.Finished);
                Assert.Equal((leg.HomeGoal, leg.AwayGoal), (ball.HomeGoal, ball.AwayGoal));
                Assert.Empty(s.Errors);
            }
        }

        static CupMatch Played(int round, int home, int away, int homeGoal, int awayGoal) =>
            new CupMatch { Round = (byte)round, Home = (byte)home, Away = (byte)away, HomeGoal = (byte)homeGoal, AwayGoal = (byte)awayGoal, Finished = true };

        [Fact]
        public void ATieGoesToTheMoreGoalsOverBothLegsLevelToTheFirstLegsAwaySideAndAFinalToPenalties()
        {
            // 2-1 and 0-3: the first leg's away side, 4-2 over both.
            Assert.Equal(1, Cup.Winner(Played(8, 0, 1, 2, 1), Played(9, 1, 0, 3, 0)));
            // 2-1 and 0-1: the first leg's home side, 3-1.
            Assert.Equal(0, Cup.Winner(Played(8, 0, 1, 2, 1), Played(9, 1, 0, 0, 1)));
            // 2-1 and 1-0: level at 2-2, the first leg's away side.
            Assert.Equal(1, Cup.Winner(Played(8, 0, 1, 2, 1), Played(9, 1, 0, 1, 0)));
            // A final level after the match goes to penalties.
            var final = Played(12, 3, 5, 1, 1);
            final.HomePK = 5; final.AwayPK = 4;
            Assert.Equal(3, Cup.Winner(final, null));

            // The semi-finals are drawn only once every quarter-final leg is played; the winners of ties 1-2 and 3-4 meet, the club's tie first.
            var c = new CupState { Type = (byte)Constant.LEAGUE_TYPE.LEAGUETYPE_CUP };
            for (int i = 0; i < 8; i++) c.Clubs.Add(new LeagueClub { User = i == 6 });
            c.Matches.AddRange(Cup.Ties(Enumerable.Range(0, 8).ToList(), 8));
            foreach (var m in c.Matches) { m.Finished = m.Round == 8 || m.Slot != 3; m.HomeGoal = (byte)(m.Home % 2 == 0 ? 1 : 0); }
            Assert.False(Cup.Advance(c));
            c.Matches.Last().Finished = true;
            Assert.True(Cup.Advance(c));
            var semi = c.Matches.Where(m => m.Round == 10).OrderBy(m => m.Slot).Select(m => (m.Home, m.Away)).ToList();
            Assert.Equal(new[] { ((byte)4, (byte)6), ((byte)0, (byte)2) }, semi);
            Assert.Equal(4, c.Matches.Count(m => m.Round >= 10));
        }
    }
}
