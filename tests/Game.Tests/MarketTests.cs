/*
 * Drives the game end to end through a GameSession. Each UI test finds objects by path, sends them
 * the messages a touch or typed text would (OnClick, OnInput and the like), runs frames, and waits
 * with RunUntil. It then checks both the client's singletons (UserManager, MarketManager) and the
 * server's accounts and listings held by the session. Time moves only through NextDay, which
 * pushes the server clock and starts and logs in the client again so its lists are fetched anew.
 * Direct changes to server state are made under s.Server.Sync. MarketRuleTests calls the server's
 * MarketState directly with hand-made accounts and listings, and tests the client's MarketManager
 * and MarketPriceMaker on their own.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The transfer market and scouting on the server stand-in, from Main through the Trade screen;
    /// and the market's rules (the server's and the client's).
    /// </summary>
    public class MarketTests
    {
        /// <summary>
        /// Read afresh on each access rather than cached, so they give whatever the singleton holds
        /// at that moment, for instance after NextDay starts the client again.
        /// </summary>
        static UserInfo User => UserManager.UniqueInstance.UserInfo;
        static TeamInfo Team => UserManager.UniqueInstance.TeamInfo;
        static MarketManager Market => MarketManager.UniqueInstance;

        /// <summary>
        /// Gives the first active object of type T, or null; tests use null to check that a popup
        /// has closed.
        /// </summary>
        static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType(typeof(T)) as T;

        /// <summary>The main menu's button for a scene.</summary>
        static void Go(GameSession s, string scene)
        {
            // Ten frames are run so the new scene's objects exist before the caller sends them
            // anything.
            s.Go(scene);
            s.RunFrames(10);
        }

        /// <summary>Trade's page of the picker's entry (1 auction, 2 trade, 3 scouting), touched.</summary>
        static GameObject Page(GameSession s, int entry)
        {
            // entry is 1-based: entry 3 sends OnClick to menuScout and returns goMenuList[2]; an
            // entry outside 1 to 3 throws IndexOutOfRangeException. Three frames let the page open
            // before it is returned.
            s.Send(new[] { "menuAuction", "menuTrade", "menuScout" }[entry - 1], "OnClick");
            s.RunFrames(3);
            return Find<MoTradeUIController>().goMenuList[entry - 1];
        }

        /// <summary>The rows of a list (its children named by number), each with its component.</summary>
        static T[] Rows<T>(Component list) where T : Component =>
            Enumerable.Range(0, list.transform.childCount).Select(i => list.transform.GetChild(i))
                .Where(t => t.name.All(char.IsDigit)).Select(t => t.GetComponent<T>()).ToArray();

        /// <summary>
        /// path is relative to the row, so one path such as "labelName" reads the same label in any
        /// row of a list.
        /// </summary>
        static string Text(Component row, string path) => row.transform.Find(path).GetComponent<UILabel>().text;

        /// <summary>What Util.AddMessageBox(type) shows.</summary>
        static string Message(ErrorCode.E_TYPE type) => StringTable.UniqueInstance.GetString(-(int)type);

        /// <summary>A day later: the server's clock 25 hours on (as --clock-offset on its next start), the app started again.</summary>
        static void NextDay(GameSession s)
        {
            // 25 * 3600 = 90,000 seconds, an hour past a full day, so a listing made to last 24
            // hours has surely closed; the offset is added, so two calls move the clock two days.
            GameServer.Clock.Offset += 25 * 3600;
            // The client is started and logged in again so it fetches its lists under the moved
            // clock; Trade is then reopened from the main menu.
            s.StartClient();
            s.LogIn();
            Go(s, "Trade");
        }

        [Fact]
        public void SearchFiltersByPositionAndFootThenListsThePlayersOffers()
        {
            using (var s = GameSession.InMain())
            {
                Go(s, "Trade");
                var page = Page(s, 1);
                var list = page.GetComponentInChildren<MarketSearchPlayerList>();
                // The auction page's search list is filled on opening, before any name or filter
                // is given.
                Assert.NotEmpty(Rows<MoMarketSearchPlayer>(list));

                // A name typed into the search bar: the players whose first or last name holds it.
                s.Send("inputPlayerName", "OnInput", "ferr\n");
                // The trailing newline submits the text, as with the price input in the last test;
                // "ferr" finds "Ferrant", so the match ignores case.
                Assert.Equal(new[] { "Lucas Ferrant" }, Rows<MoMarketSearchPlayer>(list).Select(r => Text(r, "labelName")));

                // Position: centre backs (row 3, away from the centred row), foot: left (row 1); each pick
                // springs its row to the centre and closes the list; then apply.
                foreach (var (combo, row) in new[] { ("OnClickComboBoxPosition", 3), ("OnClickComboBoxFoot", 1) })
                {
                    // Each pair is a combo's message and the grid row to pick; RunUntil waits for
                    // listGroup to leave the scene and fails with the label "row picked" if it
                    // stays past the limit.
                    s.Send("filterPopupObject", combo);
                    s.Send("listGroup/grid/" + row, "OnClick");
                    s.RunUntil(() => GameObject.Find("listGroup") == null, 5, "row picked");
                }
                s.Send("filterPopupObject", "OnClickApply");
                // Looked up with inactive objects included, since the apply has just hidden the
                // popup.
                var filter = page.GetComponentInChildren<MoMarketUIFilterSearchPopup>(true).gameObject;
                Assert.False(filter.activeSelf);
                s.Send("btnFilter", "OnClick");                 // the bar's filter button opens it again
                Assert.True(filter.activeSelf);
                var found = Rows<MoMarketSearchPlayer>(list);
                Assert.NotEmpty(found);
                Assert.All(found, r => Assert.Equal("DC", Text(r, "role/_Label")));
                // The count must equal every table player who prefers CB and has the left foot, so
                // the filtered list is neither capped nor paged.
                Assert.Equal(TFPermanentData.UniqueInstance.m_mPlayer.Values.Count(p => p.GetPreferPosition() == Position.CB && p.GetFoot() == Foot.LEFT), found.Length);

                // The search button lists that player's offers, with his weekly price.
                s.Send("searchPlayerList/0", "OnSearchBtnClicked");
                // The first found row's search button was touched; its offers appear in the bid
                // list, found here with inactive objects included.
                var bids = page.GetComponentInChildren<MoMarketBidPlayerList>(true);
                // Both conditions are needed, since the assertions below read marketPlayer, which
                // must be set.
                s.RunUntil(() => Rows<MoMarketBidPlayer>(bids).Length == 1 && Rows<MoMarketBidPlayer>(bids)[0].marketPlayer != null, 5, "offers");
                var offer = Rows<MoMarketBidPlayer>(bids)[0];
                Assert.Equal(Text(found[0], "labelName"), Text(offer, "labelName"));
                int id = offer.marketPlayer.m_nPlayerId;
                // With no sale yet, the client's weekly auction price equals the server's base
                // price for the player; in MarketRuleTests a sale replaces it.
                Assert.Equal(GameServer.MarketState.BasePrice(s.Server.Data, id), Market.GetWeeklyPrice(market.E_TYPE.AUCTION, id));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void SearchRowsShowThePlayersFoot()
        {
            using (var s = GameSession.InMain())
            {
                Go(s, "Trade");
                var list = Page(s, 1).GetComponentInChildren<MarketSearchPlayerList>();
                s.Send("inputPlayerName", "OnInput", "ferr\n");
                // A searched player's row: his foot's sprite (of the foot atlas, big) and its name.
                var row = Rows<MoMarketSearchPlayer>(list).Single();
                Assert.Equal("foot_left_big", row.transform.Find("playerFoot").GetComponent<UISprite>().spriteName);
                Assert.Equal("Left", Text(row, "playerFoot/labelFoot"));
            }
        }

        [Fact]
        public void TradeBuyJoinsAtOnceAndAWonAuctionTheDayAfter()
        {
            // --start-cash=100 gives the cash that the trade market's fee takes below.
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-cash=100"))
            {
                // The auction market: a bid at the least raise, which the popup proposes; the points are held.
                Go(s, "Trade");
                var page = Page(s, 1);
                var offers = page.GetComponentInChildren<MoMarketBidPlayerList>();
                s.RunUntil(() => Rows<MoMarketBidPlayer>(offers).Length > 0, 5, "auction offers");
                var won = Rows<MoMarketBidPlayer>(offers)[0].marketPlayer;
                // The minimum raise comes from the client's rule on the current price, so the
                // expected price matches what the popup proposes.
                int price = won.m_nCurPrice + Market.GetMinimumAddPrice(won.m_nCurPrice);
                uint money = User.Point;
                s.Send("bidPlayerList/0", "OnClickBidding");
                s.Send("M_MarketBiddingPopup(Clone)", "OnClickBidding");
                // Points drop by the whole bid, not just the raise, since this account held no
                // earlier bid on the offer.
                s.RunUntil(() => User.Point == money - price, 5, "bid paid");
                // Market 0 is the auction, as Type 0 listings are in MarketRuleTests; the server
                // must record this account as top bidder.
                Assert.Equal(s.Account.Csn, s.Server.Market.Find(0, (ulong)won.m_nMarketSrl).TopBidderCsn);

                // The trade market: a buy at the price and its fee, taken from my bids at once.
                s.Send("btnBack", "OnClick");
                page = Page(s, 2);
                offers = page.GetComponentInChildren<MoMarketBidPlayerList>();
                s.RunUntil(() => Rows<MoMarketBidPlayer>(offers).Length > 0, 5, "trade offers");
                var bought = Rows<MoMarketBidPlayer>(offers)[0].marketPlayer;
                money = User.Point;
                uint cash = User.Cash;
                int squad = Team.m_lPlayerList.Count;
                s.Send("bidPlayerList/0", "OnClickBidding");
                s.Send("M_MarketBiddingPopup(Clone)", "OnClickBidding");
                // A trade buy takes the listed price in points and the fee in cash, both at once.
                s.RunUntil(() => User.Point == money - bought.m_nCurPrice, 5, "trade paid");
                Assert.Equal(cash - (uint)Market.GetTradeMarketFee(bought.m_nCurPrice), User.Cash);
                // My buy list's rows are named by market serial, so this path reaches this offer's
                // button.
                s.Send("myBuyList/" + bought.m_nMarketSrl + "/getPlayerBtn", "OnClick");
                s.Send("M_MarketGetPlayerPopup(Clone)", "OnOkBtnClicked");
                s.RunUntil(() => Team.m_lPlayerList.Count == squad + 1, 5, "player joined");
                Assert.Equal(bought.m_nPlayerId, Team.m_lPlayerList.Last().nPlayerID);
                // The new player gets the lowest number from 2 to 99 not worn by the squad before
                // him: with 2, 3 and 5 taken, 4.
                Assert.Equal(Enumerable.Range(2, 98).First(n => Team.m_lPlayerList.Take(squad).All(p => p.nJerseyNumber != n)), Team.m_lPlayerList.Last().nJerseyNumber);

                // The auction has closed by the next day: the winner takes his player.
                NextDay(s);
                // Page 1 again after the restart; the won auction's player can be taken only now
                // that its listing has closed.
                Page(s, 1);
                s.Send("myBuyList/" + won.m_nMarketSrl + "/getPlayerBtn", "OnClick");
                s.Send("M_MarketGetPlayerPopup(Clone)", "OnOkBtnClicked");
                s.RunUntil(() => Team.m_lPlayerList.Count == squad + 2, 5, "won player joined");
                // Checked on the server's account, whose last player must be the one won.
                Assert.Equal(won.m_nPlayerId, (int)s.Account.Players.Last().PlayerId);
                // Taking the player also clears the offer from the client's auction bid list.
                Assert.Empty(Market.GetBidList(market.E_TYPE.AUCTION));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void AnOutbidAuctionBidGivesItsPointsBackOnceTheOfferHasClosed()
        {
            using (var s = GameSession.InMain())
            {
                Go(s, "Trade");
                var offers = Page(s, 1).GetComponentInChildren<MoMarketBidPlayerList>();
                s.RunUntil(() => Rows<MoMarketBidPlayer>(offers).Length > 0, 5, "auction offers");
                var lost = Rows<MoMarketBidPlayer>(offers)[0].marketPlayer;
                uint money = User.Point;
                s.Send("bidPlayerList/0", "OnClickBidding");
                s.Send("M_MarketBiddingPopup(Clone)", "OnClickBidding");
                s.RunUntil(() => User.Point < money, 5, "bid paid");
                // paid is what this bid holds, which must come back below.
                uint paid = money - User.Point;
                // The server's market is changed directly, holding Sync so no other code that
                // locks it runs meanwhile; account 9999 bids 5,000 over the current price,
                // outbidding this session.
                lock (s.Server.Sync)
                {
                    var listing = s.Server.Market.Find(0, (ulong)lost.m_nMarketSrl);
                    Assert.Equal(ErrorCode.E_TYPE.MARKET_SUCCESS, s.Server.Market.Bid(new GameServer.Account { Csn = 9999, Money = 100000 }, listing, listing.CurPrice + 5000, GameServer.Clock.Now));
                }

                // Closed, the outbid row offers the points back (its own price's line hidden); the touch gives them and the row goes.
                NextDay(s);
                Page(s, 1);
                string row = "myBuyList/" + lost.m_nMarketSrl;
                Assert.DoesNotContain("mypriceOn2nd", s.Screen());
                money = User.Point;
                s.Send(row + "/auctionPart/getPointBtn", "OnClick");
                // Points rise by exactly what the bid held.
                s.RunUntil(() => User.Point == money + paid, 5, "points back");
                // A few frames let the row be removed before it is looked for.
                s.RunFrames(3);
                Assert.Null(GameObject.Find(row));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void AuctionedReservesPayTheSellerComeBackUnsoldOrAreTakenBackAtOnce()
        {
            // Three reserves (a squad of 21) can be sold.
            using (var s = GameSession.InMain("TestClub", "Boss", "--squad-size=21"))
            {
                Go(s, "Trade");
                var page = Page(s, 1);
                var sellable = page.GetComponentInChildren<MoMarketSellPlayerList>().transform;
                // Row names are the players' serials, used below to build paths and to match
                // listings and server players.
                var reserves = Enumerable.Range(0, sellable.childCount).Select(i => sellable.GetChild(i).name).ToArray();
                Assert.Equal(3, reserves.Length);
                uint money = User.Point;
                foreach (string srl in reserves)
                {
                    s.Send("sellPlayerList/" + srl, "OnClickSell");
                    // The sell popup proposes 1,000 as the starting price, shown with a thousands
                    // separator.
                    Assert.Equal("1,000", GameObject.Find("priceNum").GetComponent<UIInput>().text);
                    s.Send("M_MarketSellPopup(Clone)", "OnOkBtnClicked");
                    s.RunUntil(() => Market.GetSellList(market.E_TYPE.AUCTION).Any(l => l.m_nPlayerSrl.ToString() == srl), 5, "registered");
                }
                // Each registration costs AUCTION_REGISTER_FEE in points, three in all.
                Assert.Equal(money - 3 * (uint)MarketManager.AUCTION_REGISTER_FEE, User.Point);
                var listings = reserves.Select(srl => Market.GetSellList(market.E_TYPE.AUCTION).Single(l => l.m_nPlayerSrl.ToString() == srl).m_nMarketSrl).ToArray();
                // On the server, each listed player is locked (Lock 1) while on sale.
                Assert.All(s.Account.Players.Where(p => reserves.Contains(p.Srl.ToString())), p => Assert.Equal(1u, p.Lock));

                // The third is taken back within its first 5 minutes.
                s.Send("mySellList/" + listings[2] + "/cancelBtn", "OnClick");
                // The client's copy of the player is unlocked once the cancel is answered.
                s.RunUntil(() => Team.GetPlayerBySrl(long.Parse(reserves[2])).ePlayerLock == PlayerInfo.E_LOCK_TYPE.NONE, 5, "cancelled");

                // Another club bids 2,000 on the first; by the next day both auctions have closed.
                lock (s.Server.Sync)
                    Assert.Equal(ErrorCode.E_TYPE.MARKET_SUCCESS, s.Server.Market.Bid(new GameServer.Account { Csn = 9999, Money = 10000 }, s.Server.Market.Find(0, (ulong)listings[0]), 2000, GameServer.Clock.Now));
                NextDay(s);
                Page(s, 1);
                // The first listing, sold, pays out through getPointBtn; the second, unsold,
                // returns its player through getPlayerBtn.
                s.Send("mySellList/" + listings[0] + "/getPointBtn", "OnClick");
                s.RunUntil(() => Find<MoMarketUIGetPointPopup>() != null, 5, "money collected");
                // The popup shows 2,000 less the client's commission, with separators; at a 10%
                // commission that reads "1,800".
                Assert.Equal((2000 - Market.GetCommission(2000, market.E_TYPE.AUCTION)).ToString("N0"), Text(Find<MoMarketUIGetPointPopup>(), "totalPrice/priceLabel"));
                // SellerDone marks the server's listing as settled for its seller.
                Assert.True(s.Server.Market.Find(0, (ulong)listings[0]).SellerDone);
                s.RunUntil(() => Program.Find("M_MarketGetPointPopup(Clone)/CloseButton(Clone)") != null, 5, "close button");   // made in its Start
                s.Send("M_MarketGetPointPopup(Clone)/CloseButton(Clone)", "OnClick");
                s.RunFrames(1);
                // One frame after the close, the popup is gone.
                Assert.Null(Find<MoMarketUIGetPointPopup>());
                s.Send("mySellList/" + listings[1] + "/getPlayerBtn", "OnClick");
                s.RunUntil(() => Team.GetPlayerBySrl(long.Parse(reserves[1])).ePlayerLock == PlayerInfo.E_LOCK_TYPE.NONE, 5, "player back");
                // All three listings have left the client's list: one cancelled, one sold and
                // paid, one taken back.
                Assert.Empty(Market.GetSellList(market.E_TYPE.AUCTION));
                // The sold player has left the server's account, and no player there is still
                // locked.
                Assert.DoesNotContain(s.Account.Players, p => p.Srl.ToString() == reserves[0]);
                Assert.All(s.Account.Players, p => Assert.Equal(0u, p.Lock));

                // Squad's player list without a new start: the sold one is gone, the one come back is there.
                s.Go("TeamManage");
                s.Send("menuPlayerList", "OnClick");
                s.Send("Tabs/List0", "OnClick");
                s.RunFrames(5);
                // Rows of that list are named by serial in lowercase hex, so serial 255 gives
                // "_ff#0/_CommonSetter/Name".
                string Row(string srl) => "_" + long.Parse(srl).ToString("x") + "#0/_CommonSetter/Name";
                Assert.DoesNotContain(Row(reserves[0]), s.Screen());
                Assert.Contains(Row(reserves[1]), s.Screen());
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void AgentScoutsPlayersRestsUntilResetAndTheListGoesWhenItsTimeIsUp()
        {
            // --start-money gives points for the agent and its reset; --scout-list-seconds=4 lets
            // the scouted list run out within the wait at the end.
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-cash=1000", "--start-money=1000000", "--scout-list-seconds=4"))
            {
                Go(s, "Trade");
                var page = Page(s, 3);
                var agents = page.GetComponentInChildren<MoScoutAgentUIController>();
                // A function, so each call finds the card named 0001 as it is at that moment, not
                // a row held from earlier.
                Func<MoScoutAgent> card = () => Rows<MoScoutAgent>(agents.grid).First(c => c.name == "0001");
                // The agent's table row holds its price, reset price and how many players it
                // scouts.
                var table = TFPermanentData.UniqueInstance.GetAgent(1);
                uint money = User.Point;

                // Send agent 1: its price, its players, its rest.
                s.Send("0001", "OnClick");
                s.Send("costUsePopup", "OnOkClicked");
                // Waits on both the full list and the price taken, so the checks below see the
                // whole result.
                s.RunUntil(() => Team.m_lAgentPlayerList.Count == table.bScoutPlayerCount && User.Point == money - table.nPricePoint, 5, "scouted");
                var agent = Team.m_lAgentList.Single(a => a.m_nAgentID == 1);
                // While the agent rests, its card shows the progress bottom.
                Assert.True(card().bottomProgressing.go.activeSelf);
                // The server keeps the same number of scouted players on the account.
                Assert.Equal(table.bScoutPlayerCount, s.Account.ScoutPlayers.Count);

                // Reset its rest for the reset price.
                money = User.Point;
                // Touching the resting card again offers the reset instead of a new scout.
                s.Send("0001", "OnClick");
                s.Send("costUsePopup", "OnOkClicked");
                // A reset sets the cooldown to now or earlier and takes nResetPoint points.
                s.RunUntil(() => agent.m_cooldownDateTime <= ServerTimer.Now && User.Point == money - table.nResetPoint, 5, "reset");
                s.RunFrames(2);
                // After two frames the card is back to its normal bottom.
                Assert.True(card().bottomNormal.go.activeSelf);

                // Sign one scouted player for his scout cash and contract (back to the picker and in
                // again: the list shows at once, without the reveal).
                s.Send("btnBack", "OnClick");
                Page(s, 3);
                int squad = Team.m_lPlayerList.Count;
                // 000 is the first scouted row; the second message confirms in its buy popup.
                s.Send("gridHelper/000", "OnBuyBtnClicked");
                s.Send("scoutPlayerBuyPopup", "OnBuyBtnClicked");
                s.RunUntil(() => Team.m_lPlayerList.Count == squad + 1, 5, "scouted player joined");
                // Signing removes that player from the server's scouted list.
                Assert.Equal(table.bScoutPlayerCount - 1, s.Account.ScoutPlayers.Count);

                // The list's time runs out: the client asks to delete it.
                s.RunUntil(() => Team.m_lAgentPlayerList.Count == 0, 10, "list deleted");
                // The server's copy is emptied too.
                Assert.Empty(s.Account.ScoutPlayers);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void AgentsResetPopupShowsItsOwnPriceBesideTheScoutedPlayersPrices()
        {
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-cash=1000"))
            {
                Go(s, "Trade");
                Page(s, 3);
                var table = TFPermanentData.UniqueInstance.GetAgent(1);
                s.Send("0001", "OnClick");
                s.Send("costUsePopup", "OnOkClicked");
                s.RunUntil(() => Team.m_lAgentPlayerList.Count == table.bScoutPlayerCount, 5, "scouted");

                // The reset popup, opened while the scouted rows come in: its price stays the reset's, each row shows his own.
                s.Send("0001", "OnClick");
                // RunFor(3) keeps the popup open while the scouted rows arrive and fill in.
                s.RunFor(3);
                string screen = s.Screen();
                // Screen() lines read as path : "text", so these match the popup's two price
                // labels exactly.
                Assert.Contains("costUsePopup/rowCash/labelCash : \"" + table.nResetCash.ToString("N0") + "\"", screen);
                Assert.Contains("costUsePopup/rowPoint/labelPoint : \"" + table.nResetPoint.ToString("N0") + "\"", screen);
                var first = Team.m_lAgentPlayerList[0];
                // The first scouted row shows that player's own scout cash, as GetScoutCash gives
                // it.
                Assert.Contains("gridHelper/000/labelCash : \"" + first.GetScoutCash() + "\"", screen);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void BidsBeyondThePointsOrOnOwnOffersSalesWithoutTheFeeAndAgentsBeyondThePointsAreRefused()
        {
            // --start-money=4000 is below agent 2's 5,000 and, after a typed zero, below the bid.
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-money=4000"))
            {
                // A bid of ten times the least raise (a zero typed after it): the client's message, nothing sent.
                Go(s, "Trade");
                Page(s, 1);
                // A baseline of the three request kinds; the same sum below shows the client
                // refused these without asking the server.
                int requests = s.Requests("CI_MarketBid") + s.Requests("CI_MarketRegister") + s.Requests("CI_AgentStart");
                s.Send("bidPlayerList/0", "OnClickBidding");
                s.Send("priceNum", "OnInput", "0");
                // The newline submits the typed value.
                s.Send("priceNum", "OnInput", "\n");
                s.Send("M_MarketBiddingPopup(Clone)", "OnClickBidding");
                // The client's own refusal: a message box with the text for
                // MARKET_NOT_ENOUGH_MONEY.
                Assert.Contains(Message(ErrorCode.E_TYPE.MARKET_NOT_ENOUGH_MONEY), s.Screen());
                s.Send("M_MessageBox(Clone)", "OnOkClicked");
                s.Send("M_MarketBiddingPopup(Clone)/CloseButton(Clone)", "OnClick");       // the popup's close button
                s.RunFrames(1);
                Assert.Null(Find<MoMarketUIBiddingPopup>());

                // A reserve put on the trade market without the cash for its fee.
                s.Send("btnBack", "OnClick");
                var page = Page(s, 2);
                // The first sellable row's name, the player's serial, kept for the auction below.
                string reserve = page.GetComponentInChildren<MoMarketSellPlayerList>().transform.GetChild(0).name;
                s.Send("sellPlayerList/" + reserve, "OnClickSell");
                s.Send("M_MarketSellPopup(Clone)", "OnOkBtnClicked");
                // The client refuses the listing for want of the register fee and shows that
                // message.
                Assert.Contains(Message(ErrorCode.E_TYPE.MARKET_NOT_ENOUGH_REGISTER_FEE), s.Screen());
                s.Send("M_MessageBox(Clone)", "OnOkClicked");
                s.Send("M_MarketSellPopup(Clone)/CloseButton(Clone)", "OnClick");
                s.RunFrames(1);
                Assert.Null(Find<MoMarketUISellPopup>());

                // Agent 2 asks 5,000 points.
                s.Send("btnBack", "OnClick");
                Page(s, 3);
                // Touching agent 2 is refused on the client, since its price is above the 4,000
                // points.
                s.Send("0002", "OnClick");
                Assert.Contains(Message(ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_POINT), s.Screen());
                Assert.Equal(requests, s.Requests("CI_MarketBid") + s.Requests("CI_MarketRegister") + s.Requests("CI_AgentStart"));
                // The server's points are untouched.
                Assert.Equal(4000u, s.Account.Money);

                // The reserve on auction, then a bid on that offer (the list's last, once it is loaded again): the server's refusal.
                Go(s, "Main");
                Go(s, "Trade");
                Page(s, 1);
                s.Send("sellPlayerList/" + reserve, "OnClickSell");
                s.Send("M_MarketSellPopup(Clone)", "OnOkBtnClicked");
                // Once the reserve is on auction, the client's sell list holds one listing.
                s.RunUntil(() => Market.GetSellList(market.E_TYPE.AUCTION).Count() == 1, 5, "registered");
                Go(s, "Main");
                Go(s, "Trade");
                var offers = Rows<MoMarketBidPlayer>(Page(s, 1).GetComponentInChildren<MoMarketBidPlayerList>());
                // Picks, by its row name, the offer whose seller is this user.
                s.Send("bidPlayerList/" + offers.Single(r => r.marketPlayer.m_nSellerCSN == (int)User.CSN).name, "OnClickBidding");
                s.Send("M_MarketBiddingPopup(Clone)", "OnClickBidding");
                // This bid is sent; the server answers MARKET_MY_PLAYER, whose text must appear on
                // screen.
                s.RunUntil(() => s.Screen().Contains(Message(ErrorCode.E_TYPE.MARKET_MY_PLAYER)), 5, "refused");
                // The server still has no top bidder on this account's own listing.
                Assert.Equal(0u, s.Server.Market.Listings.Single(l => l.SellerCsn == s.Account.Csn).TopBidderCsn);
                Assert.Empty(s.Errors);
            }
        }
    }

    /// <summary>The market's rules: the server's offers and settlements, the client's price cache, expiry alert and price input.</summary>
    public class MarketRuleTests : EngineTest
    {
        /// <summary>
        /// The Resources folder beside the test binaries, from which GameData loads its tables.
        /// </summary>
        static string Resources => System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>A market of the house's offers (every table player in each market) made at now.</summary>
        (GameServer.GameData, GameServer.MarketState) NewMarket(DateTime now)
        {
            // The second argument is a callback that ignores what it is given.
            var data = new GameServer.GameData(Resources, _ => { });
            var m = new GameServer.MarketState(folder);
            // FillHouse puts every table player in each market, starting at now.
            m.FillHouse(data, now);
            return (data, m);
        }
        [Fact]
        public void AuctionBidsRaiseByTheStepPayTheDifferenceAndOnlyTheWinnerTakesThePlayer()
        {
            var now = GameServer.Clock.Now;
            var (_, m) = NewMarket(now);
            // Type 0 is an auction listing.
            var l = m.Listings.First(x => x.Type == 0);
            var a = new GameServer.Account { Csn = 1, Money = 20000 };
            var b = new GameServer.Account { Csn = 2, Money = 20000 };
            int cur = l.CurPrice;

            // A bid must beat the current price by at least 1,000 here: cur and cur + 999 are
            // refused, cur + 1000 is accepted.
            Assert.Equal(ErrorCode.E_TYPE.MARKET_LOW_PRICE_THEN_CUR_PRICE, m.Bid(a, l, cur, now));
            Assert.Equal(ErrorCode.E_TYPE.MARKET_LOW_PRICE_THEN_CUR_PRICE, m.Bid(a, l, cur + 999, now));
            Assert.Equal(ErrorCode.E_TYPE.MARKET_SUCCESS, m.Bid(a, l, cur + 1000, now));
            // b outbids a, then a outbids b, each by the same 1,000 step.
            Assert.Equal(ErrorCode.E_TYPE.MARKET_SUCCESS, m.Bid(b, l, cur + 2000, now));
            Assert.Equal(ErrorCode.E_TYPE.MARKET_SUCCESS, m.Bid(a, l, cur + 3000, now));
            // a's two bids together took cur + 3000, not (cur + 1000) + (cur + 3000): a raise pays
            // only the difference, here 2,000.
            Assert.Equal(20000u - (uint)(cur + 3000), a.Money);             // the second bid paid only the raise
            // b still holds cur + 2000, so less than 20,000 is free and 30,000 can't be paid.
            Assert.Equal(ErrorCode.E_TYPE.MARKET_NOT_ENOUGH_MONEY, m.Bid(b, l, 30000, now));
            // The winner can't take the player before the listing expires.
            Assert.Equal(ErrorCode.E_TYPE.MARKET_NOT_EXPIRE, m.CanGetPlayer(a, l, now));

            // The outbid club takes its points back; the top bidder can't.
            int back;
            Assert.Equal(ErrorCode.E_TYPE.MARKET_TOP_BIDDER, m.RedeemMoney(a, l, out back));
            Assert.Equal(ErrorCode.E_TYPE.MARKET_SUCCESS, m.RedeemMoney(b, l, out back));
            // b's whole cur + 2000 came back.
            Assert.Equal(20000u, b.Money);

            // An hour past the house offers' lifetime, so the listing has closed.
            var later = now.AddHours(GameServer.MarketState.HouseHours + 1);
            Assert.Equal(ErrorCode.E_TYPE.MARKET_EXPIRE, m.Bid(b, l, cur + 9000, later));
            Assert.Equal(ErrorCode.E_TYPE.MARKET_NOT_TOP_BIDDER, m.CanGetPlayer(b, l, later));
            Assert.Equal(ErrorCode.E_TYPE.MARKET_SUCCESS, m.CanGetPlayer(a, l, later));
        }

        [Fact]
        public void TradeBuysAtThePriceWithTheFeeAndSellersSettleOnlyWhatIsTheirs()
        {
            var now = GameServer.Clock.Now;
            var (data, m) = NewMarket(now);
            // Type 1 is a trade listing, bought outright at its price.
            var t = m.Listings.First(x => x.Type == 1);
            var buyer = new GameServer.Account { Csn = 1, Money = 100000, Cash = 5 };
            // A trade bid must be exactly the price: price + 1,000 is refused.
            Assert.Equal(ErrorCode.E_TYPE.MARKET_TRADE_PRICE_ERROR, m.Bid(buyer, t, t.CurPrice + 1000, now));
            // 5 cash doesn't cover the fee; 10 does and leaves 0, so the fee at this price is 10.
            Assert.Equal(ErrorCode.E_TYPE.MARKET_NOT_ENOUGH_TRADE_MARKET_FEE, m.Bid(buyer, t, t.CurPrice, now));
            buyer.Cash = 10;
            Assert.Equal(ErrorCode.E_TYPE.MARKET_SUCCESS, m.Bid(buyer, t, t.CurPrice, now));
            Assert.Equal(0u, buyer.Cash);
            Assert.Equal(100000u - (uint)t.CurPrice, buyer.Money);
            // A bought listing closes at once.
            Assert.False(GameServer.MarketState.Open(t, now.AddSeconds(1)));
            Assert.Equal(t.CurPrice, m.WeeklyPrice(data, 1, t.PlayerId, now));   // the week's sale, not the house's value

            // A club's own auction at 200,000: no bids on itself; cancel in the first 5 minutes;
            // after that it waits for the end; a sale pays the price less 10%.
            var seller = new GameServer.Account { Csn = 3 };
            // An auction (Type 0) by seller 3 for 24 hours, added to the state by hand.
            var own = new GameServer.Listing { Srl = 999, Type = 0, SellerCsn = 3, PlayerId = t.PlayerId, StartPrice = 200000, CurPrice = 200000, Start = now, Expire = now.AddHours(24) };
            m.State.Listings.Add(own);
            // A seller can't bid on its own listing.
            Assert.Equal(ErrorCode.E_TYPE.MARKET_MY_PLAYER, m.Bid(seller, own, 210000, now));
            // At 6 minutes, past the 5-minute cancel window, the unsold player stays until the
            // end.
            Assert.Equal(ErrorCode.E_TYPE.MARKET_NOT_EXPIRE, m.RedeemPlayer(seller, own, now.AddMinutes(6)));
            int total, commission;
            // Before the end there is nothing to collect; two days on with no bid, there is no
            // money either.
            Assert.Equal(ErrorCode.E_TYPE.MARKET_NOT_EXPIRE, m.GetMoney(seller, own, now, out total, out commission));
            Assert.Equal(ErrorCode.E_TYPE.MARKET_NOT_BID, m.GetMoney(seller, own, now.AddDays(2), out total, out commission));
            // Another club bids 205,000; with a bidder, cancel is refused even within the first 5
            // minutes.
            Assert.Equal(ErrorCode.E_TYPE.MARKET_SUCCESS, m.Bid(new GameServer.Account { Csn = 4, Money = 300000 }, own, 205000, now));
            Assert.Equal(ErrorCode.E_TYPE.MARKET_EXIST_BIDDER, m.RedeemPlayer(seller, own, now));
            // Only the seller settles: the buyer is refused.
            Assert.Equal(ErrorCode.E_TYPE.MARKET_NOT_SELLER, m.GetMoney(buyer, own, now.AddDays(2), out total, out commission));
            Assert.Equal(ErrorCode.E_TYPE.MARKET_SUCCESS, m.GetMoney(seller, own, now.AddDays(2), out total, out commission));
            // 205,000 less 10%: commission 20,500, total 184,500, all added to the seller's 0.
            Assert.Equal((20500, 184500, 184500u), (commission, total, seller.Money));
            // A second settlement is refused, so the money is paid once.
            Assert.Equal(ErrorCode.E_TYPE.MARKET_NOT_SELLER, m.GetMoney(seller, own, now.AddDays(2), out total, out commission));
        }

        [Fact]
        public void WeeklyPricesLastTheDayAndOldExpiredOffersRaiseTheAlertOnce()
        {
            new GameObject("Anchor");                   // where message boxes go
            var timer = MonoSingleton<ServerTimer>.UniqueInstance;
            // Server time is fixed at 10:00 on a day, so the next call below is exactly 24 hours
            // on.
            timer.SetServerTime(new DateTime(2026, 3, 1, 10, 0, 0, DateTimeKind.Utc), 0);
            var manager = new MarketManager();
            // Prices are kept per market and player: 10001's auction price is 1500 and its trade
            // price unset, read as 0.
            manager.UpdateWeeklyPrice(market.E_TYPE.AUCTION, 10001, 1500);
            manager.UpdateWeeklyPrice(market.E_TYPE.AUCTION, 10002, 1600);
            Assert.Equal((1500, 0), (manager.GetWeeklyPrice(market.E_TYPE.AUCTION, 10001), manager.GetWeeklyPrice(market.E_TYPE.TRADE, 10001)));
            // A day later the previous day's prices are gone: 10002's auction price reads 0, while
            // the trade price set now reads 3000.
            timer.SetServerTime(new DateTime(2026, 3, 2, 10, 0, 0, DateTimeKind.Utc), 0);
            manager.UpdateWeeklyPrice(market.E_TYPE.TRADE, 10001, 3000);
            Assert.Equal((0, 3000), (manager.GetWeeklyPrice(market.E_TYPE.AUCTION, 10002), manager.GetWeeklyPrice(market.E_TYPE.TRADE, 10001)));

            // Expired 22 days ago: no alert (it waits for 23).
            var expired = new MarketPlayer { m_nMarketSrl = 1, m_stExprieDate = ServerTimer.Now.AddDays(-22) };
            Load(manager, expired);
            // Checked without running frames: with no alert due, no box exists.
            Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(MoMessageBox)));
            // Expired 24 days ago: the alert, once.
            manager = new MarketManager();
            expired.m_stExprieDate = ServerTimer.Now.AddDays(-24);
            Load(manager, expired);
            // Two frames let the message box appear.
            EngineHost.RunFrames(2);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(MoMessageBox)));
            // Loading the same offer again into the same manager adds no second box.
            Load(manager, expired);
            EngineHost.RunFrames(2);
            Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(MoMessageBox)));
        }

        static void Load(MarketManager manager, MarketPlayer sold)
        {
            // Only the auction sell list holds the offer; the other three lists are given empty.
            manager.UpdateMySellList(market.E_TYPE.AUCTION, new System.Collections.Generic.List<MarketPlayer> { sold });
            manager.UpdateMySellList(market.E_TYPE.TRADE, new System.Collections.Generic.List<MarketPlayer>());
            manager.UpdateMyBidList(market.E_TYPE.AUCTION, new System.Collections.Generic.List<MyBidMarketPlayer>());
            manager.UpdateMyBidList(market.E_TYPE.TRADE, new System.Collections.Generic.List<MyBidMarketPlayer>());
        }

        [Fact]
        public void PriceInputShowsThousandsAndRefusesWhatIsNoPrice()
        {
            var go = new GameObject("price");
            var input = go.AddComponent<UIInput>();
            var maker = go.AddComponent<MarketPriceMaker>();
            maker.priceNum = input;
            // One frame runs the maker's start, which shows 0.
            EngineHost.RunFrames(1);
            Assert.Equal("0", input.text);
            maker.SetPrice(1234567);
            Assert.Equal(("1,234,567", 1234567), (input.text, maker.Price));
            // Neither -5 nor int.MaxValue is taken: the text keeps the last valid price.
            maker.SetPrice(-5);
            maker.SetPrice(int.MaxValue);
            Assert.Equal("1,234,567", input.text);
            input.text = "12a34";                       // typed, never submitted
            EngineHost.RunFrames(1);
            // Non-digits are dropped: "12a34" becomes 1234, shown as "1,234", without any submit.
            Assert.Equal(("1,234", 1234), (input.text, maker.Price));
        }
    }
}
