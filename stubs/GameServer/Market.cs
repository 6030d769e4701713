// Stand-in of the game server: the transfer market (auctions and fixed-price trades, with a house
// seller that keeps every table player on offer), the scouting agents and the youth academy,
// answered from the account state and a market of the server's own (DataDir/market.json).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using NetworkModule;
using Protocol;
using ErrorCode;

namespace GameServer
{
    /// <summary>One offer on the market: the player, its prices, the bids and what is settled.</summary>
    public sealed class Listing
    {
        public ulong Srl;
        public int Type;                    // market.E_TYPE: 0 auction, 1 trade
        public uint SellerCsn;              // 0: the house
        public ulong PlayerSrl;             // the seller's player (0 for the house)
        public int PlayerId;
        public int StartPrice, CurPrice;
        public DateTime Start, Expire;
        public uint TopBidderCsn;
        /// <summary>Points each bidder has put in and not taken back.</summary>
        public Dictionary<uint, int> Bids = new Dictionary<uint, int>();
        public bool SellerDone, BuyerDone;
        /// <summary>A sold player who has left the seller's club and waits for the buyer.</summary>
        public Player Held;
    }

    /// <summary>The market's listings, saved after each change.</summary>
    public sealed class MarketState
    {
        public const int HouseHours = 24;
        public const int PageSize = 50;
        // IC_MarketConstValueInfo: auction register fee (points), trade register fee (cash),
        // lowest start price, lowest manager level.
        public const int AuctionRegisterFee = 100, TradeRegisterFee = 1, StartPrice = 1000, MinimumLevel = 1;

        public sealed class FileForm
        {
            public ulong NextSrl = 1;
            public List<Listing> Listings = new List<Listing>();
            /// <summary>Closing prices: (type, player id, when, price).</summary>
            public List<(int Type, int PlayerId, DateTime When, int Price)> Sales = new List<(int, int, DateTime, int)>();
        }

        static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
        readonly string path;
        public FileForm State = new FileForm();

        public MarketState(string dataDir)
        {
            path = Path.Combine(dataDir, "market.json");
            if (File.Exists(path)) State = JsonSerializer.Deserialize<FileForm>(File.ReadAllText(path), json) ?? new FileForm();
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(State, json));
            File.Move(path + ".tmp", path, true);
        }

        public IEnumerable<Listing> Listings => State.Listings;
        public Listing Find(int type, ulong srl) => State.Listings.FirstOrDefault(l => l.Type == type && l.Srl == srl);

        /// <summary>The house's value of a table player: its score sum, to the hundred.</summary>
        public static int BasePrice(GameData data, int playerId)
        {
            GameData.PlayerRow r;
            return data.Players.TryGetValue(playerId, out r) ? Math.Max(100, r.ScoreSum / 100 * 100) : StartPrice;
        }

        /// <summary>The average closing price of the last 7 days, or the house's value when nothing sold.</summary>
        public int WeeklyPrice(GameData data, int type, int playerId, DateTime now)
        {
            var sold = State.Sales.Where(x => x.Type == type && x.PlayerId == playerId && x.When > now.AddDays(-7)).ToList();
            return sold.Count > 0 ? (int)sold.Average(x => x.Price) : BasePrice(data, playerId);
        }

        public static bool Open(Listing l, DateTime now) => l.Expire > now;

        /// <summary>
        /// Keeps one open house offer of each table player in each market: an auction from the
        /// player's value, a trade at twice it. Returns whether anything was added.
        /// </summary>
        public bool FillHouse(GameData data, DateTime now)
        {
            bool added = false;
            for (int type = 0; type < 2; type++)
                foreach (var row in data.Players.Values)
                {
                    if (State.Listings.Any(l => l.SellerCsn == 0 && l.Type == type && l.PlayerId == row.Id && Open(l, now))) continue;
                    int price = BasePrice(data, row.Id) * (type == 0 ? 1 : 2);
                    State.Listings.Add(new Listing
                    {
                        Srl = State.NextSrl++, Type = type, PlayerId = row.Id, StartPrice = price, CurPrice = price,
                        Start = now, Expire = now.AddHours(HouseHours),
                    });
                    added = true;
                }
            return added;
        }

        /// <summary>The least raise on a price (MarketManager.GetMinimumAddPrice).</summary>
        public static int MinimumAdd(int price) => price <= 100000 ? 1000 : price <= 999999 ? 5000 : 10000;

        /// <summary>The trade buyer's fee in cash (MarketManager.GetTradeMarketFee).</summary>
        public static int TradeFee(int price) => price == 0 ? 0 : price < 100000 ? 10 : price < 300000 ? 15 : price < 600000 ? 20 : 25;

        /// <summary>The seller's commission (MarketManager.GetCommission).</summary>
        public static int Commission(int price, int type)
        {
            int per = type != 0 ? 7 : price <= 100000 ? 5 : price <= 500000 ? 10 : price <= 1000000 ? 15 : 20;
            return price * per / 100;
        }

