using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The team screen on the server stand-in, from Main: formation, autosub and orders, tendencies,
    /// jersey numbers, and the rules of the formation the screen keeps (TeamInfo); player care: stat
    /// points and their reset, health packs, skills, contracts, release and player slots.
    /// </summary>
    public class SquadTests
    {
        static UserInfo User => UserManager.UniqueInstance.UserInfo;
        static TeamInfo Team => UserManager.UniqueInstance.TeamInfo;
        static TeamInfo.CFormation Formation => Team.m_aFormation[0];

        static T Find<T>() where T : Object => Object.FindObjectOfType(typeof(T)) as T;

        /// <summary>The menu's team button, then the sub menu's formation entry and a tab of it (the pitch first).</summary>
        static void OpenPitch(GameSession s, string tab = "Default")
        {
            s.Go("TeamManage");
            s.RunFrames(5);
            s.Send("menuFormation", "OnClick");
            s.RunFrames(1);
            s.Send("Tabs/" + tab, "OnClick");
            s.RunFrames(5);
        }

        /// <summary>A pitch piece's name: its place's number and name.</summary>
        static string Piece(Position pos) => (int)pos + "_" + pos;

        /// <summary>A touch on a pitch piece: pressed and let go without a drag.</summary>
        static void Tap(GameSession s, Position pos)
        {
            s.Send(Piece(pos), "OnPress", true);
            s.Send(Piece(pos), "OnPress", false);
        }

        /// <summary>The player list's row of a player (rows are named by place and serial).</summary>
        static string Row(PlayerInfo player) => Object.FindObjectsOfType(typeof(MoSquadPlayer)).Cast<MoSquadPlayer>()
            .First(r => r.gameObject.activeInHierarchy && r.PlayerInfo != null && r.PlayerInfo.nPlayerSrl == player.nPlayerSrl).name;

        static string Label(string path) => GameObject.Find(path).GetComponent<UILabel>().text;

        static GameServer.Player Saved(GameSession s, PlayerInfo player) => s.Account.Players.Single(p => (long)p.Srl == player.nPlayerSrl);

        [Fact]
        public void ASwapInThePopupAMoveToAFreePlaceAndAFormationAreSaved()
        {
            using (var s = GameSession.InMain())
            {
                OpenList(s);
                var striker = Team.m_lPlayerList.First(p => p.Position == Position.LS);
                var sub = Team.m_lPlayerList.First(p => p.Position == Position.SUB1);
                // His place's button opens the swap popup, again after it was closed; the first substitute comes on.
                s.Send(Row(striker) + "/_CommonSetter/Position", "OnClick");
                s.Send("_ChangePlayerPopup", "OnCloseClick");
                s.Send(Row(striker) + "/_CommonSetter/Position", "OnClick");
                s.Send("0~24", "OnClick");
                s.Send("_ChangePlayerPopup", "OnOkClick");
                Assert.Equal(Position.SUB1, striker.Position);
                // Back with the swap unsaved: the exit popup saves it.
                s.Send("btnBack", "OnClick");
                s.Send("_ExitPopup", "_OnCommitClick");
                s.RunUntil(() => Team.IsEqualFormationPosition() && s.Requests("CI_SaveFormationPosition") == 1, 5, "swap saved");
                Assert.Equal((int)Position.SUB1, Saved(s, striker).Slot);
                Assert.Equal((int)Position.LS, Saved(s, sub).Slot);

                // On the pitch he is touched and dropped on the free centre forward's place.
                s.Send("menuFormation", "OnClick");
                s.Send("Tabs/Default", "OnClick");
                s.RunFrames(5);
                Tap(s, Position.LS);
                s.Send(Piece(Position.ST), "OnDrop", GameObject.Find(Piece(Position.LS)));
                Assert.Equal(Position.ST, sub.Position);
                s.Send("SaveBar/_OkListnener", "OnClick");
                s.RunUntil(() => Team.IsEqualFormationPosition() && s.Requests("CI_SaveFormationPosition") == 2, 5, "move saved");
                Assert.Equal((int)Position.ST, Saved(s, sub).Slot);

                // The formations page lists the other formations; the first, 4-3-3, takes the eleven to its places.
                s.Send("Tabs/Formation", "OnClick");
                s.RunFrames(5);
                Assert.Equal("4-3-3", Label("_FormationNoteLayout/Note/_FormaitionName"));
                s.Send("Note", "_OnApplyClick");
                Assert.Equal("4-3-3", Label("_CurrentFormationNote/_FormaitionName"));
                s.Send("SaveBar/_OkListnener", "OnClick");
                s.RunUntil(() => Team.IsEqualFormationPosition() && s.Requests("CI_SaveFormationPosition") == 3, 5, "formation saved");
                var club = s.Account;
                Assert.Equal(2, club.FormationId);
                byte[] places = Singleton<TFPermanentData>.UniqueInstance.GetFormationInfo(2).baEnablePosition;
                Assert.Equal(Enumerable.Range(0, 24).Where(i => places[i] != 0), club.Players.Select(p => p.Slot).Where(x => x >= 0 && x < 24).OrderBy(x => x));

                // The notes share a name: the second of the list now (4-4-2, 4-2-3-1, ...) by its place.
                s.Send("Note[1]", "_OnApplyClick");
                Assert.Equal("4-2-3-1", Label("_CurrentFormationNote/_FormaitionName"));
                s.Send("SaveBar/_OkListnener", "OnClick");
                s.RunUntil(() => s.Requests("CI_SaveFormationPosition") == 4 && s.Account.FormationId == 3, 5, "second formation saved");
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void EachTabTakesATouchAgainOnceAnotherIsChecked()
        {
            using (var s = GameSession.InMain())
            {
                // The formations page, the pitch (in its place), the formations again: a formation applied shows on the pitch.
                OpenPitch(s, "Formation");
                s.Send("Tabs/Default", "OnClick");
                s.RunFrames(5);
                Assert.Null(GameObject.Find("_FormationNoteLayout"));
                s.Send("Tabs/Formation", "OnClick");
                s.RunFrames(5);
                s.Send("Note", "_OnApplyClick");
                Assert.Equal("4-3-3", Label("_CurrentFormationNote/_FormaitionName"));
                s.Send("Tabs/Default", "OnClick");
                s.RunFrames(5);
                Assert.Null(GameObject.Find("_FormationNoteLayout"));
                byte[] places = Singleton<TFPermanentData>.UniqueInstance.GetFormationInfo(2).baEnablePosition;
                Assert.All(Enumerable.Range(0, 24).Where(i => places[i] != 0), i => Assert.NotNull(GameObject.Find(Piece((Position)i))));

                // The list's columns: the statistics, then the first page's again.
                s.Send("btnBack", "OnClick");
                s.Send("_ExitPopup", "_OnRevertClick");
                s.Send("menuPlayerList", "OnClick");
                s.Send("Tabs/List0", "OnClick");
                s.Send("Tabs/List1", "OnClick");
                s.RunFrames(5);
                Assert.Contains("List1/_PlayerTable/_HeaderLayout/10/Label : \"Apps\"", s.Screen());
                s.Send("Tabs/List0", "OnClick");
                s.RunFrames(5);
                Assert.Contains("List0/_PlayerTable/_HeaderLayout/03/Label : \"Role\"", s.Screen());
                Assert.DoesNotContain("/_StatisticsSetter/", s.Screen());   // the rows' cells of the first page only
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void OrdersAnAutosubAndACaptainAreSaved()
        {
            using (var s = GameSession.InMain())
            {
                // Each selector steps through its kind's orders: the mentality from balanced to very attacking.
                OpenPitch(s, "Order");
                Assert.Equal("Balanced", Label("_OderSlectComponentS_0/_ValueLabel"));
                s.Send("_OderSlectComponentS_0/_Slider", "OnKey", KeyCode.RightArrow);
                s.Send("_OderSlectComponentS_0/_Slider", "OnKey", KeyCode.RightArrow);
                Assert.Equal("Very Attacking", Label("_OderSlectComponentS_0/_ValueLabel"));
                // The marking's boxes: man's checked, zonal's touched takes the mark.
                Assert.Contains("_CheckBoxS_1/checkSprite : [p_check]", s.Screen());
                s.Send("_CheckBoxS_0", "OnClick");
                Assert.Contains("_CheckBoxS_0/checkSprite : [p_check]", s.Screen());
                Assert.DoesNotContain("_CheckBoxS_1/checkSprite", s.Screen());

                // The right striker's autosub: the first substitute.
                s.Send("Tabs/Autosub", "OnClick");
                s.RunFrames(5);
                var sub = Team.m_lPlayerList.First(p => p.Position == Position.SUB1);
                s.Send("Autosub/_FieldBoard/PlayerParent_/RS", "OnClick");
                s.Send("Autosub/_PlayerTable/_RowLayout/024", "OnClick");

                // The roles page's first button: the captain, the keeper.
                s.Send("Tabs/Role", "OnClick");
                s.RunFrames(5);
                var keeper = Team.m_lPlayerList.First(p => p.Position == Position.GK);
                s.Send("RoleItemS_0", "OnClick");
                Assert.Equal("Captain", Label("_SelectPlayerList/_TitleLabel"));
                // Another tab and back while the list is open: the roles page again, and back keeps its own job.
                s.Send("Tabs/Autosub", "OnClick");
                s.Send("Tabs/Role", "OnClick");
                s.RunFrames(5);
                s.Send("RoleItemS_0", "OnClick");
                s.Send("_SelectPlayerList/_PlayerTable/_RowLayout/000", "OnClick");
                Assert.Equal(keeper.caConstAttr.sLastName, Label("RoleItemS_0/_Player/Parent/Name/_Name"));

                s.Send("SaveBar/_OkListnener", "OnClick");
                s.RunUntil(() => Team.IsEqualTotalData() && s.Requests("CI_SaveFormationOrder") == 1, 5, "saved");
                s.Send("btnBack", "OnClick");
                Assert.Null(GameObject.Find("RoleItemS_0"));
                var club = s.Account;
                Assert.Equal(new uint[] { 15, 23, 32, 42, 52, 61 }, club.Orders);
                Assert.Equal((ulong)sub.nPlayerSrl, club.AutosubSrl[System.Array.IndexOf(club.AutosubPos, (uint)Position.RS)]);
                Assert.Equal((ulong)keeper.nPlayerSrl, club.AutosubOrder[0]);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void SwapRulesRefuseASecondCardAndAMarketPlayerAndANonElevenIsForcedToTheDefaultLayout()
        {
            using (var s = GameSession.InMain(serverArgs: "--squad-size=20"))
            {
                var starters = Team.m_lPlayerList.Where(p => p.Position < Position.SUB1).ToList();
                var bench = Team.m_lPlayerList.First(p => p.Position >= Position.SUB1 && p.Position <= Position.SUB7);
                var reserve = Team.m_lPlayerList.First(p => p.Position == Position.RES);
                var starter = starters.First(p => p.Position != Position.GK);

                // A second card of a player already in the 18 can only come in for that player.
                reserve.nPlayerID = bench.nPlayerID;
                Assert.False(Formation.SwapPlayerCheck(reserve.nPlayerSrl, starter.nPlayerSrl));
                Assert.Contains("That player is already in the squad.", s.Screen());
                Assert.True(Formation.SwapPlayerCheck(reserve.nPlayerSrl, bench.nPlayerSrl));
                s.MessageBox.SendMessage("OnOkClicked");
                // The team score is the 11's stat sums: a bench player coming on changes it by the difference.
                var sub = Team.m_lPlayerList.Last(p => p.Position >= Position.SUB1 && p.Position <= Position.SUB7);
                int score = Team.GetTeamScore();
                Assert.True(Formation.SwapPlayer(sub.nPlayerSrl, starter.nPlayerSrl));
                Assert.Equal(score + sub.GetStatSum() - starter.GetStatSum(), Team.GetTeamScore());
                Assert.True(Formation.SwapPlayer(sub.nPlayerSrl, starter.nPlayerSrl));
                // A player on the market can't change places with one of the 11.
                reserve.ePlayerLock = PlayerInfo.E_LOCK_TYPE.MARKET;
                Assert.False(Formation.SwapPlayerCheck(starter.nPlayerSrl, reserve.nPlayerSrl));
                // Only a player of the 18 moves to a free place.
                Assert.False(Formation.MovePlayer(reserve.nPlayerSrl, (uint)Position.ST));

                // A bench place emptied leaves an entry that counts as a twelfth starter: the save puts the 18
                // entries back in the default layout and says so; the server keeps that layout.
                Formation.SetPlayerPosBySrl(bench.nPlayerSrl, Position.RES);
                Team.CommitFormation();
                uint[] layout = { 0, 5, 2, 4, 1, 8, 13, 18, 16, 22, 20, 24, 25, 26, 27, 28, 29, 30 };
                Assert.Equal(layout, Formation.m_anFormationPlayerPos);
                var sent = Enumerable.Range(0, 18).Where(i => Formation.m_anFormationPlayerSrl[i] != 0)
                    .ToDictionary(i => Formation.m_anFormationPlayerSrl[i], i => (int)layout[i]);
                s.RunUntil(() => Team.IsEqualFormationPosition(), 5, "forced formation saved");
                Assert.Contains("the default positions were set", s.Screen());
                var club = s.Account;
                foreach (var kv in sent)
                {
                    Assert.Equal(kv.Value, club.Players.Single(p => (long)p.Srl == kv.Key).Slot);
                    Assert.Equal(kv.Value, Formation.GetPlayerPosBySrl(kv.Key));
                }
                Assert.Equal(-1, club.Players.Single(p => (long)p.Srl == bench.nPlayerSrl).Slot);
            }
        }

        /// <summary>The first row the player list shows (its clipper keeps the rows in view active).</summary>
        static MoSquadPlayer FirstRow() => (MoSquadPlayer)Object.FindObjectOfType(typeof(MoSquadPlayer));

        [Fact]
        public void ATendencyAndAJerseyNumberAreSaved()
        {
            using (var s = GameSession.InMain())
            {
                OpenPitch(s);
                var striker = Team.m_lPlayerList.First(p => p.Position == Position.LS);
                Tap(s, Position.LS);                            // selects him
                Tap(s, Position.LS);                            // a second touch turns his tendency
                Assert.Equal(1, striker.nTendency);
                Assert.Contains(Piece(Position.LS) + "/_PlayerMarker/_Tendency : [playericon_attack]", s.Screen());
                s.Send("SaveBar/_OkListnener", "OnClick");
                s.RunUntil(() => Team.IsEqualTendency() && s.Requests("CI_SavePlayerTendency") == 1, 5, "tendency saved");
                Assert.Equal(1, Saved(s, striker).Tendency);

                // Back to the team menu, then the player list: his shirt number's reels.
                s.Send("btnBack", "OnClick");
                s.Send("menuPlayerList", "OnClick");
                s.Send("Tabs/List0", "OnClick");
                s.RunFrames(5);
                // Its rows go by place (the team's list sorted, each player looked up in it).
                string list = s.Screen();
                var places = Object.FindObjectsOfType(typeof(MoSquadPlayer)).Cast<MoSquadPlayer>().Where(r => r.PlayerInfo != null && list.Contains("/" + r.name + "/"))
                    .OrderBy(r => list.IndexOf("/" + r.name + "/")).Select(r => r.PlayerInfo.Position).ToList();
                Assert.True(places.Count > 11);
                Assert.Equal(places.OrderBy(p => p), places);
                s.Send(Row(striker), "_OnJerseyNumberClick");
                Roll(s, striker.nJerseyNumber, 77);
                Assert.Equal("This number is free.", Label("M_JerseyNumberPopup(Clone)/labelState"));
                s.Send("M_JerseyNumberPopup(Clone)", "OnClickChange");
                Assert.Contains("Change the jersey number?", s.Screen());
                s.Send("M_MessageBox(Clone)", "OnOkClicked");
                s.RunUntil(() => GameObject.Find("M_JerseyNumberPopup(Clone)") == null, 5, "number changed");
                Assert.Equal(77, Team.GetPlayerBySrl(striker.nPlayerSrl).nJerseyNumber);
                Assert.Equal(9000u, User.Point);
                Assert.Equal(77, Saved(s, striker).Jersey);
                Assert.Empty(s.Errors);
            }
        }

        /// <summary>Turns the open jersey popup's two reels up from one number to another.</summary>
        static void Roll(GameSession s, int from, int to)
        {
            for (int i = 0; i < (to / 10 - from / 10 + 10) % 10; i++) s.Send("M_JerseyNumberPopup(Clone)", "OnClickMoveItem10", RollingObject_UI_Controller.E_DIRECTION.RIGHT_UP);
            for (int i = 0; i < (to % 10 - from % 10 + 10) % 10; i++) s.Send("M_JerseyNumberPopup(Clone)", "OnClickMoveItem1", RollingObject_UI_Controller.E_DIRECTION.RIGHT_UP);
        }

        [Fact]
        public void TheKeeperKeepsHisGoalAndHasNoTendencyAndTheCaptainStaysInTheSquad()
        {
            using (var s = GameSession.InMain())
            {
                OpenPitch(s);
                var keeper = Team.m_lPlayerList.First(p => p.Position == Position.GK);
                Tap(s, Position.GK);
                Tap(s, Position.GK);
                Assert.Equal(0, keeper.nTendency);
                s.Send(Piece(Position.ST), "OnDrop", GameObject.Find(Piece(Position.GK)));
                Assert.Contains("The goalkeeper cannot leave the goal empty.", s.Screen());
                Assert.Equal(Position.GK, keeper.Position);
                Assert.True(Team.IsEqualTotalData());
                s.Send("M_MessageBox(Clone)", "OnOkClicked");

                // The keeper made captain can't change places with a reserve in the list's swap popup.
                s.Send("Tabs/Role", "OnClick");
                s.RunFrames(5);
                s.Send("RoleItemS_0", "OnClick");
                s.Send("_SelectPlayerList/_PlayerTable/_RowLayout/000", "OnClick");
                s.Send("SaveBar/_OkListnener", "OnClick");
                s.RunUntil(() => Team.IsEqualTotalData() && s.Requests("CI_SaveFormationPosition") == 1, 5, "captain saved");
                s.Send("btnBack", "OnClick");
                s.Send("menuPlayerList", "OnClick");
                s.Send("Tabs/List0", "OnClick");
                s.RunFrames(5);
                s.Send(Row(keeper) + "/_CommonSetter/Position", "OnClick");
                s.Send("1~33", "OnClick");
                Assert.Contains("The first player of the substitution order must stay in the squad.", s.Screen());
                Assert.Equal(keeper.nPlayerSrl, Find<MoChangePlayerPopup>().ToPlayerSerial);
                Assert.Equal(Position.GK, keeper.Position);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void PassingStopsAtItsThirdOrderAndBackAsksBeforeUnsavedOrdersAreLost()
        {
            using (var s = GameSession.InMain())
            {
                OpenPitch(s, "Order");
                for (int i = 0; i < 4; i++) s.Send("_OderSlectComponentS_4/_Slider", "OnKey", KeyCode.RightArrow);
                Assert.Equal("Long", Label("_OderSlectComponentS_4/_ValueLabel"));
                Assert.Equal(3, Team.m_aTempOrder[5].m_nLevel);
                // Back asks first (the exit popup) and stays; its revert drops the change and goes back.
                s.Send("btnBack", "OnClick");
                Assert.NotNull(GameObject.Find("_ExitPopup"));
                Assert.NotNull(GameObject.Find("_OderSlectComponentS_4"));
                s.Send("_ExitPopup", "_OnRevertClick");
                Assert.Equal(2, Team.m_aTempOrder[5].m_nLevel);
                Assert.Null(GameObject.Find("_ExitPopup"));
                Assert.Null(GameObject.Find("_OderSlectComponentS_4"));
                Assert.Equal(0, s.Requests("CI_SaveFormationOrder"));
                // Reopened, the checked page shows what is kept: the order, then a discarded formation's page.
                s.Send("menuFormation", "OnClick");
                Assert.Equal("Mixed", Label("_OderSlectComponentS_4/_ValueLabel"));
                s.Send("Tabs/Formation", "OnClick");
                s.RunFrames(5);
                s.Send("Note", "_OnApplyClick");
                s.Send("btnBack", "OnClick");
                s.Send("_ExitPopup", "_OnRevertClick");
                s.Send("menuFormation", "OnClick");
                Assert.Equal("4-4-2", Label("_CurrentFormationNote/_FormaitionName"));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void ATakenJerseyNumberCantBeChosen()
        {
            using (var s = GameSession.InMain())
            {
                OpenList(s);
                var player = FirstRow().PlayerInfo;
                int taken = Team.m_lPlayerList.First(p => p != player).nJerseyNumber;
                s.Send(Row(player), "_OnJerseyNumberClick");
                Roll(s, player.nJerseyNumber, taken);
                Assert.Equal("This number is taken.", Label("M_JerseyNumberPopup(Clone)/labelState"));
                s.Send("M_JerseyNumberPopup(Clone)", "OnClickChange");
                Assert.Null(s.MessageBox);
                Assert.Equal(0, s.Requests("CI_ChangeJerseyNumber"));
                Assert.Empty(s.Errors);
            }
        }

        /// <summary>Gives the club's players stat points on the server, then starts the app again and logs in.</summary>
        static void GivePoints(GameSession s, ushort points)
        {
            foreach (var p in s.Account.Players) p.UpPoint = new[] { points, points, points };
            s.Server.Accounts.Save();
            s.StartClient();
            s.LogIn();
        }

        /// <summary>The menu's team button, the sub menu's player list and its first column page.</summary>
        static void OpenList(GameSession s)
        {
            s.Go("TeamManage");
            s.RunFrames(5);
            s.Send("menuPlayerList", "OnClick");
            s.RunFrames(1);
            s.Send("Tabs/List0", "OnClick");
            s.RunFrames(5);
        }

        [Fact]
        public void StatPointsAddedByHandAndSpreadByTheAutoButtonCostWhatTheClientChargesAndAResetGivesThemBack()
        {
            using (var s = GameSession.InMain())
            {
                GivePoints(s, 12);
                OpenList(s);
                var row = FirstRow();
                var player = row.PlayerInfo;
                row.SendMessage("OnClick");                         // his name: the profile
                s.RunFrames(3);
                Assert.True(Find<MoPlayerInfoPopup>().IsUserPlayer());
                Assert.Contains(player.caConstAttr.sLastName, s.Screen());

                // Two points on finishing by hand; leaving the profile (the device's back key) asks to save them.
                var finishing = (Constant.PVAIDX)0;
                Assert.True(player.ScorePlus(Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_ATTACK, finishing));
                Assert.True(player.ScorePlus(Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_ATTACK, finishing));
                int left = player.UpPoint[0];
                short score = player.caVarAttr.GetScore(finishing);
                EngineHost.PressKey(KeyCode.Escape);
                s.RunFrames(3);
                Assert.Contains("Save the stat points you added?", s.Screen());
                s.MessageBox.SendMessage("OnOkClicked");
                s.RunUntil(() => s.Requests("CI_AddStatPoint") == 1 && player.OriginUpPoint[0] == left, 5, "points saved");
                Assert.Equal(score, Team.GetPlayerBySrl(player.nPlayerSrl).caOriginVarAttr.GetScore(finishing));
                var saved = s.Account.Players.Single(p => (long)p.Srl == player.nPlayerSrl);
                Assert.Equal(left, saved.UpPoint[0]);

                // The reset button's popup (its prefab, as the button holds it) buys the reset: the points come back.
                var reset = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/Popup/ResetPlayerStatPopup"))).GetComponent<ResetPlayerStatPopup>();
                reset.SetPlayerInfo(Team.GetPlayerBySrl(player.nPlayerSrl));
                reset.SendMessage("OnOKClicked");
                s.RunUntil(() => Team.GetPlayerBySrl(player.nPlayerSrl).OriginUpPoint[0] == 12 && User.Point == 10000u - 3000u, 5, "stats reset");
                Assert.Equal(0, Team.GetPlayerBySrl(player.nPlayerSrl).GetUsedAttributePoint());

                // The auto button spends every category's points as evenly as the tiers allow; the server charges the same.
                var other = Team.m_lPlayerList.First(p => p.nPlayerSrl != player.nPlayerSrl);
                other.AveragePointUp();
                var expected = Enumerable.Range(0, 18).Select(i => other.caVarAttr.GetScore((Constant.PVAIDX)i)).ToArray();
                int[] expectedLeft = other.UpPoint.ToArray();
                s.RunUntil(() => s.Requests("CI_AddStatPoint") == 2 && Team.GetPlayerBySrl(other.nPlayerSrl).OriginUpPoint.SequenceEqual(expectedLeft), 5, "auto points saved");
                var updated = Team.GetPlayerBySrl(other.nPlayerSrl);
                Assert.Equal(expected, Enumerable.Range(0, 18).Select(i => updated.caOriginVarAttr.GetScore((Constant.PVAIDX)i)).ToArray());
                Assert.True(expectedLeft.All(x => x < 3));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void HealthPackRaisesStaminaUntilThePacksRunOutAndASkillIsBoughtWhileTheCashLasts()
        {
            using (var s = GameSession.InMain())
            {
                var club = s.Account;
                foreach (var p in club.Players) p.Stamina = 40;
                club.Items[(int)ItemCode.E_CODE.HEALTH_PACK] = 1;
                club.Cash = 10;                                     // one skill's cash
                s.Server.Accounts.Save();
                s.StartClient();
                s.LogIn();
                OpenList(s);
                var row = FirstRow();
                var player = row.PlayerInfo;

                row.SendMessage("_OnStaminaClick");                // one pack: 40 + 35
                s.RunFrames(2);
                Find<HealthDrinkUsePopup>().SendMessage("OnClickUse");
                s.RunUntil(() => Find<HealthDrinkUsePopup>() == null, 5, "pack used");
                Assert.Equal(75, Team.GetPlayerBySrl(player.nPlayerSrl).nStamina);
                Assert.Equal(0, UserManager.UniqueInstance.inventoryManager.GetItemCount(ItemCode.E_CODE.HEALTH_PACK));
                Assert.Equal(75, s.Account.Players.Single(p => (long)p.Srl == player.nPlayerSrl).Stamina);
                row.SendMessage("_OnStaminaClick");                // none left: the shop is offered
                s.RunFrames(2);
                Assert.Contains("You do not have enough health packs.", s.Screen());
                s.MessageBox.SendMessage("OnCancelClicked");
                s.RunFrames(2);

                // The skill list of the player: a skill costs 10 cash and 1000 points; the second finds no cash.
                var skill = OpenSkills(s, player);
                int skillId = skill.nSkillID;
                skill.OnInsertSkill();
                s.RunFrames(2);
                Assert.Contains("Teach this skill to the player?", s.Screen());
                s.MessageBox.SendMessage("OnOkClicked");
                s.RunUntil(() => Team.GetPlayerBySrl(player.nPlayerSrl).nSkillID == skillId, 5, "skill bought");
                Assert.Equal(0u, User.Cash);
                Assert.Equal(9000u, User.Point);
                OpenSkills(s, player).OnInsertSkill();
                s.RunFrames(2);
                Assert.Contains("Item: Not enough cash.", s.Screen());
                Assert.Equal(1, s.Requests("CI_BuySkill"));
                Assert.Empty(s.Errors);
            }
        }

        /// <summary>The skill popup of a player (the skill tab's add button) and a skill of its list.</summary>
        static PlayerInformation_InsertSkillPopupDataSetter OpenSkills(GameSession s, PlayerInfo player)
        {
            MoInstancingPopup<MoSkillInsertPopup>.Create().Request(Team.GetPlayerBySrl(player.nPlayerSrl), null);
            s.RunFrames(2);
            return (PlayerInformation_InsertSkillPopupDataSetter)Object.FindObjectOfType(typeof(PlayerInformation_InsertSkillPopupDataSetter));
        }

        [Fact]
        public void ContractRenewsUpToNinetyDaysForItsPriceAndAReservePlayerIsReleased()
        {
            using (var s = GameSession.InMain(serverArgs: new[] { "--squad-size=20", "--start-money=100000" }))
            {
                var player = Team.m_lPlayerList.First(p => p.Position < Position.SUB1);
                long srl = player.nPlayerSrl;
                for (int days = 60; days <= 90; days += 30)
                {
                    int o1, o2, o3;
                    int price = Team.GetPlayerBySrl(srl).GetContractPrice(Constant.CONTRACT_TYPE.CONTRACT_TYPE_30, out o1, out o2, out o3);
                    uint points = User.Point;
                    long renewed = 0;
                    var popup = MoInstancingPopup<MoContractPopup>.Create().OnCallback(x => renewed = x);  // the expiry mark's click
                    popup.Request(srl);
                    s.RunFrames(2);
                    popup.SendMessage("On30Day");
                    s.RunUntil(() => renewed == srl, 5, "contract renewed");
                    Assert.Equal(days, Team.GetPlayerBySrl(srl).GetRemainContractDay());
                    Assert.Equal(points - (uint)price, User.Point);
                }
                // Past 90 days the popup doesn't open.
                var third = MoInstancingPopup<MoContractPopup>.Create();
                third.Request(srl);
                s.RunFrames(2);
                Assert.True(third == null);

                // Releasing: the popup lists the reserve; only he can go.
                Assert.Equal(20, Team.GetPlayerCount());
                Assert.Equal(29, Team.GetCurPlayerSlotCount());     // 28 and the start pack's slot
                Assert.True(Team.HasEnoughPlayerSlot());
                Assert.Equal(16, Team.GetNextReserveSlotCount());   // 10 + 1, and 5 more to buy
                Assert.True(Team.CanExtendPlayerSlot());
                Object.Instantiate(Resources.Load("Prefabs/ReleasePopup/MoReleasePlayerPopup"));
                s.RunFrames(2);
                var items = Object.FindObjectsOfType(typeof(ReleasePlayerPopupItem)).Cast<ReleasePlayerPopupItem>().ToList();
                Assert.Equal(2, items.Count);
                items.First().SendMessage("OnClickRelease");
                s.RunFrames(2);
                s.MessageBox.SendMessage("OnOkClicked");
                s.RunUntil(() => Team.GetPlayerCount() == 19, 5, "released");
                Assert.Equal(19, s.Account.Players.Count);
                Assert.Empty(s.Errors);
            }
        }
    }
}
