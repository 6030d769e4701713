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
    /// and the champions groups on the ranking's pages, a cup leg watched live; and the server's
    /// rules for who goes through.
    /// </summary>
    public class CupTests
    {
        static UserManager Users => UserManager.UniqueInstance;

        [Fact]
        public void TheRankingsCupBracketAndChampionsGroupsFollowThePlayedRounds()
        {
            // The season began 10 days and 2.4 hours ago: the cup quarter-finals (days 8-9) and the
            // champions groups (days 0-5) are played, league round 10 too; the semi-finals are drawn.
            using (var s = GameSession.InMain("Harbour", "Ann", GameSession.ClockAt(12), "--league-start-seconds=-872640"))
            {
                MatchTests.RefreshSchedule(s);
                var league = s.Account.League;
                var info = Users.LeagueInfo;

                // The ranking's cup page: the quarter-finals' ties, each with its two legs' scores and the club that
                // went through to the semi-finals.
                s.Go("Prize");
                s.RunFrames(5);
                s.Send("menuCup", "OnClick");
                s.RunFrames(10);
                string text = s.Screen();
                string Label(string path) => text.Split('\n').Single(l => l.Contains("/cupKnockout/" + path + " : ")).Split(" : ")[1].Trim('"');
                var semi = info.m_lLeagueCup.Where(m => m.nRound == 10).SelectMany(m => new[] { m.homeUser.strTeamName, m.awayUser.strTeamName }).ToList();
                Assert.Equal(4, semi.Count);
                for (int i = 0; i < 4; i++)
                {
                    string tie = "knockoutRounds_0/knockoutData_" + i + "/";
                    var first = league.Cup.Matches.Single(m => m.Round == 8 && league.Cup.Clubs[m.Home].Team == Label(tie + "home/teamName"));
                    var second = league.Cup.Matches.Single(m => m.Round == 9 && m.Home == first.Away);
                    Assert.Equal((league.Cup.Clubs[first.Away].Team, first.HomeGoal.ToString(), second.AwayGoal.ToString()), (Label(tie + "away/teamName"), Label(tie + "home/score1"), Label(tie + "home/score2")));
                    Assert.Equal(league.Cup.Clubs[Cup.Winner(first, second)].Team, Label(tie + "winner"));
                    Assert.Contains(Label(tie + "winner"), semi);
                }
                // A played leg touched in the bracket opens its result: the record of that cup match.
                s.Send("knockoutRounds_0/knockoutData_1/matchListener1", "OnClick");
                s.RunUntil(() => s.Requests("CI_RequestMatchRecord") == 1 && Users.recordInfo.nLeagueID == (int)league.Cup.Id && Users.recordInfo.sHomeTeamRecord.mRecordPlayer.Count > 0, 5, "cup record");
                var record = Users.recordInfo;
                var leg = league.Cup.Matches.Single(m => m.Round == 8 && league.Cup.Clubs[m.Home].Team == Label("knockoutRounds_0/knockoutData_1/home/teamName"));
                Assert.Equal((8, leg.HomeGoal, leg.AwayGoal), (record.nRound, record.sHomeTeamRecord.statistics.Goal, record.sAwayTeamRecord.statistics.Goal));
                s.RunFrames(5);
                Assert.Contains("hilight/resultBrief/leagueName : \"Cup - Quarter-finals\"", s.Screen());

                // Champions: two groups of four, each club's place in its group as the server ranks it, on the ranking's champions page.
                Assert.Equal(8, info.m_lChampsUserInfo.Count);
                var a = Cup.Table(league.Champions, Enumerable.Range(0, 4));
                var b = Cup.Table(league.Champions, Enumerable.Range(4, 4));
                Assert.All(Enumerable.Range(0, 8), i => Assert.Equal(i < 4 ? a.IndexOf(i) : b.IndexOf(i),
                    info.m_lChampsUserInfo[i].GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS, SimpleUserInfo.E_DATA_TYPE.GROUP_RANK)));
                s.Send("MoMatchResultPopup", "Hide");   // its close button
                s.Send("btnBack", "OnClick");
                s.Send("menuSuperLeague", "OnClick");
                s.RunFrames(10);
                text = s.Screen();
                for (int g = 0; g < 2; g++)
                    Assert.Contains("champsGroups/group" + g + "/teams_0/teamName : \"" + league.Champions.Clubs[(g == 0 ? a : b)[0]].Team + "\"", text);
                // The club's place in its group, as Main's league widget shows it; A1-B2 and B1-A2 in the semi-finals.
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
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void ACupMatchKickingOffIsWatchedLiveToTheResultTheServerKeeps()
        {
            // Day 8 of the season at 03:00: the cup quarter-final's first leg kicked off as the club joined, the league's round 8 was yesterday evening.
            using (var s = GameSession.InMain("Harbour", "Ann", GameSession.ClockAt(3), "--match-seconds=12", "--league-start-seconds=-712801"))
            {
                MatchTests.RefreshSchedule(s);
                var club = s.Account;
                var cup = club.League.Cup;
                var starters = club.Players.Where(p => p.Slot >= 0 && p.Slot < (int)Position.STARTING_END).ToList();
                var before = starters.Select(p => p.Exp[0]).ToList();
                Assert.Equal(Constant.LEAGUE_TYPE.LEAGUETYPE_CUP, Users.PvpInfo.GetNextMatch().nLeagueType);
                MatchTests.TouchFirstMatch(s);
                s.RunUntil(() => s.Scene == "Match", 10, "Match");
                s.RunUntil(() => Users.PveInfo.State == StateStageSelect.STATE_RESULT_PVP && Users.recordInfo.nLeagueID == (int)cup.Id, 20, "full time and its record");
                var leg = cup.Matches.Single(m => m.Round == 8 && m.Slot == 0);
                var ball = MoMatchScreenManager.instance.m_SimulationManager.resultContext.Last();
                Assert.True(leg.Finished);
                Assert.Equal((leg.HomeGoal, leg.AwayGoal), (ball.HomeGoal, ball.AwayGoal));
                // The starters have the match's exp, as the reward panel shows it.
                int d = cup.Clubs[leg.Home].User ? leg.HomeGoal - leg.AwayGoal : leg.AwayGoal - leg.HomeGoal;
                int exp = new[] { 100, 70, 50 }[d > 0 ? 0 : d == 0 ? 1 : 2];   // a win, a draw, a loss
                s.RunUntil(() => s.Screen().Contains("playerExpField/value : \"" + exp + "\""), 5, "reward");
                Assert.Equal(before.Select(x => x + (uint)exp), starters.Select(p => p.Exp[0]));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void TheCupsAndChampionsBestPlayersComeWhenTheirMatchesArePlayed()
        {
            // The season began 12 days before the club joined: the competitions, drawn when the schedule comes, have played rounds.
            using (var s = GameSession.InMain("Harbour", "Ann", "--league-start-seconds=-1100000", "--start-league-level=5"))
            {
                uint money = s.Account.Money;
                Users.PvpInfo.UpdatePvPSchedule(0);
                s.RunUntil(() => Users.LeagueInfo.m_lLeagueChamps.Count > 0, 5, "league");
                s.Go("Prize");
                s.RunFrames(5);
                // Each page's top scorer as the server tallied him, without a new start.
                var league = s.Account.League;
                foreach (var (menu, tab, best) in new[] { ("menuCup", "cupBest", league.Cup.Best), ("menuSuperLeague", "champsBest", league.Champions.Best) })
                {
                    s.Send(menu, "OnClick");
                    s.RunFrames(10);
                    s.Send("Tabs/" + tab, "OnClick");
                    s.RunFrames(30);
                    var top = best.OrderByDescending(t => t.Goals).ThenByDescending(t => t.Apps).First();
                    Assert.Contains(tab + "/GOAL/bestPlayerList_0/point1 : \"" + top.Goals + "\"", s.Screen());
                    s.Send("btnBack", "OnClick");
                }
                // Both finals are played: a place of 1 to 3 is paid its prize (matchprize, 40% more at level 5) and, back on Main, shown.
                var placed = s.Account.SeasonRecords.Where(r => r.Rank <= 3).ToList();
                Assert.NotEmpty(placed);
                Assert.All(placed, r => Assert.Equal(new[] { 18000, 16000, 14000, 27000, 24000, 21000 }[((int)r.Type - 1) * 3 + r.Rank - 1] * 14 / 10, r.Reward));
                Assert.Equal(money + placed.Sum(r => r.Reward), s.Account.Money);
                s.Go("Main");
                var main = (MoSeasonResultPopupMgr)UnityEngine.Object.FindObjectOfType(typeof(MoSeasonResultPopupMgr));
                s.RunUntil(() => main.GetComponentsInChildren<MoSeasonResultPopup>().Length == placed.Count && Users.UserInfo.Point == s.Account.Money, 5, "season result popups");
                Assert.Equal(placed.Select(r => r.Reward.ToString("N0")).OrderBy(x => x), main.GetComponentsInChildren<MoSeasonResultPopup>().Select(p => p.labelPoint.text).OrderBy(x => x));
                Assert.Empty(s.Errors);
            }
        }

        static CupMatch Played(int round, int home, int away, int homeGoal, int awayGoal) =>
            new CupMatch { Round = (byte)round, Home = (byte)home, Away = (byte)away, HomeGoal = (byte)homeGoal, AwayGoal = (byte)awayGoal, Finished = true };

        [Fact]
        public void ATieGoesToTheMoreGoalsOverBothLegsLevelToTheFirstLegsHomeSideAndAFinalToPenalties()
        {
            // 2-1 and 0-3: the first leg's away side, 4-2 over both.
            Assert.Equal(1, Cup.Winner(Played(8, 0, 1, 2, 1), Played(9, 1, 0, 3, 0)));
            // 2-1 and 0-1: the first leg's home side, 3-1.
            Assert.Equal(0, Cup.Winner(Played(8, 0, 1, 2, 1), Played(9, 1, 0, 0, 1)));
            // 2-1 and 1-0: level at 2-2, the first leg's home side.
            Assert.Equal(0, Cup.Winner(Played(8, 0, 1, 2, 1), Played(9, 1, 0, 1, 0)));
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
