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

        /// <summary>The menu's training button, then the sub menu's entry (menuTeamTraining, menuIndividualTraining, menuExpTraining).</summary>
        static MoTrainingManager Open(GameSession s, string entry)
        {
            s.Go("Training");
            s.RunFrames(5);
            var manager = Find<MoTrainingManager>();
            KindButtons(manager.teamUIController.mainTypeCtrler.mainTypeList);
            KindButtons(manager.individualUIController.mainTypeCtrler.mainTypeList);
            s.Send(entry, "OnClick");
            s.RunFrames(3);
            return manager;
        }

        /// <summary>The kind buttons of a training panel, each holding its kind (1..4) as the scene does.</summary>
        static void KindButtons(MoTrainingMainType[] buttons)
        {
            for (int i = 0; i < buttons.Length; i++) buttons[i].trainingType = i + 1;
        }

        [Fact]
        public void TeamDrillTrainsTheSquadShowsTheResultAndReportAndCoolsDown()
        {
            using (var s = GameSession.InMain())
            {
                var manager = Open(s, "menuTeamTraining");
                var kinds = manager.teamUIController.mainTypeCtrler.mainTypeList;
                kinds[0].SendMessage("OnClick");
                s.RunFrames(3);

                uint energy = User.Energy;
                var player = Team.m_lPlayerList.First(p => p.Position == Position.GK);
                long srl = player.nPlayerSrl;
                int exp = player.Exp[0];
                var drill = GameObject.Find("TeamTraining1").GetComponent<MoTrainingTeamDataSetter>();
                Assert.Equal("-10", drill.CostLabel.text);
                Assert.Null(GameObject.Find("TeamTraining5"));   // an event drill, no event running
                s.Send("TeamTraining1/trainingBtn", "OnClick");
                s.RunUntil(() => Find<MoTrainingResultPopup>() != null, 5, "result popup");

                // Drill 1: 10 energy, 30 attack exp; the squad's morale (70) makes it a good job, +10%.
                Assert.Equal(energy - 10, User.Energy);
                Assert.Equal(exp + 33, Team.GetPlayerBySrl(srl).Exp[0]);
                var popup = Find<MoTrainingResultPopup>();
                popup.SendMessage("StartResultPopup");
                Assert.Contains("\"Good Job!\"", s.Screen());
                Assert.Contains("\"+3\"", s.Screen());
                popup.SendMessage("OnOkClicked");
                s.RunFrames(5);
                Assert.Equal(Team.m_lPlayerList.Count(p => p.Position < Position.END), Object.FindObjectsOfType(typeof(MoTrainingTeamReportItem)).Length);
                // Back from the report: the drill's kind is cooling down.
                manager.mainbarSetter.backButtonListener.SendMessage("OnClick");
                s.RunFrames(3);
                Assert.True(kinds[0].HasCooltime);
                Assert.Empty(s.Errors);
            }
        }

        /// <summary>Trains the drill of a kind and comes back from its result and report to the drills.</summary>
        static void Train(GameSession s, MoTrainingManager manager, MoTrainingMainType kind, string drill)
        {
            kind.SendMessage("OnClick");
            s.RunFrames(3);
            s.Send(drill + "/trainingBtn", "OnClick");
            s.RunUntil(() => Find<MoTrainingResultPopup>() != null, 5, "result popup");
            Find<MoTrainingResultPopup>().SendMessage("StartResultPopup");
            Find<MoTrainingResultPopup>().SendMessage("OnOkClicked");
            s.RunFrames(5);
            manager.mainbarSetter.backButtonListener.SendMessage("OnClick");
            s.RunFrames(3);
        }

        [Fact]
        public void TeamCooldownResetCostsCashAndIsRefusedWithoutIt()
        {
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-cash=5", "--start-energy=20"))
            {
                var manager = Open(s, "menuTeamTraining");
                var kind = manager.teamUIController.mainTypeCtrler.mainTypeList[0];
                Train(s, manager, kind, "TeamTraining1");
                Assert.True(kind.HasCooltime);

                kind.SendMessage("OnResetClicked");
                Find<MoMessageBox>().SendMessage("OnOkClicked");
                s.RunUntil(() => !kind.HasCooltime, 5, "cooldown reset");
                Assert.Equal(0u, User.Cash);
                Assert.Equal(1, UserManager.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.TEAM_TRAINING_RESET_COUNT_PER_DAY).GetStrArgToIntArray()[0]);

                // Again, with no cash left: the box says so and nothing is sent.
                Train(s, manager, kind, "TeamTraining1");
                kind.SendMessage("OnResetClicked");
                s.RunFrames(3);
                Assert.Contains(StringTable.Get(210075), s.Screen());
                Assert.Equal(1, s.Requests("CI_ResetTeamTraining"));
                Assert.True(kind.HasCooltime);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void IndividualSessionIsPricedByPlayersTrainsTheirSkillsAndCoolsDown()
        {
            using (var s = GameSession.InMain())
            {
                // Two players with a skill (the others cannot be chosen), on the next login.
                var club = s.Server.Accounts.ByCsn((uint)User.CSN);
                var skilled = club.Players.Where(p => p.Slot == (int)Position.GK || p.Slot == (int)Position.SUB1).ToList();
                lock (s.Server.Sync) foreach (var p in skilled) p.SkillId = 100001;
                s.StartClient();
                s.LogIn();

                var manager = Open(s, "menuIndividualTraining");
                var ui = manager.individualUIController;
                var kind = ui.mainTypeCtrler.mainTypeList[0];
                kind.SendMessage("OnClick");
                s.RunFrames(3);
                s.Send("Player_" + ((int)Position.GK).ToString("D3"), "OnClick");
                s.Send("Player_" + ((int)Position.SUB1).ToString("D3"), "OnClick");
                s.Send("Player_" + ((int)Position.SUB2).ToString("D3"), "OnClick");   // no skill: not taken
                Assert.Equal(2, ui.rightPartCtrler.SelectedPlayerList.Count);
                ui.SendMessage("OnSelectPlayerNextClicked", ui.gameObject);
                s.RunFrames(3);

                // Session 1: 300 points a player, ×1.5 for two; 20 skill exp, +10% for a good job.
                uint money = User.Point;
                Assert.Equal("-900", GameObject.Find("IndividualTraining1").GetComponent<MoTrainingIndividualDataSetter>().labelCost.text);
                s.Send("IndividualTraining1/trainingBtn", "OnClick");
                s.RunUntil(() => Find<MoTrainingResultPopup>() != null, 5, "result popup");
                Assert.Equal(money - 900, User.Point);
                foreach (var p in skilled) Assert.Equal(22u, Team.GetPlayerBySrl((long)p.Srl).nSkillExp);

                Find<MoTrainingResultPopup>().SendMessage("StartResultPopup");
                Find<MoTrainingResultPopup>().SendMessage("OnOkClicked");
                s.RunFrames(5);
                Assert.Equal(2, Object.FindObjectsOfType(typeof(MoTrainingPlayerInfo)).Count(x => ((MoTrainingPlayerInfo)x).gameObject.activeInHierarchy));
                manager.mainbarSetter.backButtonListener.SendMessage("OnClick");
                s.RunFrames(3);
                Assert.True(kind.HasCooltime);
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
                var manager = Open(s, "menuExpTraining");
                Assert.Equal(0, RoomState("ExpTrainingRoom1"));
                Assert.Equal(2, RoomState("ExpTrainingRoom3"));

                s.Send("ExpTrainingRoom1", "OnRoomSelect");
                var player = Team.m_lPlayerList[0];
                int exp = player.Exp[0];
                uint points = User.Point;
                s.Send("0~000", "OnOpenEXPTrainingList");
                s.Send("EXPSelectTrainingMgr", "OnSelectEXPTraining", 1);
                s.Send("Training001", "OnClickTraining");
                s.RunUntil(() => Find<MoTrainingResultPopup>() != null, 5, "result popup");

                // Shooting practice: 200 points, 30 attack exp, +10% for a good job; the room cools down.
                Assert.Equal(points - 200, User.Point);
                Assert.Equal(exp + 33, player.Exp[0]);
                Find<MoTrainingResultPopup>().SendMessage("StartResultPopup");
                Assert.Contains("+3", s.Screen());
                Find<MoTrainingResultPopup>().SendMessage("OnOkClicked");
                s.RunFrames(5);
                Assert.Equal(1, RoomState("ExpTrainingRoom1"));

                // Skip for 2 cash, then room C for 20.
                s.Send("ExpTrainingRoom1", "OnSkipSelect");
                Find<MoMessageBox>().SendMessage("OnOkClicked");
                s.RunUntil(() => User.Cash == 20 && RoomState("ExpTrainingRoom1") == 0, 5, "skipped");
                s.RunFrames(2);   // the rooms made again start
                s.Send("ExpTrainingRoom3", "OnBuySelect");
                Find<MoMessageBox>().SendMessage("OnOkClicked");
                s.RunUntil(() => User.Cash == 0 && RoomState("ExpTrainingRoom3") == 0, 5, "room bought");
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void ExpBottleBoughtInTheShopGivesThePreviewedExp()
        {
            using (var s = GameSession.InMain())
            {
                s.Go("Shop");
                s.RunUntil(() => ShopManager.UniqueInstance.Version == GameServer.ShopCatalogue.Version, 5, "catalogue");
                var buy = Find<MoShopUIController>().buyPopup;
                buy.InitItemInfo(150001);   // the bottle's row in the shop list
                buy.SendMessage("OnClickBuyButton");
                s.RunFrames(2);

                // Bottle level 3: the exp of player level 1 (tfdata/playerlevel) in each category.
                var popup = Find<PlayerExpBottlePopup>();
                Assert.Equal(new long[] { 50, 50, 50 }, popup.toAddExp);
                var player = Team.m_lPlayerList.First(p => p.Position == Position.GK);
                uint points = User.Point;
                popup.OnTargetPlayerSelected(player);   // the target list's row
                popup.SendMessage("OnNextClicked");
                popup.SendMessage("OnNextClicked");
                s.RunUntil(() => User.Point == points - 500, 5, "bought");
                Assert.Equal(new[] { 50, 50, 50 }, player.Exp);
                Assert.Equal(new[] { 1, 1, 1 }, player.Level);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void ExpTradeBoughtInTheShopPassesThePreviewedShareOfExp()
        {
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-cash=5"))
            {
                // A keeper with exp to pass on, on the next login.
                var club = s.Server.Accounts.ByCsn((uint)User.CSN);
                lock (s.Server.Sync) club.Players.Single(p => p.Slot == (int)Position.GK).Exp = new uint[] { 100, 60, 40 };
                s.StartClient();
                s.LogIn();
                s.Go("Shop");
                s.RunUntil(() => ShopManager.UniqueInstance.Version == GameServer.ShopCatalogue.Version, 5, "catalogue");
                var buy = Find<MoShopUIController>().buyPopup;
                buy.InitItemInfo(140001);
                buy.SendMessage("OnClickBuyButton");
                s.RunFrames(2);

                // Trade 140001 passes 50%, 30% and 20% of the source's exp.
                var popup = Find<PlayerExpTradePopup>();
                var source = Team.m_lPlayerList.First(p => p.Position == Position.GK);
                var target = Team.m_lPlayerList.First(p => p.Position == Position.SUB1);
                popup.OnSourcePlayerSelected(source);
                Assert.Equal(new long[] { 50, 18, 8 }, popup.extractionExp);
                popup.GoNext();
                popup.GoNext();
                popup.OnTargetPlayerSelected(target);
                for (int i = 0; i < 3; i++) popup.GoNext();
                s.RunUntil(() => User.Cash == 0, 5, "bought");
                Assert.Equal(new[] { 50, 42, 32 }, source.Exp);
                Assert.Equal(new[] { 50, 18, 8 }, target.Exp);
                Assert.Equal(new[] { 1, 0, 0 }, target.Level);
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
                var kind = manager.teamUIController.mainTypeCtrler.mainTypeList[0];
                Assert.True(kind.goEvent.activeSelf);
                kind.SendMessage("OnClick");
                s.RunFrames(3);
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
