using System;
using System.Collections.Generic;
using System.Linq;
using F1SimulationEngine;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The league schedule and matches on the server stand-in, from Main: the schedule the PvP
    /// timer brings on the full schedule and the ranking's table, watching the club's live match
    /// (the server's node stream replayed by the client) to its reward, a change of strategy and
    /// leaving, skipping a tour stage, the record of a played match and the best players, the
    /// season's prize; and the server's rules for a change of strategy during a match.
    /// </summary>
    public class MatchTests
    {
        static UserManager Users => UserManager.UniqueInstance;

        /// <summary>The client's next minute, in which its 60 s PvP-schedule timer asks for the schedule; then the four schedule types are in.</summary>
        internal static void RefreshSchedule(GameSession s)
        {
            int before = s.Requests("CI_LeagueInfo");
            s.Wait(60);
            s.RunUntil(() => s.Requests("CI_LeagueInfo") > before && Users.PvpInfo.m_lAllLeague.Count > 0 && !Users.PvpInfo.CheckScheduleArray()
                && Users.PvpInfo.aRecvSchedule.All(x => x == -1), 5, "schedule");
            s.RunFrames(10);
        }

        /// <summary>Touches the centre of the first match on Main's schedule (the live match opens the Match scene, a played one its result).</summary>
        internal static void TouchFirstMatch(GameSession s) => s.Send("1_MoMainScheduleItem/centerInfo/eventListener", "OnClick");

        /// <summary>From Main, the live match: the schedule in, its first match touched, the Match scene playing it.</summary>
        static void WatchFirstMatch(GameSession s)
        {
            RefreshSchedule(s);
            TouchFirstMatch(s);
            s.RunUntil(() => s.Scene == "Match" && MoMatchScreenManager.instance.displayIterator > 0, 10, "match under way");
        }

        /// <summary>An autosub set (the right striker's, the bench's first): its card is spent at half time, not from kick-off.</summary>
        static void SetAutosub(GameSession s)
        {
            s.Go("TeamManage");
            s.Send("menuFormation", "OnClick");
            s.Send("Tabs/Autosub", "OnClick");
            s.RunFrames(5);
            s.Send("Autosub/_FieldBoard/PlayerParent_/RS", "OnClick");
            s.Send("Autosub/_PlayerTable/_RowLayout/024", "OnClick");
            s.Send("SaveBar/_OkListnener", "OnClick");
            s.RunUntil(() => s.Requests("CI_SaveFormationPosition") == 1, 5, "autosub saved");
            s.Go("Main");
        }

        /// <summary>On the strategy's player list: a starter's row's position button, a bench place picked in the swap popup, its OK.</summary>
        static void Swap(GameSession s, PlayerInfo off, Position bench)
        {
            var row = UnityEngine.Object.FindObjectsOfType(typeof(MoSquadPlayer)).Cast<MoSquadPlayer>().Single(r => r.PlayerSerial == off.nPlayerSrl);
            s.Send(row.name + "/_CommonSetter/Position", "OnClick");
            // Its list holds a piece for each of the bench and reserves, none left from an earlier opening.
            Assert.Equal(Users.TeamInfo.m_lPlayerList.Count(p => p.Position >= Position.SUB1), s.Screen().Split('\n').Count(l => l.Contains("_NonStartingPlayerList/_Layout/") && l.Contains("/_Name :")));
            s.Send("0~" + (int)bench, "OnClick");
            s.Send("_ChangePlayerPopup", "OnOkClick");
        }

        /// <summary>The full schedule's page of a day (its day list holds one a day of the month).</summary>
        static string Day(DateTime t) => "dayScheduleList_" + (t.Day - 1);

        static void OpenFullSchedule(GameSession s)
        {
            s.Send("btnSchedule", "OnClick");
            s.RunUntil(() => s.Scene == "PvP", 10, "PvP");
            s.RunFrames(10);
        }

        [Fact]
        public void TheFullScheduleListsTheClubsMatchesByDayAndTheRankingItsLeagueTable()
        {
            using (var s = GameSession.InMain("Harbour", "Ann", GameSession.ClockAt(12)))
            {
                RefreshSchedule(s);
                var pvp = Users.PvpInfo;
                var league = s.Account.League;
                int n = league.Clubs.Count;
                // The clubs play each other home and away: 2(n-1) rounds, the club in every one.
                Assert.Equal(2 * (n - 1), pvp.m_lLeagueNormal.Count);
                Assert.All(pvp.m_lLeagueNormal, m => Assert.True(m.homeUser.nCSN == Users.UserInfo.CSN || m.awayUser.nCSN == Users.UserInfo.CSN));

                // Main's schedule button: each of the club's matches on its day's page, today's first the live league match.
                OpenFullSchedule(s);
                var screen = s.Screen().Split('\n');
                Assert.Equal(pvp.m_lLeagueNormal.Count, screen.Count(l => l.EndsWith("LeagueTime/imgTimeButton : [pvp_list_label_league]")));
                var live = pvp.m_lLeagueNormal[0];
                string row = "/" + Day(live.stMatchTime) + "/ScheduleTime0/";
                Assert.Contains(screen, l => l.EndsWith(row + "LeagueTime/labelTime : \"" + live.stMatchTime.ToString("HH : mm") + "\""));
                Assert.Contains(screen, l => l.EndsWith(row + "HomeInfo/labelTeamName : \"Harbour\""));
                Assert.Contains(screen, l => l.Contains(row + "2_CenterView(Clone)/Image Button"));
                // The calendar marks the cup's and champions league's days of this month.
                foreach (var (list, mark) in new[] { (pvp.m_lLeagueCup, "i_cup"), (pvp.m_lLeagueChamps, "i_super") })
                    Assert.All(list.Where(m => m.stMatchTime.Month == ServerTimer.Now.Month), m => Assert.Contains(screen, l => l.EndsWith("/DaySchedule" + m.stMatchTime.Day + "/Panel_LeagueImg/" + mark + " : [" + mark + "]")));

                // The ranking's league page: a row for each club of the league, in the server's table order.
                s.Go("Prize");
                s.RunFrames(5);
                s.Send("menuLeague", "OnClick");
                s.RunFrames(10);
                screen = s.Screen().Split('\n');
                var names = screen.Where(l => l.Contains("/leagueStandings/gridObject/Item_") && l.Contains("/TeamNameLabel :")).ToList();
                Assert.Equal(n, names.Count);
                int last = league.Fixtures.Where(f => f.Finished).Select(f => (int)f.Round).DefaultIfEmpty(-1).Max();
                int place = GameServer.League.Standings(league, last).IndexOf(league.UserIndex) + 1;
                Assert.Contains(names, l => l.Contains("/Item_" + (place - 1).ToString("D2") + "/") && l.EndsWith("\"Harbour\""));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void TheFullSchedulesCalendarMarksOnlyTheDaysOfItsOwnMonth()
        {
            // On the 25th the cup's ties fall in the next month, whose days this month's calendar leaves unmarked.
            var now = DateTime.UtcNow;
            var clock = "--clock-offset=" + (new DateTime(now.Year, now.Month, 25, 12, 0, 0, DateTimeKind.Utc) - now).TotalSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture);
            using (var s = GameSession.InMain("Harbour", "Ann", clock))
            {
                RefreshSchedule(s);
                var pvp = Users.PvpInfo;
                Assert.Contains(pvp.m_lLeagueCup, m => m.stMatchTime.Month != ServerTimer.Now.Month);
                OpenFullSchedule(s);
                var screen = s.Screen().Split('\n');
                foreach (var (list, mark) in new[] { (pvp.m_lLeagueCup, "i_cup"), (pvp.m_lLeagueChamps, "i_super") })
                    Assert.Equal(list.Where(m => m.stMatchTime.Month == ServerTimer.Now.Month).Select(m => m.stMatchTime.Day).Distinct().OrderBy(d => d),
                        screen.Where(l => l.EndsWith("/Panel_LeagueImg/" + mark + " : [" + mark + "]")).Select(l => int.Parse(l.Split("/DaySchedule")[1].Split('/')[0])).OrderBy(d => d));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void TheLiveMatchWatchedFromTheFullScheduleReplaysTheServersStreamToItsResultAndReward()
        {
            using (var s = GameSession.InMain("Harbour", "Ann", GameSession.ClockAt(12), "--match-seconds=4"))
            {
                RefreshSchedule(s);
                var live = Users.PvpInfo.m_lLeagueNormal[0];
                OpenFullSchedule(s);
                s.Send(Day(live.stMatchTime) + "/ScheduleTime0/2_CenterView(Clone)/Image Button", "OnClick");
                s.RunUntil(() => s.Scene == "Match", 10, "Match");
                var screen = MoMatchScreenManager.instance;
                s.RunUntil(() => Users.PveInfo.State == StateStageSelect.STATE_RESULT_PVP && Users.UserInfo.Exp > 0, 15, "full time and reward");
                s.RunFrames(20);

                var fixture = s.Account.League.Fixtures[0];
                var sim = screen.m_SimulationManager;
                // The client replayed the whole stream: its own count of goals is the server's result.
                Assert.Equal(sim.resultNode.Count - 1, screen.displayIterator);
                Assert.Equal(EventNodeID.eEventGameOver, sim.resultNode.Last().Id);
                var ball = sim.resultContext.Last();
                Assert.True(fixture.Finished && fixture.HomeGoal + fixture.AwayGoal > 0);
                Assert.Equal((fixture.HomeGoal, fixture.AwayGoal), (ball.HomeGoal, ball.AwayGoal));
                // Kick-off to full time with passes, a card, the preset side's substitution at half time (the club, no
                // autosub set, makes none); the record at full time agrees.
                var ids = sim.resultNode.Select(x => x.Id).ToList();
                Assert.Contains(EventNodeID.eEventPassCatch, ids);
                Assert.Contains(EventNodeID.eEventYellowCard, ids);
                Assert.NotEqual(Users.UserInfo.CSN, Assert.Single(sim.resultNode.OfType<EventNodeSubstitution>()).subs.ManagerCSN);
                Assert.Equal(fixture.HomeGoal + fixture.AwayGoal, Users.recordInfo.highlight.Count(h => h.Type == HIGHLIGHT.GOAL));
                // The reward panel shows what the server gave for the outcome: exp (the new manager's bar from 0 to level 2's 100) and
                // points, and the gate of the home match (100 spectators, no stadium built, at 1 point).
                int diff = fixture.HomeGoal - fixture.AwayGoal;
                var reward = MatchRoom.Rewards[diff > 0 ? 0 : diff == 0 ? 1 : 2];
                string text = s.Screen();
                Assert.Contains("managerLevelField/increaseExpLabel : \"" + reward.Exp + "\"", text);
                Assert.Contains("managerLevelField/expRatioLabel : \"" + reward.Exp + "%\"", text);
                Assert.Contains("prizeField/value : \"" + reward.Point + "\"", text);
                Assert.Contains("spectatorRevenueField/value : \"100\"", text);
                Assert.Equal(((uint)reward.Exp, 10000u + (uint)reward.Point + 100u), (s.Account.Exp, s.Account.Money));
                Assert.Equal(s.Account.Exp, Users.UserInfo.Exp);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void AStrategyChangeMadeDuringTheMatchIsPlayedOnByTheServerAndLeavingAsksFirst()
        {
            using (var s = GameSession.InMain("Harbour", "Ann", GameSession.ClockAt(12), "--match-seconds=600"))
            {
                WatchFirstMatch(s);
                var screen = MoMatchScreenManager.instance;
                // The strategy button, the sub-menu's player list: the last starter's position button opens the swap
                // popup, where the bench's first is picked; the save bar's OK sends the change.
                s.Send("btnStrategy", "OnClick");
                s.Send("menuPlayerList", "OnClick");
                s.RunFrames(30);
                var team = Users.TeamInfo;
                var off = team.m_lPlayerList.Where(p => p.Position < Position.SUB1).OrderBy(p => p.Position).Last();
                var on = team.m_lPlayerList.Single(p => p.Position == Position.SUB1);
                var place = off.Position;
                Swap(s, off, Position.SUB1);
                s.Send("SaveBar/_OkListnener", "OnClick");
                var sim = screen.m_SimulationManager;
                // (The first bench player would come on at half time anyway, for another: the change is this pair.)
                bool Changed(IEnumerable<EventNode> nodes) => nodes.OfType<EventNodeSubstitution>().Any(x => x.subs.InPlayerSrl == on.nPlayerSrl && x.subs.OutPlayerSrl == off.nPlayerSrl);
                Assert.False(Changed(sim.resultNode));
                s.RunUntil(() => Changed(sim.resultNode), 5, "strategy applied");
                var change = sim.resultNode.OfType<EventNodeSubstitution>().Single(x => x.subs.InPlayerSrl == on.nPlayerSrl);
                Assert.Equal(((short)place, Users.UserInfo.CSN), (change.subs.InPostion, change.subs.ManagerCSN));
                Assert.True(sim.resultNode.IndexOf(change) > 0);
                // The server plays the match on as changed, and the screen is back on the match.
                var l = s.Account.League;
                Assert.True(Changed(MatchRoom.PlanOf(s.Server, s.Account, l, l.Fixtures[0]).Nodes));
                s.RunFrames(5);
                Assert.Null(GameObject.Find("strategy"));

                // Leaving during the match asks first: cancelled, the match goes on; taken, Main, and the server's room is left.
                s.Send("backButtonListener", "OnClick");
                Assert.Contains("Leave the match? It goes on without you.", s.Screen());
                s.MessageBox.SendMessage("OnCancelClicked");
                s.RunFrames(10);
                Assert.Equal(("Match", 0), (s.Scene, s.Requests("CI_ExitRoom")));
                s.Send("backButtonListener", "OnClick");
                s.MessageBox.SendMessage("OnOkClicked");
                s.RunUntil(() => s.Scene == "Main", 10, "Main");
                Assert.Equal(1, s.Requests("CI_ExitRoom"));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void LeavingBeforeTheStreamHasComeAsksFirstAndACancelKeepsTheMatch()
        {
            using (var s = GameSession.InMain("Harbour", "Ann", GameSession.ClockAt(12), "--match-seconds=600"))
            {
                // Back as the match screen opens, before the server's stream: it asks first; cancelled, back asks again.
                RefreshSchedule(s);
                TouchFirstMatch(s);
                s.RunUntil(() => s.Scene == "Match" && MoMatchScreenManager.instance != null && MoMatchScreenManager.instance.OnBackbuttonClick != null, 10, "match screen");
                Assert.False(MoMatchScreenManager.instance.IsSimulate);
                s.Send("backButtonListener", "OnClick");
                Assert.Contains("Leave the match? It goes on without you.", s.Screen());
                s.MessageBox.SendMessage("OnCancelClicked");
                s.RunUntil(() => MoMatchScreenManager.instance.displayIterator > 0, 10, "match under way");
                s.Send("backButtonListener", "OnClick");
                Assert.Contains("Leave the match? It goes on without you.", s.Screen());
                s.MessageBox.SendMessage("OnOkClicked");
                s.RunUntil(() => s.Scene == "Main", 10, "Main");
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void TheStrategyListsColumnTabsTakeATouchAgainAndBackAsksBeforeAnUnsavedChangeIsLost()
        {
            using (var s = GameSession.InMain("Harbour", "Ann", GameSession.ClockAt(12), "--match-seconds=600"))
            {
                WatchFirstMatch(s);
                s.Send("btnStrategy", "OnClick");
                s.Send("menuPlayerList", "OnClick");
                s.RunFrames(30);
                // The statistics columns, then the first page's again, as on the team screen.
                s.Send("Tabs/List1", "OnClick");
                s.RunFrames(5);
                Assert.Contains("List1/_PlayerTable/_HeaderLayout/10/Label : \"Apps\"", s.Screen());
                s.Send("Tabs/List0", "OnClick");
                s.RunFrames(5);
                Assert.Contains("List0/_PlayerTable/_HeaderLayout/03/Label : \"Role\"", s.Screen());

                // A swap left unsaved: back asks first; its discard takes it back to the menu, nothing sent.
                var off = Users.TeamInfo.m_lPlayerList.Where(p => p.Position < Position.SUB1).OrderBy(p => p.Position).Last();
                Swap(s, off, Position.SUB1);
                s.Send("backButtonListener", "OnClick");
                Assert.Contains("exitPopup/Message : \"Save your changes before you leave?\"", s.Screen());
                s.Send("exitPopup", "_OnRevertClick");
                Assert.Null(GameObject.Find("exitPopup"));
                Assert.NotNull(GameObject.Find("menuPlayerList"));
                Assert.Equal(0, s.Requests("CI_SimulateStrategy"));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void EachStrategyChangeSpendsOnlyItsOwnSubstitutionsAndTheThirdIsTaken()
        {
            using (var s = GameSession.InMain("Harbour", "Ann", GameSession.ClockAt(12), "--match-seconds=3000", "--league-start-seconds=-30"))
            {
                SetAutosub(s);
                WatchFirstMatch(s);
                var screen = MoMatchScreenManager.instance;
                var sim = screen.m_SimulationManager;
                string brief = sim.MatchData.HomeInfo.nManagerCSN == Users.UserInfo.CSN ? "homeBrief" : "awayBrief";
                // Three changes in a row, within a node (16 s a node), each a starter of his own off for the bench's first
                // after the autosub's: the strategy screen's top counts the substitutions left down by one each at once,
                // and each comes on once.
                var came = new List<long>();
                for (int left = 3; left >= 0; left--)
                {
                    s.Send("btnStrategy", "OnClick");
                    s.RunFrames(5);
                    Assert.Contains("strategyTop/" + brief + "/_subCount : \"" + left + " left\"", s.Screen());
                    if (left == 0) break;
                    s.Send("menuPlayerList", "OnClick");
                    s.RunFrames(30);
                    var team = Users.TeamInfo;
                    var off = team.m_lPlayerList.Where(p => p.Position < Position.SUB1).OrderByDescending(p => p.Position).ElementAt(4 - left);
                    var on = team.m_lPlayerList.Where(p => p.Position > Position.SUB1 && p.Position <= Position.SUB7).OrderBy(p => p.Position).First();
                    Swap(s, off, on.Position);
                    s.Send("SaveBar/_OkListnener", "OnClick");
                    s.RunUntil(() => sim.resultNode.Any(x => x is EventNodeSubstitution n && n.subs.InPlayerSrl == on.nPlayerSrl), 10, "substitution in the stream");
                    // The second change is taken before the first's node is shown.
                    if (left == 2) Assert.True(sim.resultNode.FindIndex(x => x is EventNodeSubstitution n && n.subs.InPlayerSrl == came[0]) > screen.displayIterator);
                    came.Add(on.nPlayerSrl);
                    Assert.All(came, srl => Assert.Single(sim.resultNode.OfType<EventNodeSubstitution>(), x => x.subs.InPlayerSrl == srl));
                }
                // The stream to full time (half time still ahead) brings on none of the club's beyond its three, nor the autosub's.
                Assert.Equal(3, sim.resultNode.OfType<EventNodeSubstitution>().Count(x => x.subs.ManagerCSN == Users.UserInfo.CSN));
                Assert.Null(s.MessageBox);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void HalfTimesAutosubWithTheLastCardLeavesNoneOnTheStrategyScreenAndTheClientStopsAFurtherSwap()
        {
            using (var s = GameSession.InMain("Harbour", "Ann", GameSession.ClockAt(12), "--match-seconds=60", "--league-start-seconds=-5"))
            {
                SetAutosub(s);
                WatchFirstMatch(s);
                var screen = MoMatchScreenManager.instance;
                var sim = screen.m_SimulationManager;
                string brief = sim.MatchData.HomeInfo.nManagerCSN == Users.UserInfo.CSN ? "homeBrief" : "awayBrief";
                long autosub = sim.MatchData.GetTeamInfo(Users.UserInfo.CSN).squad.Values.Single(p => p.m_nPosition == (short)Position.SUB1).m_nPlayerSrl;
                // Two changes in the first half (a midfielder off each time for a bench player after the autosub's), then a third once
                // the autosub has come on at half time with the last card: the top reads none left, the client's check stops it.
                for (int n = 0; n < 3; n++)
                {
                    if (n == 2)
                    {
                        s.RunUntil(() => sim.resultNode.FindIndex(x => x is EventNodeSubstitution b && b.subs.InPlayerSrl == autosub) is int k && k >= 0 && k <= screen.displayIterator, 60, "autosub on");
                        s.RunFrames(5);
                    }
                    s.Send("btnStrategy", "OnClick");
                    s.RunFrames(5);
                    Assert.Contains("strategyTop/" + brief + "/_subCount : \"" + (n == 2 ? 0 : 3 - n) + " left\"", s.Screen());
                    s.Send("menuPlayerList", "OnClick");
                    s.RunFrames(30);
                    var team = Users.TeamInfo;
                    var off = team.m_lPlayerList.Where(p => p.Position >= Position.MIDFIEDLER_BEGIN && p.Position < Position.MIDFIEDER_END).OrderByDescending(p => p.Position).ElementAt(n);
                    var on = team.m_lPlayerList.Where(p => p.Position > Position.SUB1 && p.Position <= Position.SUB7).OrderBy(p => p.Position).First();
                    Swap(s, off, on.Position);
                    s.Send("SaveBar/_OkListnener", "OnClick");
                    if (n < 2) s.RunUntil(() => sim.resultNode.Any(x => x is EventNodeSubstitution b && b.subs.InPlayerSrl == on.nPlayerSrl), 10, "substitution in the stream");
                }
                Assert.Contains("Each player coming on must take the place of one going off, within the substitutions left.", s.Screen());
                Assert.Equal(2, s.Requests("CI_SimulateStrategy"));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void ATourStageSkippedToFullTimeCostsTheCashOnlyWhenTheClubHasIt()
        {
            using (var s = GameSession.InMain("Harbour", "Ann", "--start-cash=1", "--match-seconds=600"))
            {
                s.Go("Tour");
                s.RunFrames(10);
                s.Send("Tour", "OnSelectContinent", 1);
                s.Send("Tour", "OnSelectCountry", 1);
                s.Send("Tour", "OnSelectCity", 101);
                s.RunUntil(() => s.Scene == "Match" && MoMatchScreenManager.instance.displayIterator > 0, 10, "stage under way");
                // The skip button's half skip costs 5 FP, which a new club lacks: the client refuses it and asks nothing.
                s.Send("btnSkip", "OnClick");
                s.Send("halfSkip", "OnClick");
                Assert.Contains("skipPopup/goPopup/cost : \"5\"", s.Screen());
                s.Send("skipPopup", "OnOKBtnClicked");
                Assert.Contains("Not enough FP.", s.Screen());
                s.MessageBox.SendMessage("OnOkClicked");
                Assert.Equal(0, s.Requests("CI_MatchSkip"));
                // The full skip costs the club's one cash: the stage goes to full time.
                s.Send("btnSkip", "OnClick");
                s.Send("fullSkip", "OnClick");
                Assert.Contains("Skip to full time?", s.Screen());
                s.Send("skipPopup", "OnOKBtnClicked");
                s.RunUntil(() => Users.PveInfo.State == StateStageSelect.STATE_RESULT_PVE && Users.UserInfo.Cash == 0, 10, "skipped to full time");
                var screen = MoMatchScreenManager.instance;
                Assert.Equal(screen.m_SimulationManager.resultNode.Count - 1, screen.displayIterator);
                Assert.Equal((1, 0u), (s.Requests("CI_MatchSkip"), s.Account.Cash));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void ATourStagesHalfSkipPlaysOnFromHalfTimeAndTheSecondHalfsSkipsToFullTime()
        {
            using (var s = GameSession.InMain("Harbour", "Ann", "--match-seconds=300"))
            {
                lock (s.Server.Sync) s.Account.FriendPoint = 10;
                s.Go("Tour");
                s.RunFrames(10);
                s.Send("Tour", "OnSelectContinent", 1);
                s.Send("Tour", "OnSelectCountry", 1);
                s.Send("Tour", "OnSelectCity", 101);
                s.RunUntil(() => s.Scene == "Match" && MoMatchScreenManager.instance.displayIterator > 0, 10, "stage under way");
                var screen = MoMatchScreenManager.instance;
                int half = screen.m_SimulationManager.resultNode.FindIndex(n => n.Id == EventNodeID.eEvent1stHalfTime);
                // The half skip (5 FP) jumps to half time, and the match plays on from there.
                s.Send("btnSkip", "OnClick");
                s.Send("halfSkip", "OnClick");
                s.Send("skipPopup", "OnOKBtnClicked");
                s.RunUntil(() => screen.displayIterator >= half && Users.UserInfo.FriendPoint == 5, 10, "skipped to half time");
                s.RunUntil(() => screen.displayIterator > half + 2, 10, "second half under way");
                // The skip button now offers the second half (5 FP): taken, the stage goes to full time.
                s.Send("btnSkip", "OnClick");
                Assert.Contains("skipPopup/goPopup/skipLabel : \"Skip the second half?\"", s.Screen());
                s.Send("skipPopup", "OnOKBtnClicked");
                s.RunUntil(() => Users.PveInfo.State == StateStageSelect.STATE_RESULT_PVE && Users.UserInfo.FriendPoint == 0, 10, "skipped to full time");
                Assert.Equal(screen.m_SimulationManager.resultNode.Count - 1, screen.displayIterator);
                Assert.Equal((2, 0u), (s.Requests("CI_MatchSkip"), s.Account.FriendPoint));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void APlayedMatchsResultOpensFromTheScheduleAndItsScorersLeadTheRankingOnTheNextStart()
        {
            // The league's first round kicked off ten minutes before the club joined.
            using (var s = GameSession.InMain("Harbour", "Ann", GameSession.ClockAt(12), "--league-start-seconds=-600"))
            {
                RefreshSchedule(s);
                // Main's schedule holds a row a match: the next minute's rows take the place of the first ones.
                RefreshSchedule(s);
                Assert.Contains("Main/title : \"Upcoming matches: " + UnityEngine.Object.FindObjectsOfType(typeof(MoMainScheduleItem)).Length + "\"", s.Screen());
                var played = Users.PvpInfo.m_lAllLeague[0];
                // It was settled without the club watching, its reward still given, and the schedule has its score.
                var fixture = s.Account.League.Fixtures[0];
                Assert.True(fixture.Finished && fixture.Rewarded);
                Assert.Equal(MATCHSTATE.MATCH_FINISHED, played.eMatchState);
                Assert.Equal((fixture.HomeGoal, fixture.AwayGoal), (played.nHomeGoal, played.nAwayGoal));

                // Touching the played match opens its result, which asks for the record.
                TouchFirstMatch(s);
                s.RunUntil(() => s.Requests("CI_RequestMatchRecord") == 1 && Users.recordInfo.sHomeTeamRecord.mRecordPlayer.Count > 0, 5, "record");
                s.RunFrames(5);
                var record = Users.recordInfo;
                Assert.Equal((0, played.nHomeGoal, played.nAwayGoal), (record.nRound, record.sHomeTeamRecord.statistics.Goal, record.sAwayTeamRecord.statistics.Goal));
                string text = s.Screen();
                Assert.Contains("MoMatchResultPopup/hilight/resultBrief/leagueName : \"League - 1 round\"", text);
                Assert.Contains("MoMatchResultPopup/hilight/scoreboard/homeScore : \"" + played.nHomeGoal + "\"", text);
                // The full schedule's score of that match opens its record too.
                OpenFullSchedule(s);
                s.Send("2_CenterInfo(Clone)/imgScoreButton", "OnClick");
                s.RunUntil(() => s.Requests("CI_RequestMatchRecord") == 2 && s.Screen().Contains("MatchResultPopup/0_MatchResult/labelMyScore : \"" + played.nHomeGoal + "\""), 5, "record popup");

                // The app starts again: the ranking's best players are the round's, as the server tallied them.
                s.StartClient();
                s.LogIn();
                s.Go("Prize");
                s.RunFrames(5);
                s.Send("menuLeague", "OnClick");
                s.RunFrames(10);
                s.Send("Tabs/leagueBest", "OnClick");
                s.RunFrames(60);
                var top = s.Account.League.Best.OrderByDescending(t => t.Goals).First();
                Assert.True(top.Goals > 0);
                Assert.Contains("leagueBest/GOAL/bestPlayerList_0/point1 : \"" + top.Goals + "\"", s.Screen());
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void ASeasonPlayedOutShowsTheClubsPrizeOnMainAndItsMatchesLevelTheManagerUp()
        {
            // The league's season began 20 days before the club joined: its 2(n-1) rounds are all played.
            using (var s = GameSession.InMain("Harbour", "Ann", GameSession.ClockAt(12), "--league-start-seconds=-1728000"))
            {
                var main = (MoSeasonResultPopupMgr)UnityEngine.Object.FindObjectOfType(typeof(MoSeasonResultPopupMgr));
                s.RunUntil(() => main.GetComponentsInChildren<MoSeasonResultPopup>().Length > 0, 5, "season result popup");
                var popup = main.GetComponentsInChildren<MoSeasonResultPopup>().Single();
                var league = s.Account.League;
                Assert.Equal(1, league.Season);
                Assert.All(league.Fixtures, f => Assert.False(f.Finished));
                // The prize of one of the eight places (tfdata/matchprize, normal league), paid in.
                var prizes = new[] { 9000, 8000, 7000, 6000, 5000, 4000, 3000, 2000 };
                int prize = prizes.SingleOrDefault(p => p.ToString("N0") == popup.labelPoint.text);
                Assert.True(prize > 0, popup.labelPoint.text);
                s.RunUntil(() => Users.UserInfo.Point == s.Account.Money, 5, "money");
                Assert.True(s.Account.Money >= 10000 + prize);
                // Shown once; its close button takes it away.
                Assert.Empty(s.Account.League.Unshown);
                s.RunUntil(() => Program.Find("SeasonResultPopup(Clone)/CloseButton(Clone)") != null, 5, "close button");
                s.Send("SeasonResultPopup(Clone)/CloseButton(Clone)", "OnClick");
                Assert.Empty(main.GetComponentsInChildren<MoSeasonResultPopup>());
                // The season's 14 matches' exp (at least 10 each) passed managerexp's 100 for level 2: the manager levelled up.
                var club = s.Account;
                Assert.True(club.Exp >= 140 && club.Level >= 2);
                s.RunUntil(() => Users.UserInfo.ManagerLevel == club.Level, 5, "level");
            }
        }

        /// <summary>A squad of 11 on the pitch (GK..) and 7 on the bench, as the server builds one.</summary>
        static CMatchDataTeam Side(int csn)
        {
            var t = new CMatchDataTeam { nManagerCSN = csn, nSubstitutionCard = MatchEngine.SubstitutionCards };
            for (int i = 0; i < 18; i++)
                t.squad[csn * 100 + i] = new CMatchPlayer { m_nCSN = csn, m_nPlayerSrl = csn * 100 + i, m_nPlayerID = 10001 + i, m_nPosition = (short)(i < 11 ? i * 2 : (int)Position.SUB1 + i - 11) };
            return t;
        }

        static StrategyTeam Change(CMatchDataTeam t, params (int From, short To)[] moves)
        {
            var c = new StrategyTeam();
            foreach (var m in t.squad.Values) c.Players[m.m_nPlayerSrl] = new StrategyTeam.Entry { Position = m.m_nPosition };
            foreach (var (from, to) in moves) c.Players[t.nManagerCSN * 100 + from] = new StrategyTeam.Entry { Position = to };
            return c;
        }

        [Fact]
        public void AStrategyChangeSubstitutesInPairsWithinTheCardsAndNotTooLate()
        {
            var room = new MatchRoom { Plan = new MatchPlan() };
            for (int i = 0; i < 200; i++) room.Plan.Nodes.Add(new EventNode(EventNodeID.eEventPass));
            var mine = Side(7);
            List<Substitute> subs;

            // Bench player 11 comes on in the place of starter 3: one substitution.
            Assert.Equal(SIMULATION_ERROR.NONE, MatchRoom.Check(room, mine, Change(mine, (11, 6), (3, (short)Position.SUB1)), 50, out subs));
            var sub = Assert.Single(subs);
            Assert.Equal((711L, 703L, (short)6), (sub.InPlayerSrl, sub.OutPlayerSrl, sub.InPostion));
            // Two at once: each replaces the one whose place he takes (11 starter 3's, 12 starter 1's), not in the squad's order.
            Assert.Equal(SIMULATION_ERROR.NONE, MatchRoom.Check(room, mine, Change(mine, (11, 6), (12, 2), (1, 24), (3, 25)), 50, out subs));
            Assert.Equal(new[] { (711L, 703L), (712L, 701L) }, subs.Select(x => (x.InPlayerSrl, x.OutPlayerSrl)));
            // Moving starters about is no substitution.
            Assert.Equal(SIMULATION_ERROR.NONE, MatchRoom.Check(room, mine, Change(mine, (1, 4), (2, 2)), 50, out subs));
            Assert.Empty(subs);
            // One on without one off, four for three cards left, a player already taken off, too close to the end.
            Assert.Equal(SIMULATION_ERROR.SUBSTITUTION_MISS, MatchRoom.Check(room, mine, Change(mine, (11, 6)), 50, out subs));
            Assert.Equal(SIMULATION_ERROR.SUBSTITUTION_COUNT, MatchRoom.Check(room, mine,
                Change(mine, (11, 2), (12, 4), (13, 6), (14, 8), (1, 24), (2, 25), (3, 26), (4, 27)), 50, out subs));
            mine.squad[711].m_nPosition = (short)Position.SUB_OUT;
            Assert.Equal(SIMULATION_ERROR.SUBSTITUTION_MISS, MatchRoom.Check(room, mine, Change(mine, (11, 6), (3, 24)), 50, out subs));
            Assert.Equal(SIMULATION_ERROR.NEED_MORE_TIME, MatchRoom.Check(room, mine, Change(mine), 195, out subs));
        }
    }
}
