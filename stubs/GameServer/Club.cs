// Stand-in of the game server: finance (sponsors, ticket prices, income), facilities (upgrades,
// speed-up, rename, the fitness center's item), the club (emblem and kits, name, nationality,
// history), the language list, coupons, the GM console, and the manager's energy and level,
// answered from the account state and the tfdata tables the server reads (finance, managerexp,
// facility_stadium, facility_sub, banlist, facebookcountrymatch).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetworkModule;
using Protocol;

namespace GameServer
{
    /// <summary>The account's finance, club items and energy state (Account.Club).</summary>
    public sealed class ClubState
    {
        public sealed class Sponsor
        {
            public int Id, Type;
            public DateTime Start, End;
        }

        public List<Sponsor> Sponsors = new List<Sponsor>();
        /// <summary>Ticket price per league type (0..3).</summary>
        public int[] TicketPrices = { FinanceTicketPrice.MIN_TICKET_PRICE, FinanceTicketPrice.MIN_TICKET_PRICE, FinanceTicketPrice.MIN_TICKET_PRICE, FinanceTicketPrice.MIN_TICKET_PRICE };
        /// <summary>The last home match's spectators and ticket income per league type (0..3).</summary>
        public int[] LastSpectators = new int[4], LastIncome = new int[4];
        /// <summary>7 income kinds (FinanceIncome.E_TYPE) × (cash today, cash season, point today, point season).</summary>
        public int[] Income = new int[7 * 4];
        /// <summary>The day (Clock.Now's) and league season Income's today and season figures count.</summary>
        public DateTime IncomeDay;
        public int IncomeSeason;
        /// <summary>The sponsor ids the client has seen unlocked ('~' list, FreeData FINANCE_NEW_UNLOCK_SPONSOR).</summary>
        public string SeenUnlockedSponsors = "";
        /// <summary>Jerseys and emblems bought beyond the ones given at start.</summary>
        public List<int> Jerseys = new List<int>(), Emblems = new List<int>();
        public DateTime EnergyUpdated = DateTime.MinValue;
        /// <summary>The coupons redeemed (each once), and whether one is not yet reported by CI_CheckRedeem.</summary>
        public List<string> Coupons = new List<string>();
        public bool CouponUnchecked;
        /// <summary>The manager level the client last showed (FreeData LAST_PLAY_MANAGER_LEVEL); a new club's is its first.</summary>
        public uint LevelShown = 1;
        /// <summary>Facilities built or building: facility id → when its construction ends (UTC).</summary>
        public Dictionary<int, DateTime> Facilities = new Dictionary<int, DateTime>();
        public string FacilityName = "";
        /// <summary>When the fitness center's special item can be taken again (UTC).</summary>
        public DateTime FacilityItemReady = DateTime.MinValue;
        /// <summary>Count-limited shop items bought: item id → count (Shop.cs).</summary>
        public Dictionary<int, int> LimitedBought = new Dictionary<int, int>();
    }

    /// <summary>The rows of the tfdata tables these handlers look up.</summary>
    sealed class ClubTables
    {
        public sealed class SponsorRow
        {
            public int Id, Days, ManagerLevel, LeagueLevel, RewardPoint, RewardCash, RewardItem, RewardItemCount;
            public int Type => Id / 1000;       // FinanceSponsorInfo.SetFinanceType
        }

        public sealed class LevelRow
        {
            public int Level, NeedExp, AccExp, LevelupEnergy, Recharge, AddPoint, AddCash;
        }

        public sealed class FacilityRow
        {
            public int Id, Type, Level, LimitId, OverallNeed, Point, Cash, Days, Effect, EffectValue, SpecialId, SpecialValue;
            public bool Stadium;
        }

        public readonly Dictionary<int, FacilityRow> Facilities = new Dictionary<int, FacilityRow>();
        public readonly Dictionary<int, SponsorRow> Sponsors = new Dictionary<int, SponsorRow>();
        public readonly SortedDictionary<int, LevelRow> Levels = new SortedDictionary<int, LevelRow>();
        public readonly List<string> BannedWords = new List<string>();
        public readonly HashSet<int> Countries = new HashSet<int>();

        static readonly Dictionary<string, ClubTables> loaded = new Dictionary<string, ClubTables>();

        public static ClubTables Of(Server server) => Of(server.Data);

        public static ClubTables Of(GameData data)
        {
            ClubTables t;
            lock (loaded)
                if (!loaded.TryGetValue(data.ResourcesDir, out t))
                    loaded[data.ResourcesDir] = t = new ClubTables(Path.Combine(data.ResourcesDir, "tfdata"));
            return t;
        }

