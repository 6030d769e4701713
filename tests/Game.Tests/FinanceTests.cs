using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The finance screen on the server stand-in, from Main's menu: sponsors by their tabs, the income and the ticket price.</summary>
    public class FinanceTests
    {
        static UserInfo User => UserManager.UniqueInstance.UserInfo;

        /// <summary>Main's menu to Finance, then the TV rights tab; its first sponsor (manager level 1) signed by its accept button.</summary>
        static void SignTvRights(GameSession s)
        {
            s.Go("Finance");
            s.RunFrames(20);
            s.Send("tabTvRights", "OnClick");
            s.RunFrames(30);
            s.Send("1001", "OnClick");
            s.Send("uiSponsorInfo", "OnClickAccept");
            s.RunUntil(() => s.Account.Club.Sponsors.Any(x => x.Id == 1001), 5, "sponsor signed");
        }

        [Fact]
        public void FinanceSignsASponsorShowsItsIncomeAndSavesThePickedTicketPrice()
        {
            using (var s = GameSession.InMain())
            {
                // The sign reward of tfdata/finance (10 cash) is paid, as the TV rights' income of today.
                SignTvRights(s);
                s.RunUntil(() => User.Cash == 10, 5, "sign reward");
                s.Send("tabOverview", "OnClick");
                s.RunFrames(30);
                Assert.Contains("cardTvRights/objectSponsor/labelSponsorName : \"Channel Nine Sports\"", s.Screen());
                Assert.Contains("cardTvRights/objectSponsor/labelLeft : \"29 days left\"", s.Screen());
                s.Send("tabIncome", "OnClick");
                s.RunFrames(30);
                Assert.Contains("Income/TV_RIGHT/labelTodayCash : \"10\"", s.Screen());

                // The league's ticket: its list runs 1..3 (league level 0); row 2 picks 3.
                s.Send("ticketUIs_0", "OnPriceBtnClicked");
                s.Send("listGroup/grid/2", "OnClick");
                s.RunFrames(30);
                Assert.Contains("ticketUIs_0/labelCurPrice : \"3\"", s.Screen());

                // Leaving: the back button closes the day quest popup the signing showed; then, with the price
                // unsaved, it asks first; yes saves it (the server echoes the next scene) and goes on.
                s.Send("btnBack", "OnClick");
                Assert.Null(Object.FindObjectOfType(typeof(MoFinanceUIDayQuestPopup)));
                s.Send("btnBack", "OnClick");
                Assert.Equal("Finance", s.Scene);
                s.Send("M_MessageBox(Clone)", "OnOkClicked");
                s.RunUntil(() => s.Scene == "Main", 10, "Main");
                Assert.Equal(3, s.Account.Club.TicketPrices[0]);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void AHomeLeagueMatchFillsTheStadiumAtTheTicketPriceAndItsIncomeShows()
        {
            using (var s = GameSession.InMain("TestClub", "Boss", GameSession.ClockAt(12)))
            {
                // A stadium built (505 seats) and the league ticket at 2; ten minutes on, the club's first (home) match is played.
                lock (s.Server.Sync)
                {
                    s.Account.Club.Facilities[10101] = GameServer.Clock.Now.AddDays(-1);
                    s.Account.Club.TicketPrices[0] = 2;
                }
                GameServer.Clock.Offset += 600;
                s.StartClient();
                s.LogIn();
                s.RunUntil(() => UserManager.UniqueInstance.financeInfo.aIncome[(int)FinanceIncome.E_TYPE.TICKET_PRIZE].nPointToday > 0, 5, "ticket income");
                s.RunUntil(() => UserManager.UniqueInstance.UserInfo.Point == s.Account.Money, 5, "the points it brought told");
                s.Go("Finance");
                s.RunFrames(20);
                s.Send("tabIncome", "OnClick");
                s.RunFrames(30);
                Assert.Contains("Income/TICKET_PRIZE/labelTodayPoint : \"1,010\"", s.Screen());
                Assert.Matches("Income/GAME_PRIZE/labelTodayPoint : \"(300|150|100)\"", s.Screen());    // the match's prize by its outcome

                // The next start, the next day before its match: the ticket card shows the last match's spectators of
                // the capacity and its income; today's income starts again at 0, the season's still counts it.
                GameServer.Clock.Offset += 23 * 3600;
                s.StartClient();
                s.LogIn();
                s.Go("Finance");
                s.RunFrames(20);
                Assert.Contains("ticketUIs_0/labelSpectator : \"505 / 505\"", s.Screen());
                Assert.Contains("ticketUIs_0/labelIncome : \"1.01K\"", s.Screen());
                s.Send("tabIncome", "OnClick");
                s.RunFrames(30);
                Assert.Contains("Income/TICKET_PRIZE/labelTodayPoint : \"0\"", s.Screen());
                Assert.Contains("Income/TICKET_PRIZE/labelSeaonPoint : \"1,010\"", s.Screen());
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void FinanceRefusesASecondSponsorOfATypeAndEndsAContractOnceByTheServersClock()
        {
            using (var s = GameSession.InMain())
            {
                SignTvRights(s);
                // The type is taken (and the second sponsor wants manager level 6): no accept button, and its accept sends nothing.
                s.Send("1002", "OnClick");
                Assert.Null(GameObject.Find("btnAccept"));
                Assert.Contains("1002/financeSponsorUnlock/aLabelUnlock_0 : \"6\"", s.Screen());
                s.Send("uiSponsorInfo", "OnClickAccept");
                s.RunFrames(30);
                Assert.Equal(1, s.Requests("CI_FinanceAccept"));
                Assert.Equal(new[] { 1001 }, s.Account.Club.Sponsors.Select(x => x.Id));

                // A month later on the server's clock: the contract is over. The visit's check ends it on the server,
                // once (not every frame), and the login schedules no notification of its end.
                GameServer.Clock.Offset += 31 * 86400;
                s.StartClient();
                var notifications = new List<string>();
                AndroidJavaObject.ActivityMethods["AddNotification"] = args => notifications.Add((string)args[1]);
                try
                {
                    s.LogIn();
                    s.Go("Finance");
                    s.RunFor(3);
                }
                finally { AndroidJavaObject.ActivityMethods.Remove("AddNotification"); }
                Assert.Equal(1, s.Requests("CI_CheckFinanceSponsorEnd"));
                Assert.Empty(s.Account.Club.Sponsors);
                Assert.DoesNotContain("cardTvRights/objectSponsor", s.Screen());
                Assert.DoesNotContain(notifications, x => x.Contains("Channel Nine Sports"));
                Assert.Empty(s.Errors);
            }
        }
    }
}
