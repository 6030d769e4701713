using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The facility screen on the server stand-in, from Main's menu: builds, speed-ups, the name and the fitness centre's item.</summary>
    public class FacilityTests
    {
        static UserInfo User => UserManager.UniqueInstance.UserInfo;

        static void Go(GameSession s)
        {
            s.Go("Facility");
            s.RunFrames(20);
        }

        /// <summary>A facility kind's button (the level rows are made anew), then a row's button and yes in its box.</summary>
        static void Touch(GameSession s, string kind, string row, string method)
        {
            s.Send("Facility", kind);
            s.RunFrames(2);
            s.Send(row, method);
            s.Send("M_MessageBox(Clone)", "OnOkClicked");
        }

        [Fact]
        public void FacilityBuildsTheStadiumSpeedsItUpAndNamesIt()
        {
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-money=30000", "--start-cash=150"))
            {
                Go(s);
                // The stadium's level 1: 20000 points and 5 cash, a day's build.
                Touch(s, "OnStadiumClick", "Facility01", "OnSendUpgrade");
                s.RunUntil(() => s.Account.Club.Facilities.ContainsKey(10101) && User.Point == 10000 && User.Cash == 145, 5, "stadium building");
                // The stadium (the first of six types) is tracked as the one under construction.
                s.RunUntil(() => UserManager.UniqueInstance.TeamInfo.CurrentStructedFacilityStadium == 10101, 5, "stadium tracked");

                // Speed-up: 2 cash a started hour, 48 for the day; built, its 505 seats add to the spectators.
                Touch(s, "OnStadiumClick", "Facility01", "OnSendAccell");
                s.RunUntil(() => User.Cash == 97 && UserManager.UniqueInstance.TeamInfo.m_mFacilityStadiumList[1][10101].m_nUpgradRemainTime <= 0, 5, "built at once");
                Assert.Equal(505, UserManager.UniqueInstance.TeamInfo.GetEffectValueSumFromFacility(Constant.FACILITY_EFFECT.FACILITY_EFFECT_MAX_SPECTATOR));
                s.Send("Facility", "OnStadiumClick");
                Assert.Contains("Facility01/labelTopPosition : \"Current level\"", s.Screen());

                // The name, 50 cash: typed and sent by its button without a new line, it goes as typed (no caret).
                s.Send("Facility", "OnOpenChangeNamePopup");
                s.Send("changeNamePopup", "OnOpenModifyPopup");
                s.Send("labelNameInputed", "OnInput", "Lakeside Arena");
                s.Send("ModifyPopup", "OnSendModify");
                s.RunUntil(() => User.strFacilityName == "Lakeside Arena" && User.Cash == 47, 5, "renamed");
                Assert.Equal("Lakeside Arena", s.Account.Club.FacilityName);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void FacilityRefusesASecondBuildAndWhatCannotBePaidAndNamesWhatALevelNeeds()
        {
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-money=50000", "--start-cash=150"))
            {
                Go(s);
                Touch(s, "OnStadiumClick", "Facility01", "OnSendUpgrade");
                s.RunUntil(() => UserManager.UniqueInstance.TeamInfo.m_mFacilityStadiumList[1].ContainsKey(10101), 5, "stadium building");

                // The seats while the stadium builds: the game's box, nothing sent; its OK goes to the stadium's tab.
                Touch(s, "OnSeatClick", "Facility01", "OnSendUpgrade");
                Assert.Contains("Another facility is under construction. Finish it first.", s.Screen());
                s.Send("M_MessageBox(Clone)", "OnOkClicked");
                Assert.Contains("labelStructureTypeName : \"Stadium\"", s.Screen());
                Assert.Equal(1, s.Requests("CI_UpgradeFacilityStadium"));

                // The stadium's level 2 costs 80000 points and 30000 are left: the box offers the shop, nothing is sent.
                Touch(s, "OnStadiumClick", "Facility01", "OnSendAccell");
                s.RunUntil(() => User.Cash == 97, 5, "built at once");
                s.Send("Facility", "OnStadiumClick");
                s.Send("Facility02", "OnSendUpgrade");
                Assert.Contains(StringTable.UniqueInstance.GetString(91003002), s.Screen());
                Assert.Equal(1, s.Requests("CI_UpgradeFacilityStadium"));

                // A support facility's tab with nothing built: level 2 names level 1 of its kind, level 3 too.
                s.Send("Facility", "OnTrainingCampClick");
                Assert.Contains("Facility02/labelConstructionConditionLevel : \"Training Camp Lv.1\"", s.Screen());
                Assert.Contains("Facility03/labelConstructionConditionLevel : \"Training Camp Lv.1\"", s.Screen());
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void YouthsAreOfferedOnlyOnceTheAcademyIsBuiltAsManyAsItsLevelGives()
        {
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-money=30000", "--start-cash=150"))
            {
                // A new club has no academy: no youths, and its levels show no panel to touch for them.
                var team = UserManager.UniqueInstance.TeamInfo;
                Assert.Empty(team.m_lYouthPlayerList);
                Go(s);
                s.Send("Facility", "OnYouthClick");
                Assert.Null(GameObject.Find("Panel_SpecialEffect"));

                // Its level 1 (youth count 5) built at once: five youths in its list.
                Touch(s, "OnYouthClick", "Facility01", "OnSendUpgrade");
                s.RunUntil(() => s.Account.Club.Facilities.ContainsKey(20301) && User.Cash == 146, 5, "academy building");
                s.RunUntil(() => team.CurrentStructedFacilitySub == 20301, 5, "academy tracked");
                Touch(s, "OnYouthClick", "Facility01", "OnSendAccell");
                s.RunUntil(() => team.m_lYouthPlayerList.Count == 5, 5, "youths offered");
                s.Send("Facility", "OnYouthClick");
                s.Send("Panel_SpecialEffect", "OnPressActive");
                Assert.Contains("PlayerListGrid/Youth004/labelPlayerName", s.Screen());
                Assert.DoesNotContain("PlayerListGrid/Youth005", s.Screen());
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void TheFitnessCentreGivesItsItemToTheClubsCountOnceAWeek()
        {
            using (var s = GameSession.InMain())
            {
                // The club has every support facility at level 1 and the fitness centre at 2 (its level 1 gives none).
                lock (s.Server.Sync)
                    foreach (int id in new[] { 20101, 20201, 20202, 20301, 20401, 20501, 20601 })
                        s.Account.Club.Facilities[id] = GameServer.Clock.Now.AddDays(-1);
                s.StartClient();
                s.LogIn();
                Go(s);
                s.Send("Facility", "OnFitnessCenterClick");
                Assert.Contains("Panel_SpecialEffect/labelItemCount : \"1\"", s.Screen());
                // Its level 3 needs every support facility at level 2: the first short of it is named.
                Assert.Contains("Facility03/labelConstructionConditionLevel : \"Training Camp Lv.1\"", s.Screen());

                s.Send("Panel_SpecialEffect", "OnPressActive");
                s.Send("M_MessageBox(Clone)", "OnOkClicked");
                var inventory = UserManager.UniqueInstance.inventoryManager;
                s.RunUntil(() => inventory.GetItemCount(ItemCode.E_CODE.TREATMENT_PACK) == 4, 5, "item counted");
                Assert.Equal(4, s.Account.Items[(int)ItemCode.E_CODE.TREATMENT_PACK]);

                // Taken again within the week: nothing more. Main's menu counts the four.
                s.Send("Panel_SpecialEffect", "OnPressActive");
                s.Send("M_MessageBox(Clone)", "OnOkClicked");
                s.RunFrames(20);
                Assert.Equal(4, s.Account.Items[(int)ItemCode.E_CODE.TREATMENT_PACK]);
                s.Go("Main");
                s.RunFrames(20);
                s.Send("btnMenu", "OnClick");
                Assert.Contains("goMain/labelTreatmentPack : \"4\"", s.Screen());
                Assert.Empty(s.Errors);
            }
        }
    }
}
