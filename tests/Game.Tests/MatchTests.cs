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
    /// timer brings, watching the club's live match (the server's node stream replayed by the
    /// client), a change of strategy, skipping and leaving it, the record of a played match, the
    /// season's prize; and the server's rules for a change
    /// of strategy during a match.
    /// </summary>
    public class MatchTests
    {
        static UserManager Users => UserManager.UniqueInstance;

        /// <summary>What the client's 60 s PvP-schedule timer does (PVPInfo.UpdatePvPSchedule), then the four schedule types are in.</summary>
        internal static void RefreshSchedule(GameSession s)
        {
            int before = s.Requests("CI_LeagueInfo");
            Users.PvpInfo.UpdatePvPSchedule(0);
            s.RunUntil(() => s.Requests("CI_LeagueInfo") > before && Users.PvpInfo.m_lAllLeague.Count > 0 && !Users.PvpInfo.CheckScheduleArray()
                && Users.PvpInfo.aRecvSchedule.All(x => x == -1), 5, "schedule");
            s.RunFrames(10);
        }

        /// <summary>Touches the centre of the first match on Main's schedule (the live match opens the Match scene, a played one its result).</summary>
        internal static void TouchFirstMatch(GameSession s) => s.Send("1_MoMainScheduleItem/centerInfo/eventListener", "OnClick");

        static Account Club(GameSession s) => s.Server.Accounts.ByCsn((uint)Users.UserInfo.CSN);

        [Fact]
        public void TheScheduleListsTheClubsRoundsWithTodaysLiveMatchFirst()
        {
            using (var s = GameSession.InMain("Harbour", "Ann", GameSession.ClockAt(12)))
            {
                RefreshSchedule(s);
                var pvp = Users.PvpInfo;
                var league = Users.LeagueInfo;
                var mine = pvp.m_lLeagueNormal;
                int csn = Users.UserInfo.CSN;

                // The clubs play each other home and away: 2(n-1) rounds, the club in every one.
                int n = Club(s).League.Clubs.Count;
                Assert.True(n >= 4);
                Assert.Equal(2 * (n - 1), mine.Count);
                Assert.All(mine, m => Assert.True(m.homeUser.nCSN == csn || m.awayUser.nCSN == csn));
                Assert.Equal(n, league.m_lNormalUserInfo.Count);
                Assert.Equal(n * (n - 1), league.m_lLeagueNormal.Count);
                // Slot mapping: a match kicks off at its round's date plus slot × minutes per slot; the club's own is slot 0.
                var other = league.m_lLeagueNormal.First(m => m.nRound == 3 && m.nMatchSlot == 2);
                Assert.Equal(league.m_lLeagueNormalTime[3].AddMinutes(20), other.stMatchTime);
                Assert.All(mine, m => Assert.Equal(0, m.nMatchSlot));
                // The next match is round 0, being played now, and Main lists it for today.
                var next = pvp.GetNextMatch();
                Assert.Equal(0, next.nRound);
                Assert.True(next.IsPlaying());
                // Main lists today's matches: this one, and the champions league's first round if it falls today (Cup.cs).
                int today = pvp.m_lAllLeague.Count(m => m.stMatchTime.Day == ServerTimer.Now.Day);
                Assert.True(today >= 1);
                Assert.Contains("title : \"Upcoming matches: " + today + "\"", s.Screen());

                // A second refresh merges into the same schedule rather than adding to it.
                RefreshSchedule(s);
                Assert.Equal(2 * (n - 1), pvp.m_lLeagueNormal.Count);
                Assert.Equal(n * (n - 1), league.m_lLeagueNormal.Count);
            }
        }

        [Fact]
        public void WatchingTheLiveMatchReplaysTheServersStreamToTheResultAndReward()
        {
            using (var s = GameSession.InMain("Harbour", "Ann", GameSession.ClockAt(12), "--match-seconds=4"))
            {
                RefreshSchedule(s);
                uint exp = Users.UserInfo.Exp;
                TouchFirstMatch(s);
                s.RunUntil(() => s.Scene == "Match", 10, "Match");
                var screen = MoMatchScreenManager.instance;
                s.RunUntil(() => Users.PveInfo.State == StateStageSelect.STATE_RESULT_PVP && Users.UserInfo.Exp > exp, 15, "full time and reward");
                s.RunFrames(20);

                var fixture = Club(s).League.Fixtures[0];
                var sim = screen.m_SimulationManager;
                // The client replayed the whole stream: its own count of goals is the server's result.
                Assert.Equal(sim.resultNode.Count - 1, screen.displayIterator);
                Assert.Equal(EventNodeID.eEventGameOver, sim.resultNode.Last().Id);
                var ball = sim.resultContext.Last();
                Assert.Equal(fixture.HomeGoal, ball.HomeGoal);
                Assert.Equal(fixture.AwayGoal, ball.AwayGoal);
                Assert.True(fixture.Finished && fixture.HomeGoal + fixture.AwayGoal > 0);
                // Kick-off to full time with passes, a card, a substitution each side, a goal.
                var ids = sim.resultNode.Select(n => n.Id).ToList();
                Assert.Contains(EventNodeID.eEventPassCatch, ids);
                Assert.Contains(EventNodeID.eEventYellowCard, ids);
                Assert.Equal(2, ids.Count(i => i == EventNodeID.eEventSubstitution));
                // The record shown at full time, worked out by the same engine code, agrees.
                var record = Users.recordInfo;
                Assert.Equal(fixture.HomeGoal, record.sHomeTeamRecord.statistics.Goal);
                Assert.Equal(fixture.HomeGoal + fixture.AwayGoal, record.highlight.Count(h => h.Type == HIGHLIGHT.GOAL));
                var board = screen.broadcasting.scoreboard;
                Assert.Equal((fixture.HomeGoal.ToString(), fixture.AwayGoal.ToString()), (board.homeScore.text, board.awayScore.text));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void AFullSkipJumpsToFullTimeAndLeavingGoesBackToMain()
        {
            using (var s = GameSession.InMain("Harbour", "Ann", GameSession.ClockAt(12), "--match-seconds=600"))
            {
                RefreshSchedule(s);
                // The club has the one cash a full skip costs.
                Club(s).Cash = 1;
                Users.UserInfo.Cash = 1;
                TouchFirstMatch(s);
                s.RunUntil(() => s.Scene == "Match" && MoMatchScreenManager.instance.displayIterator > 0, 10, "match under way");
                var screen = MoMatchScreenManager.instance;
                Assert.True(screen.IsSimulate);

                // A change of strategy, as the strategy screen's save bar commits it: the first bench player on for the last starter.
                var form = Users.TeamInfo.m_aFormation[Users.UserInfo.nCurrentFormationNum];
                int bench = Array.IndexOf(form.m_anFormationPlayerPos, (uint)Position.SUB1);
                int starter = Enumerable.Range(0, 18).Where(i => form.m_anFormationPlayerPos[i] < (uint)Position.SUB1).OrderBy(i => form.m_anFormationPlayerPos[i]).Last();
                long on = form.m_anFormationPlayerSrl[bench], off = form.m_anFormationPlayerSrl[starter];
                var place = (Position)form.m_anFormationPlayerPos[starter];
                Users.TeamInfo.SetPositionByPlayerSrl(on, place);
                Users.TeamInfo.SetPositionByPlayerSrl(off, Position.SUB1);
                bool applied = false;
                Assert.True(MoMatchStartegy.TeamInfoChanger.AsyncCommit(() => applied = true));
                s.RunUntil(() => applied, 5, "strategy applied");
                var sim = screen.m_SimulationManager;
                var change = sim.resultNode.OfType<EventNodeSubstitution>().Single(n => n.subs.ManagerCSN == Users.UserInfo.CSN && n.subs.InPlayerSrl == on);
                Assert.Equal((off, (short)place), (change.subs.OutPlayerSrl, change.subs.InPostion));
                Assert.True(sim.resultNode.IndexOf(change) > screen.displayIterator);

                s.Send("Match", "OnSkipClicked");
                s.Send("fullSkip", "OnClick");
                s.Send("skipPopup", "OnOKBtnClicked");
                s.RunUntil(() => Users.PveInfo.State == StateStageSelect.STATE_RESULT_PVP && Club(s).League.Fixtures[0].Finished, 10, "skipped to full time");
                s.RunUntil(() => Users.UserInfo.Cash == 0 && Users.recordInfo.sHomeTeamRecord.mRecordPlayer.Count > 0 && Users.PvpInfo != null && Users.UserInfo.Exp > 0, 5, "cash spent, record and reward in");
                s.RunFrames(20);
                Assert.True(screen.IsGameEnd());

                // After full time the back button leaves at once.
                s.Send("Match/mainbar/backButtonListener", "OnClick");
                s.RunUntil(() => s.Scene == "Main", 10, "Main");
                Assert.Equal(1, s.Requests("CI_ExitRoom"));
            }
        }

        [Fact]
        public void APlayedMatchsRecordOpensFromTheSchedule()
        {
            // The league's first round kicked off ten minutes before the club joined.
            using (var s = GameSession.InMain("Harbour", "Ann", GameSession.ClockAt(12), "--league-start-seconds=-600"))
            {
                RefreshSchedule(s);
                var played = Users.PvpInfo.m_lAllLeague[0];
                // It was settled without the club watching, its reward still given, and the schedule has its score.
                var fixture = Club(s).League.Fixtures[0];
                Assert.True(fixture.Finished && fixture.Rewarded);
                Assert.Equal(MATCHSTATE.MATCH_FINISHED, played.eMatchState);
                Assert.Equal((fixture.HomeGoal, fixture.AwayGoal), (played.nHomeGoal, played.nAwayGoal));
                // Next is the champions league's first round, 12 hours after the league's (Cup.cs).
                var next = Users.PvpInfo.GetNextMatch();
                Assert.Equal((Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS, (byte)0), (next.nLeagueType, next.nRound));

                // Touching the played match opens its result, which asks for the record.
                TouchFirstMatch(s);
                s.RunUntil(() => s.Requests("CI_RequestMatchRecord") == 1 && Users.recordInfo.nReceived == false && Users.recordInfo.sHomeTeamRecord.mRecordPlayer.Count > 0, 5, "record");
                var record = Users.recordInfo;
                Assert.Equal((0, played.nHomeGoal, played.nAwayGoal), (record.nRound, record.sHomeTeamRecord.statistics.Goal, record.sAwayTeamRecord.statistics.Goal));
                Assert.Equal(1, record.sHomeTeamRecord.mRecordPlayer.Values.Concat(record.sAwayTeamRecord.mRecordPlayer.Values).Count(p => p.bMoM == 1));
            }
        }

        [Fact]
        public void ASeasonPlayedOutShowsTheClubsPrizeOnMain()
        {
            // The league's season began 20 days before the club joined: its 2(n-1) rounds are all played.
            using (var s = GameSession.InMain("Harbour", "Ann", GameSession.ClockAt(12), "--league-start-seconds=-1728000"))
            {
                var main = (MoSeasonResultPopupMgr)UnityEngine.Object.FindObjectOfType(typeof(MoSeasonResultPopupMgr));
                s.RunUntil(() => main.GetComponentsInChildren<MoSeasonResultPopup>().Length > 0, 5, "season result popup");
                var popup = main.GetComponentsInChildren<MoSeasonResultPopup>().Single();
                var league = Club(s).League;
                Assert.Equal(1, league.Season);
                Assert.All(league.Fixtures, f => Assert.False(f.Finished));
                // The prize of one of the eight places (tfdata/matchprize, normal league), paid in.
                var prizes = new[] { 9000, 8000, 7000, 6000, 5000, 4000, 3000, 2000 };
                int prize = prizes.SingleOrDefault(p => p.ToString("N0") == popup.labelPoint.text);
                Assert.True(prize > 0, popup.labelPoint.text);
                s.RunUntil(() => Users.UserInfo.Point == Club(s).Money, 5, "money");
                Assert.True(Club(s).Money >= 10000 + prize);
                // Shown once.
                Assert.Empty(Club(s).League.Unshown);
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
