// Stand-in of the game server: the shop beyond the start items (its catalogue, buying with game
// money, count-limited items, packages, player card packs) and the cash checks. Buying cash with
// real money stays unpaid: the purchase check answers nothing bought unless a test itself marks
// a receipt paid (ShopCatalogue.PaidReceipts).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetworkModule;
using Protocol;

namespace GameServer
{
    public static class ShopCatalogue
    {
        public sealed class Item
        {
            public int Id;
            public ItemInfo.E_CATEGORY_TYPE Category;
            public ItemInfo.E_PRICE_TYPE PriceType;
            public int Price, Count;
            /// <summary>Jersey/emblem id for kits and emblems.</summary>
            public int JerseyEmblemId;
            public bool OnSale = true;
            /// <summary>Per-club stock of a count-limited item (0 = not limited).</summary>
            public int Limited;
            /// <summary>Contents of a package: (item id, count).</summary>
            public (int Id, int Count)[] Package;
            public string StoreId = "";
            public float Usd;
            /// <summary>The ItemCode block of the id; a player card pack's code is its own id (tfdata/playercard's item code).</summary>
            public ItemCode.E_CODE Code => Category == ItemInfo.E_CATEGORY_TYPE.PLAYER_PACK ? (ItemCode.E_CODE)Id : GameData.CodeOf(Id);
        }

        /// <summary>The catalogue version the client keeps; a different one makes it ask for the list.</summary>
        public const string Version = "1";

        public static readonly List<Item> Items = new List<Item>
        {
            new Item { Id = 10004, Category = ItemInfo.E_CATEGORY_TYPE.JERSEY, PriceType = ItemInfo.E_PRICE_TYPE.CASH, Price = 50, Count = 1, JerseyEmblemId = 4 },
            new Item { Id = 20003, Category = ItemInfo.E_CATEGORY_TYPE.EMBLEM, PriceType = ItemInfo.E_PRICE_TYPE.CASH, Price = 30, Count = 1, JerseyEmblemId = 3 },
            // Single packs and drinks, not on sale: the daily login rewards and the package hold them.
            new Item { Id = 40001, Category = ItemInfo.E_CATEGORY_TYPE.RECOVERY, PriceType = ItemInfo.E_PRICE_TYPE.POINT, Price = 200, Count = 1, OnSale = false },
            new Item { Id = 60001, Category = ItemInfo.E_CATEGORY_TYPE.RECOVERY, PriceType = ItemInfo.E_PRICE_TYPE.POINT, Price = 50, Count = 1, OnSale = false },
            new Item { Id = 40002, Category = ItemInfo.E_CATEGORY_TYPE.RECOVERY, PriceType = ItemInfo.E_PRICE_TYPE.POINT, Price = 1000, Count = 5 },
            new Item { Id = 60002, Category = ItemInfo.E_CATEGORY_TYPE.RECOVERY, PriceType = ItemInfo.E_PRICE_TYPE.POINT, Price = 500, Count = 10, Limited = 3 },
            new Item { Id = 70001, Category = ItemInfo.E_CATEGORY_TYPE.RECOVERY, PriceType = ItemInfo.E_PRICE_TYPE.CASH, Price = 5, Count = 10 },
            new Item { Id = 80001, Category = ItemInfo.E_CATEGORY_TYPE.CASH, PriceType = ItemInfo.E_PRICE_TYPE.REAL_MONEY, Price = 0, Count = 100, StoreId = "tfm_001.99", Usd = 1.99f },
            new Item { Id = Club.ClubNameTicket, Category = ItemInfo.E_CATEGORY_TYPE.ALL, PriceType = ItemInfo.E_PRICE_TYPE.CASH, Price = (int)Club.ClubNameCash, Count = 1, OnSale = false },
            // Five more player slots (TeamInfo.GetNextReserveSlotCount reads its count; MessageBoxExtendPlayerSlot buys it).
            new Item { Id = 100001, Category = ItemInfo.E_CATEGORY_TYPE.ALL, PriceType = ItemInfo.E_PRICE_TYPE.CASH, Price = 50, Count = 5 },
            new Item { Id = 120001, Category = ItemInfo.E_CATEGORY_TYPE.PACKAGE, PriceType = ItemInfo.E_PRICE_TYPE.POINT, Price = 2000, Count = 1, Package = new[] { (40001, 3), (60001, 3) } },
            new Item { Id = 190003, Category = ItemInfo.E_CATEGORY_TYPE.PLAYER_PACK, PriceType = ItemInfo.E_PRICE_TYPE.POINT, Price = 3000, Count = 1 },
            // EXP bottle and EXP trade (Training.OnBuyExpItem).
            new Item { Id = 150001, Category = ItemInfo.E_CATEGORY_TYPE.ALL, PriceType = ItemInfo.E_PRICE_TYPE.POINT, Price = 500, Count = 1 },
            // A player's stat reset (ResetPlayerStatPopup): the points he spent come back.
            new Item { Id = 160001, Category = ItemInfo.E_CATEGORY_TYPE.ALL, PriceType = ItemInfo.E_PRICE_TYPE.POINT, Price = 3000, Count = 1 },
            new Item { Id = 140001, Category = ItemInfo.E_CATEGORY_TYPE.ALL, PriceType = ItemInfo.E_PRICE_TYPE.CASH, Price = 5, Count = 1 },
        };