        /// <summary>
        /// A bid of csn: an auction bid must beat the current price by the least raise (the first
        /// may equal the start price plus it) and the bidder pays only what it adds to its own
        /// earlier bid; a trade buys at the price, paying the fee in cash, and closes the offer.
        /// </summary>
        public E_TYPE Bid(Account a, Listing l, int price, DateTime now)
        {
            if (l == null) return E_TYPE.MARKET_ERROR;
            if (!Open(l, now)) return E_TYPE.MARKET_EXPIRE;
            if (l.SellerCsn == a.Csn) return E_TYPE.MARKET_MY_PLAYER;
            int mine;
            l.Bids.TryGetValue(a.Csn, out mine);
            if (l.Type == 0)
            {
                if (price <= l.CurPrice) return E_TYPE.MARKET_LOW_PRICE_THEN_CUR_PRICE;
                if (price - l.CurPrice < MinimumAdd(l.CurPrice)) return E_TYPE.MARKET_LOW_PRICE_THEN_CUR_PRICE;
                if (a.Money < price - mine) return E_TYPE.MARKET_NOT_ENOUGH_MONEY;
                a.Money -= (uint)(price - mine);
                l.Bids[a.Csn] = price;
                l.CurPrice = price;
                l.TopBidderCsn = a.Csn;
                return E_TYPE.MARKET_SUCCESS;
            }
            if (price != l.CurPrice) return E_TYPE.MARKET_TRADE_PRICE_ERROR;
            int fee = TradeFee(price);
            if (a.Cash < fee) return E_TYPE.MARKET_NOT_ENOUGH_TRADE_MARKET_FEE;
            if (a.Money < price) return E_TYPE.MARKET_NOT_ENOUGH_MONEY;
            a.Money -= (uint)price;
            a.Cash -= (uint)fee;
            l.Bids[a.Csn] = price;
            l.TopBidderCsn = a.Csn;
            l.Expire = now;
            State.Sales.Add((l.Type, l.PlayerId, now, price));
            return E_TYPE.MARKET_SUCCESS;
        }

        /// <summary>The winner takes the player once the offer has closed.</summary>
        public E_TYPE CanGetPlayer(Account a, Listing l, DateTime now)
        {
            if (l == null) return E_TYPE.MARKET_ERROR;
            if (Open(l, now)) return E_TYPE.MARKET_NOT_EXPIRE;
            if (l.TopBidderCsn != a.Csn || l.BuyerDone) return E_TYPE.MARKET_NOT_TOP_BIDDER;
            return E_TYPE.MARKET_SUCCESS;
        }

        /// <summary>The seller collects the price less the commission once the offer has closed with a buyer.</summary>
        public E_TYPE GetMoney(Account a, Listing l, DateTime now, out int total, out int commission)
        {
            total = commission = 0;
            if (l == null) return E_TYPE.MARKET_ERROR;
            if (l.SellerCsn != a.Csn || l.SellerDone) return E_TYPE.MARKET_NOT_SELLER;
            if (Open(l, now)) return E_TYPE.MARKET_NOT_EXPIRE;
            if (l.TopBidderCsn == 0) return E_TYPE.MARKET_NOT_BID;
            commission = Commission(l.CurPrice, l.Type);
            total = l.CurPrice - commission;
            a.Money += (uint)total;
            l.SellerDone = true;
            return E_TYPE.MARKET_SUCCESS;
        }

        /// <summary>
        /// The seller takes back a player nobody bid on: once the offer has closed, or within 5
        /// minutes of putting it up (the cancel).
        /// </summary>
        public E_TYPE RedeemPlayer(Account a, Listing l, DateTime now)
        {
            if (l == null) return E_TYPE.MARKET_ERROR;
            if (l.SellerCsn != a.Csn || l.SellerDone) return E_TYPE.MARKET_NOT_SELLER;
            if (l.TopBidderCsn != 0) return E_TYPE.MARKET_EXIST_BIDDER;
            if (Open(l, now) && now > l.Start.AddMinutes(5)) return E_TYPE.MARKET_NOT_EXPIRE;
            l.SellerDone = true;
            if (Open(l, now)) l.Expire = now;
            return E_TYPE.MARKET_SUCCESS;
        }

        /// <summary>An outbid bidder takes back its points.</summary>
        public E_TYPE RedeemMoney(Account a, Listing l, out int money)
        {
            money = 0;
            if (l == null) return E_TYPE.MARKET_ERROR;
            if (!l.Bids.TryGetValue(a.Csn, out money)) return E_TYPE.MARKET_NOT_BID;
            if (l.TopBidderCsn == a.Csn) { money = 0; return E_TYPE.MARKET_TOP_BIDDER; }
            l.Bids.Remove(a.Csn);
            a.Money += (uint)money;
            return E_TYPE.MARKET_SUCCESS;
        }

        /// <summary>Offers of the club's that are not settled.</summary>
        public IEnumerable<Listing> SellList(Account a, int type) =>
            State.Listings.Where(l => l.Type == type && l.SellerCsn == a.Csn && !l.SellerDone);

        /// <summary>Offers the club holds points in, or won and has not taken.</summary>
        public IEnumerable<Listing> BidList(Account a, int type) =>
            State.Listings.Where(l => l.Type == type && l.Bids.ContainsKey(a.Csn) && !(l.TopBidderCsn == a.Csn && l.BuyerDone));