        ClubTables(string dir)
        {
            // id|sort|desc|name|days|difficulty|manager level|day quests|day quest cash|past league|past rank|league level|team score|top player|facility|event|point|cash|item|item count|jerseys|emblems
            foreach (var c in Rows(Path.Combine(dir, "finance.txt")))
            {
                var r = new SponsorRow { Id = Int(c, 0), Days = Int(c, 4), ManagerLevel = Int(c, 6), LeagueLevel = Int(c, 11), RewardPoint = Int(c, 16), RewardCash = Int(c, 17), RewardItem = Int(c, 18), RewardItemCount = Int(c, 19) };
                if (r.Id > 0) Sponsors[r.Id] = r;
            }
            // level|need exp|accumulated exp|energy at this level|recharge|addition point|addition cash
            foreach (var c in Rows(Path.Combine(dir, "managerexp.txt")))
                Levels[Int(c, 0)] = new LevelRow { Level = Int(c, 0), NeedExp = Int(c, 1), AccExp = Int(c, 2), LevelupEnergy = Int(c, 3), Recharge = Int(c, 4), AddPoint = Int(c, 5), AddCash = Int(c, 6) };
            // stadium: id|type|needed facility|level|point|cash|effect|effect value|days|...
            foreach (var c in Rows(Path.Combine(dir, "facility_stadium.txt")))
                Facilities[Int(c, 0)] = new FacilityRow { Id = Int(c, 0), Stadium = true, Type = Int(c, 1), LimitId = Int(c, 2), Level = Int(c, 3), Point = Int(c, 4), Cash = Int(c, 5), Effect = Int(c, 6), EffectValue = Int(c, 7), Days = Int(c, 8) };
            // sub: id|type|level|level every sub type needs|point|cash|days|effect|effect value|special effect|its value|...
            foreach (var c in Rows(Path.Combine(dir, "facility_sub.txt")))
                Facilities[Int(c, 0)] = new FacilityRow { Id = Int(c, 0), Stadium = false, Type = Int(c, 1), Level = Int(c, 2), OverallNeed = Int(c, 3), Point = Int(c, 4), Cash = Int(c, 5), Days = Int(c, 6), Effect = Int(c, 7), EffectValue = Int(c, 8), SpecialId = Int(c, 9), SpecialValue = Int(c, 10) };
            foreach (var c in Rows(Path.Combine(dir, "banlist.txt")))
                BannedWords.Add(c[0].ToLowerInvariant());
            foreach (var c in Rows(Path.Combine(dir, "facebookcountrymatch.txt")))
                Countries.Add(Int(c, 1));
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

        static int Int(string[] c, int i)
        {
            int v;
            return i < c.Length && int.TryParse(c[i].Trim(), out v) ? v : 0;
        }

        /// <summary>The most energy a manager of this level holds (managerexp's energy column).</summary>
        public int MaxEnergy(uint level)
        {
            LevelRow r;
            return Levels.TryGetValue((int)level, out r) ? r.LevelupEnergy : 0;
        }
    }

    static class Club
    {
        /// <summary>Seconds for the energy recharge of one step (managerexp's recharge column per step; Settings.EnergySeconds).</summary>
        public static int EnergyRechargeSeconds = 600;
        /// <summary>Cash a full energy charge costs.</summary>
        public const uint EnergyChargeCash = 5;

        // ---- finance ----

        /// <summary>FinanceInfo.Decodefrom: incomes, sponsors, ticket prices, day quest sponsor, popup state, date.</summary>
        public static void EncodeFinance(OutPacket o, Account a)
        {
            var c = a.Club;
            foreach (int v in Incomes(a)) o.Encode4(v);
            o.Encode4((uint)c.Sponsors.Count);
            foreach (var sp in c.Sponsors) EncodeSponsor(o, sp);
            EncodeTickets(o, c);
            o.Encode4(0);
            o.Encode4((int)FinanceInfo.E_DAYQUEST_POPUP.NONE);
            o.EncodeUtc(DateTime.MinValue);
        }

        /// <summary>FinanceTicketPrice.DecodeFrom: per league type the price, the last home match's spectators and income.</summary>
        public static void EncodeTickets(OutPacket o, ClubState c)
        {
            for (int i = 0; i < 4; i++) { o.Encode4(c.TicketPrices[i]); o.Encode4(c.LastSpectators[i]); o.Encode4(c.LastIncome[i]); }
        }

        /// <summary>
        /// A home league match's gate: the stadium full to the capacity the ticket card shows
        /// (MoFinanceUITicket: facility effect MAX_SPECTATOR, at least 100) at the league ticket's
        /// price, in points, kept as the last match's and taken as ticket income (PointIncome).
        /// </summary>
        public static void TicketIncome(Session s, Account a)
        {
            var c = a.Club;
            c.LastSpectators[0] = Math.Max(100, EffectSum(s.Server.Data, a, Constant.FACILITY_EFFECT.FACILITY_EFFECT_MAX_SPECTATOR));
            c.LastIncome[0] = c.LastSpectators[0] * c.TicketPrices[0];
            PointIncome(a, FinanceIncome.E_TYPE.TICKET_PRIZE, c.LastIncome[0]);
        }

        /// <summary>Points earned as income of a kind: to the wallet and to today's and the season's income of that kind (told by SendIncome).</summary>
        public static void PointIncome(Account a, FinanceIncome.E_TYPE type, int points)
        {
            int slot = (int)type * 4;
            a.Money += (uint)points;
            Incomes(a)[slot + 2] += points;
            a.Club.Income[slot + 3] += points;
        }

        /// <summary>The club's incomes, today's started again on a new day (Clock.Now's), the season's on a new league season.</summary>
        static int[] Incomes(Account a)
        {
            var c = a.Club;
            int season = a.League?.Season ?? 0;
            for (int i = 0; i < c.Income.Length; i++)
                if (i % 2 == 0 ? c.IncomeDay != Clock.Now.Date : c.IncomeSeason != season) c.Income[i] = 0;
            c.IncomeDay = Clock.Now.Date;
            c.IncomeSeason = season;
            return c.Income;
        }

        /// <summary>IC_FinanceIncomeUpdate: the club's incomes.</summary>
        public static void SendIncome(Session s, Account a) => s.Send(EINTERCLIENT.IC_FinanceIncomeUpdate, o => { foreach (int v in Incomes(a)) o.Encode4(v); });

        static void EncodeSponsor(OutPacket o, ClubState.Sponsor sp)
        {
            o.Encode4(sp.Id);
            o.Encode4(sp.Type);
            o.EncodeUtc(sp.Start);
            o.EncodeUtc(sp.End);
            o.EncodeUtc(sp.Start);          // day quest start
            o.Encode4(0);                   // day quest logins (server)
            o.Encode4(0);                   // day quest logins (client)
            o.EncodeUtc(sp.Start);          // day quest last login
        }