        static DateTime SaleStart => Clock.Now.Date.AddDays(-1);

        public static Item Find(int id) => Items.FirstOrDefault(x => x.Id == id);

        /// <summary>Receipts a test has marked paid (the billing stand-in answers unpaid otherwise).</summary>
        public static readonly HashSet<uint> PaidReceipts = new HashSet<uint>();

        /// <summary>The catalogue's items in ShopManager.DecodeFrom's form (after the start items).</summary>
        public static void EncodeItems(OutPacket o, Account a)
        {
            int priority = 100;
            foreach (var it in Items)
            {
                o.Encode4(it.Id);
                o.Encode4((uint)it.Code);
                o.Encode4(it.Id);
                o.Encode4((uint)it.Code);
                o.Encode4(priority++);
                o.Encode4(it.Id);                                   // name string id (the item's, sent negated)
                o.Encode4((uint)ItemInfo.E_SALE_TYPE.NORMAL);
                o.Encode4((uint)it.Category);
                o.Encode4((uint)it.PriceType);
                o.Encode4(it.Price);
                o.Encode4(0);                                       // discount %
                o.Encode4(it.Count);
                o.Encode4((uint)ItemInfo.E_COUNT_TYPE.UNIT);
                o.Encode4(it.Id + 1000000);                         // short and long description string id (sent negated)
                o.Encode4(it.Id + 1000000);
                o.EncodeStr(it.JerseyEmblemId > 0 ? it.JerseyEmblemId.ToString() : "");   // icon name: a kit's or an emblem's id
                o.Encode4(it.JerseyEmblemId);
                o.EncodeUtc(SaleStart);                             // on sale from yesterday for ten years
                o.EncodeUtc(SaleStart.AddYears(10));
                o.EncodeBoolean(false);                             // gift
                o.EncodeBoolean(false);
                o.EncodeBoolean(it.OnSale);
                o.EncodeStr(it.StoreId);
                o.EncodeStr(it.StoreId);
                for (int i = 0; i < (int)ItemInfo.E_REAL_MONEY_TYPE.NUM; i++) o.EncodeFloat(i == 0 ? it.Usd : 0f);
                o.EncodeBoolean(it.Limited > 0);
                if (it.Limited > 0)
                {
                    o.EncodeBoolean(false);                         // not time-limited
                    o.EncodeUtc(DateTime.MinValue);
                    o.EncodeUtc(DateTime.MinValue);
                    o.Encode4(it.Limited);
                    o.Encode4(Remaining(a, it));
                }
                o.EncodeBoolean(it.Package != null);
            }
        }

        static int Remaining(Account a, Item it)
        {
            int bought;
            if (a == null || !a.Club.LimitedBought.TryGetValue(it.Id, out bought)) bought = 0;
            return Math.Max(0, it.Limited - bought);
        }

        /// <summary>CI_ShopVersion(str version) → IC_ShopVersionAndList(version, list) when the client's differs, else IC_ShopVersion(version).</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_ShopVersion)]
        static void OnShopVersion(Session s, InPacket p)
        {
            string have = p.DecodeStr();
            if (have == Version) { s.Send(EINTERCLIENT.IC_ShopVersion, o => o.EncodeStr(Version)); return; }
            s.Send(EINTERCLIENT.IC_ShopVersionAndList, o => { o.EncodeStr(Version); Shop.Encode(o, s.Server.Data, s.Account); });
        }

        /// <summary>CI_RefreshCountLimitedItem → IC_RefreshCountLimitedItemResult(u32 n, n×(u32 id, u32 left)).</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_RefreshCountLimitedItem)]
        static void OnRefreshCountLimitedItem(Session s, InPacket p)
        {
            var limited = Items.Where(x => x.Limited > 0).ToList();
            s.Send(EINTERCLIENT.IC_RefreshCountLimitedItemResult, o =>
            {
                o.Encode4((uint)limited.Count);
                foreach (var it in limited) { o.Encode4(it.Id); o.Encode4(Remaining(s.Account, it)); }
            });
        }

