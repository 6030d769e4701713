using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Training on the server stand-in, from Main: team drills, individual sessions, EXP training
    /// rooms, EXP bottles and trades.
    /// </summary>
    public class TrainingTests
    {
        static UserInfo User => UserManager.UniqueInstance.UserInfo;
        static TeamInfo Team => UserManager.UniqueInstance.TeamInfo;

        static T Find<T>() where T : Object => Object.FindObjectOfType(typeof(T)) as T;
        static T[] FindAll<T>() where T : Object => Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        /// <summary>The club's player on the server.</summary>
        static GameServer.Player OnServer(GameSession s, long srl) => s.Account.Players.Single(p => (long)p.Srl == srl);

        /// <summary>The menu's training button, then the sub menu's entry (menuTeamTraining, menuIndividualTraining, menuExpTraining).</summary>
        static MoTrainingManager Open(GameSession s, string entry)
        {
            s.Go("Training");
            s.RunFrames(5);
            s.Send(entry, "OnClick");
            s.RunFrames(3);
            return Find<MoTrainingManager>();
        }

        /// <summary>Waits for the result popup's gauge animation to open the result (its title on screen).</summary>
        static void Result(GameSession s) =>
            s.RunUntil(() => s.Screen().Contains("TrainingResultPopup(Clone)/result/labelTitle"), 5, "training result");

        [Fact]
        public void TeamDrillTrainsTheSquadShowsTheResultAndReportAndCoolsDown()
        {
            using (var s = GameSession.InMain())
            {
                var manager = Open(s, "menuTeamTraining");
                s.Send("mainTypeList_0", "OnClick");

                uint energy = User.Energy;
                long srl = Team.m_lPlayerList.First(p => p.Position == Position.GK).nPlayerSrl;
                int exp = Team.GetPlayerBySrl(srl).Exp[0];
                Assert.Equal("-10", GameObject.Find("TeamTraining1").GetComponent<MoTrainingTeamDataSetter>().CostLabel.text);
                Assert.Null(GameObject.Find("TeamTraining5"));   // an event drill, no event running
                s.Send("TeamTraining1/trainingBtn", "OnClick");
                Result(s);

                // Drill 1: 10 energy, 30 attack exp; the squad's morale (70) makes it a good job, +10%.
                Assert.Equal(energy - 10, User.Energy);
                Assert.Equal(exp + 33, Team.GetPlayerBySrl(srl).Exp[0]);
                lock (s.Server.Sync) Assert.Equal((uint)(exp + 33), OnServer(s, srl).Exp[0]);
                Assert.Contains("\"Good Job!\"", s.Screen());
                Assert.Contains("\"+3\"", s.Screen());
                s.Send("TrainingResultPopup(Clone)", "OnOkClicked");
                s.RunFrames(5);

                // The report: a row for each squad player, its columns attack, defence and physical (33, 5, 5 of level 1's 50).
                var rows = FindAll<MoTrainingTeamReportItem>();
                Assert.Equal(Team.m_lPlayerList.Count(p => p.Position < Position.END), rows.Length);
                Assert.Equal(new[] { "66%", "10%", "10%" }, rows.Single(r => r.PlayerSrl == srl).trainingLevels.Select(l => l.upPercentLabel.text));
                // In the order of their places (the team's list sorted, each player looked up in it).
                var places = rows.OrderBy(r => r.name).Select(r => Team.GetPlayerBySrl(r.PlayerSrl).Position).ToList();
                Assert.Equal(places.OrderBy(p => p), places);
                // Back from the report: the drill's kind is cooling down.
                s.Send("btnBack", "OnClick");
                s.RunFrames(3);
                Assert.True(manager.teamUIController.mainTypeCtrler.mainTypeList[0].HasCooltime);
                Assert.Empty(s.Errors);
            }
        }

        /// <summary>Trains the attack drill and comes back from its result and report to the drills.</summary>
        static void TrainAttack(GameSession s)
        {
            s.Send("mainTypeList_0", "OnClick");
            s.Send("TeamTraining1/trainingBtn", "OnClick");
            Result(s);
            s.Send("TrainingResultPopup(Clone)", "OnOkClicked");
            s.RunFrames(5);
            s.Send("btnBack", "OnClick");
            s.RunFrames(3);
        }

        [Fact]
        public void TeamCooldownResetCostsCashAndIsRefusedWithoutIt()
        {
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-cash=5", "--start-energy=20"))
            {
                var manager = Open(s, "menuTeamTraining");
                var kind = manager.teamUIController.mainTypeCtrler.mainTypeList[0];
                TrainAttack(s);
                Assert.True(kind.HasCooltime);

                s.Send("mainTypeList_0", "OnResetClicked");
                s.Send("M_MessageBox(Clone)", "OnOkClicked");
                s.RunUntil(() => !kind.HasCooltime, 5, "cooldown reset");
                Assert.Equal(0u, User.Cash);
                Assert.Equal(1, UserManager.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.TEAM_TRAINING_RESET_COUNT_PER_DAY).GetStrArgToIntArray()[0]);

                // Again, with no cash left: the box says so and nothing is sent.
                TrainAttack(s);
                s.Send("mainTypeList_0", "OnResetClicked");
                Assert.Contains(StringTable.Get(210075), s.Screen());
                Assert.Equal(1, s.Requests("CI_ResetTeamTraining"));
                Assert.True(kind.HasCooltime);
                Assert.Empty(s.Errors);
            }
        }

        static string PlayerRow(Position position) => "Player_" + ((int)position).ToString("D3");

        /// <summary>From a player's row on the individual screen: the skill popup, its first skill, and yes.</summary>
        static void TeachSkill(GameSession s, Position position)
        {
            long srl = Team.m_lPlayerList.First(p => p.Position == position).nPlayerSrl;
            s.Send(PlayerRow(position), "OnAddSkillClicked");
            s.Send(Find<PlayerInformation_InsertSkillPopupDataSetter>().name, "OnInsertSkill");
            s.Send("M_MessageBox(Clone)", "OnOkClicked");
            s.RunUntil(() => Team.GetPlayerBySrl(srl).nSkillID != 0, 5, "skill");
        }

        [Fact]
        public void IndividualSessionIsPricedByPlayersTrainsTheirSkillsAndCoolsDown()
        {
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-cash=20"))
            {
                var manager = Open(s, "menuIndividualTraining");
                var ui = manager.individualUIController;
                s.Send("mainTypeList_0", "OnClick");
                // Skills for two players from the skill popup (10 cash and 1,000 points each); one without a skill is not taken.
                TeachSkill(s, Position.GK);
                TeachSkill(s, Position.SUB1);
                Assert.Equal(0u, User.Cash);
                s.Send(PlayerRow(Position.GK), "OnClick");
                s.Send(PlayerRow(Position.SUB1), "OnClick");
                s.Send(PlayerRow(Position.SUB2), "OnClick");
                Assert.Equal(2, ui.rightPartCtrler.SelectedPlayerList.Count);
                s.Send("individualUIController", "OnSelectPlayerNextClicked", GameObject.Find("individualUIController"));

                // Session 1: 300 points a player, ×1.5 for two; 20 skill exp, +10% for a good job.
                uint money = User.Point;
                var before = ui.rightPartCtrler.SelectedPlayerList.Keys.ToDictionary(srl => srl, srl => Team.GetPlayerBySrl(srl).nSkillExp);
                Assert.Equal("-900", GameObject.Find("IndividualTraining1").GetComponent<MoTrainingIndividualDataSetter>().labelCost.text);
                s.Send("IndividualTraining1/trainingBtn", "OnClick");
                Result(s);
                Assert.Equal(money - 900, User.Point);
                foreach (long srl in ui.rightPartCtrler.SelectedPlayerList.Keys)
                {
                    Assert.Equal(before[srl] + 22u, Team.GetPlayerBySrl(srl).nSkillExp);
                    lock (s.Server.Sync) Assert.Equal(before[srl] + 22u, OnServer(s, srl).SkillExp);
                }
                Assert.Contains("\"+2\"", s.Screen());

                s.Send("TrainingResultPopup(Clone)", "OnOkClicked");
                s.RunFrames(5);
                Assert.Equal(2, FindAll<MoTrainingPlayerInfo>().Length);
                s.Send("btnBack", "OnClick");
                s.RunFrames(3);
                Assert.True(ui.mainTypeCtrler.mainTypeList[0].HasCooltime);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void IndividualReportShowsTheSessionsSkillGain()
        {
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-cash=10"))
            {
                Open(s, "menuIndividualTraining");
                s.Send("mainTypeList_0", "OnClick");
                TeachSkill(s, Position.GK);
                s.Send(PlayerRow(Position.GK), "OnClick");
                s.Send("individualUIController", "OnSelectPlayerNextClicked", GameObject.Find("individualUIController"));
                s.Send("IndividualTraining1/trainingBtn", "OnClick");
                Result(s);
                s.Send("TrainingResultPopup(Clone)", "OnOkClicked");
                s.RunFor(1);

                // The keeper's new skill (Lv.1 at 100 exp, Lv.2 at 400) after the session's 22 exp: 7%, all of it gained.
                string screen = s.Screen();
                Assert.Contains("reportCtrler/grid/Player_000/labelSkillExpPercent : \"7%\"", screen);
                Assert.Contains("reportCtrler/grid/Player_000/expandedSkill/labelExpUpPercent : \"7%\"", screen);
                Assert.Empty(s.Errors);
            }
        }

        /// <summary>Which of open (0), cooling down (1) and locked (2) an EXP training room shows.</summary>
        static int RoomState(string room)
        {
            var objects = GameObject.Find(room).GetComponent<MoIndividualEXPTrainingRoom>().objectActives;
            return System.Array.FindIndex(objects, o => o.activeSelf);
        }

        [Fact]
        public void ExpRoomTrainsAPlayerThenSkipsItsCooldownAndABoughtRoomOpens()
        {
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-cash=22"))
            {
                Open(s, "menuExpTraining");
                Assert.Contains("individualEXPUIController/labelTitle : \"Training Rooms\"", s.Screen());
                Assert.Equal(0, RoomState("ExpTrainingRoom1"));
                Assert.Equal(2, RoomState("ExpTrainingRoom3"));

                s.Send("ExpTrainingRoom1", "OnRoomSelect");
                var player = Team.m_lPlayerList[0];
                int exp = player.Exp[0];
                uint points = User.Point;
                s.Send("0~000", "OnOpenEXPTrainingList");
                s.Send("EXPSelectTrainingMgr", "OnSelectEXPTraining", 1);
                s.Send("Training001", "OnClickTraining");
                Result(s);

                // Shooting practice: 200 points, 30 attack exp, +10% for a good job; the room cools down.
                Assert.Equal(points - 200, User.Point);
                Assert.Equal(exp + 33, player.Exp[0]);
                lock (s.Server.Sync) Assert.Equal((uint)(exp + 33), OnServer(s, player.nPlayerSrl).Exp[0]);
                s.RunUntil(() => s.Screen().Contains("resultInfo/level_0/progressLabel : \"66%\""), 5, "the player's levels");
                s.Send("TrainingResultPopup(Clone)", "OnOkClicked");
                s.RunFrames(5);
                Assert.Equal(1, RoomState("ExpTrainingRoom1"));

                // Skip for 2 cash, then room C for 20 (the club at league level 10, which it needs).
                lock (s.Server.Sync) s.Account.LeagueLevel = 10;
                s.Send("ExpTrainingRoom1", "OnSkipSelect");
                s.Send("M_MessageBox(Clone)", "OnOkClicked");
                s.RunUntil(() => User.Cash == 20 && RoomState("ExpTrainingRoom1") == 0, 5, "skipped");
                s.RunFrames(2);   // the rooms made again start
                s.Send("ExpTrainingRoom3", "OnBuySelect");
                s.Send("M_MessageBox(Clone)", "OnOkClicked");
                s.RunUntil(() => User.Cash == 0 && RoomState("ExpTrainingRoom3") == 0, 5, "room bought");
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void ExpRoomResultIsTitledByItsTrainingKind()
        {
            using (var s = GameSession.InMain())
            {
                Open(s, "menuExpTraining");
                s.Send("ExpTrainingRoom1", "OnRoomSelect");
                s.Send("0~000", "OnOpenEXPTrainingList");
                s.Send("EXPSelectTrainingMgr", "OnSelectEXPTraining", 2);
                s.Send("Training002", "OnClickTraining");
                Result(s);

                // Defending practice: the defence title (string 210050).
                Assert.Contains("result/labelIndividualTitle : \"Defence EXP Training Complete\"", s.Screen());
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void IndividualSessionWithoutPointsAndARoomWithoutCashAreRefused()
        {
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-cash=10", "--start-money=1200"))
            {
                // A skill leaves 200 points; the session costs 300: the box offers the shop and nothing is sent.
                var manager = Open(s, "menuIndividualTraining");
                s.Send("mainTypeList_0", "OnClick");
                TeachSkill(s, Position.GK);
                s.Send(PlayerRow(Position.GK), "OnClick");
                s.Send("individualUIController", "OnSelectPlayerNextClicked", GameObject.Find("individualUIController"));
                s.Send("IndividualTraining1/trainingBtn", "OnClick");
                Assert.Contains(StringTable.Get(210070), s.Screen());
                Assert.Equal(0, s.Requests("CI_TrainingSkillSquad"));
                s.Send("M_MessageBox(Clone)", "OnCancelClicked");
                for (int i = 0; i < 3; i++) s.Send("btnBack", "OnClick");   // to the players, the kinds, the sub menu

                // Room C costs 20 cash, the club has none: the server refuses and the room stays locked.
                s.Send("menuExpTraining", "OnClick");
                s.Send("ExpTrainingRoom3", "OnBuySelect");
                s.Send("M_MessageBox(Clone)", "OnOkClicked");
                s.RunUntil(() => s.Screen().Contains(StringTable.Get(-50090104)), 5, "refusal");
                Assert.Equal(2, RoomState("ExpTrainingRoom3"));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void ARoomTrainsFromTheLeagueLevelItNeedsAndIsNotSoldBelowIt()
        {
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-cash=30", "--start-league-level=5"))
            {
                // Rooms B and C need league levels 5 and 10; the new club's is 5: room B trains a player, room C's 20 cash is refused.
                Open(s, "menuExpTraining");
                s.Send("ExpTrainingRoom2", "OnRoomSelect");
                int exp = Team.m_lPlayerList[0].Exp[0];
                s.Send("0~000", "OnOpenEXPTrainingList");
                s.Send("EXPSelectTrainingMgr", "OnSelectEXPTraining", 1);
                s.Send("Training001", "OnClickTraining");
                Result(s);
                Assert.Equal(exp + 33, Team.m_lPlayerList[0].Exp[0]);
                s.Send("TrainingResultPopup(Clone)", "OnOkClicked");
                s.RunFrames(5);
                Assert.Equal(1, RoomState("ExpTrainingRoom2"));
                s.Send("ExpTrainingRoom3", "OnBuySelect");
                s.Send("M_MessageBox(Clone)", "OnOkClicked");
                s.RunUntil(() => s.Screen().Contains(StringTable.Get(-50090102)), 5, "refusal");
                Assert.Equal(2, RoomState("ExpTrainingRoom3"));
                Assert.Equal((30u, 30u), (User.Cash, s.Account.Cash));
                Assert.Empty(s.Errors);
            }
        }

        static void OpenShop(GameSession s)
        {
            s.Go("Shop");
            s.RunUntil(() => ShopManager.UniqueInstance.Version == GameServer.ShopCatalogue.Version, 5, "catalogue");
            s.RunFrames(2);
        }

        /// <summary>In the shop, the row of the item of this name, then the buy popup's button (the item's own popup opens).</summary>
        static void Buy(GameSession s, int nameId)
        {
            var row = FindAll<MoShopItem>().First(r => r.GetComponentsInChildren<UILabel>().Any(l => l.text == StringTable.Get(nameId)));
            s.Send(row.name, "OnClick");
            s.Send("buyPopup", "OnClickBuyButton");
        }

        [Fact]
        public void ExpBottleBoughtInTheShopGivesThePreviewedExp()
        {
            using (var s = GameSession.InMain())
            {
                OpenShop(s);
                Buy(s, -150001);

                // Bottle level 3: the exp of player level 1 (tfdata/playerlevel) in each category, previewed on the keeper's row.
                var player = Team.m_lPlayerList.First(p => p.Position == Position.GK);
                string row = "bottleTargets/" + FindAll<PlayerExpBottleTargetPlayerListItem>().Single(r => r.playerInfo == player).name;
                Assert.Contains(row + "/labelTotalNextLv : \"3\"", s.Screen());
                uint points = User.Point;
                s.Send(row, "OnSelectClicked");
                s.Send("bottleNext", "OnClick");
                s.RunUntil(() => User.Point == points - 500, 5, "bought");
                Assert.Equal(new[] { 50, 50, 50 }, player.Exp);
                Assert.Equal(new[] { 1, 1, 1 }, player.Level);
                lock (s.Server.Sync) Assert.Equal(new uint[] { 50, 50, 50 }, OnServer(s, player.nPlayerSrl).Exp);
                s.RunUntil(() => s.Screen().Contains("goResult/labelPlayerLv : \"3\""), 5, "result");
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void ExpTradeBoughtInTheShopPassesThePreviewedShareOfExp()
        {
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-cash=5"))
            {
                // A reserve (no slot) with exp to pass on, on the next login.
                lock (s.Server.Sync)
                {
                    var reserve = s.Account.Players.First(p => p.Slot < 0);
                    reserve.Exp = new uint[] { 100, 60, 40 };
                    reserve.Level = new ushort[] { 1, 1, 0 };
                }
                s.StartClient();
                s.LogIn();
                OpenShop(s);
                Buy(s, -140001);

                // Trade 140001 passes 50%, 30% and 20% of the source's exp; the source list holds the reserves.
                var source = Team.m_lPlayerList.First(p => p.Position == Position.RES && p.Exp[0] == 100);
                var target = Team.m_lPlayerList.First(p => p.Position == Position.GK);
                s.Send("tradeSources/" + Team.m_lPlayerList.IndexOf(source).ToString("D3"), "OnSelectClicked");
                Assert.Equal(new long[] { 50, 18, 8 }, Find<PlayerExpTradePopup>().extractionExp);
                s.Send("tradeNext", "OnClick");
                s.Send("tradeTargets/" + FindAll<PlayerExpTradeTargetPlayerListItem>().Single(r => r.playerInfo == target).name, "OnSelectClicked");
                s.Send("tradeNext", "OnClick");
                Assert.Contains("goConfirm/labelPrice : \"-5\"", s.Screen());
                Assert.DoesNotContain("labelStepTitle", s.Screen());   // the step selection hidden, with step 4's title
                s.Send("confirmNext", "OnClick");
                s.RunUntil(() => User.Cash == 0, 5, "bought");
                Assert.Equal(new[] { 50, 42, 32 }, source.Exp);
                Assert.Equal(new[] { 50, 18, 8 }, target.Exp);
                Assert.Equal(new[] { 1, 0, 0 }, target.Level);
                lock (s.Server.Sync) Assert.Equal(new uint[] { 50, 18, 8 }, OnServer(s, target.nPlayerSrl).Exp);
                s.RunUntil(() => s.Screen().Contains("goResult/resultPlayer/totalExpInfo/labelTotalExp : \"76\""), 5, "result");
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void ExpBottleWithoutAPlayerAndATradeFromALevelZeroPlayerAreRefused()
        {
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-cash=5"))
            {
                // Next past the confirm step with no player chosen: the box says so and nothing is bought.
                OpenShop(s);
                Buy(s, -150001);
                s.Send("bottleNext", "OnClick");
                s.Send("bottleNext", "OnClick");
                Assert.Contains(StringTable.Get(-91040204), s.Screen());
                s.Send("M_MessageBox(Clone)", "OnOkClicked");
                s.Send("bottleBack", "OnClick");
                s.Send("bottleBack", "OnClick");
                s.Send("btnBack", "OnClick");
                Assert.Null(GameObject.Find("M_ExpBottlePopup(Clone)"));

                // A reserve of level 0 has no exp to give: refused, the trade stays on its first step.
                Buy(s, -140001);
                var reserve = Team.m_lPlayerList.First(p => p.Position == Position.RES);
                s.Send("tradeSources/" + Team.m_lPlayerList.IndexOf(reserve).ToString("D3"), "OnSelectClicked");
                Assert.Contains(StringTable.Get(91011047), s.Screen());
                s.Send("tradeNext", "OnClick");   // takes no touch until a giver is chosen
                Assert.Equal(PlayerExpTradePopup.PlayerExpTradeStep.SelectSourcePlayer, Find<PlayerExpTradePopup>().eStep);
                Assert.Equal(0, s.Requests("CI_BuyItem"));
                Assert.Equal(5u, User.Cash);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void EventDrillIsListedDuringItsEventAndRefusedAfterIt()
        {
            using (var s = GameSession.InMain())
            {
                // The operator opens event drill 5 (attack); the next login brings the event.
                var now = GameServer.Clock.Now;
                var open = new GameServer.GameEvent { Srl = 9, Type = TFEvent.TFEventType.TFEvent_OpenClient, Start = now.AddHours(-1), End = now.AddDays(1),
                    Args = new[] { (int)Constant.EventOpenClientScene.TeamTraining, 5, 0, 0, 0, 0 } };
                s.Server.Events.Add(open);
                s.StartClient();
                s.LogIn();
                var manager = Open(s, "menuTeamTraining");
                Assert.True(manager.teamUIController.mainTypeCtrler.mainTypeList[0].goEvent.activeSelf);
                s.Send("mainTypeList_0", "OnClick");
                Assert.True(GameObject.Find("TeamTraining5").GetComponent<MoTrainingTeamDataSetter>().goEvent.activeSelf);

                // The event ends before the click: the server refuses the drill.
                open.End = GameServer.Clock.Now;
                uint energy = User.Energy;
                s.Send("TeamTraining5/trainingBtn", "OnClick");
                s.RunUntil(() => Find<MoMessageBox>() != null, 5, "refusal");
                Assert.Equal(energy, User.Energy);
                Assert.Null(Find<MoTrainingResultPopup>());
                Assert.Empty(s.Errors);
            }
        }
    }
}