        /// <summary>
        /// CI_FinanceAccept(u32 sponsorId) → IC_FinanceAcceptResult(u32 code[, FinanceSponsor]). The
        /// sponsor must be in tfdata/finance, its type free and its level conditions met; signing
        /// pays its reward (cash, else points) into that type's income and the wallet.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_FinanceAccept)]
        static void OnFinanceAccept(Session s, InPacket p)
        {
            int id = (int)p.Decode4();
            var a = s.Account;
            ClubTables.SponsorRow row;
            ErrorCode.E_TYPE code = ErrorCode.E_TYPE.FINANCE_SUCCESS;
            if (a == null || !ClubTables.Of(s.Server).Sponsors.TryGetValue(id, out row)) { code = ErrorCode.E_TYPE.FINANCE_NO_INFO; row = null; }
            else if (a.Club.Sponsors.Any(x => x.Type == row.Type && x.End > Clock.Now)) code = ErrorCode.E_TYPE.FINANCE_ALREADY_ACCEPT_SPONSOR;
            else if (a.Level < row.ManagerLevel) code = ErrorCode.E_TYPE.FINANCE_UNLOCK_LEVEL;
            else if (a.LeagueLevel < row.LeagueLevel) code = ErrorCode.E_TYPE.FINANCE_UNLOCK_LEAGUE_LEVEL;
            if (code != ErrorCode.E_TYPE.FINANCE_SUCCESS)
            {
                s.Send(EINTERCLIENT.IC_FinanceAcceptResult, o => o.Encode4((uint)code));
                return;
            }
            a.Club.Sponsors.RemoveAll(x => x.Type == row.Type);
            var sp = new ClubState.Sponsor { Id = id, Type = row.Type, Start = Clock.Now, End = Clock.Now.AddDays(row.Days) };
            a.Club.Sponsors.Add(sp);
            int slot = (row.Type - 1) * 4;
            if (row.RewardCash > 0) { a.Cash += (uint)row.RewardCash; Incomes(a)[slot] += row.RewardCash; a.Club.Income[slot + 1] += row.RewardCash; }
            else if (row.RewardPoint > 0) PointIncome(a, (FinanceIncome.E_TYPE)(row.Type - 1), row.RewardPoint);
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_FinanceAcceptResult, o => { o.Encode4((uint)code); EncodeSponsor(o, sp); });
            SendMoney(s, a);
            SendIncome(s, a);
        }

        /// <summary>
        /// CI_CheckFinanceSponsorEnd(u32 sponsorId) → IC_CheckFinanceSponsorEndResult(FinanceInfo):
        /// a contract past its end is dropped, so its type is free again.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_CheckFinanceSponsorEnd)]
        static void OnCheckFinanceSponsorEnd(Session s, InPacket p)
        {
            int id = (int)p.Decode4();
            var a = s.Account;
            if (a == null) return;
            a.Club.Sponsors.RemoveAll(x => x.Id == id && x.End <= Clock.Now);
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_CheckFinanceSponsorEndResult, o => EncodeFinance(o, a));
        }

        /// <summary>
        /// CI_UpdateFinanceTicketPrice(u32 n, n×(u32 league, u32 price), str nextScene) →
        /// IC_UpdateFinanceTicketPriceResult(ok, u32 n, n×(league, price), str nextScene). Every price
        /// must lie in 1..FinanceTicketPrice.GetMaxTicketPrice(league level), else nothing is saved.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_UpdateFinanceTicketPrice)]
        static void OnUpdateFinanceTicketPrice(Session s, InPacket p)
        {
            uint n = p.Decode4();
            var prices = new List<(int league, int price)>();
            for (uint i = 0; i < n; i++) prices.Add(((int)p.Decode4(), (int)p.Decode4()));
            string next = p.DecodeStr();
            var a = s.Account;
            int max = FinanceTicketPrice.GetMaxTicketPrice(a != null ? (int)a.LeagueLevel : 0);
            bool ok = a != null && prices.All(x => x.league >= 0 && x.league < 4 && x.price >= FinanceTicketPrice.MIN_TICKET_PRICE && x.price <= max);
            if (ok)
            {
                foreach (var x in prices) a.Club.TicketPrices[x.league] = x.price;
                s.Server.Accounts.Save();
            }
            s.Send(EINTERCLIENT.IC_UpdateFinanceTicketPriceResult, o =>
            {
                o.EncodeBoolean(ok);
                if (!ok) return;
                o.Encode4((uint)prices.Count);
                foreach (var x in prices) { o.Encode4(x.league); o.Encode4(x.price); }
                o.EncodeStr(next);
            });
        }

