using System.Linq;
using F1SimulationEngine;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The world tour and friendly matches on the server stand-in, reached by buttons: a city's
    /// stage won (the next city opens, the cleared city's treasure is offered and opened), a stage
    /// played with a friend's star, a friendly taken and played out; then what their code refuses.
    /// </summary>
    public class TourTests
    {
        static UserManager Users => UserManager.UniqueInstance;

        /// <summary>On the Friend screen (from the menu), Alder's invite taken: he is a friend.</summary>
        static Account TakeAldersInvite(GameSession s)
        {
            var alder = s.Server.Accounts.All.First(a => a.ManagerName == "Alder");
            s.Go("Friend");
            s.RunUntil(() => GameObject.Find("itemPrefab(Clone)") != null, 5, "Alder's invite");
            s.Send("itemPrefab(Clone)", "OnYesClicked");
            s.RunUntil(() => Users.FindMyFriendList((int)alder.Csn), 5, "Alder a friend");
            return alder;
        }

        /// <summary>On the tour's map: the first continent's flag, its country's entrance, to the country's cities.</summary>
        static void Cities(GameSession s)
        {
            const string flag = "00~Asia & Oceania I/CheckTourFlagPrefab(Clone)";
            s.RunUntil(() => GameObject.Find(flag) != null, 5, "continents");
            s.Send(flag, "OnClick");
            s.RunUntil(() => GameObject.Find("001~Thailand") != null, 5, "countries");
            s.Send("001~Thailand/entranceListener", "OnClick");
            s.RunUntil(() => City("Hill Town") != null, 5, "cities");
            s.RunFrames(10);
        }

        static MoTourCity City(string name) =>
            Object.FindObjectsOfType(typeof(MoTourCity)).Cast<MoTourCity>().FirstOrDefault(c => c.gameObject.activeInHierarchy && c.name.EndsWith("~" + name));

        /// <summary>
        /// Riverport's stage entered: played to its reward (which `reward` looks at), then the back button to the city list
        /// (a first win's exp levels the manager up: the back button closes the level-up popup first).
        /// </summary>
        static void Played(GameSession s, System.Action reward = null)
        {
            s.RunUntil(() => s.Scene == "Match" && GameObject.Find("rewardContent/pveInfoView/city")?.GetComponent<UILabel>().text == "Riverport", 20, "stage played");
            s.RunFrames(30);
            reward?.Invoke();
            if (GameObject.Find("MoManagerLevelUpPopupUI") != null) s.Send("Match/mainbar/backButtonListener", "OnClick");
            s.Send("Match/mainbar/backButtonListener", "OnClick");
            s.RunUntil(() => s.Scene == "Tour" && City("Riverport") != null && City("Hill Town") != null, 10, "back on the cities");
        }

        [Fact]
        public void AWonStageOpensTheNextCityAndTheClearedCitysTreasureOpens()
        {
            // Energy for several tries: a stage is won or lost as its match goes.
            using (var s = GameSession.InMain("Harbour", "Ann", "--match-seconds=3", "--start-energy=100"))
            {
                s.Go("Tour");
                Cities(s);
                // A new club plays its first city; the next waits.
                Assert.Equal((TOURSTATE.STATE_NOW, TOURSTATE.STATE_LOCK), (City("Riverport").State, City("Hill Town").State));
                uint money = s.Account.Money;
                for (int i = 0; i < 8 && s.Account.TourClears[1] == 101; i++)
                {
                    s.Send("00~Riverport/entranceListener", "OnClick");
                    Played(s);
                }
                // Won: Hill Town is the stage to play, Riverport's first-clear points paid once, and level 2's 1,000 (its exp).
                Assert.Equal((102, 2u, money + 300 + 1000), (s.Account.TourClears[1], s.Account.Level, s.Account.Money));
                Assert.Equal((TOURSTATE.STATE_CLEAR, TOURSTATE.STATE_NOW), (City("Riverport").State, City("Hill Town").State));

                // Riverport's treasure (1,000 points, a treatment pack) is offered; closing its popup opens it.
                s.RunUntil(() => GameObject.Find("treasureOpenPopup") != null, 5, "treasure offered");
                int packs = s.Account.Items[(int)GameData.CodeOf(40001)];
                s.Send("treasureOpenPopup", "OnCloseClick");
                s.RunUntil(() => Users.PveInfo.dictTreasureOpen[1] == 1 && Users.UserInfo.Point == money + 2300, 5, "treasure opened");
                Assert.Equal((1, packs + 1), (s.Account.Treasures[1], s.Account.Items[(int)GameData.CodeOf(40001)]));
            }
        }

        [Fact]
        public void AStageGivesTheStartersThePlayersExpOfItsRow()
        {
            using (var s = GameSession.InMain("Harbour", "Ann", "--match-seconds=3", "--start-energy=100"))
            {
                s.Go("Tour");
                Cities(s);
                // Riverport's row (tfdata/tourstage) gives the players 200 exp on its first win; a draw or a loss nothing.
                var keeper = s.Account.Players.Single(p => p.Slot == (int)Position.GK);
                for (int i = 0; i < 8 && s.Account.TourClears[1] == 101; i++)
                {
                    uint before = keeper.Exp[0];
                    s.Send("00~Riverport/entranceListener", "OnClick");
                    string exp = "0";
                    Played(s, () =>
                    {
                        exp = s.Account.TourClears[1] == 101 ? "0" : "200";
                        Assert.Contains("rewardContent/playerExpField/value : \"" + exp + "\"", s.Screen());
                    });
                    Assert.Equal(before + uint.Parse(exp), keeper.Exp[0]);
                }
                Assert.Equal(102, s.Account.TourClears[1]);
            }
        }

        [Fact]
        public void AFriendsStarPlaysTheStageInThePlaceOfThePlayerPicked()
        {
            using (var s = GameSession.InMain("Harbour", "Ann", "--match-seconds=3"))
            {
                var alder = TakeAldersInvite(s);
                s.Go("Tour");
                Cities(s);
                // With a friend, the city opens the friend list; Alder's row his change-player board, where the right
                // midfielder is checked to make way.
                s.Send("00~Riverport/entranceListener", "OnClick");
                s.RunUntil(() => GameObject.Find("0000") != null, 5, "friend list");
                s.Send("0000", "OnClick");
                var makeWay = Users.TeamInfo.m_lPlayerList.Single(p => p.Position == Position.RM);
                s.Send("RM", "OnClick");
                s.Send("changePlayer", "OnOkClick");
                s.RunUntil(() => s.Scene == "Match" && MoMatchScreenManager.instance.m_SimulationManager.MatchData != null
                    && MoMatchScreenManager.instance.m_SimulationManager.MatchData.AwayInfo.nManagerCSN == Users.UserInfo.CSN, 10, "stage with the star");
                var squad = MoMatchScreenManager.instance.m_SimulationManager.MatchData.AwayInfo.squad.Values;
                var lent = squad.Single(p => p.m_bBorrow == 1);
                Assert.Equal((alder.Players.Single(p => p.Srl == alder.StarPlayerSrl).PlayerId, (short)Position.RM), (lent.m_nPlayerID, lent.m_nPosition));
                Assert.DoesNotContain(squad, p => p.m_nPlayerSrl == makeWay.nPlayerSrl);
                Assert.Equal(18, squad.Count);
            }
        }

        [Fact]
        public void ALockedCityNoPlayerPickedForTheStarAndTooLittleEnergyKeepTheClubOut()
        {
            using (var s = GameSession.InMain("Harbour", "Ann", "--match-seconds=3", "--start-energy=5"))
            {
                TakeAldersInvite(s);
                s.Go("Tour");
                Cities(s);
                // Hill Town is not open yet: its entrance is disabled, a touch finds nothing (no friend list, no request).
                s.Send("01~Hill Town/entranceListener", "OnClick");
                Assert.Contains("01~Hill Town/entranceListener takes no touch: its collider is disabled", s.ClientLog);
                Assert.Null(GameObject.Find("_Skip"));
                Assert.Equal(0, s.Requests("CI_EnterRoom"));

                // Riverport with Alder's star: OK before a player is picked to make way asks for one.
                s.Send("00~Riverport/entranceListener", "OnClick");
                s.Send("0000", "OnClick");
                s.Send("changePlayer", "OnOkClick");
                Assert.Contains("Choose the player who makes way.", s.Screen());
                Assert.Equal(0, s.Requests("CI_StarPlayerInfoRequest"));
                s.Send("M_MessageBox(Clone)", "OnOkClicked");
                s.Send("changePlayer", "OnCloseClick");

                // Played without him, the stage spends the club's energy; the next has too little. (A manager at level 2 already,
                // whom a won stage's exp takes no level further: no level-up fills his energy.)
                lock (s.Server.Sync) { s.Account.Level = 2; s.Account.Exp = 100; }
                s.Send("_Skip", "OnClick");
                Played(s);
                Assert.Equal(0u, s.Account.Energy);
                s.Send("00~Riverport/entranceListener", "OnClick");
                Assert.Contains("Not enough energy for this stage", s.Screen());
                Assert.Equal(1, s.Requests("CI_EnterRoom"));
            }
        }

        /// <summary>From a screen with the main bar: Main, its schedule's button, the full schedule's friendly match button.</summary>
        static void FriendlyScreen(GameSession s)
        {
            s.Go("Main");
            s.Send("btnSchedule", "OnClick");
            s.RunUntil(() => s.Scene == "PvP", 10, "PvP");
            s.Send("buttonFriendlyMatch", "OnClick");
            s.RunUntil(() => s.Scene == "FriendlyMatch" && s.Screen().Contains("labelFriendName : \"Alder\""), 10, "FriendlyMatch");
            s.RunFrames(10);
        }

        /// <summary>Alder's row, OK, the time offered taken, the answer's box closed.</summary>
        static void AskAlder(GameSession s)
        {
            s.Send("itemPrefab(Clone)", "OnClick");
            s.Send("FriendlyMatch", "OnOkClicked");
            s.RunUntil(() => s.Screen().Contains("A friendly match is offered at "), 5, "time offered");
            s.Send("M_MessageBox(Clone)", "OnOkClicked");
            s.RunUntil(() => s.Screen().Contains("Friendly match: Success."), 5, "taken");
            s.Send("M_MessageBox(Clone)", "OnOkClicked");
        }

        [Fact]
        public void AFriendlyTakenIsPlayedOutBetweenTheTwoClubs()
        {
            // The league's first round is long over, so the next match is the friendly taken now.
            using (var s = GameSession.InMain("Harbour", "Ann", GameSession.ClockAt(12), "--league-start-seconds=-600", "--match-seconds=3"))
            {
                var alder = TakeAldersInvite(s);
                var starters = s.Account.Players.Where(p => p.Slot >= 0 && p.Slot < (int)Position.STARTING_END).ToList();
                var before = starters.Select(p => p.Exp[0]).ToList();
                FriendlyScreen(s);
                Assert.Contains("labelRemaining : \"Friendlies left today: 5/5\"", s.Screen());
                AskAlder(s);
                // The count shown follows the match taken at once.
                Assert.Contains("labelRemaining : \"Friendlies left today: 4/5\"", s.Screen());
                var m = s.Account.League.Friendlies.Single();
                Assert.Equal((s.Account.Csn, alder.Csn, true), (m.Home, m.Away, m.Confirmed));

                // Main's next-match banner holds it: watched, it is played out between the two squads and kept.
                s.Send("btnBack", "OnClick");
                s.RunUntil(() => s.Scene == "Main" && GameObject.Find("btnWatchMatch") != null, 10, "next-match banner");
                s.Send("btnWatchMatch", "OnClick");
                s.RunUntil(() => Users.PveInfo.State == StateStageSelect.STATE_RESULT_PVP && m.Finished, 15, "friendly played");
                var end = MoMatchScreenManager.instance.m_SimulationManager.resultContext.Last();
                Assert.Equal(((int)m.HomeGoal, (int)m.AwayGoal), ((int)end.HomeGoal, (int)end.AwayGoal));
                // The starters have the match's exp, as the reward panel shows it.
                int exp = new[] { 100, 70, 50 }[m.HomeGoal > m.AwayGoal ? 0 : m.HomeGoal == m.AwayGoal ? 1 : 2];   // a win, a draw, a loss
                s.RunUntil(() => s.Screen().Contains("playerExpField/value : \"" + exp + "\""), 5, "reward");
                Assert.Equal(before.Select(x => x + (uint)exp), starters.Select(p => p.Exp[0]));
            }
        }

        [Fact]
        public void OnceTheDaysFriendliesAreTakenAnotherIsRefused()
        {
            using (var s = GameSession.InMain("Harbour", "Ann", GameSession.ClockAt(12)))
            {
                TakeAldersInvite(s);
                FriendlyScreen(s);
                for (int i = 0; i < Friendly.PerDay; i++) AskAlder(s);
                Assert.Contains("labelRemaining : \"Friendlies left today: 0/5\"", s.Screen());
                int asked = s.Requests("CI_RequestFriendlyMatch");
                s.Send("itemPrefab(Clone)", "OnClick");
                s.Send("FriendlyMatch", "OnOkClicked");
                Assert.Contains("Friendly match: Over 5times.", s.Screen());
                Assert.Equal(asked, s.Requests("CI_RequestFriendlyMatch"));
                Assert.Equal(Friendly.PerDay, s.Account.League.Friendlies.Count(m => m.Confirmed));
            }
        }
    }
}