        /// <summary>When an auction closes, its price counts as a sale of the week.</summary>
        public void CloseAuctions(DateTime now)
        {
            foreach (var l in State.Listings)
                if (l.Type == 0 && l.TopBidderCsn != 0 && !Open(l, now) && !State.Sales.Any(x => x.When == l.Expire && x.PlayerId == l.PlayerId))
                    State.Sales.Add((l.Type, l.PlayerId, l.Expire, l.CurPrice));
        }
    }

    public sealed partial class Server
    {
        MarketState market;
        /// <summary>The transfer market of this server.</summary>
        public MarketState Market => market ??= new MarketState(Settings.DataDir);
    }

    static class Market
    {
        static void SendMoney(Session s) =>
            s.Send(EINTERCLIENT.IC_UpdateMoney, o => { o.Encode4(s.Account.Cash); o.Encode4(s.Account.Money); o.Encode4(s.Account.FriendPoint); });

        static void Save(Session s)
        {
            s.Server.Market.Save();
            s.Server.Accounts.Save();
        }

        /// <summary>MarketPlayer.DecodeFrom; a bid entry adds the club's own bid (MyBidMarketPlayer).</summary>
        static void EncodeListing(OutPacket o, Listing l, uint? myCsn = null)
        {
            o.Encode8(l.Srl);
            o.Encode4(l.SellerCsn);
            o.Encode8(l.PlayerSrl);
            o.Encode4(l.PlayerId);
            o.Encode4(l.StartPrice);
            o.EncodeUtc(l.Start);
            o.EncodeUtc(l.Expire);
            o.Encode4(l.TopBidderCsn);
            o.Encode4(l.CurPrice);
            if (myCsn != null)
            {
                int mine;
                l.Bids.TryGetValue(myCsn.Value, out mine);
                o.Encode4(mine);
            }
        }

        /// <summary>
        /// CI_MarketList(u32 type, u32 playerId, u32 page) → IC_MarketList(type, playerId, page, ...):
        /// the open offers of that type (of that player when given), 50 a page. For all players each
        /// entry is followed by its weekly price; for one player the weekly price comes first.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_MarketList)]
        static void OnMarketList(Session s, InPacket p)
        {
            int type = (int)p.Decode4();
            int playerId = (int)p.Decode4();
            int page = (int)p.Decode4();
            var m = s.Server.Market;
            var data = s.Server.Data;
            var now = Clock.Now;
            if (m.FillHouse(data, now)) m.Save();
            var list = m.Listings.Where(l => l.Type == type && MarketState.Open(l, now) && (playerId == 0 || l.PlayerId == playerId))
                .OrderBy(l => l.Expire).ThenBy(l => l.Srl).Skip(Math.Max(0, page - 1) * MarketState.PageSize).Take(MarketState.PageSize).ToList();
            s.Send(EINTERCLIENT.IC_MarketList, o =>
            {
                o.Encode4(type);
                o.Encode4(playerId);
                o.Encode4(page);
                if (playerId != 0) o.Encode4(m.WeeklyPrice(data, type, playerId, now));
                o.Encode4((uint)list.Count);
                foreach (var l in list)
                {
                    EncodeListing(o, l);
                    if (playerId == 0) o.Encode4(m.WeeklyPrice(data, type, l.PlayerId, now));
                }
            });
        }

        /// <summary>CI_MarketWeeklyPrice(u32 type, u32 n, n×u32 playerId) → IC_MarketWeeklyPrice(type, n×(id, price)).</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_MarketWeeklyPrice)]
        static void OnMarketWeeklyPrice(Session s, InPacket p)
        {
            int type = (int)p.Decode4();
            uint n = p.Decode4();
            var ids = new List<int>();
            for (uint i = 0; i < n; i++) ids.Add((int)p.Decode4());
            var m = s.Server.Market;
            var now = Clock.Now;
            m.CloseAuctions(now);
            s.Send(EINTERCLIENT.IC_MarketWeeklyPrice, o =>
            {
                o.Encode4(type);
                o.Encode4((uint)ids.Count);
                foreach (var id in ids) { o.Encode4(id); o.Encode4(m.WeeklyPrice(s.Server.Data, type, id, now)); }
            });
        }

        /// <summary>
        /// CI_MarketMySellList(u32 type) → IC_MarketConstValueInfo (the fees and limits, with the
        /// first list), then IC_MarketMySellList(success, type, n×MarketPlayer).
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_MarketMySellList)]
        static void OnMarketMySellList(Session s, InPacket p)
        {
            int type = (int)p.Decode4();
            if (s.Account == null) return;
            if (type == 0)
                s.Send(EINTERCLIENT.IC_MarketConstValueInfo, o =>
                {
                    o.Encode4(MarketState.AuctionRegisterFee);
                    o.Encode4(MarketState.TradeRegisterFee);
                    o.Encode4(MarketState.StartPrice);
                    o.Encode4(MarketState.MinimumLevel);
                });
            var list = s.Server.Market.SellList(s.Account, type).ToList();
            s.Send(EINTERCLIENT.IC_MarketMySellList, o =>
            {
                o.Encode4((uint)E_TYPE.MARKET_SUCCESS);
                o.Encode4(type);
                o.Encode4((uint)list.Count);
                foreach (var l in list) EncodeListing(o, l);
            });
        }

        /// <summary>CI_MarketMyBidList(u32 type) → IC_MarketMyBidList(success, type, n×MyBidMarketPlayer).</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_MarketMyBidList)]
        static void OnMarketMyBidList(Session s, InPacket p)
        {
            int type = (int)p.Decode4();
            if (s.Account == null) return;
            var list = s.Server.Market.BidList(s.Account, type).ToList();
            s.Send(EINTERCLIENT.IC_MarketMyBidList, o =>
            {
                o.Encode4((uint)E_TYPE.MARKET_SUCCESS);
                o.Encode4(type);
                o.Encode4((uint)list.Count);
                foreach (var l in list) EncodeListing(o, l, s.Account.Csn);
            });
        }

        /// <summary>CI_MarketPlayerInfo(u32 type, u32 n, n×u64 srl) → IC_MarketPlayerInfo(type, n×MarketPlayer) of those found.</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_MarketPlayerInfo)]
        static void OnMarketPlayerInfo(Session s, InPacket p)
        {
            int type = (int)p.Decode4();
            uint n = p.Decode4();
            var list = new List<Listing>();
            for (uint i = 0; i < n; i++)
            {
                var l = s.Server.Market.Find(type, p.Decode8());
                if (l != null) list.Add(l);
            }
            s.Send(EINTERCLIENT.IC_MarketPlayerInfo, o =>
            {
                o.Encode4(type);
                o.Encode4((uint)list.Count);
                foreach (var l in list) EncodeListing(o, l);
            });
        }

        /// <summary>
        /// CI_MarketBid(u32 type, u64 srl, u32 price) → IC_MarketBid(rc, type, MyBidMarketPlayer)
        /// and IC_UpdateMoney. On an error the entry goes as it stands (an unknown one with serial
        /// -1, which the client drops).
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_MarketBid)]
        static void OnMarketBid(Session s, InPacket p)
        {
            int type = (int)p.Decode4();
            ulong srl = p.Decode8();
            int price = (int)p.Decode4();
            var a = s.Account;
            if (a == null) return;
            var l = s.Server.Market.Find(type, srl);
            var rc = s.Server.Market.Bid(a, l, price, Clock.Now);
            if (rc == E_TYPE.MARKET_SUCCESS) Save(s);
            s.Send(EINTERCLIENT.IC_MarketBid, o =>
            {
                o.Encode4((uint)rc);
                o.Encode4(type);
                if (l != null) EncodeListing(o, l, a.Csn);
                else EncodeListing(o, new Listing { Srl = ulong.MaxValue }, a.Csn);
            });
            if (rc == E_TYPE.MARKET_SUCCESS) SendMoney(s);
        }

        /// <summary>
        /// CI_MarketGetPlayer(u32 type, u64 srl, u32 playerId, u8 contractDays) → IC_MarketGetPlayer(rc,
        /// type, srl, PlayerInfo): the won player joins the squad (out of the seller's club, or a
        /// new one from the house) with a contract of those days.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_MarketGetPlayer)]
        static void OnMarketGetPlayer(Session s, InPacket p)
        {
            int type = (int)p.Decode4();
            ulong srl = p.Decode8();
            p.Decode4();
            int days = p.Decode1();
            var a = s.Account;
            if (a == null) return;
            var l = s.Server.Market.Find(type, srl);
            var rc = s.Server.Market.CanGetPlayer(a, l, Clock.Now);
            if (rc != E_TYPE.MARKET_SUCCESS)
            {
                s.Send(EINTERCLIENT.IC_MarketGetPlayer, o => o.Encode4((uint)rc));
                return;
            }
            Player x = null;
            var seller = l.SellerCsn != 0 ? s.Server.Accounts.ByCsn(l.SellerCsn) : null;
            if ((x = l.Held) != null || seller != null && (x = seller.Players.FirstOrDefault(y => y.Srl == l.PlayerSrl)) != null)
            {
                if (seller != null) seller.Players.Remove(x);
                l.Held = null;
                x.Slot = -1;
                x.Lock = 0;
                x.Untradeable = 0;
                a.AddPlayer(x);
            }
            else x = a.AddPlayer(l.PlayerId);
            x.ContractDays = (ushort)(days > 0 ? days : 30);
            x.ContractEnd = Clock.Now.AddDays(x.ContractDays);
            l.BuyerDone = true;
            l.Bids.Remove(a.Csn);
            Save(s);
            s.Send(EINTERCLIENT.IC_MarketGetPlayer, o =>
            {
                o.Encode4((uint)E_TYPE.MARKET_SUCCESS);
                o.Encode4(type);
                o.Encode8(l.Srl);
                LoginFlow.EncodePlayer(o, a, x);
            });
        }

        /// <summary>
        /// CI_MarketRegister(u32 type, u64 playerSrl, u32 playerId, u32 price, u32 hours) →
        /// IC_MarketRegister(rc, type, MarketPlayer) and IC_UpdateMoney: the register fee (points
        /// for an auction, cash for a trade) is paid and the player is locked until sold or taken
        /// back. Refused for a player not the club's, already on offer or untradeable, a price
        /// under the start price, or a fee the club can't pay.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_MarketRegister)]
        static void OnMarketRegister(Session s, InPacket p)
        {
            int type = (int)p.Decode4();
            ulong playerSrl = p.Decode8();
            p.Decode4();
            int price = (int)p.Decode4();
            int hours = (int)p.Decode4();
            var a = s.Account;
            if (a == null) return;
            var x = a.Players.FirstOrDefault(y => y.Srl == playerSrl);
            var rc = E_TYPE.MARKET_SUCCESS;
            if (x == null) rc = E_TYPE.MARKET_ERROR;
            else if (x.Lock != 0) rc = E_TYPE.MARKET_EXIST_PLAYER;
            else if (x.Untradeable != 0) rc = E_TYPE.MARKET_UNTRADEABLE_START_PLAYER;
            else if (price < MarketState.StartPrice) rc = E_TYPE.MARKET_START_PRICE_ZERO;
            else if (a.Level < MarketState.MinimumLevel) rc = E_TYPE.MARKET_NOT_ENOUGH_USER_LEVEL;
            else if (type == 0 ? a.Money < MarketState.AuctionRegisterFee : a.Cash < MarketState.TradeRegisterFee) rc = E_TYPE.MARKET_NOT_ENOUGH_REGISTER_FEE;
            if (rc != E_TYPE.MARKET_SUCCESS)
            {
                s.Send(EINTERCLIENT.IC_MarketRegister, o => o.Encode4((uint)rc));
                return;
            }
            if (type == 0) a.Money -= MarketState.AuctionRegisterFee;
            else a.Cash -= MarketState.TradeRegisterFee;
            x.Lock = 1;
            var now = Clock.Now;
            var m = s.Server.Market;
            var l = new Listing
            {
                Srl = m.State.NextSrl++, Type = type, SellerCsn = a.Csn, PlayerSrl = x.Srl, PlayerId = x.PlayerId,
                StartPrice = price, CurPrice = price, Start = now, Expire = now.AddHours(hours > 0 ? hours : 24),
            };
            m.State.Listings.Add(l);
            Save(s);
            s.Send(EINTERCLIENT.IC_MarketRegister, o =>
            {
                o.Encode4((uint)E_TYPE.MARKET_SUCCESS);
                o.Encode4(type);
                EncodeListing(o, l);
            });
            SendMoney(s);
        }

        /// <summary>
        /// CI_MarketGetMoney(u32 type, u64 srl) → IC_MarketGetMoney(rc, type, srl, playerSrl, total,
        /// commission), IC_Update_Team and IC_UpdateMoney: the seller of a sold player takes the price
        /// less the commission; the player leaves the club if the buyer has not taken him yet, and the
        /// client's squad.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_MarketGetMoney)]
        static void OnMarketGetMoney(Session s, InPacket p)
        {
            int type = (int)p.Decode4();
            ulong srl = p.Decode8();
            var a = s.Account;
            if (a == null) return;
            var l = s.Server.Market.Find(type, srl);
            int total, commission;
            var rc = s.Server.Market.GetMoney(a, l, Clock.Now, out total, out commission);
            if (rc != E_TYPE.MARKET_SUCCESS)
            {
                s.Send(EINTERCLIENT.IC_MarketGetMoney, o => o.Encode4((uint)rc));
                return;
            }
            var sold = a.Players.FirstOrDefault(y => y.Srl == l.PlayerSrl);
            if (sold != null && !l.BuyerDone)
            {
                a.Players.Remove(sold);
                l.Held = sold;
            }
            Save(s);
            s.Send(EINTERCLIENT.IC_MarketGetMoney, o =>
            {
                o.Encode4((uint)E_TYPE.MARKET_SUCCESS);
                o.Encode4(type);
                o.Encode8(l.Srl);
                o.Encode8(l.PlayerSrl);
                o.Encode4(total);
                o.Encode4(commission);
            });
            s.Send(EINTERCLIENT.IC_Update_Team, o => LoginFlow.EncodeTeamInfo(o, a, s.Server.Data));
            SendMoney(s);
        }

        /// <summary>CI_MarketRedeemPlayer(u32 type, u64 srl) → IC_MarketRedeemPlayer(rc, type, srl, playerSrl): the unsold player is free again.</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_MarketRedeemPlayer)]
        static void OnMarketRedeemPlayer(Session s, InPacket p)
        {
            int type = (int)p.Decode4();
            ulong srl = p.Decode8();
            var a = s.Account;
            if (a == null) return;
            var l = s.Server.Market.Find(type, srl);
            var rc = s.Server.Market.RedeemPlayer(a, l, Clock.Now);
            if (rc != E_TYPE.MARKET_SUCCESS)
            {
                s.Send(EINTERCLIENT.IC_MarketRedeemPlayer, o => o.Encode4((uint)rc));
                return;
            }
            var x = a.Players.FirstOrDefault(y => y.Srl == l.PlayerSrl);
            if (x != null) x.Lock = 0;
            Save(s);
            s.Send(EINTERCLIENT.IC_MarketRedeemPlayer, o =>
            {
                o.Encode4((uint)E_TYPE.MARKET_SUCCESS);
                o.Encode4(type);
                o.Encode8(l.Srl);
                o.Encode8(l.PlayerSrl);
            });
        }

        /// <summary>CI_MarketRedeemMoney(u32 type, u64 srl) → IC_MarketRedeemMoney(rc, type, srl, money) and IC_UpdateMoney.</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_MarketRedeemMoney)]
        static void OnMarketRedeemMoney(Session s, InPacket p)
        {
            int type = (int)p.Decode4();
            ulong srl = p.Decode8();
            var a = s.Account;
            if (a == null) return;
            var l = s.Server.Market.Find(type, srl);
            int money;
            var rc = s.Server.Market.RedeemMoney(a, l, out money);
            if (rc != E_TYPE.MARKET_SUCCESS)
            {
                s.Send(EINTERCLIENT.IC_MarketRedeemMoney, o => o.Encode4((uint)rc));
                return;
            }
            Save(s);
            s.Send(EINTERCLIENT.IC_MarketRedeemMoney, o =>
            {
                o.Encode4((uint)E_TYPE.MARKET_SUCCESS);
                o.Encode4(type);
                o.Encode8(l.Srl);
                o.Encode4(money);
            });
            SendMoney(s);
        }
    }

    /// <summary>The scouting agents (tfdata/agent) and the youth academy of a club.</summary>
    public static class Scouting
    {
        public sealed class AgentRow
        {
            public int Id, Enable, Quality, Count;
            public long Cooldown, PricePoint, PriceCash, PriceFP, ResetPoint, ResetCash;
            public bool Resettable;
        }

        static readonly Random random = new Random();
        static Dictionary<int, AgentRow> agents;
        static Dictionary<int, int> grades;

        static IEnumerable<string[]> Rows(GameData data, string file)
        {
            var path = Path.Combine(data.ResourcesDir, "tfdata", file);
            if (!File.Exists(path)) yield break;
            var rows = File.ReadAllText(path).Split('~');
            for (int i = 0; i < rows.Length - 1; i++)
            {
                var row = rows[i].Trim('\r', '\n', ' ', '\t', '\uFEFF');
                if (row.Length > 0) yield return row.Split('|');
            }
        }

        static long L(string[] c, int i) { long v; return i < c.Length && long.TryParse(c[i], out v) ? v : 0; }

        /// <summary>tfdata/agent as TFPermanentData.LoadAgentTable reads it (the third column is skipped).</summary>
        public static Dictionary<int, AgentRow> Agents(GameData data)
        {
            if (agents != null) return agents;
            var d = new Dictionary<int, AgentRow>();
            foreach (var c in Rows(data, "agent.txt"))
            {
                var r = new AgentRow
                {
                    Id = (int)L(c, 0), Enable = (int)L(c, 1), Quality = (int)L(c, 4), Cooldown = L(c, 5), Count = (int)L(c, 6),
                    PricePoint = L(c, 7), PriceCash = L(c, 8), PriceFP = L(c, 9), Resettable = L(c, 10) == 1, ResetPoint = L(c, 11), ResetCash = L(c, 12),
                };
                if (!d.ContainsKey(r.Id)) d.Add(r.Id, r);
            }
            return agents = d;
        }

        /// <summary>The grade of a table player ×100, as TFPermanentData stores it.</summary>
        static int Grade(GameData data, int playerId)
        {
            if (grades == null)
            {
                var d = new Dictionary<int, int>();
                foreach (var c in Rows(data, "player.txt"))
                {
                    float g;
                    if (c.Length > 10 && float.TryParse(c[10], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out g))
                        d[(int)L(c, 0)] = (int)(g * 100f);
                }
                grades = d;
            }
            int v;
            return grades.TryGetValue(playerId, out v) ? v : 0;
        }

        /// <summary>The cash a scouted player costs (PlayerInfo.GetScoutCash).</summary>
        public static int ScoutCash(GameData data, int playerId)
        {
            int t = 148 - Grade(data, playerId) / 100;
            return t * t * t / 15500;
        }

        /// <summary>The points of a 30-day contract of a new player (PlayerInfo.GetContractPrice).</summary>
        public static int ContractPoints(GameData data, Player x)
        {
            GameData.PlayerRow row;
            data.Players.TryGetValue(x.PlayerId, out row);
            int statSum = 0;
            for (int i = 0; i < 18; i++) statSum += (row != null ? row.Score[i] : 0) + x.Attr[i];
            int age = row != null ? Clock.Now.Year - row.BirthYear : 0;
            return Squad.ContractPrice(x.ContractDays, statSum, age, 30, data.ContractReduce());
        }

        /// <summary>A player of the table the club does not have yet, not already offered to it.</summary>
        static Player NewCandidate(Account a, GameData data, List<GameData.PlayerRow> pool)
        {
            var taken = new HashSet<int>(a.Players.Select(x => x.PlayerId).Concat(a.ScoutPlayers.Select(x => x.PlayerId)).Concat(a.YouthPlayers.Select(x => x.PlayerId)));
            var free = pool.Where(r => !taken.Contains(r.Id)).ToList();
            if (free.Count == 0) return null;
            GameData.PlayerRow row;
            lock (random) row = free[random.Next(free.Count)];
            return new Player { Srl = ((ulong)a.Csn << 24) + a.NextSrl++, PlayerId = row.Id, ContractEnd = Clock.Now.AddDays(30) };
        }

        /// <summary>
        /// The players an agent finds: its count of table players the club lacks, from the best
        /// third of them for quality 3, the best two thirds for 2, any for 1.
        /// </summary>
        public static List<Player> Scout(Account a, GameData data, AgentRow agent)
        {
            var all = data.Players.Values.OrderByDescending(r => r.ScoreSum).ToList();
            int q = Math.Max(1, Math.Min(3, agent.Quality));
            var pool = all.Take(Math.Max(agent.Count, all.Count * q / 3)).ToList();
            var found = new List<Player>();
            for (int i = 0; i < agent.Count; i++)
            {
                var x = NewCandidate(a, data, pool);
                if (x == null) break;
                a.ScoutPlayers.Add(x);
                found.Add(x);
            }
            return found;
        }

        /// <summary>The agent's cooldown in seconds: its minutes, less the facility's scout effect percent (none built here).</summary>
        public static long CooldownSeconds(AgentRow agent, int effectPercent = 0)
        {
            double sec = agent.Cooldown * 60.0;
            if (effectPercent > 0) sec -= sec / 100.0 * effectPercent;
            return (long)sec;
        }

        /// <summary>Fills the youth academy up to its youth count (facility effect YOUTH_PLAYER_COUNT; none without one) from the table players the club lacks.</summary>
        public static void FillYouth(Account a, GameData data)
        {
            var pool = data.Players.Values.ToList();
            int count = Club.EffectSum(data, a, Constant.FACILITY_EFFECT.FACILITY_EFFECT_YOUTH_PLAYER_COUNT);
            while (a.YouthPlayers.Count < count)
            {
                var x = NewCandidate(a, data, pool);
                if (x == null) break;
                a.YouthPlayers.Add(x);
            }
        }

        /// <summary>TeamInfo agents: u8 n×(u32 id, u64 cooldown seconds left), u8 n×PlayerInfo (the scouted players).</summary>
        public static void EncodeAgents(OutPacket o, Account a)
        {
            var now = Clock.Now;
            o.Encode1((byte)a.AgentCooldowns.Count);
            foreach (var kv in a.AgentCooldowns)
            {
                o.Encode4(kv.Key);
                o.Encode8((ulong)Math.Max(0, (long)(kv.Value - now).TotalSeconds));
            }
            o.Encode1((byte)a.ScoutPlayers.Count);
            foreach (var x in a.ScoutPlayers) LoginFlow.EncodePlayer(o, a, x);
        }

        /// <summary>TeamInfo youth: u8 n×PlayerInfo, the academy filled first.</summary>
        public static void EncodeYouth(OutPacket o, Account a, GameData data)
        {
            FillYouth(a, data);
            o.Encode1((byte)a.YouthPlayers.Count);
            foreach (var x in a.YouthPlayers) LoginFlow.EncodePlayer(o, a, x);
        }

        static void SendMoney(Session s) =>
            s.Send(EINTERCLIENT.IC_UpdateMoney, o => { o.Encode4(s.Account.Cash); o.Encode4(s.Account.Money); o.Encode4(s.Account.FriendPoint); });

        static void SendError(Session s, E_TYPE rc) => s.Send(EINTERCLIENT.IC_ErrorCode, o => o.Encode4((uint)rc));

        /// <summary>
        /// CI_AgentStart(u32 agentId) → IC_UpdateFullAgentData (the agents' cooldowns and the new
        /// scouted list), IC_UpdateFreeData (when the list goes) and IC_UpdateMoney: the agent's
        /// price is paid, it finds its players (added to a list still on offer) and rests for its
        /// cooldown. Refused (IC_ErrorCode) for an agent unknown or disabled, resting,
        /// or a price the club can't pay.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_AgentStart)]
        static void OnAgentStart(Session s, InPacket p)
        {
            int id = (int)p.Decode4();
            var a = s.Account;
            if (a == null) return;
            AgentRow agent;
            DateTime cool;
            var now = Clock.Now;
            if (!Agents(s.Server.Data).TryGetValue(id, out agent) || agent.Enable == 0) { SendError(s, E_TYPE.ITEM_NO_INFO); return; }
            if (a.AgentCooldowns.TryGetValue(id, out cool) && cool > now) { SendError(s, E_TYPE.ITEM_NO_INFO); return; }
            if (a.Money < agent.PricePoint) { SendError(s, E_TYPE.ITEM_NOT_ENOUGH_POINT); return; }
            if (a.Cash < agent.PriceCash) { SendError(s, E_TYPE.ITEM_NOT_ENOUGH_CASH); return; }
            if (a.FriendPoint < agent.PriceFP) { SendError(s, E_TYPE.ITEM_NOT_ENOUGH_FP); return; }
            a.Money -= (uint)agent.PricePoint;
            a.Cash -= (uint)agent.PriceCash;
            a.FriendPoint -= (uint)agent.PriceFP;
            a.AgentCooldowns[id] = now.AddSeconds(CooldownSeconds(agent));
            if (a.ScoutListEnd <= now) a.ScoutPlayers.Clear();
            Scout(a, s.Server.Data, agent);
            a.ScoutListEnd = now.AddSeconds(s.Server.Settings.ScoutListSeconds);
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_UpdateFullAgentData, o => EncodeAgents(o, a));
            // When the list goes (yyyyMMddHHmmss, UTC): the client counts down to it and then asks to delete it.
            s.Send(EINTERCLIENT.IC_UpdateFreeData, o => Club.FreeDataEntry(o, FreeData.E_ID.SCOUT_PLAYER_DEL_TIME, 0, a.ScoutListEnd.ToString("yyyyMMddHHmmss")));
            SendMoney(s);
        }

        /// <summary>
        /// CI_AgentCooldownReset(u32 agentId) → IC_AgentCoolTimeReset(u32 id, CAgent) and
        /// IC_UpdateMoney: a resting agent that allows it is ready at once for its reset price.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_AgentCooldownReset)]
        static void OnAgentCooldownReset(Session s, InPacket p)
        {
            int id = (int)p.Decode4();
            var a = s.Account;
            if (a == null) return;
            AgentRow agent;
            DateTime cool;
            if (!Agents(s.Server.Data).TryGetValue(id, out agent) || !agent.Resettable
                || !a.AgentCooldowns.TryGetValue(id, out cool) || cool <= Clock.Now) { SendError(s, E_TYPE.ITEM_NO_INFO); return; }
            if (a.Money < agent.ResetPoint) { SendError(s, E_TYPE.ITEM_NOT_ENOUGH_POINT); return; }
            if (a.Cash < agent.ResetCash) { SendError(s, E_TYPE.ITEM_NOT_ENOUGH_CASH); return; }
            a.Money -= (uint)agent.ResetPoint;
            a.Cash -= (uint)agent.ResetCash;
            a.AgentCooldowns[id] = Clock.Now;
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_AgentCoolTimeReset, o => { o.Encode4(id); o.Encode4(id); o.Encode8((ulong)0); });
            SendMoney(s);
        }

        /// <summary>
        /// CI_AgentGetPlayer(u64 srl) → IC_ScoutPlayerResult(u64 srl, PlayerInfo) and
        /// IC_UpdateMoney: the scouted player joins the squad for his scout cash and a 30-day
        /// contract in points.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_AgentGetPlayer)]
        static void OnAgentGetPlayer(Session s, InPacket p)
        {
            ulong srl = p.Decode8();
            var a = s.Account;
            if (a == null) return;
            var data = s.Server.Data;
            var x = a.ScoutPlayers.FirstOrDefault(y => y.Srl == srl);
            if (x == null) { SendError(s, E_TYPE.ITEM_NO_INFO); return; }
            int cash = ScoutCash(data, x.PlayerId), points = ContractPoints(data, x);
            if (a.Money < points) { SendError(s, E_TYPE.ITEM_NOT_ENOUGH_POINT); return; }
            if (a.Cash < cash) { SendError(s, E_TYPE.ITEM_NOT_ENOUGH_CASH); return; }
            a.Money -= (uint)points;
            a.Cash -= (uint)cash;
            a.ScoutPlayers.Remove(x);
            x.ContractEnd = Clock.Now.AddDays(x.ContractDays);
            a.AddPlayer(x);
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_ScoutPlayerResult, o => { o.Encode8(srl); LoginFlow.EncodePlayer(o, a, x); });
            SendMoney(s);
        }

        /// <summary>CI_ScoutPlayerListDelete → IC_ScoutPlayerListDelete(true): the scouted list is emptied.</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_ScoutPlayerListDelete)]
        static void OnScoutPlayerListDelete(Session s, InPacket p)
        {
            var a = s.Account;
            if (a == null) return;
            a.ScoutPlayers.Clear();
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_ScoutPlayerListDelete, o => o.EncodeBoolean(true));
        }

        /// <summary>
        /// CI_BuyYouthPlayer(u64 playerId) → IC_YouthPlayerListUpdate (the academy refilled, first:
        /// the result's handler redraws the panel from the list), IC_YouthPlayerResult(u32 playerId,
        /// PlayerInfo) and IC_UpdateMoney: the youth player
        /// joins the squad for his scout cash at 2375 points each plus a 30-day contract, all in
        /// points (TradeScout_BuyPopupSetter's youth price).
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_BuyYouthPlayer)]
        static void OnBuyYouthPlayer(Session s, InPacket p)
        {
            int playerId = (int)p.Decode8();
            var a = s.Account;
            if (a == null) return;
            var data = s.Server.Data;
            var x = a.YouthPlayers.FirstOrDefault(y => y.PlayerId == playerId);
            if (x == null) { SendError(s, E_TYPE.ITEM_NO_INFO); return; }
            long points = YouthPoints(data, x);
            if (a.Money < points) { SendError(s, E_TYPE.ITEM_NOT_ENOUGH_POINT); return; }
            a.Money -= (uint)points;
            a.YouthPlayers.Remove(x);
            x.ContractEnd = Clock.Now.AddDays(x.ContractDays);
            a.AddPlayer(x);
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_YouthPlayerListUpdate, o => EncodeYouth(o, a, data));
            s.Send(EINTERCLIENT.IC_YouthPlayerResult, o => { o.Encode4(playerId); LoginFlow.EncodePlayer(o, a, x); });
            s.Server.Accounts.Save();
            SendMoney(s);
        }

        public static long YouthPoints(GameData data, Player x) => (long)ScoutCash(data, x.PlayerId) * 2375 + ContractPoints(data, x);
    }
}
