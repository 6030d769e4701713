/*
 * Drives the running game through a GameSession to check purchases: shop items, a package, a
 * player card pack, a cash row, the youth academy and the trade-in, and then the refusals. Each
 * test starts a session already in Main, reaches a screen with Go or Send, waits with RunUntil for
 * the answer to reach the client singletons, and checks that the client state and the server-side
 * account (s.Account) agree. Row and Tap only find active rows on the home tab, so OpenShop has to
 * run before them. Box has to follow an action that raises a message box, because it waits for
 * one, reads it and presses OK.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The shop (items, a package, a player card pack, cash from the store answered unpaid), the youth
    /// academy and the trade-in on the server stand-in, reached from Main by the menu and touches; then
    /// what their code refuses.
    /// </summary>
    public class ShopTests
    {
        /// <summary>
        /// These getters read the singleton on every access instead of caching it, so each use sees
        /// whatever UserManager holds at that moment, including after a restart.
        /// </summary>
        static UserInfo User => UserManager.UniqueInstance.UserInfo;
        static TeamInfo Team => UserManager.UniqueInstance.TeamInfo;
        static InventoryManager Inventory => UserManager.UniqueInstance.inventoryManager;

        /// <summary>
        /// Messages are stored under the negated error code, so a code of 5 would be read from key
        /// -5.
        /// </summary>
        static string Message(ErrorCode.E_TYPE code) => StringTable.UniqueInstance.GetString(-(int)code);

        /// <summary>The shop by the menu, its home tab filled from the server's catalogue.</summary>
        static void OpenShop(GameSession s)
        {
            s.Go("Shop");
            // It waits for two things: the catalogue version must match the server's, and a known
            // row must exist. The second check makes sure the home tab has been built from the
            // catalogue, not just that the catalogue was received.
            s.RunUntil(() => ShopManager.UniqueInstance.Version == GameServer.ShopCatalogue.Version && Row("Treatment Pack") != null, 5, "catalogue");
        }

        /// <summary>The home tab's row that shows this item's name.</summary>
        static MoShopItem Row(string item) => Object.FindObjectsOfType<MoShopItem>().FirstOrDefault(r => r.gameObject.activeInHierarchy && r.label_Name.text == item);

        static void Tap(GameSession s, string item)
        {
            // Row returns null when no active row carries that label, so a wrong name throws here
            // rather than tapping nothing. The two frames that follow let the buy popup open.
            Row(item).SendMessage("OnClick");
            s.RunFrames(2);
        }

        /// <summary>Waits for the message box; returns its text after its OK.</summary>
        static string Box(GameSession s)
        {
            s.RunUntil(() => s.MessageBox != null, 5, "message box");
            // The label is read before the OK click is sent, so the returned text belongs to this
            // box.
            string text = s.MessageBox.msgLabel.text;
            s.Send("M_MessageBox(Clone)", "OnOkClicked");
            return text;
        }

        [Fact]
        public void ItemIsBoughtWithPointsIntoTheInventoryAndAKitWithCash()
        {
            // A start cash of 100 means the 50-cash kit leaves exactly 50, which is checked on
            // both the client and the account.
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-cash=100"))
            {
                OpenShop(s);
                int packs = Inventory.GetItemCount(ItemCode.E_CODE.TREATMENT_PACK);
                Tap(s, "Treatment Pack");
                s.Send("buyPopup", "OnClickBuyButton");
                Assert.Equal(Message(ErrorCode.E_TYPE.ITEM_SUCCESS), Box(s));
                // The card pack test shows a start of 10000 points, so 9000 means the pack took
                // 1000 points, and each buy adds five packs.
                Assert.Equal(9000u, User.Point);
                Assert.Equal(packs + 5, Inventory.GetItemCount(ItemCode.E_CODE.TREATMENT_PACK));
                // The server account's count is checked too, so a change made only on the client
                // fails the test.
                Assert.Equal(packs + 5, s.Account.Items[(int)ItemCode.E_CODE.TREATMENT_PACK]);

                // A kit for 50 cash: owned, its row shows it bought.
                Tap(s, "Hooped Kit");
                s.Send("buyPopup", "OnClickBuyButton");
                // A cash buy shows no message box, so completion is detected through ownership of
                // jersey 4.
                s.RunUntil(() => UserManager.UniqueInstance.HasJersey(4), 5, "kit owned");
                Assert.Equal(50u, User.Cash);
                Assert.Equal(50u, s.Account.Cash);
                Assert.True(Row("Hooped Kit").itemPrice.PurchaseCompleted);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void PackageShowsItsContentsAndPutsThemInTheInventory()
        {
            using (var s = GameSession.InMain())
            {
                OpenShop(s);
                var items = s.Account.Items;
                // The counts are read from the server account before the buy. The same list is
                // read again afterwards, so the asserts compare before and after.
                int packs = items[(int)ItemCode.E_CODE.TREATMENT_PACK], drinks = items[(int)ItemCode.E_CODE.CONDITION_DRINK];
                Tap(s, "Starter Package");
                // The package contents arrive separately after the tap. Package 120001 holds two
                // entries, one for each kind of item counted below.
                s.RunUntil(() => ShopManager.UniqueInstance.m_mPackageInfo.ContainsKey(120001), 5, "package contents");
                Assert.Equal(2, ShopManager.UniqueInstance.m_mPackageInfo[120001].Count);
                s.Send("buyPopupList", "OnClickBuyButton");
                Assert.Equal(Message(ErrorCode.E_TYPE.ITEM_SUCCESS_PACKAGE), Box(s));
                // A drop from 10000 to 8000 means the package costs 2000 points, and each of its
                // two items adds 3.
                Assert.Equal(8000u, User.Point);
                Assert.Equal(packs + 3, items[(int)ItemCode.E_CODE.TREATMENT_PACK]);
                Assert.Equal(drinks + 3, items[(int)ItemCode.E_CODE.CONDITION_DRINK]);
                Assert.Equal(packs + 3, Inventory.GetItemCount(ItemCode.E_CODE.TREATMENT_PACK));
                Assert.Equal(drinks + 3, Inventory.GetItemCount(ItemCode.E_CODE.CONDITION_DRINK));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void PlayerCardPackSignsAPlayerOfItsPoolAndShowsHisCard()
        {
            using (var s = GameSession.InMain())
            {
                OpenShop(s);
                var before = Team.m_lPlayerList.Select(p => p.nPlayerSrl).ToList();
                Tap(s, "Star Player Card");
                s.Send("buyPopupList", "OnClickBuyButton");
                // The player comes (IC_UpdatePlayer) before the buy's answer with the points left.
                s.RunUntil(() => Team.m_lPlayerList.Count == before.Count + 1 && User.Point != 10000u, 5, "player signed, paid");
                // 10000 - 7000 is the card pack's 3000-point price, the same price the refusal
                // test relies on.
                Assert.Equal(7000u, User.Point);
                // Single picks the one serial missing from the snapshot, and it throws if none or
                // several are new.
                var signed = Team.m_lPlayerList.Single(p => !before.Contains(p.nPlayerSrl));
                Assert.Contains(s.Account.Players, p => p.PlayerId == signed.nPlayerID);
                // The card reveals his name at the end of its effect.
                s.RunUntil(() => s.Screen().Contains("objectInfos_8 : \"" + Util.GetPlayerFullName(signed.nPlayerID) + "\""), 5, "card");
                s.Send("M_PlayerCardPopup(Clone)", "OnClose");
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void CashRowIsAnsweredUnpaidThenTheGameLogsInAgain()
        {
            using (var s = GameSession.InMain())
            {
                OpenShop(s);
                uint cash = User.Cash;
                Tap(s, "Cash");
                // The store answers unpaid, so no verification request is sent. The game then
                // returns to Login and back to Main, and cash is unchanged on both sides.
                Assert.Equal("The purchase could not be verified.", Box(s));
                Assert.Equal(0, s.Requests("CI_CheckBuyCash"));
                s.RunUntil(() => s.Scene == "Login", 10, "Login");
                s.WaitForMain(20);
                Assert.Equal(cash, User.Cash);
                Assert.Equal(cash, s.Account.Cash);
            }
        }

        [Fact]
        public void CashIsCreditedOnlyForAPurchaseTheTestMarksPaid()
        {
            using (var s = GameSession.InMain())
            {
                uint cash = User.Cash;
                // The payment callback is called directly with this marker, which bypasses the
                // shop UI. The first call sends one check, but no credit follows.
                MonoSingleton<FFMobileInterface>.UniqueInstance.OnCheckBuyCash("#checkPayment#");
                s.RunUntil(() => s.Requests("CI_CheckBuyCash") == 1, 5, "check");
                // Twenty frames give a wrongly granted credit time to show up before cash is
                // compared.
                s.RunFrames(20);
                Assert.Equal(cash, User.Cash);

                // PaidReceipts is keyed by this user's CSN, so only this account counts as paid.
                // The write is made under the server's Sync lock, like the facility write in
                // OpenYouths.
                lock (s.Server.Sync) GameServer.ShopCatalogue.PaidReceipts.Add((uint)User.CSN);
                MonoSingleton<FFMobileInterface>.UniqueInstance.OnCheckBuyCash("#checkPayment#");
                s.RunUntil(() => User.Cash == cash + 100, 5, "credited");
            }
        }

        /// <summary>The club's youth academy built (level 1) on the server, the app started again: Facility, the academy's youths.</summary>
        static void OpenYouths(GameSession s)
        {
            // Facility 20301 is set as built a day ago. The client is then restarted and logged in
            // again so that it loads the academy.
            lock (s.Server.Sync) s.Account.Club.Facilities[20301] = GameServer.Clock.Now.AddDays(-1);
            s.StartClient();
            s.LogIn();
            s.Go("Facility");
            s.Send("Facility", "OnYouthClick");
            s.Send("Panel_SpecialEffect", "OnPressActive");
        }

        [Fact]
        public void YouthAcademyPlayerIsBoughtIntoTheSquad()
        {
            // The client's Point is compared with the server's Money below, so both start at
            // 1,000,000.
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-money=1000000"))
            {
                OpenYouths(s);
                int offered = Team.m_lYouthPlayerList.Count;
                var candidate = GameObject.Find("Youth000").GetComponent<Facility_YouthPlayerSetter>().pInfo;
                s.Send("Youth000", "OnOpenBuyPopup");

                // The academy's popup: the price all in points, no scout cash.
                long price = GameServer.Scouting.YouthPoints(s.Server.Data, s.Account.YouthPlayers.Single(x => x.PlayerId == candidate.nPlayerID));
                // The academy price appears in the 30-day contract label, formatted with N0
                // separators, and no scout cost row is shown.
                Assert.Contains("Panel_BuyPopup/labelContract30Days : \"" + price.ToString("N0") + "\"", s.Screen());
                Assert.DoesNotContain("Panel_BuyPopup/labelScoutCost", s.Screen());
                int squad = Team.m_lPlayerList.Count;
                s.Send("Panel_BuyPopup", "OnScoutPlayer");
                // The wait lasts until the youth has joined and the points have dropped by exactly
                // the server-computed price.
                s.RunUntil(() => Team.m_lPlayerList.Count == squad + 1 && User.Point == 1000000 - price, 5, "youth joined");
                Assert.Equal(candidate.nPlayerID, Team.m_lPlayerList.Last().nPlayerID);
                Assert.Equal(1000000 - price, s.Account.Money);
                Assert.Contains(s.Account.Players, p => p.PlayerId == candidate.nPlayerID);
                // The academy has to get back to its earlier size without the signed youth, which
                // shows it was refilled and did not just shrink.
                s.RunUntil(() => Team.m_lYouthPlayerList.Count == offered && !Team.m_lYouthPlayerList.Any(p => p.nPlayerID == candidate.nPlayerID), 5, "academy refilled");
                // The panel, redrawn by the buy's result, lists the refilled academy.
                Assert.Contains("PlayerListGrid/Youth00" + (offered - 1) + "/labelPlayerName", s.Screen());
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void TradeInSwapsThreeOutfieldPlayersForOneInTheirQualityRange()
        {
            using (var s = GameSession.InMain())
            {
                s.Go("Trade");
                s.Send("menuTradeIn", "OnClick");

                // The list holds the outfield players, lowest quality first; the three first fill the slots.
                var rows = new[] { "000", "001", "002" }.Select(n => GameObject.Find(n).GetComponent<MoRecyclePlayer>()).ToList();
                // Outfield players are those with a position strictly between GK and END. The -1
                // leaves out the one MoRecyclePlayer object that is not a list row.
                Assert.Equal(Team.m_lPlayerList.Count(p => p.Position > Position.GK && p.Position < Position.END), Object.FindObjectsOfType(typeof(MoRecyclePlayer)).Length - 1);
                foreach (var row in rows) s.Send(row.name, "_OnButtonClick");
                Assert.Contains("000/buttonLabel : \"Remove\"", s.Screen());
                var given = Object.FindObjectsOfType(typeof(MoRecycleInputSlot)).Select(x => ((MoRecycleInputSlot)x).playerInfo).ToList();
                Assert.Equal(3, given.Distinct().Count(p => p != null));
                // Integer division: qualities of 40, 41 and 43 sum to 124, giving 41 and a shown
                // range of 36~46, clamped to 0..100.
                int average = given.Sum(p => p.caConstAttr.recycleQuality) / 3;
                Assert.Contains("\"" + System.Math.Max(0, average - 5) + "~" + System.Math.Min(average + 5, 100) + "\"", s.Screen());
                // Their preferred positions differ: the output's role reads "?".
                Assert.True(given.Select(p => p.GetPreferPosition()).Distinct().Count() > 1);
                Assert.Contains("outputSlot/preferPosition/_Label : \"?\"", s.Screen());

                var before = Team.m_lPlayerList.Select(p => p.nPlayerSrl).ToList();
                s.Send("goMenuList_3", "TryRecycle");
                s.Send("recyclePopup", "OnOkClicked");
                s.RunUntil(() => Team.m_lPlayerList.All(p => !given.Any(g => g.nPlayerSrl == p.nPlayerSrl)), 5, "trade-in");
                // The trade-in costs 1000 points from the 10000 start.
                Assert.Equal(9000u, User.Point);
                var got = Team.m_lPlayerList.Single(p => !before.Contains(p.nPlayerSrl));
                // These bounds are not clamped like the displayed range, so they hold only while
                // the average stays between 5 and 95.
                Assert.InRange(got.caConstAttr.recycleQuality, average - 5, average + 5);
                // The client squad and the server's player list must hold the same IDs, compared
                // after sorting both.
                Assert.Equal(Team.m_lPlayerList.Select(p => p.nPlayerID).OrderBy(x => x), s.Account.Players.Select(p => p.PlayerId).OrderBy(x => x));

                // The new player's card shows him; closed, the list starts again with empty slots.
                s.RunUntil(() => s.Screen().Contains("objectInfos_8 : \"" + Util.GetPlayerFullName(got.nPlayerID) + "\""), 5, "card");
                s.Send("M_PlayerCardPopup(Clone)", "OnClose");
                // After the card closes, each input slot must be empty again, ready for a new
                // trade-in.
                Assert.All(Object.FindObjectsOfType(typeof(MoRecycleInputSlot)), x => Assert.Null(((MoRecycleInputSlot)x).playerInfo));
                Assert.DoesNotContain("outputSlot/preferPosition", s.Screen());
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void ShopRefusesAPriceTheClubCannotPayAndALimitedItemSoldOut()
        {
            // A start of 2500 with 1000 left after three drinks means each drink costs 500.
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-money=2500"))
            {
                OpenShop(s);
                // Three drinks packs are left of the limited one; the fourth is sold out before any request.
                for (int i = 0; i < 3; i++)
                {
                    Tap(s, "Sports Drink");
                    s.Send("buyPopup", "OnClickBuyButton");
                    Assert.Equal(Message(ErrorCode.E_TYPE.ITEM_SUCCESS), Box(s));
                }
                Tap(s, "Sports Drink");
                s.Send("buyPopup", "OnClickBuyButton");
                Assert.Equal(Message(ErrorCode.E_TYPE.ITEM_SOLD_OUT), Box(s));
                // The label shows the remaining stock out of the limit.
                Assert.Equal("0/3 remain", Row("Sports Drink").limited.labelLimited.text);

                // 1000 points left: the 3000-point card pack is refused before any request.
                Tap(s, "Star Player Card");
                s.Send("buyPopupList", "OnClickBuyButton");
                Assert.Equal(Message(ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_POINT), Box(s));
                // Only the three successful drinks reached the server. The sold-out drink and the
                // card pack were refused on the client.
                Assert.Equal(3, s.Requests("CI_BuyItem"));
                Assert.Equal(1000u, s.Account.Money);
            }
        }

        [Fact]
        public void YouthAndTradeInRefuseAClubShortOfPoints()
        {
            // 500 is below the 1000-point trade-in, and the youth test shows the academy popup
            // refusing this amount as well.
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-money=500"))
            {
                // The youth popup stays open and sends nothing.
                OpenYouths(s);
                s.Send("Youth000", "OnOpenBuyPopup");
                s.Send("Panel_BuyPopup", "OnScoutPlayer");
                // The popup is still present after the scout click, which means the refusal kept
                // it open.
                Assert.NotNull(GameObject.Find("Panel_BuyPopup"));
                Assert.Equal(0, s.Requests("CI_BuyYouthPlayer"));

                // The trade-in costs 1000 points: its box, and nothing sent.
                s.Go("Trade");
                s.Send("menuTradeIn", "OnClick");
                foreach (string row in new[] { "000", "001", "002" }) s.Send(row, "_OnButtonClick");
                s.Send("goMenuList_3", "TryRecycle");
                Assert.Equal(StringTable.UniqueInstance.GetString(92000413), Box(s));
                Assert.Null(GameObject.Find("recyclePopup"));
                Assert.Equal(0, s.Requests("CI_RecyclePlayers"));
                // The server balance is untouched by either refused attempt.
                Assert.Equal(500u, s.Account.Money);
            }
        }
    }
}
