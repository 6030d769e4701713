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
        static UserInfo User => UserManager.UniqueInstance.UserInfo;
        static TeamInfo Team => UserManager.UniqueInstance.TeamInfo;
        static MarketManager Market => MarketManager.UniqueInstance;

        static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType(typeof(T)) as T;

        /// <summary>The main menu's button for a scene.</summary>
        static void Go(GameSession s, string scene)
        {
            s.Go(scene);
            s.RunFrames(10);
        }

        /// <summary>Trade's page of the picker's entry (1 auction, 2 trade, 3 scouting), touched.</summary>
        static GameObject Page(GameSession s, int entry)
        {
            s.Send(new[] { "menuAuction", "menuTrade", "menuScout" }[entry - 1], "OnClick");
            s.RunFrames(3);
            return Find<MoTradeUIController>().goMenuList[entry - 1];
        }

        /// <summary>The rows of a list (its children named by number), each with its component.</summary>
        static T[] Rows<T>(Component list) where T : Component =>
            Enumerable.Range(0, list.transform.childCount).Select(i => list.transform.GetChild(i))
                .Where(t => t.name.All(char.IsDigit)).Select(t => t.GetComponent<T>()).ToArray();

        static string Text(Component row, string path) => row.transform.Find(path).GetComponent<UILabel>().text;

        static GameServer.Account Club(GameSession s) => s.Server.Accounts.ByCsn((uint)User.CSN);

        /// <summary>What Util.AddMessageBox(type) shows.</summary>
        static string Message(ErrorCode.E_TYPE type) => StringTable.UniqueInstance.GetString(-(int)type);

        [Fact]
        public void SearchFiltersByPositionAndFootThenListsThePlayersOffers()
        {
            using (var s = GameSession.InMain())
            {
                Go(s, "Trade");
                var page = Page(s, 1);
                var list = page.GetComponentInChildren<MarketSearchPlayerList>();
                Assert.NotEmpty(Rows<MoMarketSearchPlayer>(list));

                // Position: keepers (item 1), foot: left (item 1); then apply.
                var filter = page.GetComponentInChildren<MoMarketUIFilterSearchPopup>();
                filter.SendMessage("OnClickComboBoxPosition");
                filter.SendMessage("OnClickComboBoxFoot");
                s.RunFrames(2);
                foreach (var dropdown in filter.GetComponentsInChildren<MoDropDownList>(true))
                {
                    dropdown.transform.Find("listGroup/grid").GetChild(1).SendMessage("OnClick");
                    s.RunFrames(30);
                }
                filter.SendMessage("OnClickApply");
                s.RunFrames(3);
                var keepers = Rows<MoMarketSearchPlayer>(list);
                Assert.NotEmpty(keepers);
                Assert.All(keepers, r => Assert.Equal("GK", Text(r, "role/_Label")));
                var leftKeepers = TFPermanentData.UniqueInstance.m_mPlayer.Values.Count(p => p.GetPreferPosition() == Position.GK && p.GetFoot() == Foot.LEFT);
                Assert.Equal(leftKeepers, keepers.Length);

                // The search button lists that player's offers, with his weekly price.
                keepers[0].SendMessage("OnSearchBtnClicked");
                var bids = page.GetComponentInChildren<MoMarketBidPlayerList>(true);
                s.RunUntil(() => Rows<MoMarketBidPlayer>(bids).Length == 1 && Rows<MoMarketBidPlayer>(bids)[0].marketPlayer != null, 5, "offers");
                var offer = Rows<MoMarketBidPlayer>(bids)[0];
                Assert.Equal(Text(keepers[0], "labelName"), Text(offer, "labelName"));
                int id = offer.marketPlayer.m_nPlayerId;
                Assert.Equal(GameServer.MarketState.BasePrice(s.Server.Data, id), Market.GetWeeklyPrice(market.E_TYPE.AUCTION, id));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void AuctionBidHoldsTheMoneyAndATradeBuyJoinsTheSquad()
        {
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-cash=100"))
            {
                Go(s, "Trade");
                var page = Page(s, 1);
                var offers = page.GetComponentInChildren<MoMarketBidPlayerList>();
                s.RunUntil(() => Rows<MoMarketBidPlayer>(offers).Length > 1, 5, "auction offers");
                var offer = Rows<MoMarketBidPlayer>(offers)[0];
                int price = offer.marketPlayer.m_nCurPrice + Market.GetMinimumAddPrice(offer.marketPlayer.m_nCurPrice);
                uint money = User.Point;

                // A bid at the least raise: the points are held and the offer is in my bids.
                offer.SendMessage("OnClickBidding");
                s.RunFrames(3);
                Find<MoMarketUIBiddingPopup>().SendMessage("OnClickBidding");
                s.RunUntil(() => User.Point == money - price, 5, "bid paid");
                Assert.Contains(Market.GetBidList(market.E_TYPE.AUCTION), b => b.m_nMarketSrl == offer.marketPlayer.m_nMarketSrl && b.m_nMyPrice == price);
                Assert.Single(Rows<MoMarketMyAuctionBuyPlayer>(page.GetComponentInChildren<MoMarketMyAuctionBuyPlayerList>()));

                // A bid above the club's points: the game's message, nothing sent.
                Rows<MoMarketBidPlayer>(offers)[1].SendMessage("OnClickBidding");
                s.RunFrames(3);
                var popup = Find<MoMarketUIBiddingPopup>();
                popup.GetComponentInChildren<MarketPriceMaker>().SetPrice((int)User.Point + 100000);
                int bids = s.Requests("CI_MarketBid");
                popup.SendMessage("OnClickBidding");
                s.RunFrames(5);
                Assert.Contains(Message(ErrorCode.E_TYPE.MARKET_NOT_ENOUGH_MONEY), s.Screen());
                Assert.Equal(bids, s.Requests("CI_MarketBid"));

                // The trade market: buy at the price, then take the player into the squad.
                Go(s, "Main");
                Go(s, "Trade");
                page = Page(s, 2);
                offers = page.GetComponentInChildren<MoMarketBidPlayerList>();
                s.RunUntil(() => Rows<MoMarketBidPlayer>(offers).Length > 0, 5, "trade offers");
                offer = Rows<MoMarketBidPlayer>(offers)[0];
                price = offer.marketPlayer.m_nCurPrice;
                money = User.Point;
                uint cash = User.Cash;
                int squad = Team.m_lPlayerList.Count;
                offer.SendMessage("OnClickBidding");
                s.RunFrames(3);
                Find<MoMarketUIBiddingPopup>().SendMessage("OnClickBidding");
                s.RunUntil(() => User.Point == money - price, 5, "trade paid");
                Assert.Equal(cash - (uint)Market.GetTradeMarketFee(price), User.Cash);

                // My bids list it with the take button (the list is built on entering the page).
                Go(s, "Main");
                Go(s, "Trade");
                page = Page(s, 2);
                var mine = Rows<MoMarketMyAuctionBuyPlayer>(page.GetComponentInChildren<MoMarketMyAuctionBuyPlayerList>());
                Assert.Single(mine);
                mine[0].SendMessage("OnGetPlayerBtnClicked", mine[0].gameObject);
                s.RunFrames(2);
                Find<MoMarketUIGetPlayerPopup>().SendMessage("OnOkBtnClicked");
                s.RunUntil(() => Team.m_lPlayerList.Count == squad + 1, 5, "player joined");
                Assert.Equal(offer.marketPlayer.m_nPlayerId, Team.m_lPlayerList.Last().nPlayerID);
                Assert.Empty(Market.GetBidList(market.E_TYPE.TRADE));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void SoldPlayerPaysTheSellerAndAnUnsoldOneComesBack()
        {
            // Two reserves (a squad of 20) can be sold.
            using (var s = GameSession.InMain("TestClub", "Boss", "--squad-size=20"))
            {
                Go(s, "Trade");
                var page = Page(s, 1);
                var sellable = page.GetComponentInChildren<MoMarketSellPlayerList>();
                var reserves = Enumerable.Range(0, sellable.transform.childCount).Select(i => sellable.transform.GetChild(i).GetComponent<MoMarketMyPlayer>()).ToArray();
                Assert.Equal(2, reserves.Length);
                uint money = User.Point;
                foreach (var (row, price) in reserves.Zip(new[] { 5000, 2000 }))
                {
                    row.SendMessage("OnClickSell");
                    s.RunFrames(3);
                    var popup = Find<MoMarketUISellPopup>();
                    Assert.Equal("1,000", popup.GetComponentInChildren<MarketPriceMaker>().priceNum.text);
                    popup.GetComponentInChildren<MarketPriceMaker>().SetPrice(price);
                    popup.SendMessage("OnOkBtnClicked");
                    s.RunUntil(() => Find<MoMarketUISellPopup>() == null && Market.GetSellList(market.E_TYPE.AUCTION).Any(l => l.m_nStartPrice == price), 5, "registered");
                }
                s.RunUntil(() => User.Point == money - 2 * (uint)MarketManager.AUCTION_REGISTER_FEE, 5, "register fees");
                Assert.Equal(2, Rows<MoMarketMyAuctionSellPlayer>(page.GetComponentInChildren<MoMarketMyAuctionSellPlayerList>()).Length);
                Assert.All(reserves, r => Assert.Equal(PlayerInfo.E_LOCK_TYPE.MARKET, r.playerInfo.ePlayerLock));

                // Days pass: another club won the first 24 days ago (past the expiry alert's 23),
                // nobody bid on the second.
                var listings = s.Server.Market.Listings.Where(l => l.SellerCsn == (uint)User.CSN).OrderByDescending(l => l.StartPrice).ToArray();
                lock (s.Server.Sync)
                {
                    listings[0].Bids[9999] = 6000;
                    listings[0].TopBidderCsn = 9999;
                    listings[0].CurPrice = 6000;
                    listings[0].Expire = GameServer.Clock.Now.AddDays(-24);
                    listings[1].Expire = GameServer.Clock.Now.AddMinutes(-1);
                }
                s.StartClient();
                s.LogIn();
                // The expiry alert names the day the sold player goes: 30 days after the end.
                var goes = TimeZone.CurrentTimeZone.ToLocalTime(listings[0].Expire).AddDays(30);
                Assert.Contains(string.Format(StringTable.Get(400001), goes.ToShortDateString()), s.Screen());

                Go(s, "Trade");
                page = Page(s, 1);
                var mine = Rows<MoMarketMyAuctionSellPlayer>(page.GetComponentInChildren<MoMarketMyAuctionSellPlayerList>());
                var sold = mine.Single(r => r.marketPlayer.m_nTopBidderCSN == 9999);
                var unsold = mine.Single(r => r.marketPlayer.m_nTopBidderCSN == 0);
                money = User.Point;
                int commission = Market.GetCommission(6000, market.E_TYPE.AUCTION);
                sold.SendMessage("OnGetPointBtnClicked", sold.gameObject);
                s.RunUntil(() => User.Point == money + 6000 - (uint)commission, 5, "money collected");
                Assert.NotNull(Find<MoMarketUIGetPointPopup>());

                long srl = unsold.marketPlayer.m_nPlayerSrl;
                unsold.SendMessage("OnGetPlayerBtnClicked", unsold.gameObject);
                s.RunUntil(() => Team.GetPlayerBySrl(srl).ePlayerLock == PlayerInfo.E_LOCK_TYPE.NONE, 5, "player back");
                Assert.Empty(Market.GetSellList(market.E_TYPE.AUCTION));
                Assert.DoesNotContain(Club(s).Players, p => p.Srl == (ulong)sold.marketPlayer.m_nPlayerSrl);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void AgentScoutsPlayersRestsUntilResetAndTheListGoesWhenItsTimeIsUp()
        {
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-cash=1000", "--start-money=1000000", "--scout-list-seconds=4"))
            {
                Go(s, "Trade");
                var page = Page(s, 3);
                var agents = page.GetComponentInChildren<MoScoutAgentUIController>();
                Func<MoScoutAgent> card = () => Rows<MoScoutAgent>(agents.grid).First(c => c.name == "0001");
                var table = TFPermanentData.UniqueInstance.GetAgent(1);
                uint money = User.Point;

                // Send agent 1: its price, its players, its rest.
                card().SendMessage("OnClick");
                agents.costUsePopup.SendMessage("OnOkClicked");
                s.RunUntil(() => Team.m_lAgentPlayerList.Count == table.bScoutPlayerCount && User.Point == money - table.nPricePoint, 5, "scouted");
                var agent = Team.m_lAgentList.Single(a => a.m_nAgentID == 1);
                Assert.InRange(agent.GetRemainCoolTimePercent((int)table.nCooldown), 0f, 0.01f);
                Assert.True(card().bottomProgressing.go.activeSelf);
                Assert.Equal(TFPermanentData.UniqueInstance.GetAgent(2).GetScoutCoolTimeString(), Rows<MoScoutAgent>(agents.grid).First(c => c.name == "0002").bottomNormal.labelCoolTime.text);

                // Reset its rest for the reset price.
                money = User.Point;
                card().SendMessage("OnClick");
                agents.costUsePopup.SendMessage("OnOkClicked");
                s.RunUntil(() => agent.m_cooldownDateTime <= ServerTimer.Now && User.Point == money - table.nResetPoint, 5, "reset");
                s.RunFrames(2);
                Assert.True(card().bottomNormal.go.activeSelf);

                // Take one scouted player for his scout cash and contract (back to the picker and
                // in again: the list shows at once, without the reveal).
                var scouted = page.GetComponentInChildren<MoScoutPlayerUIController>();
                s.Send("btnBack", "OnClick");
                page = Page(s, 3);
                Assert.Equal(table.bScoutPlayerCount, Rows<MoScoutPlayer>(scouted.gridHelper).Length);
                var row = Rows<MoScoutPlayer>(scouted.gridHelper)[0];
                int squad = Team.m_lPlayerList.Count;
                row.OnBuyBtnClicked();
                scouted.scoutPlayerBuyPopup.OnBuyBtnClicked();
                s.RunUntil(() => Team.m_lPlayerList.Count == squad + 1, 5, "scouted player joined");
                Assert.Equal(table.bScoutPlayerCount - 1, Team.m_lAgentPlayerList.Count);

                // The list's time runs out: the client asks to delete it.
                s.RunUntil(() => Team.m_lAgentPlayerList.Count == 0, 10, "list deleted");
                Assert.Empty(Club(s).ScoutPlayers);
                Assert.Empty(s.Errors);
            }
        }
    }

    /// <summary>The market's rules: the server's offers and settlements, the client's price cache, expiry alert and price input.</summary>
    public class MarketRuleTests : EngineTest
    {
        static string Resources => System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>A market of the house's offers (every table player in each market) made at now.</summary>
        (GameServer.GameData, GameServer.MarketState) NewMarket(DateTime now)
        {
            var data = new GameServer.GameData(Resources, _ => { });
            var m = new GameServer.MarketState(folder);
            m.FillHouse(data, now);
            return (data, m);
        }

        [Fact]
        public void AuctionBidsRaiseByTheStepPayTheDifferenceAndOnlyTheWinnerTakesThePlayer()
        {
            var now = DateTime.UtcNow;
            var (_, m) = NewMarket(now);
            var l = m.Listings.First(x => x.Type == 0);
            var a = new GameServer.Account { Csn = 1, Money = 20000 };
            var b = new GameServer.Account { Csn = 2, Money = 20000 };
            int cur = l.CurPrice;

            Assert.Equal(ErrorCode.E_TYPE.MARKET_LOW_PRICE_THEN_CUR_PRICE, m.Bid(a, l, cur, now));
            Assert.Equal(ErrorCode.E_TYPE.MARKET_LOW_PRICE_THEN_CUR_PRICE, m.Bid(a, l, cur + 999, now));
            Assert.Equal(ErrorCode.E_TYPE.MARKET_SUCCESS, m.Bid(a, l, cur + 1000, now));
            Assert.Equal(ErrorCode.E_TYPE.MARKET_SUCCESS, m.Bid(b, l, cur + 2000, now));
            Assert.Equal(ErrorCode.E_TYPE.MARKET_SUCCESS, m.Bid(a, l, cur + 3000, now));
            Assert.Equal(20000u - (uint)(cur + 3000), a.Money);             // the second bid paid only the raise
            Assert.Equal(ErrorCode.E_TYPE.MARKET_NOT_ENOUGH_MONEY, m.Bid(b, l, 30000, now));
            Assert.Equal(ErrorCode.E_TYPE.MARKET_NOT_EXPIRE, m.CanGetPlayer(a, l, now));

            // The outbid club takes its points back; the top bidder can't.
            int back;
            Assert.Equal(ErrorCode.E_TYPE.MARKET_TOP_BIDDER, m.RedeemMoney(a, l, out back));
            Assert.Equal(ErrorCode.E_TYPE.MARKET_SUCCESS, m.RedeemMoney(b, l, out back));
            Assert.Equal(20000u, b.Money);

            var later = now.AddHours(GameServer.MarketState.HouseHours + 1);
            Assert.Equal(ErrorCode.E_TYPE.MARKET_EXPIRE, m.Bid(b, l, cur + 9000, later));
            Assert.Equal(ErrorCode.E_TYPE.MARKET_NOT_TOP_BIDDER, m.CanGetPlayer(b, l, later));
            Assert.Equal(ErrorCode.E_TYPE.MARKET_SUCCESS, m.CanGetPlayer(a, l, later));
        }

        [Fact]
        public void TradeBuysAtThePriceWithTheFeeAndSellersSettleOnlyWhatIsTheirs()
        {
            var now = DateTime.UtcNow;
            var (data, m) = NewMarket(now);
            var t = m.Listings.First(x => x.Type == 1);
            var buyer = new GameServer.Account { Csn = 1, Money = 100000, Cash = 5 };
            Assert.Equal(ErrorCode.E_TYPE.MARKET_TRADE_PRICE_ERROR, m.Bid(buyer, t, t.CurPrice + 1000, now));
            Assert.Equal(ErrorCode.E_TYPE.MARKET_NOT_ENOUGH_TRADE_MARKET_FEE, m.Bid(buyer, t, t.CurPrice, now));
            buyer.Cash = 10;
            Assert.Equal(ErrorCode.E_TYPE.MARKET_SUCCESS, m.Bid(buyer, t, t.CurPrice, now));
            Assert.Equal(0u, buyer.Cash);
            Assert.Equal(100000u - (uint)t.CurPrice, buyer.Money);
            Assert.False(GameServer.MarketState.Open(t, now.AddSeconds(1)));
            Assert.Equal(t.CurPrice, m.WeeklyPrice(data, 1, t.PlayerId, now));   // the week's sale, not the house's value

            // A club's own auction at 200,000: no bids on itself; cancel in the first 5 minutes;
            // after that it waits for the end; a sale pays the price less 10%.
            var seller = new GameServer.Account { Csn = 3 };
            var own = new GameServer.Listing { Srl = 999, Type = 0, SellerCsn = 3, PlayerId = t.PlayerId, StartPrice = 200000, CurPrice = 200000, Start = now, Expire = now.AddHours(24) };
            m.State.Listings.Add(own);
            Assert.Equal(ErrorCode.E_TYPE.MARKET_MY_PLAYER, m.Bid(seller, own, 210000, now));
            Assert.Equal(ErrorCode.E_TYPE.MARKET_NOT_EXPIRE, m.RedeemPlayer(seller, own, now.AddMinutes(6)));
            int total, commission;
            Assert.Equal(ErrorCode.E_TYPE.MARKET_NOT_EXPIRE, m.GetMoney(seller, own, now, out total, out commission));
            Assert.Equal(ErrorCode.E_TYPE.MARKET_NOT_BID, m.GetMoney(seller, own, now.AddDays(2), out total, out commission));
            Assert.Equal(ErrorCode.E_TYPE.MARKET_SUCCESS, m.Bid(new GameServer.Account { Csn = 4, Money = 300000 }, own, 205000, now));
            Assert.Equal(ErrorCode.E_TYPE.MARKET_EXIST_BIDDER, m.RedeemPlayer(seller, own, now));
            Assert.Equal(ErrorCode.E_TYPE.MARKET_NOT_SELLER, m.GetMoney(buyer, own, now.AddDays(2), out total, out commission));
            Assert.Equal(ErrorCode.E_TYPE.MARKET_SUCCESS, m.GetMoney(seller, own, now.AddDays(2), out total, out commission));
            Assert.Equal((20500, 184500, 184500u), (commission, total, seller.Money));
            Assert.Equal(ErrorCode.E_TYPE.MARKET_NOT_SELLER, m.GetMoney(seller, own, now.AddDays(2), out total, out commission));
        }

        [Fact]
        public void WeeklyPricesLastTheDayAndOldExpiredOffersRaiseTheAlertOnce()
        {
            new GameObject("Anchor");                   // where message boxes go
            var timer = MonoSingleton<ServerTimer>.UniqueInstance;
            timer.SetServerTime(new DateTime(2026, 3, 1, 10, 0, 0, DateTimeKind.Utc), 0);
            var manager = new MarketManager();
            manager.UpdateWeeklyPrice(market.E_TYPE.AUCTION, 10001, 1500);
            manager.UpdateWeeklyPrice(market.E_TYPE.AUCTION, 10002, 1600);
            Assert.Equal((1500, 0), (manager.GetWeeklyPrice(market.E_TYPE.AUCTION, 10001), manager.GetWeeklyPrice(market.E_TYPE.TRADE, 10001)));
            timer.SetServerTime(new DateTime(2026, 3, 2, 10, 0, 0, DateTimeKind.Utc), 0);
            manager.UpdateWeeklyPrice(market.E_TYPE.TRADE, 10001, 3000);
            Assert.Equal((0, 3000), (manager.GetWeeklyPrice(market.E_TYPE.AUCTION, 10002), manager.GetWeeklyPrice(market.E_TYPE.TRADE, 10001)));

            // Expired 22 days ago: no alert (it waits for 23).
            var expired = new MarketPlayer { m_nMarketSrl = 1, m_stExprieDate = ServerTimer.Now.AddDays(-22) };
            Load(manager, expired);
            Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(MoMessageBox)));
            // Expired 24 days ago: the alert, once.
            manager = new MarketManager();
            expired.m_stExprieDate = ServerTimer.Now.AddDays(-24);
            Load(manager, expired);
            EngineHost.RunFrames(2);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(MoMessageBox)));
            Load(manager, expired);
            EngineHost.RunFrames(2);
            Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(MoMessageBox)));
        }

        static void Load(MarketManager manager, MarketPlayer sold)
        {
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
            EngineHost.RunFrames(1);
            Assert.Equal("0", input.text);
            maker.SetPrice(1234567);
            Assert.Equal(("1,234,567", 1234567), (input.text, maker.Price));
            maker.SetPrice(-5);
            maker.SetPrice(int.MaxValue);
            Assert.Equal("1,234,567", input.text);
            input.text = "12a34";                       // typed, never submitted
            EngineHost.RunFrames(1);
            Assert.Equal(("1,234", 1234), (input.text, maker.Price));
        }
    }
}