        /// <summary>
        /// CI_ShopBuyPopupPackageList(u32 itemId) → IC_ShopBuyPopupPackageList(ITEM_SUCCESS_PACKAGE,
        /// id, n, n×(item, count), cash, pvp tickets), or ITEM_NO_PACKAGE for an item that is no package.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_ShopBuyPopupPackageList)]
        static void OnShopBuyPopupPackageList(Session s, InPacket p)
        {
            int id = (int)p.Decode4();
            var it = Find(id);
            if (it == null || it.Package == null) { s.Send(EINTERCLIENT.IC_ShopBuyPopupPackageList, o => o.Encode4((uint)ErrorCode.E_TYPE.ITEM_NO_PACKAGE)); return; }
            s.Send(EINTERCLIENT.IC_ShopBuyPopupPackageList, o =>
            {
                o.Encode4((uint)ErrorCode.E_TYPE.ITEM_SUCCESS_PACKAGE);
                o.Encode4(id);
                o.Encode4((uint)it.Package.Length);
                foreach (var (pid, n) in it.Package) { o.Encode4(pid); o.Encode4(n); }
                o.Encode4(0);
                o.Encode4(0);
            });
        }

        /// <summary>
        /// CI_BuyItem(u32 itemId) → IC_BuyItemResult(id, code[, cash, point, what the item's
        /// DecodeBuyResultPacket reads]), after a package's items' new counts (IC_UseItem each). The
        /// server repeats the client's can-buy checks: on sale, stock left, enough money, a kit or
        /// emblem not owned yet, energy under 999, a squad slot.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_BuyItem)]
        static void OnBuyItem(Session s, InPacket p)
        {
            int id = (int)p.Decode4();
            var a = s.Account;
            var it = Find(id);
            var data = s.Server.Data;
            var code = ErrorCode.E_TYPE.ITEM_SUCCESS;
            if (a == null || it == null || !it.OnSale || it.PriceType == ItemInfo.E_PRICE_TYPE.REAL_MONEY) code = ErrorCode.E_TYPE.ITEM_NO_INFO;
            else if (it.Limited > 0 && Remaining(a, it) <= 0) code = ErrorCode.E_TYPE.ITEM_SOLD_OUT;
            else if (it.PriceType == ItemInfo.E_PRICE_TYPE.CASH && a.Cash < it.Price) code = ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_CASH;
            else if (it.PriceType == ItemInfo.E_PRICE_TYPE.POINT && a.Money < it.Price) code = ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_POINT;
            else if (it.PriceType == ItemInfo.E_PRICE_TYPE.FP && a.FriendPoint < it.Price) code = ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_FP;
            else if (it.Code == ItemCode.E_CODE.JERSEY && Club.OwnedJerseys(a, data).Contains(it.JerseyEmblemId)) code = ErrorCode.E_TYPE.ITEM_HAVE_JERSEY;
            else if (it.Code == ItemCode.E_CODE.EMBLEM && Club.OwnedEmblems(a, data).Contains(it.JerseyEmblemId)) code = ErrorCode.E_TYPE.ITEM_HAVE_EMBLEM;
            else if (it.Code == ItemCode.E_CODE.ENERGY && a.Energy + it.Count > 999) code = ErrorCode.E_TYPE.ITEM_OVER_ENERGY;
            if (code != ErrorCode.E_TYPE.ITEM_SUCCESS)
            {
                s.Send(EINTERCLIENT.IC_BuyItemResult, o => { o.Encode4(id); o.Encode4((uint)code); });
                return;
            }
            if (it.Code == ItemCode.E_CODE.PLAYER_EXP_BOTTLE || it.Code == ItemCode.E_CODE.PLAYER_EXP_TRADE) { Training.OnBuyExpItem(s, p, id, it.PriceType, it.Price); return; }
            if (it.Code == ItemCode.E_CODE.RESET_PLAYER_STAT) { Squad.OnBuyStatReset(s, p, id, it.PriceType, it.Price); return; }
            int cardPlayer = 0;
            if (it.Category == ItemInfo.E_CATEGORY_TYPE.PLAYER_PACK)
            {
                cardPlayer = PlayerCards.Draw(s.Server, it.Id, a);
                if (cardPlayer <= 0) { s.Send(EINTERCLIENT.IC_BuyItemResult, o => { o.Encode4(id); o.Encode4((uint)ErrorCode.E_TYPE.ITEM_NO_INFO); }); return; }
            }

            if (it.PriceType == ItemInfo.E_PRICE_TYPE.CASH) a.Cash -= (uint)it.Price;
            else if (it.PriceType == ItemInfo.E_PRICE_TYPE.POINT) a.Money -= (uint)it.Price;
            else if (it.PriceType == ItemInfo.E_PRICE_TYPE.FP) a.FriendPoint -= (uint)it.Price;
            if (it.Limited > 0) { int n; a.Club.LimitedBought.TryGetValue(it.Id, out n); a.Club.LimitedBought[it.Id] = n + 1; }

            Action<OutPacket> extra = null;
            Player added = null;
            if (it.Code == ItemCode.E_CODE.JERSEY)
            {
                a.Club.Jerseys.Add(it.JerseyEmblemId);
                extra = o => Club.FreeDataEntry(o, FreeData.E_ID.JERSEY_INVENTORY, 0, string.Join("~", Club.OwnedJerseys(a, data)));
            }
            else if (it.Code == ItemCode.E_CODE.EMBLEM)
            {
                a.Club.Emblems.Add(it.JerseyEmblemId);
                extra = o => Club.FreeDataEntry(o, FreeData.E_ID.EMBLEM_INVENTORY, 0, string.Join("~", Club.OwnedEmblems(a, data)));
            }
            else if (it.Code == ItemCode.E_CODE.ENERGY)
            {
                a.Energy += (uint)it.Count;
                extra = o => o.Encode4(a.Energy);
            }
            else if (it.Package != null)
            {
                foreach (var (pid, n) in it.Package)
                {
                    int itemCode = (int)GameData.CodeOf(pid), total = AddToInventory(a, pid, n);
                    s.Send(EINTERCLIENT.IC_UseItem, o => { o.Encode4(itemCode); o.Encode4((uint)ErrorCode.E_TYPE.INVENTORY_SUCCESS); o.Encode4(total); });
                }
            }
            else if (cardPlayer > 0)
            {
                added = a.AddPlayer(cardPlayer);
                extra = o => o.Encode4(cardPlayer);
            }
            else
            {
                int total = AddToInventory(a, it.Id, it.Count);
                extra = o => o.Encode4(total);
            }
            s.Server.Accounts.Save();
            if (added != null)
                s.Send(EINTERCLIENT.IC_UpdatePlayer, o => { o.Encode8(added.Srl); LoginFlow.EncodePlayer(o, a, added); });
            s.Send(EINTERCLIENT.IC_BuyItemResult, o =>
            {
                o.Encode4(id);
                o.Encode4((uint)ErrorCode.E_TYPE.ITEM_SUCCESS);
                o.Encode4(a.Cash);
                o.Encode4(a.Money);
                extra?.Invoke(o);
            });
        }