        /// <summary>
        /// CI_UpdateFinanceSponsorUnlockList → IC_UpdateFreeData(FINANCE_NEW_UNLOCK_SPONSOR) with the
        /// sponsors this manager's level and league level unlock ('~' list, ascending, as
        /// TFPermanentData.GetUnlockSponsorListString builds it).
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_UpdateFinanceSponsorUnlockList)]
        static void OnUpdateFinanceSponsorUnlockList(Session s, InPacket p)
        {
            var a = s.Account;
            if (a == null) return;
            var ids = ClubTables.Of(s.Server).Sponsors.Values.Where(r => a.Level >= r.ManagerLevel && a.LeagueLevel >= r.LeagueLevel).Select(r => r.Id).OrderBy(x => x);
            a.Club.SeenUnlockedSponsors = string.Join("~", ids);
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_UpdateFreeData, o => FreeDataEntry(o, FreeData.E_ID.FINANCE_NEW_UNLOCK_SPONSOR, 0, a.Club.SeenUnlockedSponsors));
        }

        // ---- facilities ----

        /// <summary>
        /// TeamInfo's stadium (stadium=true) or sub facility lists: for each type 1..6, u8 type, u8 n,
        /// n×(u32 id, u64 seconds left to build, u64 effect cooldown, u64 special effect cooldown).
        /// </summary>
        public static void EncodeFacilities(OutPacket o, GameData data, Account a, bool stadium)
        {
            var t = ClubTables.Of(data);
            for (byte type = 1; type < 7; type++)
            {
                var built = a.Club.Facilities.Where(kv => t.Facilities.ContainsKey(kv.Key) && t.Facilities[kv.Key].Stadium == stadium && t.Facilities[kv.Key].Type == type).OrderBy(kv => kv.Key).ToList();
                o.Encode1(type);
                o.Encode1((byte)built.Count);
                foreach (var kv in built)
                {
                    o.Encode4(kv.Key);
                    o.Encode8((ulong)SecondsLeft(kv.Value));
                    o.Encode8((ulong)0);
                    o.Encode8((ulong)(!stadium && type == (int)Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_FITNESS_CENTER ? SecondsLeft(a.Club.FacilityItemReady) : 0));
                }
            }
        }

        static long SecondsLeft(DateTime end) => Math.Max(0, (long)Math.Ceiling((end - Clock.Now).TotalSeconds));

        /// <summary>
        /// TeamInfo.GetEffectValueSumFromFacility: of each facility type the highest level built adds
        /// its effect's value, and its special effect's, where that is this effect.
        /// </summary>
        public static int EffectSum(GameData data, Account a, Constant.FACILITY_EFFECT effect)
        {
            var t = ClubTables.Of(data);
            return a.Club.Facilities.Where(kv => SecondsLeft(kv.Value) == 0 && t.Facilities.ContainsKey(kv.Key)).Select(kv => t.Facilities[kv.Key])
                .GroupBy(r => (r.Stadium, r.Type)).Select(g => g.OrderByDescending(r => r.Id).First())
                .Sum(r => (r.Effect == (int)effect ? r.EffectValue : 0) + (r.SpecialId == (int)effect ? r.SpecialValue : 0));
        }

        /// <summary>The highest level of a facility type built or building (0 = none).</summary>
        static int LevelOf(ClubTables t, Account a, bool stadium, int type, bool finishedOnly)
        {
            int level = 0;
            foreach (var kv in a.Club.Facilities)
            {
                ClubTables.FacilityRow r;
                if (!t.Facilities.TryGetValue(kv.Key, out r) || r.Stadium != stadium || r.Type != type) continue;
                if (finishedOnly && SecondsLeft(kv.Value) > 0) continue;
                level = Math.Max(level, r.Level);
            }
            return level;
        }

        /// <summary>
        /// The upgrade rules of TeamInfo.CheckUpgradeableStadium/Sub and Facility_StructureSetter:
        /// the next level of its type, nothing else of that kind (stadium/sub) under construction, a
        /// stadium facility's needed facility built, every sub type at the sub's overall level, and
        /// the points and cash.
        /// </summary>
        public static bool CanUpgrade(ClubTables t, Account a, ClubTables.FacilityRow r)
        {
            if (a.Club.Facilities.ContainsKey(r.Id)) return false;
            if (a.Club.Facilities.Any(kv => t.Facilities.ContainsKey(kv.Key) && t.Facilities[kv.Key].Stadium == r.Stadium && SecondsLeft(kv.Value) > 0)) return false;
            if (LevelOf(t, a, r.Stadium, r.Type, false) + 1 != r.Level) return false;
            if (r.Stadium && r.LimitId != 0 && !a.Club.Facilities.ContainsKey(r.LimitId)) return false;
            if (!r.Stadium && r.OverallNeed > 0)
                for (int type = 1; type < 7; type++)
                    if (LevelOf(t, a, false, type, false) < r.OverallNeed) return false;
            return a.Money >= r.Point && a.Cash >= r.Cash;
        }

        static void Upgrade(Session s, InPacket p, bool stadium)
        {
            int id = (int)p.Decode4();
            var a = s.Account;
            if (a == null) return;
            var t = ClubTables.Of(s.Server);
            ClubTables.FacilityRow r;
            if (t.Facilities.TryGetValue(id, out r) && r.Stadium == stadium && CanUpgrade(t, a, r))
            {
                a.Money -= (uint)r.Point;
                a.Cash -= (uint)r.Cash;
                a.Club.Facilities[id] = Clock.Now.AddDays(r.Days);
                s.Server.Accounts.Save();
                SendMoney(s, a);
            }
            SendFacilities(s, a, stadium);
        }

        /// <summary>The facility list; with the sub facilities, the youths their academy offers (IC_YouthPlayerListUpdate).</summary>
        static void SendFacilities(Session s, Account a, bool stadium)
        {
            s.Send(stadium ? EINTERCLIENT.IC_Update_FacilityStadium : EINTERCLIENT.IC_Update_FacilitySub, o => EncodeFacilities(o, s.Server.Data, a, stadium));
            if (!stadium) s.Send(EINTERCLIENT.IC_YouthPlayerListUpdate, o => Scouting.EncodeYouth(o, a, s.Server.Data));
        }

        /// <summary>CI_UpgradeFacilityStadium(u32 id) → IC_UpdateMoney, IC_Update_FacilityStadium (unchanged when the rules refuse).</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_UpgradeFacilityStadium)]
        static void OnUpgradeFacilityStadium(Session s, InPacket p) => Upgrade(s, p, true);

        /// <summary>CI_UpgradeFacilitySub(u32 id) → IC_UpdateMoney, IC_Update_FacilitySub (unchanged when the rules refuse).</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_UpgradeFacilitySub)]
        static void OnUpgradeFacilitySub(Session s, InPacket p) => Upgrade(s, p, false);

        /// <summary>Speed-up price of Facility_StructureSetter.GetAccelCash: 2 cash per started hour left.</summary>
        public static uint AccelCash(long secondsLeft) => (uint)((secondsLeft / 3600 + (secondsLeft % 3600 > 0 ? 1 : 0)) * 2);

        /// <summary>
        /// CI_ReduceFacilityConstructTime(u32 id, u32 FACILITY_TYPE) → the construction ends now for
        /// AccelCash cash: IC_UpdateMoney and the facility list.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_ReduceFacilityConstructTime)]
        static void OnReduceFacilityConstructTime(Session s, InPacket p)
        {
            int id = (int)p.Decode4();
            bool stadium = (Constant.FACILITY_TYPE)(int)p.Decode4() == Constant.FACILITY_TYPE.FACILITY_TYPE_STADIUM;
            var a = s.Account;
            DateTime end;
            if (a == null || !a.Club.Facilities.TryGetValue(id, out end)) return;
            uint price = AccelCash(SecondsLeft(end));
            if (price > 0 && a.Cash >= price)
            {
                a.Cash -= price;
                a.Club.Facilities[id] = Clock.Now;
                s.Server.Accounts.Save();
                SendMoney(s, a);
            }
            SendFacilities(s, a, stadium);
        }

        /// <summary>Days before the fitness center's special item comes again (Facility_SpecialEffectSetter's gauge: 7 days).</summary>
        public const int FacilityItemDays = 7;

        /// <summary>
        /// CI_GetFacilityItem(u32 sub type, 2 = fitness center): a finished fitness center whose special
        /// effect gives injury recovery items gives that many treatment packs, once every
        /// FacilityItemDays: IC_UseItem(TREATMENT_PACK, success, new count), whose count the client's
        /// inventory takes, and IC_Update_FacilitySub with the new cooldown.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_GetFacilityItem)]
        static void OnGetFacilityItem(Session s, InPacket p)
        {
            var type = (Constant.FACILITY_SUB_TYPE)(int)p.Decode4();
            var a = s.Account;
            if (a == null) return;
            var t = ClubTables.Of(s.Server);
            var fitness = a.Club.Facilities.Where(kv => SecondsLeft(kv.Value) == 0 && t.Facilities.ContainsKey(kv.Key))
                .Select(kv => t.Facilities[kv.Key]).Where(r => !r.Stadium && r.Type == (int)type && r.SpecialId == (int)Constant.FACILITY_EFFECT.FACILITY_EFFECT_GIVE_INJURY_RECOVERY_ITEM)
                .OrderByDescending(r => r.Level).FirstOrDefault();
            if (type == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_FITNESS_CENTER && fitness != null && fitness.SpecialValue > 0 && SecondsLeft(a.Club.FacilityItemReady) == 0)
            {
                int code = (int)ItemCode.E_CODE.TREATMENT_PACK, have;
                a.Items.TryGetValue(code, out have);
                a.Items[code] = have + fitness.SpecialValue;
                a.Club.FacilityItemReady = Clock.Now.AddDays(FacilityItemDays);
                s.Server.Accounts.Save();
                s.Send(EINTERCLIENT.IC_UseItem, o => { o.Encode4(code); o.Encode4((uint)ErrorCode.E_TYPE.INVENTORY_SUCCESS); o.Encode4(a.Items[code]); });
            }
            SendFacilities(s, a, false);
        }

        /// <summary>Cash a facility rename costs (Facility_Modify checks the same).</summary>
        public const uint FacilityNameCash = 50;

        /// <summary>CI_ChangeFacilityName(str) → for FacilityNameCash cash: IC_Update_Manager with the name (an empty one is refused).</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_ChangeFacilityName)]
        static void OnChangeFacilityName(Session s, InPacket p)
        {
            string name = p.DecodeStr();
            var a = s.Account;
            if (a == null || string.IsNullOrEmpty(name) || a.Cash < FacilityNameCash) return;
            a.Cash -= FacilityNameCash;
            a.Club.FacilityName = name;
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_Update_Manager, o => LoginFlow.EncodeUserInfo(o, a, s.Server.Data));
        }

        // ---- club items, name, nationality, history ----

        /// <summary>The FreeData entries of these areas: owned jerseys and emblems ('~' lists), seen sponsors.</summary>
        public static List<(FreeData.E_ID id, string arg4)> FreeDataEntries(Account a, GameData data)
        {
            var list = new List<(FreeData.E_ID, string)>
            {
                (global::FreeData.E_ID.JERSEY_INVENTORY, string.Join("~", OwnedJerseys(a, data))),
                (global::FreeData.E_ID.EMBLEM_INVENTORY, string.Join("~", OwnedEmblems(a, data))),
            };
            if (a.Club.SeenUnlockedSponsors.Length > 0) list.Add((global::FreeData.E_ID.FINANCE_NEW_UNLOCK_SPONSOR, a.Club.SeenUnlockedSponsors));
            return list;
        }

        public static void FreeDataEntry(OutPacket o, FreeData.E_ID id, uint a1, string a4)
        {
            o.Encode4((uint)id);
            o.Encode4(a1);
            o.Encode4(0);
            o.Encode4(0);
            o.EncodeStr(a4);
            o.Encode8((ulong)0);
        }

        /// <summary>Jersey ids (item id less the JERSEY block) given at start, then bought.</summary>
        public static List<int> OwnedJerseys(Account a, GameData data) => Owned(data, ItemCode.E_CODE.JERSEY, a.Club.Jerseys);
        public static List<int> OwnedEmblems(Account a, GameData data) => Owned(data, ItemCode.E_CODE.EMBLEM, a.Club.Emblems);

        static List<int> Owned(GameData data, ItemCode.E_CODE code, List<int> bought)
        {
            var ids = data.StartItems.Where(x => GameData.CodeOf(x.Id) == code).Select(x => x.Id - (int)code).ToList();
            foreach (int id in bought) if (!ids.Contains(id)) ids.Add(id);
            return ids;
        }

        /// <summary>
        /// CI_ChangeClubItem(u32 CLUBPOPUP, u32 first, u32 second) → IC_UpdateClubItem(emblem, home,
        /// away). The emblem sends (emblem, 0), home (home, away), away (away, home); each id must be
        /// owned and the two kits must differ, else the club keeps what it wears.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_ChangeClubItem)]
        static void OnChangeClubItem(Session s, InPacket p)
        {
            var type = (Constant.CLUBPOPUP)(int)p.Decode4();
            uint first = p.Decode4(), second = p.Decode4();
            var a = s.Account;
            if (a == null) return;
            var data = s.Server.Data;
            if (type == Constant.CLUBPOPUP.CLUB_EMBLEM)
            {
                if (OwnedEmblems(a, data).Contains((int)first))
                {
                    a.Emblem = first;
                    foreach (var c in Copies(a)) c.Emblem = first;
                }
            }
            else if (type == Constant.CLUBPOPUP.CLUB_HOME || type == Constant.CLUBPOPUP.CLUB_AWAY)
            {
                uint home = type == Constant.CLUBPOPUP.CLUB_HOME ? first : second;
                uint away = type == Constant.CLUBPOPUP.CLUB_HOME ? second : first;
                var owned = OwnedJerseys(a, data);
                if (home != away && owned.Contains((int)home) && owned.Contains((int)away)) { a.HomeJersey = home; a.AwayJersey = away; }
            }
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_UpdateClubItem, o => { o.Encode4(a.Emblem); o.Encode4(a.HomeJersey); o.Encode4(a.AwayJersey); });
        }

        /// <summary>The club's own entries in its league and cups, copied when each was drawn: a change to the club reaches them too.</summary>
        static IEnumerable<LeagueClub> Copies(Account a) =>
            new[] { a.League?.Clubs, a.League?.Cup?.Clubs, a.League?.Champions?.Clubs }.Where(x => x != null).SelectMany(x => x).Where(x => x.User);

        /// <summary>Cash a club name change costs (the shop's name change ticket, item 101001).</summary>
        public const uint ClubNameCash = 120;
        public const int ClubNameTicket = 101001;

        /// <summary>
        /// The name rules of Util.GetErrorListFormClubName: not empty, at most 14 characters, no
        /// space, no banned word (tfdata/banlist, case-insensitive).
        /// </summary>
        public static bool ValidClubName(Server server, string name)
        {
            if (string.IsNullOrEmpty(name) || name.Length > 14 || name.Contains(" ")) return false;
            string lower = name.ToLowerInvariant();
            return !ClubTables.Of(server).BannedWords.Any(w => w.Length > 0 && lower.Contains(w));
        }

        /// <summary>
        /// CI_ChangeClubName(str name) → IC_Update_Manager with the new name, then
        /// IC_ChangeClubNameResult(MANAGER_CLUB_NAME_CHANGE_SUCCESS); not enough cash gives
        /// NOT_ENOUGHT_CASH, a name the rules refuse DB_FAIL.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_ChangeClubName)]
        static void OnChangeClubName(Session s, InPacket p)
        {
            string name = p.DecodeStr();
            var a = s.Account;
            var code = ErrorCode.E_TYPE.MANAGER_CLUB_NAME_CHANGE_SUCCESS;
            if (a == null || !ValidClubName(s.Server, name)) code = ErrorCode.E_TYPE.MANAGER_CLUB_NAME_CHANGE_DB_FAIL;
            else if (a.Cash < ClubNameCash) code = ErrorCode.E_TYPE.MANAGER_CLUB_NAME_CHANGE_NOT_ENOUGHT_CASH;
            else
            {
                a.Cash -= ClubNameCash;
                a.ClubName = name;
                foreach (var c in Copies(a)) c.Team = name;
                s.Server.Accounts.Save();
                s.Send(EINTERCLIENT.IC_Update_Manager, o => LoginFlow.EncodeUserInfo(o, a, s.Server.Data));
            }
            s.Send(EINTERCLIENT.IC_ChangeClubNameResult, o => o.Encode4((uint)code));
        }

        /// <summary>
        /// CI_ChangeNationality(u32 country) → IC_Update_Manager, then
        /// IC_ChangeNationalityResult(MANAGER_NATIONAL_CHANGE_SUCCESS); a country not in
        /// tfdata/facebookcountrymatch gives NOT_CORRECT_NATION.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_ChangeNationality)]
        static void OnChangeNationality(Session s, InPacket p)
        {
            uint country = p.Decode4();
            var a = s.Account;
            var code = ErrorCode.E_TYPE.MANAGER_NATIONAL_CHANGE_SUCCESS;
            if (a == null || !ClubTables.Of(s.Server).Countries.Contains((int)country)) code = ErrorCode.E_TYPE.MANAGER_NATIONAL_CHANGE_NOT_CORRECT_NATION;
            else
            {
                a.Country = country;
                foreach (var c in Copies(a)) c.Country = country;
                s.Server.Accounts.Save();
                s.Send(EINTERCLIENT.IC_Update_Manager, o => LoginFlow.EncodeUserInfo(o, a, s.Server.Data));
            }
            s.Send(EINTERCLIENT.IC_ChangeNationalityResult, o => o.Encode4((uint)code));
        }

        /// <summary>CI_RequestClubHistory(u32 csn) → IC_ClubHistoryList: that club's ended seasons (Seasons.cs).</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_RequestClubHistory)]
        static void OnRequestClubHistory(Session s, InPacket p)
        {
            Seasons.SendClubHistory(s, p.Decode4());
        }

        // ---- options, coupons, GM console ----

        /// <summary>
        /// IC_LanguageInfoList(u32 n, n×(u32 eLanguage, bool on)): English and every language whose
        /// string table (text/string_&lt;lang&gt;_mobile.txt) the resources hold are on, the rest off.
        /// </summary>
        public static void SendLanguages(Session s)
        {
            var on = new List<(int, bool)>();
            for (var l = StringTable.eLanguage.ENG; l < StringTable.eLanguage.END; l++)
                on.Add(((int)l, File.Exists(Path.Combine(s.Server.Data.ResourcesDir, "text", "string_" + l.ToString().ToLower() + "_mobile.txt"))));
            s.Send(EINTERCLIENT.IC_LanguageInfoList, o => { o.Encode4((uint)on.Count); foreach (var (l, b) in on) { o.Encode4(l); o.EncodeBoolean(b); } });
        }

        /// <summary>
        /// The redeem page's coupon (Http.cs): a coupon of Settings.Coupons this club has not used
        /// puts its gift (sender: redeem) into the gift box, to be reported by the next
        /// CI_CheckRedeem. Returns the page's answer.
        /// </summary>
        public static string Redeem(Server server, Account a, string code)
        {
            code = (code ?? "").Trim().ToUpperInvariant();
            string[] coupon = server.Settings.Coupons.Split(',').Select(c => c.Split('=', ':')).FirstOrDefault(c => c.Length == 3 && c[0].Trim().ToUpperInvariant() == code);
            var kinds = new Dictionary<string, Constant.GIFT_TYPE> { ["cash"] = Constant.GIFT_TYPE.E_GIFT_TYPE_CASH, ["point"] = Constant.GIFT_TYPE.E_GIFT_TYPE_POINT,
                ["energy"] = Constant.GIFT_TYPE.E_GIFT_TYPE_ENERGY, ["fp"] = Constant.GIFT_TYPE.E_GIFT_TYPE_FP };
            Constant.GIFT_TYPE kind;
            int amount;
            if (a == null || coupon == null || !kinds.TryGetValue(coupon[1].Trim(), out kind) || !int.TryParse(coupon[2], out amount)) return "This coupon is not valid.";
            if (a.Club.Coupons.Contains(code)) return "This coupon has already been used.";
            a.Club.Coupons.Add(code);
            a.Club.CouponUnchecked = true;
            a.Social.Gifts.Add(new Gift { Srl = a.Social.NextSrl++, Type = kind, ItemId = amount, SenderType = Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_REDEEM,
                Message = "Coupon " + code, Received = Clock.Now, Expire = Clock.Now + Social.GiftLife });
            server.Accounts.Save();
            return "The coupon is redeemed: " + amount + " " + coupon[1].Trim() + " in your gift box.";
        }

        /// <summary>
        /// CI_CheckRedeem (the coupon page was closed) → IC_NewCheckRedeemResult(redeemed[, gift box]):
        /// a coupon redeemed since the last check brings the gift box.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_CheckRedeem)]
        static void OnCheckRedeem(Session s, InPacket p)
        {
            var a = s.Account;
            bool redeemed = a != null && a.Club.CouponUnchecked;
            if (redeemed) { a.Club.CouponUnchecked = false; s.Server.Accounts.Save(); }
            s.Send(EINTERCLIENT.IC_NewCheckRedeemResult, o =>
            {
                o.EncodeBoolean(redeemed);
                if (redeemed) Social.EncodeGiftBox(o, a);
            });
        }

        /// <summary>
        /// CI_SystemCommand(str): the GM console's line, "command amount". "cash N", "point N",
        /// "energy N" and "exp N" (manager exp, with its level-ups) give that much: IC_Update_Manager;
        /// "stamina N" sets every player's stamina (0..100): IC_Update_Team. Anything else is
        /// refused with IC_ErrorCode(ITEM_INVALID_PACKET).
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_SystemCommand)]
        static void OnSystemCommand(Session s, InPacket p)
        {
            string text = p.DecodeStr();
            var a = s.Account;
            var words = text.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            uint value = 0;
            s.Server.Log("[gm] " + text);
            if (a == null) return;
            string command = words.Length == 2 && uint.TryParse(words[1], out value) ? words[0].ToLowerInvariant() : "";
            switch (command)
            {
                case "cash": a.Cash += value; break;
                case "point": a.Money += value; break;
                case "energy": a.Energy += value; break;
                case "exp": GainExp(s.Server, a, value); break;
                case "stamina":
                    if (value > 100) goto default;
                    foreach (var x in a.Players) x.Stamina = (byte)value;
                    s.Server.Accounts.Save();
                    s.Send(EINTERCLIENT.IC_Update_Team, o => LoginFlow.EncodeTeamInfo(o, a, s.Server.Data));
                    return;
                default:
                    s.Send(EINTERCLIENT.IC_ErrorCode, o => o.Encode4((uint)ErrorCode.E_TYPE.ITEM_INVALID_PACKET));
                    return;
            }
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_Update_Manager, o => LoginFlow.EncodeUserInfo(o, a, s.Server.Data));
        }

        // ---- energy and manager level ----

        /// <summary>IC_UpdateMoney(cash, point, friend point).</summary>
        public static void SendMoney(Session s, Account a)
        {
            s.Send(EINTERCLIENT.IC_UpdateMoney, o => { o.Encode4(a.Cash); o.Encode4(a.Money); o.Encode4(a.FriendPoint); });
        }

        /// <summary>
        /// Energy comes back by the level's recharge column each EnergyRechargeSeconds, up to the
        /// level's energy; returns the seconds to the next step (0 when full). A full bar is not
        /// counted: the count starts at the first recharge after energy is spent.
        /// </summary>
        public static int Recharge(Server server, Account a)
        {
            var t = ClubTables.Of(server);
            int max = t.MaxEnergy(a.Level);
            var now = Clock.Now;
            if (a.Energy >= max) { a.Club.EnergyUpdated = DateTime.MinValue; return 0; }
            if (a.Club.EnergyUpdated == DateTime.MinValue) a.Club.EnergyUpdated = now;
            ClubTables.LevelRow row;
            int step = t.Levels.TryGetValue((int)a.Level, out row) ? Math.Max(1, row.Recharge) : 1;
            long steps = (long)((now - a.Club.EnergyUpdated).TotalSeconds / EnergyRechargeSeconds);
            a.Energy = (uint)Math.Min(max, a.Energy + steps * step);
            a.Club.EnergyUpdated = a.Club.EnergyUpdated.AddSeconds(steps * EnergyRechargeSeconds);
            if (a.Energy >= max) { a.Club.EnergyUpdated = DateTime.MinValue; return 0; }
            return (int)Math.Ceiling(EnergyRechargeSeconds - (now - a.Club.EnergyUpdated).TotalSeconds);
        }

        /// <summary>Seconds to the next energy step (0 when full), as IC_DBUser and IC_Update_Manager carry them.</summary>
        public static long EnergyCooldown(GameData data, Account a)
        {
            if (a.Energy >= ClubTables.Of(data).MaxEnergy(a.Level)) return 0;
            if (a.Club.EnergyUpdated == DateTime.MinValue) return EnergyRechargeSeconds;
            double since = (Clock.Now - a.Club.EnergyUpdated).TotalSeconds % EnergyRechargeSeconds;
            return Math.Max(1, (long)Math.Ceiling(EnergyRechargeSeconds - since));
        }

        /// <summary>
        /// The energy clock of a game session, each second: the steps recharged since the last
        /// count, or a count that starts after energy was spent, go to the client as IC_UpdateEnergy.
        /// </summary>
        public static void StartEnergyClock(Session s)
        {
            s.Every(1000, () =>
            {
                var a = s.Account;
                uint energy = a.Energy;
                var since = a.Club.EnergyUpdated;
                int remain = Recharge(s.Server, a);
                if (a.Energy == energy && a.Club.EnergyUpdated == since) return;
                s.Server.Accounts.Save();
                SendEnergy(s, a, remain);
            });
        }

        static void SendEnergy(Session s, Account a, int remain)
        {
            s.Send(EINTERCLIENT.IC_UpdateEnergy, o => { o.Encode4(a.Energy); o.Encode2((ushort)Math.Max(0, remain)); });
        }

        /// <summary>
        /// CI_ChargeEnergy → a full charge up to the level's energy for EnergyChargeCash cash:
        /// IC_UpdateMoney and IC_UpdateEnergy. Full or short of cash, nothing changes (IC_UpdateEnergy).
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_ChargeEnergy)]
        static void OnChargeEnergy(Session s, InPacket p)
        {
            var a = s.Account;
            if (a == null) return;
            int remain = Recharge(s.Server, a);
            int max = ClubTables.Of(s.Server).MaxEnergy(a.Level);
            if (a.Energy < max && a.Cash >= EnergyChargeCash)
            {
                a.Cash -= EnergyChargeCash;
                a.Energy = (uint)max;
                remain = 0;
                SendMoney(s, a);
            }
            s.Server.Accounts.Save();
            SendEnergy(s, a, remain);
        }

        /// <summary>Manager exp one energy spent earns.</summary>
        public const uint ExpPerEnergy = 10;

        /// <summary>
        /// CI_UseEnergy → one energy spent (none left: nothing changes), ExpPerEnergy manager exp
        /// earned: IC_UpdateEnergy, and IC_Update_Manager with the new exp and level.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_UseEnergy)]
        static void OnUseEnergy(Session s, InPacket p)
        {
            var a = s.Account;
            if (a == null) return;
            int remain = Recharge(s.Server, a);
            if (a.Energy > 0)
            {
                a.Energy--;
                remain = Recharge(s.Server, a);
                GainExp(s.Server, a, ExpPerEnergy);
            }
            s.Server.Accounts.Save();
            SendEnergy(s, a, remain);
            s.Send(EINTERCLIENT.IC_Update_Manager, o => LoginFlow.EncodeUserInfo(o, a, s.Server.Data));
        }

        /// <summary>
        /// Adds manager exp; each level whose accumulated exp (tfdata/managerexp) is reached is
        /// gained, filling the energy to the new level's energy and paying its addition point and cash.
        /// </summary>
        public static void GainExp(Server server, Account a, uint exp)
        {
            var t = ClubTables.Of(server);
            a.Exp += exp;
            ClubTables.LevelRow next;
            while (t.Levels.TryGetValue((int)a.Level + 1, out next) && a.Exp >= next.AccExp)
            {
                a.Level++;
                a.Energy = (uint)Math.Max(a.Energy, next.LevelupEnergy);
                a.Money += (uint)next.AddPoint;
                a.Cash += (uint)next.AddCash;
            }
        }

        /// <summary>
        /// CI_UpdateManagerLevelFreeData: the client has shown the level-ups; LAST_PLAY_MANAGER_LEVEL
        /// is the level now, kept for the next login (a level gained while away shows then).
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_UpdateManagerLevelFreeData)]
        static void OnUpdateManagerLevelFreeData(Session s, InPacket p)
        {
            var a = s.Account;
            if (a == null) return;
            a.Club.LevelShown = a.Level;
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_UpdateFreeData, o => LoginFlow.FreeDataEntry(o, global::FreeData.E_ID.LAST_PLAY_MANAGER_LEVEL, a.Level));
        }
    }
}
