using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// Player care on the server stand-in, from the squad's player list: the player popup's tabs (stat points
    /// spent by hand, skills, contract and release), the recovery items, the renewal a contract near its end
    /// offers, the release the full squad's slot box offers; their refusals, and the server's rules that they
    /// rest on (a played match's exp, level-up points, stamina, condition and injuries, contract days).
    /// </summary>
    public class PlayerTests
    {
        static UserInfo User => UserManager.UniqueInstance.UserInfo;
        static TeamInfo Team => UserManager.UniqueInstance.TeamInfo;

        static T Find<T>() where T : Object => Object.FindObjectOfType(typeof(T)) as T;

        static GameServer.Player Saved(GameSession s, PlayerInfo p) => s.Account.Players.Single(x => (long)x.Srl == p.nPlayerSrl);

        /// <summary>
        /// A new club whose league's first rounds (a day apart) were this many days ago, so Main's first
        /// requests settle its matches of them (the club plays in each); none when 0.
        /// </summary>
        static GameSession Session(int matches, params string[] args) =>
            GameSession.InMain(serverArgs: new[] { "--league-start-seconds=" + (matches == 0 ? 86400 : -(86400 * (matches - 1) + 600)) }.Concat(args).ToArray());

        /// <summary>The menu's team button, the sub menu's player list and its first column page.</summary>
        static void OpenList(GameSession s)
        {
            s.Go("TeamManage");
            s.RunFrames(5);
            s.Send("menuPlayerList", "OnClick");
            s.Send("Tabs/List0", "OnClick");
            s.RunFrames(5);
        }

        /// <summary>The list's row of the player that matches.</summary>
        static MoSquadPlayer Row(Func<PlayerInfo, bool> which) =>
            Object.FindObjectsOfType(typeof(MoSquadPlayer)).Cast<MoSquadPlayer>().First(r => r.PlayerInfo != null && which(r.PlayerInfo));

        static bool Keeper(PlayerInfo p) => p.Position == Position.GK;

        static bool Reserve(PlayerInfo p) => p.Position >= Position.RES;

        /// <summary>A row's name touched: the player popup, on one of its tabs (1 attributes, 2 skills, 4 contract).</summary>
        static void OpenPopup(GameSession s, MoSquadPlayer row, string tab = null)
        {
            s.Send(row.name, "OnClick");
            s.RunFrames(3);
            if (tab == null) return;
            s.Send(tab, "OnClick");
            s.RunUntil(() => GameObject.Find("PlayerInfo" + tab.Substring(2)) != null, 5, tab);
            s.RunFrames(3);
        }

        [Fact]
        public void PointsAPlayedMatchBringsAreAddedByHandOnTheAttributesTabAndSavedOnLeaving()
        {
            using (var s = Session(1))
            {
                OpenList(s);
                var keeper = Row(Keeper).PlayerInfo;
                Assert.Equal(new[] { 1, 1, 1 }, keeper.UpPoint);
                OpenPopup(s, Row(Keeper));
                s.Send("resetAttributePoint", "OnClicked");            // nothing spent yet: no reset
                Assert.Contains("Item: No using statpoint.", s.Screen());
                s.MessageBox.SendMessage("OnOkClicked");
                s.Send("1_Attribute", "OnClick");
                s.RunUntil(() => GameObject.Find("PlayerInfoAttribute") != null, 5, "attributes");
                s.RunFrames(3);
                Assert.Contains("objectDefense/labelAttributePoint : \"1\"", s.Screen());
                short tackle = keeper.caVarAttr.GetScore(Constant.PVAIDX.PVA_TACKLE);

                // One point, one +1; a second finds none.
                s.Send("objectDefense", "OnTacklePlus");
                s.Send("objectDefense", "OnTacklePlus");
                Assert.Contains("objectDefense/labelTackleScore : \"" + (tackle + 1) + "\"", s.Screen());
                EngineHost.PressKey(KeyCode.Escape);
                s.RunFrames(3);
                Assert.Contains("Save the stat points you added?", s.Screen());
                s.MessageBox.SendMessage("OnOkClicked");
                s.RunUntil(() => s.Requests("CI_AddStatPoint") == 1 && Team.GetPlayerBySrl(keeper.nPlayerSrl).OriginUpPoint[1] == 0, 5, "point saved");
                Assert.Equal(new ushort[] { 1, 0, 1 }, Saved(s, keeper).UpPoint);
                Assert.Equal(1, Saved(s, keeper).Attr[(int)Constant.PVAIDX.PVA_TACKLE]);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void TheAttackAndPMPagesPointsAreAddedTakenBackSpreadAndSavedByOKOrDroppedByCancel()
        {
            using (var s = Session(1))
            {
                OpenList(s);
                var keeper = Row(Keeper).PlayerInfo;
                OpenPopup(s, Row(Keeper), "1_Attribute");
                short pass = keeper.caVarAttr.GetScore(Constant.PVAIDX.PVA_PASS);
                Assert.NotNull(GameObject.Find("objectAttack/buttonAverage"));      // a plus shows, so does the even spread

                // Attack's one point on pass, taken back, again; OK saves it and the page shows it saved, no points left.
                s.Send("objectAttack", "OnPlus", 0);
                Assert.Contains("objectAttack/labelScores_0 : \"" + (pass + 1) + "\"", s.Screen());
                s.Send("objectAttack", "OnMinus", 0);
                Assert.Contains("objectAttack/labelAttributePoint : \"1\"", s.Screen());
                s.Send("objectAttack", "OnPlus", 0);
                s.Send("objectAttack", "OnOK");
                s.RunUntil(() => s.Requests("CI_AddStatPoint") == 1 && keeper.OriginUpPoint[0] == 0, 5, "attack saved");
                s.RunFrames(3);
                Assert.Contains("objectAttack/labelScores_0 : \"" + (pass + 1) + "\"", s.Screen());
                Assert.Contains("objectAttack/labelAttributePoint : \"0\"", s.Screen());
                Assert.Equal(1, Saved(s, keeper).Attr[(int)Constant.PVAIDX.PVA_PASS]);

                // PM's point: a plus that cancel drops, then the even spread puts it on the lowest (the first of equals).
                s.Send("objectPM", "OnPlus", 0);
                s.Send("objectPM", "OnCancel");
                Assert.Contains("objectPM/labelAttributePoint : \"1\"", s.Screen());
                int lowest = Enumerable.Range(0, 6).OrderBy(i => keeper.caVarAttr.GetScore(Constant.PVAIDX.PVA_FITNESS + i)).First();
                s.Send("objectPM", "OnAverage");
                s.Send("objectPM", "OnOK");
                s.RunUntil(() => s.Requests("CI_AddStatPoint") == 2 && keeper.OriginUpPoint[2] == 0, 5, "PM saved");
                Assert.Equal(new ushort[] { 0, 1, 0 }, Saved(s, keeper).UpPoint);
                Assert.Equal(1, Saved(s, keeper).Attr[(int)Constant.PVAIDX.PVA_FITNESS + lowest]);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void TheStatisticsTabCountsThePlayedLeagueMatchesThisSeasonAndInAll()
        {
            using (var s = Session(1))
            {
                // The keeper's league line is the first round as the server tallied it: the new season's sub-tab shows it at
                // once (it starts checked), then the total's, then the new season's again (each takes a touch again).
                OpenList(s);
                var first = s.Account.League.Best.Single(t => t.Srl == (ulong)Row(Keeper).PlayerInfo.nPlayerSrl);
                OpenPopup(s, Row(Keeper), "3_Statistics");
                foreach (var tab in new[] { null, "tabTotal", "tabNewSeason" })
                {
                    if (tab != null) s.Send(tab, "OnClick");
                    Assert.Contains("contents/labelLeagueGameCount : \"1\"", s.Screen());
                    Assert.Contains("contents/labelLeagueRating : \"" + (first.Rating / 10f).ToString("#.#") + "\"", s.Screen());
                    Assert.Contains("contents/labelCupGameCount : \"0\"", s.Screen());
                }
                lock (s.ClientLog) Assert.DoesNotContain(s.ClientLog, l => l.Contains("takes no touch"));

                // The season played out (its rounds moved 20 days back, the next login plays them): his matches of it (all
                // the club's) count in all, the new season has none yet.
                lock (s.Server.Sync) s.Account.League.Start = s.Account.League.Start.AddDays(-20);
                s.StartClient();
                s.LogIn();
                s.RunUntil(() => s.Account.League.Season == 1, 10, "season ended");
                var season = s.Account.SeasonRecords.Single();
                OpenList(s);
                OpenPopup(s, Row(Keeper), "3_Statistics");
                s.Send("tabTotal", "OnClick");
                Assert.Contains("contents/labelLeagueGameCount : \"" + (season.Win + season.Draw + season.Lose) + "\"", s.Screen());
                s.Send("tabNewSeason", "OnClick");
                Assert.Contains("contents/labelLeagueGameCount : \"0\"", s.Screen());
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void ASkillIsTaughtFromTheSkillTabsListWhileTheCashLasts()
        {
            using (var s = Session(0, "--start-cash=10"))
            {
                OpenList(s);
                var keeper = Row(Keeper).PlayerInfo;
                OpenPopup(s, Row(Keeper), "2_Skill");
                s.Send("SkillInsertButton", "OnClick");
                // A skill costs 10 cash and 1000 points; its row asks first.
                s.Send("SkillListGrid/Super Dive", "OnInsertSkill");
                Assert.Contains("Teach this skill to the player?", s.Screen());
                s.MessageBox.SendMessage("OnOkClicked");
                s.RunUntil(() => Team.GetPlayerBySrl(keeper.nPlayerSrl).nSkillID == 100001, 5, "skill taught");
                Assert.Equal((0u, 9000u), (User.Cash, User.Point));
                Assert.Equal((100001u, 100u), (Saved(s, keeper).SkillId, Saved(s, keeper).SkillExp));    // level 1 starts at its exp
                s.RunFrames(3);
                Assert.Contains("SkillOnController/labelSkillName : \"Super Dive\"", s.Screen());
                Assert.Contains("SkillOnController/labelSkillExpPercent : \"0%\"", s.Screen());

                // The second finds no cash: refused before any request.
                s.Send("SkillInsertButton", "OnClick");
                s.Send("SkillListGrid/Penalty Stopper", "OnInsertSkill");
                Assert.Contains("Item: Not enough cash.", s.Screen());
                Assert.Equal(1, s.Requests("CI_BuySkill"));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void AfterAMatchTheKeepersStaminaConditionAndInjuryAreMendedWithTheItems()
        {
            using (var s = Session(2))
            {
                OpenList(s);
                var row = Row(Keeper);
                long srl = row.PlayerInfo.nPlayerSrl;
                Assert.Equal((20, 60, 2), (row.PlayerInfo.nStamina, (int)row.PlayerInfo.bCondition, (int)row.PlayerInfo.InjuryDays));

                s.Send(row.name, "_OnStaminaClick");                  // a health pack: 35 stamina
                s.Send("M_HealthDrinkUsePopup(Clone)", "OnClickUse");
                s.RunUntil(() => Team.GetPlayerBySrl(srl).nStamina == 55, 5, "health pack");
                s.Send(row.name + "/_PlayerSetter/Condition", "OnClick");  // a condition drink: 20
                s.Send("M_ConditionUsePopup(Clone)", "OnClickUse");
                s.RunUntil(() => Team.GetPlayerBySrl(srl).bCondition == 80, 5, "condition drink");
                s.Send(row.name + "/_PlayerSetter/Status/cardAndInjuryLayout/injuryButton", "OnClick");  // the injury mark: three treatment packs a day
                s.Send("M_TreatmentPackUsePopup(Clone)/CloseButton(Clone)", "OnClick");  // closed unused
                s.RunFrames(1);
                Assert.Null(Find<TreatmentPackUsePopup>());
                s.Send(row.name + "/_PlayerSetter/Status/cardAndInjuryLayout/injuryButton", "OnClick");
                s.Send("M_TreatmentPackUsePopup(Clone)", "OnClickUse");
                // The player's update comes before the item's (IC_UseItem): both are in.
                s.RunUntil(() => Team.GetPlayerBySrl(srl).InjuryDays == 1
                    && UserManager.UniqueInstance.inventoryManager.GetItemCount(ItemCode.E_CODE.TREATMENT_PACK) == 0, 5, "treatment");

                var saved = s.Account.Players.Single(x => (long)x.Srl == srl);
                Assert.Equal((55, 80), ((int)saved.Stamina, (int)saved.Condition));
                Assert.Equal(new[] { 2, 2, 0 }, new[] { ItemCode.E_CODE.HEALTH_PACK, ItemCode.E_CODE.CONDITION_DRINK, ItemCode.E_CODE.TREATMENT_PACK }
                    .Select(c => UserManager.UniqueInstance.inventoryManager.GetItemCount(c)));

                // Five packs from the shop take his last day: his row shows no injury mark.
                s.Go("Shop");
                s.Send("tabRecovery", "OnClick");
                s.Send("001", "OnClick");
                s.Send("buyPopup", "OnClickBuyButton");
                s.RunUntil(() => UserManager.UniqueInstance.inventoryManager.GetItemCount(ItemCode.E_CODE.TREATMENT_PACK) == 5, 5, "packs bought");
                s.Send("M_MessageBox(Clone)", "OnOkClicked");
                OpenList(s);
                s.Send(Row(Keeper).name + "/_PlayerSetter/Status/cardAndInjuryLayout/injuryButton", "OnClick");
                s.Send("M_TreatmentPackUsePopup(Clone)", "OnClickUse");
                s.RunUntil(() => Team.GetPlayerBySrl(srl).InjuryDays == 0, 5, "healed");
                s.RunFrames(3);
                Assert.DoesNotContain("injury", s.Screen());
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void EachItemRefusesAPlayerItCannotHelpAndTreatmentWantsThreePacksADay()
        {
            using (var s = Session(2))
            {
                OpenList(s);
                string reserve = Row(Reserve).name;
                s.Send(reserve, "_OnStaminaClick");
                Assert.Contains("This player's stamina is full.", s.Screen());
                s.MessageBox.SendMessage("OnOkClicked");
                s.Send(reserve + "/_PlayerSetter/Condition", "OnClick");
                Assert.Contains("This player is already in top condition.", s.Screen());
                s.MessageBox.SendMessage("OnOkClicked");
                s.Send(reserve + "/_PlayerSetter/Status", "OnInjuryClick");
                Assert.Contains("This player is not injured.", s.Screen());
                s.MessageBox.SendMessage("OnOkClicked");

                // The keeper's two days want six packs; the club has three.
                s.Send(Row(Keeper).name + "/_PlayerSetter/Status", "OnInjuryClick");
                s.Send("M_TreatmentPackUsePopup(Clone)", "OnClickButton", 1);
                s.Send("M_TreatmentPackUsePopup(Clone)", "OnClickUse");
                Assert.Contains("You do not have enough treatment packs. Go to the shop?", s.Screen());
                Assert.Equal(0, s.Requests("CI_UseItem"));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void AContractWithinAWeekOfItsEndShowsItsMarkWhichRenewsItForThirtyDays()
        {
            using (var s = Session(0, "--squad-size=20"))
            {
                // Twenty-four days on, on the server's clock: the next start shows the contracts' last six days.
                GameServer.Clock.Offset += TimeSpan.FromDays(24).TotalSeconds;
                s.StartClient();
                s.LogIn();
                // The matches settled at login reach the client over some frames; the manager's figures come last.
                s.RunUntil(() => User.Exp == s.Account.Exp, 5, "the matches settled at login");
                OpenList(s);
                var row = Row(Reserve);                             // no match has hurt him
                long srl = row.PlayerInfo.nPlayerSrl;
                Assert.Equal(6, row.PlayerInfo.GetRemainContractDay());
                Assert.Equal(MoPlayerStatus.Category.ContractExpiredAlarm, row.statusUi.category);
                int o1, o2, o3;
                uint points = User.Point - (uint)row.PlayerInfo.GetContractPrice(Constant.CONTRACT_TYPE.CONTRACT_TYPE_30, out o1, out o2, out o3);

                s.Send(row.name + "/_PlayerSetter/Status", "OnExpireClick");
                s.Send("MoContractPopup", "On30Day");
                s.RunUntil(() => Team.GetPlayerBySrl(srl).GetRemainContractDay() == 36, 5, "renewed");
                Assert.Equal(points, User.Point);
                Assert.InRange((Saved(s, Team.GetPlayerBySrl(srl)).ContractEnd - GameServer.Clock.Now).TotalDays, 35, 36);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void AReserveIsReleasedFromThePopupsContractTabButAStarterIsNot()
        {
            using (var s = Session(0, "--squad-size=20"))
            {
                OpenList(s);
                int count = Team.GetPlayerCount();
                OpenPopup(s, Row(Keeper), "4_Contract");
                s.Send("contract", "OnOpenRelease");
                Assert.Contains("A player in the match squad cannot be released.", s.Screen());
                s.MessageBox.SendMessage("OnOkClicked");
                s.Send("btnBack", "OnClick");                           // the popup closed, the list's rows show again
                s.RunFrames(3);

                var reserve = Row(Reserve).PlayerInfo;
                OpenPopup(s, Row(Reserve), "4_Contract");
                s.Send("contract", "OnOpenRelease");
                s.Send("contract", "OnSendRelease");                   // the release box's OK
                Assert.Contains("The player was released.", s.Screen());
                s.MessageBox.SendMessage("OnOkClicked");
                s.RunUntil(() => Team.GetPlayerCount() == count - 1, 5, "released");
                Assert.Null(Team.GetPlayerBySrl(reserve.nPlayerSrl));
                Assert.Equal(count - 1, s.Account.Players.Count);
                Assert.Null(Find<MoPlayerInfoPopup>());
                Assert.Equal(1, s.Requests("CI_PlayerRelease"));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void AFullSquadsSlotBoxOffersTheReleaseOfAReserve()
        {
            // 29 players fill the 28 slots and the start pack's one: a player card can't be bought.
            using (var s = Session(0, "--squad-size=29"))
            {
                // Each of the 29 has his row on the squad's list.
                s.Go("TeamManage");
                s.Send("menuPlayerList", "OnClick");
                s.Send("Tabs/List0", "OnClick");
                s.RunFrames(5);
                Assert.Equal(29, Object.FindObjectsOfType(typeof(MoSquadPlayer)).Cast<MoSquadPlayer>().Count(r => r.PlayerInfo != null && r.gameObject.activeInHierarchy));
                s.Go("Shop");
                s.RunUntil(() => ShopManager.UniqueInstance.Version == GameServer.ShopCatalogue.Version, 5, "catalogue");
                // The star player card's row (its item id, as the shop list keeps it).
                var field = typeof(MoShopItem).GetField("nItemId", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                MoShopItem row = null;
                s.RunUntil(() => (row = Object.FindObjectsOfType(typeof(MoShopItem)).Cast<MoShopItem>().FirstOrDefault(x => (int)field.GetValue(x) == 190003)) != null, 5, "the card's row");
                s.Send(row.name, "OnClick");
                s.Send("buyPopupList", "OnClickBuyButton");
                s.Send("MoMessageBoxNotEnoughPlayerSlot(Clone)", "OnClickRelease");
                // The release list holds the players outside the squad of 18, the first of them goes.
                var items = Object.FindObjectsOfType(typeof(ReleasePlayerPopupItem)).Cast<ReleasePlayerPopupItem>().ToList();
                Assert.Equal(Team.m_lPlayerList.Count(p => p.Position >= Position.RES), items.Count);
                s.Send("00_player", "OnClickRelease");
                Assert.Contains("Release this player? He leaves the club for good.", s.Screen());
                s.MessageBox.SendMessage("OnOkClicked");
                s.RunUntil(() => Team.GetPlayerCount() == 28, 5, "released");
                Assert.Equal(28, s.Account.Players.Count);
                Assert.True(Team.HasEnoughPlayerSlot());
                Assert.Equal(0, s.Requests("CI_BuyItem"));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void TheServerKeepsEighteenPlayersAndOnlyReleasesOneOutsideTheSquad()
        {
            using (var s = Session(0))
            {
                // A club of 18 whose last substitute was left out of the squad (the team screen's move, kept on the server).
                var club = s.Account;
                GameServer.Player sub;
                lock (s.Server.Sync)
                {
                    while (club.Players.Count > 18) club.Players.Remove(club.Players.First(x => x.Slot < 0));
                    sub = club.Players.OrderBy(x => x.Slot).Last();
                    sub.Slot = -1;
                    s.Server.Accounts.Save();
                }
                s.StartClient();
                s.LogIn();
                var starter = club.Players.First(x => x.Slot == (int)Position.GK);
                foreach (var x in new[] { sub, starter })
                    new PacketSender(Protocol.ECLIENTINTER.CI_PlayerRelease).Encode8((long)x.Srl).Run();
                s.RunUntil(() => s.ServerLog.Count(l => l.Contains("release refused")) == 2, 5, "both refused");
                Assert.Equal(18, club.Players.Count);
                Assert.Equal(18, Team.GetPlayerCount());
            }
        }

        [Fact]
        public void APlayedMatchGivesItsStartersExpAndTiresThemTheMostTiredOfTwoMatchesIsInjured()
        {
            using (var s = Session(2, "--squad-size=20"))
            {
                var club = s.Account;
                var mine = club.League.Fixtures.Where(f => f.Finished).ToList();
                Assert.Equal(2, mine.Count(f => club.League.Clubs[f.Home].User || club.League.Clubs[f.Away].User));
                int exp = mine.Where(f => club.League.Clubs[f.Home].User || club.League.Clubs[f.Away].User).Sum(f =>
                {
                    bool home = club.League.Clubs[f.Home].User;
                    int d = home ? f.HomeGoal - f.AwayGoal : f.AwayGoal - f.HomeGoal;
                    return d > 0 ? 100 : d == 0 ? 70 : 50;        // a win, a draw, a loss
                });
                // Starters: the exp of both, 40 stamina and 10 condition a match; the others as they were.
                foreach (var p in Team.m_lPlayerList)
                {
                    bool started = p.Position < Position.STARTING_END;
                    Assert.Equal(started ? new[] { exp, exp, exp } : new[] { 0, 0, 0 }, p.Exp);
                    Assert.Equal((started ? 20 : 100, started ? 60 : 80), (p.nStamina, (int)p.bCondition));
                }
                // Each level reached brings its points: level 1 (50 exp), level 2 (200).
                var keeper = Team.m_lPlayerList.Single(p => p.Position == Position.GK);
                int level = exp >= 200 ? 2 : 1;
                Assert.Equal(new[] { level, level, level }, keeper.Level);
                Assert.Equal(new[] { level, level, level }, keeper.UpPoint);
                // All ended on 20, under 30: the first of them, the keeper, is out for two days, no one else.
                Assert.Equal(new[] { keeper.nPlayerSrl }, Team.m_lPlayerList.Where(p => p.InjuryDays > 0).Select(p => p.nPlayerSrl));
                Assert.Equal(2, keeper.InjuryDays);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void TeamTrainingCostsTheSquadStaminaAndGivesItCondition()
        {
            using (var s = Session(1, "--squad-size=20"))
            {
                // The drill a team-training button sends (drill 1, 10 energy).
                new PacketSender(Protocol.ECLIENTINTER.CI_TrainingSquad).Encode4(1).Run();
                s.RunUntil(() => s.Requests("CI_TrainingSquad") == 1 && Team.m_lPlayerList.Any(p => p.nStamina == 50), 5, "trained");
                foreach (var p in Team.m_lPlayerList)
                {
                    bool squad = p.Position < Position.RES, started = p.Position < Position.STARTING_END;
                    Assert.Equal(((started ? 60 : 100) - (squad ? 10 : 0), (started ? 70 : 80) + (squad ? 5 : 0)), (p.nStamina, (int)p.bCondition));
                }
                Assert.Empty(s.Errors);
            }
        }
    }
}