        /// <summary>Adds count of an item to the inventory under its item code; returns the new total.</summary>
        static int AddToInventory(Account a, int itemId, int count)
        {
            int code = (int)GameData.CodeOf(itemId), have;
            a.Items.TryGetValue(code, out have);
            return a.Items[code] = have + count;
        }

        /// <summary>
        /// CI_CheckBuyCash → IC_NewCheckBuyCashResult(false): the store purchase check of the billing
        /// stand-in finds nothing paid, so no cash is credited. Only receipts a test marked paid
        /// (PaidReceipts, by CSN) credit the cash item's count, once.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_CheckBuyCash)]
        static void OnCheckBuyCash(Session s, InPacket p)
        {
            var a = s.Account;
            bool paid = a != null && PaidReceipts.Remove(a.Csn);
            if (paid)
            {
                var cash = Items.First(x => x.Code == ItemCode.E_CODE.CASH);
                a.Cash += (uint)cash.Count;
                s.Server.Accounts.Save();
                Club.SendMoney(s, a);
            }
            s.Send(EINTERCLIENT.IC_NewCheckBuyCashResult, o => { o.EncodeBoolean(false); });
        }
    }

    /// <summary>Player card packs (tfdata/playercard, playercard_pool, playercard_playerslist).</summary>
    static class PlayerCards
    {
        /// <summary>A player id from the pack's pool list the club does not have yet (the first such), or 0.</summary>
        public static int Draw(Server server, int itemId, Account a)
        {
            string dir = Path.Combine(server.Settings.ResourcesDir, "tfdata");
            var card = Rows(Path.Combine(dir, "playercard.txt")).FirstOrDefault(c => c[0] == itemId.ToString());
            if (card == null) return 0;
            var pool = Rows(Path.Combine(dir, "playercard_pool.txt")).FirstOrDefault(c => c[0] == card[1]);
            if (pool == null || pool.Length < 6) return 0;
            var have = new HashSet<int>(a.Players.Select(x => x.PlayerId));
            var ids = Rows(Path.Combine(dir, "playercard_playerslist.txt")).Where(c => c[0] == pool[5]).Select(c => int.Parse(c[1]))
                .Where(id => server.Data.Players.ContainsKey(id) && !have.Contains(id)).ToList();
            if (ids.Count == 0) return 0;
            return ids[new Random().Next(ids.Count)];
        }

        static IEnumerable<string[]> Rows(string path)
        {
            if (!File.Exists(path)) yield break;
            var rows = File.ReadAllText(path).Split('~');
            for (int i = 0; i < rows.Length - 1; i++)
            {
                var row = rows[i].Trim('\r', '\n', ' ', '\t', '\uFEFF');
                if (row.Length > 0) yield return row.Split('|');
            }
        }
    }
}
