// Stand-in of the game server: the squad screens. Formation, autosub, team orders, tendencies,
// jersey numbers and the star player; player care (stat points, skills, recovery items,
// stamina and injury, contract renewal, release), and what a played match and training do to the
// players. Each answer is computed from the account state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetworkModule;
using Protocol;

namespace GameServer
{
    static class Squad
    {
        const int Starters = 11;
        const int FormationEntries = 18;
        const uint JerseyNumberCost = 1000;         // JerseyNumberPopup.ChangeJerseyNumber
        const int HealthPackStamina = 35;           // HealthDrinkUsePopup.OnClickButton
        const int ConditionDrinkStep = 20;          // one ConditionSetter level
        const int TreatmentPacksPerDay = 3;         // TreatmentPackUsePopup.OnClickUse
        const int MaxContractDays = 90;             // PlayerInformation_ContractPopupSetter.UpdateUI
        const int MinSquad = 18;                    // PlayerInformation_ContractController.OnOpenRelease
        // A played match and training (invented; no table holds them): a starter's exp by result (win, draw,
        // loss; a tour stage's is tfdata/tourstage's), the stamina and condition a match costs him, the stamina under which he ends it injured; the
        // stamina a training session costs the squad and the condition it gives.
        public static readonly int[] MatchExp = { 100, 70, 50 };
        const int MatchStamina = 40, MatchCondition = 10, TiredStamina = 30;
        const int TrainingStamina = 10, TrainingCondition = 5;

        static Player Find(Account a, ulong srl) => a == null ? null : a.Players.FirstOrDefault(x => x.Srl == srl);

        static void SendPlayer(Session s, Player x) =>
            s.Send(EINTERCLIENT.IC_UpdatePlayer, o => { o.Encode8(x.Srl); LoginFlow.EncodePlayer(o, s.Account, x); });

        static void SendMoney(Session s) =>
            s.Send(EINTERCLIENT.IC_UpdateMoney, o => { o.Encode4(s.Account.Cash); o.Encode4(s.Account.Money); o.Encode4(s.Account.FriendPoint); });

        static void Save(Session s) => s.Server.Accounts.Save();

        // ---- formation, autosub, orders ----

        /// <summary>
        /// CI_SaveFormationPosition: CFormation.EncodeInto (u8 num, u32 formationId, u32 n,
        /// n×(u64 srl, u32 position), 11×(u64, u32) autosub, 10×u64 autosub order) →
        /// IC_UpdateFormation, the same layout, of the formation kept. A formation is kept only if
        /// its id is in tfdata/formation, every serial is the club's and placed once, every place
        /// is taken once, and exactly 11 start with a keeper in goal; otherwise the old one stays.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_SaveFormationPosition)]
        static void OnSaveFormationPosition(Session s, InPacket p)
        {
            var a = s.Account;
            if (a == null) return;
            p.Decode1();
            int formationId = (int)p.Decode4();
            int n = (int)p.Decode4();
            var entries = new List<(ulong Srl, uint Pos)>();
            for (int i = 0; i < n; i++) entries.Add((p.Decode8(), p.Decode4()));
            var autoSrl = new ulong[11];
            var autoPos = new uint[11];
            var autoOrder = new ulong[10];
            for (int i = 0; i < 11; i++) { autoSrl[i] = p.Decode8(); autoPos[i] = p.Decode4(); }
            for (int i = 0; i < 10; i++) autoOrder[i] = p.Decode8();

            string fault = CheckFormation(a, s.Server.Data, formationId, entries);
            if (fault == null)
            {
                var placed = entries.Where(e => e.Srl != 0).ToDictionary(e => e.Srl, e => (int)e.Pos);
                foreach (var x in a.Players)
                {
                    int pos;
                    x.Slot = placed.TryGetValue(x.Srl, out pos) ? pos : -1;
                }
                a.FormationId = formationId;
                a.AutosubSrl = autoSrl;
                a.AutosubPos = autoPos;
                a.AutosubOrder = autoOrder;
                Save(s);
            }
            else s.Server.Log("[Game] formation refused: " + fault);
            s.Send(EINTERCLIENT.IC_UpdateFormation, o => EncodeFormation(o, a));
        }

        /// <summary>Why a formation can't be kept, or null.</summary>
        public static string CheckFormation(Account a, GameData data, int formationId, List<(ulong Srl, uint Pos)> entries)
        {
            if (!data.Formations.ContainsKey(formationId)) return "no formation " + formationId;
            var used = entries.Where(e => e.Srl != 0).ToList();
            if (used.Count > FormationEntries) return "more than 18 players";
            if (used.Any(e => Find(a, e.Srl) == null)) return "not the club's player";
            if (used.Select(e => e.Srl).Distinct().Count() != used.Count) return "a player placed twice";
            if (used.Any(e => e.Pos >= (uint)global::Position.POS_COUNT)) return "a place outside the formation";
            if (used.Select(e => e.Pos).Distinct().Count() != used.Count) return "a place taken twice";
            var starters = used.Where(e => e.Pos < (uint)global::Position.STARTING_END).ToList();
            if (starters.Count != Starters) return starters.Count + " starters";
            if (!starters.Any(e => e.Pos == (uint)global::Position.GK)) return "no keeper";
            return null;
        }

        /// <summary>CFormation.Decodefrom: u8 num, u32 formationId, u32 n, n×(u64, u32), 11×(u64, u32), 10×u64.</summary>
        static void EncodeFormation(OutPacket o, Account a)
        {
            var placed = a.Players.Where(x => x.Slot >= 0).OrderBy(x => x.Slot).Take(FormationEntries).ToList();
            o.Encode1(0);
            o.Encode4(a.FormationId);
            o.Encode4((uint)placed.Count);
            foreach (var x in placed) { o.Encode8(x.Srl); o.Encode4(x.Slot); }
            EncodeAutosub(o, a);
        }

        static void EncodeAutosub(OutPacket o, Account a)
        {
            for (int i = 0; i < 11; i++) { o.Encode8(a.AutosubSrl[i]); o.Encode4(a.AutosubPos[i]); }
            for (int i = 0; i < 10; i++) o.Encode8(a.AutosubOrder[i]);
        }

        /// <summary>
        /// CI_SaveFormationAutosub: u8 num, 11×(u64 srl, u32 position), 10×u64 order → IC_UpdateAutosub
        /// (u8 num, the same), of the autosub kept: a serial that isn't 0 must be the club's.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_SaveFormationAutosub)]
        static void OnSaveFormationAutosub(Session s, InPacket p)
        {
            var a = s.Account;
            if (a == null) return;
            byte num = p.Decode1();
            var autoSrl = new ulong[11];
            var autoPos = new uint[11];
            var autoOrder = new ulong[10];
            for (int i = 0; i < 11; i++) { autoSrl[i] = p.Decode8(); autoPos[i] = p.Decode4(); }
            for (int i = 0; i < 10; i++) autoOrder[i] = p.Decode8();
            if (autoSrl.Concat(autoOrder).All(x => x == 0 || Find(a, x) != null))
            {
                a.AutosubSrl = autoSrl;
                a.AutosubPos = autoPos;
                a.AutosubOrder = autoOrder;
                Save(s);
            }
            else s.Server.Log("[Game] autosub refused: not the club's player");
            s.Send(EINTERCLIENT.IC_UpdateAutosub, o => { o.Encode1(num); EncodeAutosub(o, a); });
        }

        /// <summary>
        /// CI_SaveFormationOrder: 6×u8 level, orders 1..6 → IC_UpdateOrder: 6×u32 kind*10+level.
        /// The kind is the order's slot; a level (1..9) that tfdata/order has no row for keeps the old one.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_SaveFormationOrder)]
        static void OnSaveFormationOrder(Session s, InPacket p)
        {
            var a = s.Account;
            if (a == null) return;
            var orders = s.Server.Data.Orders();
            for (int kind = 1; kind <= 6; kind++)
            {
                byte level = p.Decode1();
                uint order = (uint)(kind * 10 + level);
                if (level >= 1 && level <= 9 && orders.Contains(order)) a.Orders[kind - 1] = order;
                else s.Server.Log("[Game] no order " + order);
            }
            Save(s);
            s.Send(EINTERCLIENT.IC_UpdateOrder, o => { foreach (var order in a.Orders) o.Encode4(order); });
        }

        // ---- tendencies, jersey numbers, star player ----

        /// <summary>
        /// CI_SavePlayerTendency: u32 n, n×(u64 srl, u8 tendency) → IC_SavePlayerTendencyResult, the
        /// same layout, of the tendencies kept (0..4, the club's players; a keeper has none).
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_SavePlayerTendency)]
        static void OnSavePlayerTendency(Session s, InPacket p)
        {
            var a = s.Account;
            if (a == null) return;
            uint n = p.Decode4();
            var kept = new List<Player>();
            for (uint i = 0; i < n; i++)
            {
                var x = Find(a, p.Decode8());
                byte tendency = p.Decode1();
                if (x == null) continue;
                if (tendency < 5 && x.Slot != (int)global::Position.GK) x.Tendency = tendency;
                kept.Add(x);
            }
            Save(s);
            s.Send(EINTERCLIENT.IC_SavePlayerTendencyResult, o =>
            {
                o.Encode4((uint)kept.Count);
                foreach (var x in kept) { o.Encode8(x.Srl); o.Encode1(x.Tendency); }
            });
        }

        /// <summary>
        /// CI_ChangeJerseyNumber: u64 srl, u32 number → IC_UpdatePlayer and IC_UpdateMoney on a
        /// change, then IC_ChangeJerseyNumber(u32 result). The number must be 1..99 and free in the
        /// club, and the change costs 1000 points.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_ChangeJerseyNumber)]
        static void OnChangeJerseyNumber(Session s, InPacket p)
        {
            var a = s.Account;
            if (a == null) return;
            var x = Find(a, p.Decode8());
            uint number = p.Decode4();
            var rc = ErrorCode.E_TYPE.ITEM_SUCCESS;
            if (x == null) rc = ErrorCode.E_TYPE.ITEM_INVALID_USER_PLAYER;
            else if (number < 1 || number > 99) rc = ErrorCode.E_TYPE.ITEM_JERSEYNUMBER_INVALID_NUMBER;
            else if (a.Players.Any(y => y.Jersey == number)) rc = ErrorCode.E_TYPE.ITEM_JERSEYNUMBER_ERROR;
            else if (a.Money < JerseyNumberCost) rc = ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_POINT;
            if (rc == ErrorCode.E_TYPE.ITEM_SUCCESS)
            {
                a.Money -= JerseyNumberCost;
                x.Jersey = (byte)number;
                Save(s);
                SendPlayer(s, x);
                SendMoney(s);
            }
            s.Send(EINTERCLIENT.IC_ChangeJerseyNumber, o => o.Encode4((uint)rc));
        }

        /// <summary>CI_SetStarPlayer: u64 srl → IC_Update_Manager with the club's player as star.</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_SetStarPlayer)]
        static void OnSetStarPlayer(Session s, InPacket p)
        {
            var a = s.Account;
            if (a == null) return;
            var x = Find(a, p.Decode8());
            if (x != null) { a.StarPlayerSrl = x.Srl; Save(s); }
            s.Send(EINTERCLIENT.IC_Update_Manager, o => LoginFlow.EncodeUserInfo(o, a, s.Server.Data));
        }

        // ---- stat points, skills ----

        /// <summary>
        /// The points one more +1 costs, as PlayerInfo.ScorePlus charges them: 1, then 2 past the
        /// first third of the room to 100 over the table score, then 3 past the second third.
        /// </summary>
        public static int StatPointCost(int tableScore, int current)
        {
            byte oneStar = (byte)((100 - tableScore) / 3.0f);
            byte twoStar = (byte)((100 - tableScore) / 3.0f * 2.0f);
            int star = current - tableScore;
            if (star + 1 > twoStar) return 3;
            if (star + 1 > oneStar) return 2;
            return 1;
        }

        /// <summary>
        /// CI_AddStatPoint: u64 srl, u8 n, n×(u32 attribute index, u8 raise) → IC_UpdatePlayer.
        /// Each +1 is paid from the points of the attribute's category (index / 6) at
        /// StatPointCost, up to 100; if the points don't cover it all, nothing changes.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_AddStatPoint)]
        static void OnAddStatPoint(Session s, InPacket p)
        {
            var a = s.Account;
            if (a == null) return;
            var x = Find(a, p.Decode8());
            int n = p.Decode1();
            var raises = new List<(int Index, int Raise)>();
            for (int i = 0; i < n; i++) raises.Add(((int)p.Decode4(), p.Decode1()));
            if (x == null) return;
            GameData.PlayerRow row;
            if (!s.Server.Data.Players.TryGetValue(x.PlayerId, out row)) return;

            var points = x.UpPoint.Select(v => (int)v).ToArray();
            var attr = (short[])x.Attr.Clone();
            bool ok = true;
            foreach (var (index, raise) in raises)
            {
                if (index < 0 || index >= 18) { ok = false; break; }
                int category = index / 6;
                for (int k = 0; k < raise && ok; k++)
                {
                    int current = row.Score[index] + attr[index];
                    int cost = StatPointCost(row.Score[index], current);
                    if (current >= 100 || points[category] < cost) ok = false;
                    else { points[category] -= cost; attr[index]++; }
                }
            }
            if (ok)
            {
                for (int c = 0; c < 3; c++) x.UpPoint[c] = (ushort)points[c];
                x.Attr = attr;
                Save(s);
            }
            else s.Server.Log("[Game] stat points refused");
            SendPlayer(s, x);
        }

        /// <summary>
        /// CI_BuyItem of the stat reset (after the shop's checks of the item): u64 srl → IC_UpdatePlayer,
        /// then IC_BuyItemResult(id, rc, cash, point). Every +1 bought with stat points goes, and
        /// its StatPointCost comes back to its category; a player on the market, or one with none
        /// spent, can't be reset.
        /// </summary>
        public static void OnBuyStatReset(Session s, InPacket p, int id, ItemInfo.E_PRICE_TYPE priceType, int price)
        {
            var a = s.Account;
            var x = Find(a, p.BytesAvalable >= 8 ? p.Decode8() : 0);
            GameData.PlayerRow row = null;
            var rc = ErrorCode.E_TYPE.ITEM_SUCCESS;
            if (x == null || !s.Server.Data.Players.TryGetValue(x.PlayerId, out row)) rc = ErrorCode.E_TYPE.ITEM_INVALID_USER_PLAYER;
            else if (x.Lock != 0) rc = ErrorCode.E_TYPE.ITEM_CANNOT_SELECT_MARKET_PLAYER;
            else if (x.Attr.All(v => v <= 0)) rc = ErrorCode.E_TYPE.ITEM_NO_USING_STATPOINT;
            else if (priceType == ItemInfo.E_PRICE_TYPE.CASH ? a.Cash < price : a.Money < price)
                rc = priceType == ItemInfo.E_PRICE_TYPE.CASH ? ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_CASH : ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_POINT;
            if (rc != ErrorCode.E_TYPE.ITEM_SUCCESS)
            {
                s.Send(EINTERCLIENT.IC_BuyItemResult, o => { o.Encode4(id); o.Encode4((uint)rc); });
                return;
            }
            if (priceType == ItemInfo.E_PRICE_TYPE.CASH) a.Cash -= (uint)price; else a.Money -= (uint)price;
            for (int i = 0; i < 18; i++)
            {
                for (int k = 0; k < x.Attr[i]; k++) x.UpPoint[i / 6] += (ushort)StatPointCost(row.Score[i], row.Score[i] + k);
                if (x.Attr[i] > 0) x.Attr[i] = 0;
            }
            Save(s);
            SendPlayer(s, x);
            s.Send(EINTERCLIENT.IC_BuyItemResult, o => { o.Encode4(id); o.Encode4((uint)ErrorCode.E_TYPE.ITEM_SUCCESS); o.Encode4(a.Cash); o.Encode4(a.Money); });
        }

        /// <summary>
        /// CI_BuySkill: u64 srl, u32 skillId → IC_UpdatePlayer and IC_UpdateMoney. The skill must be
        /// one sold (tfdata/skilllevel id ending in 01); its cash and point costs are paid, and its exp
        /// starts at its level's (the client counts a level's progress from there).
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_BuySkill)]
        static void OnBuySkill(Session s, InPacket p)
        {
            var a = s.Account;
            if (a == null) return;
            var x = Find(a, p.Decode8());
            int skillId = (int)p.Decode4();
            if (x == null) return;
            (int Cash, int Point, int Exp) cost;
            if (skillId % 100 == 1 && s.Server.Data.Skills().TryGetValue(skillId, out cost) && a.Cash >= cost.Cash && a.Money >= cost.Point)
            {
                a.Cash -= (uint)cost.Cash;
                a.Money -= (uint)cost.Point;
                x.SkillId = (uint)skillId;
                x.SkillExp = (uint)cost.Exp;
                Save(s);
                SendMoney(s);
            }
            else s.Server.Log("[Game] skill " + skillId + " refused");
            SendPlayer(s, x);
        }

        // ---- recovery: items, stamina, injury ----

        /// <summary>
        /// CI_UseItem: u32 item code, u64 srl, then for a health or treatment pack u64 count (a
        /// condition drink is one) → IC_UpdatePlayer, then IC_UseItem(u32 code, u32 result, u32 count
        /// left). A health pack gives 35 stamina, a condition drink one condition level, three
        /// treatment packs a day off the injury. Without enough items: INVENTORY_NO_HAVE_ITEM.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_UseItem)]
        static void OnUseItem(Session s, InPacket p)
        {
            var a = s.Account;
            if (a == null) return;
            int code = (int)p.Decode4();
            var x = Find(a, p.Decode8());
            long count = code == (int)ItemCode.E_CODE.CONDITION_DRINK ? 1 : (long)p.Decode8();
            int have;
            a.Items.TryGetValue(code, out have);
            var rc = ErrorCode.E_TYPE.INVENTORY_SUCCESS;
            if (x == null || count <= 0) rc = ErrorCode.E_TYPE.INVENTORY_ERROR;
            else if (have < count) rc = ErrorCode.E_TYPE.INVENTORY_NO_HAVE_ITEM;
            else if (code == (int)ItemCode.E_CODE.HEALTH_PACK)
                x.Stamina = (byte)Math.Min(100, x.Stamina + HealthPackStamina * count);
            else if (code == (int)ItemCode.E_CODE.CONDITION_DRINK)
                x.Condition = (byte)Math.Min(100, x.Condition + ConditionDrinkStep);
            else if (code == (int)ItemCode.E_CODE.TREATMENT_PACK)
                Heal(x, (int)(count / TreatmentPacksPerDay));
            else rc = ErrorCode.E_TYPE.INVENTORY_ERROR;

            if (rc == ErrorCode.E_TYPE.INVENTORY_SUCCESS)
            {
                have -= (int)count;
                a.Items[code] = have;
                Save(s);
                SendPlayer(s, x);
            }
            s.Send(EINTERCLIENT.IC_UseItem, o =>
            {
                o.Encode4(code);
                o.Encode4((uint)rc);
                if (rc == ErrorCode.E_TYPE.INVENTORY_SUCCESS) o.Encode4(have);
            });
        }

        static void Heal(Player x, int days)
        {
            if (x.Recovery <= Clock.Now) return;
            x.Recovery = x.Recovery.AddDays(-days);
            if (x.Recovery <= Clock.Now) x.Recovery = DateTime.MinValue;
        }

        /// <summary>
        /// CI_RecoverStamina / CI_RecoverInjury: u64 srl, u8 -, u32 amount → IC_UpdatePlayer (and
        /// IC_Update_Manager). Each costs one energy: stamina goes up by the amount (to 100), the
        /// injury ends. Without energy nothing changes.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_RecoverStamina)]
        static void OnRecoverStamina(Session s, InPacket p) => Recover(s, p, (x, amount) => x.Stamina = (byte)Math.Min(100, x.Stamina + amount));

        [Handles(Side.Game, ECLIENTINTER.CI_RecoverInjury)]
        static void OnRecoverInjury(Session s, InPacket p) => Recover(s, p, (x, amount) => x.Recovery = DateTime.MinValue);

        static void Recover(Session s, InPacket p, Action<Player, uint> recover)
        {
            var a = s.Account;
            if (a == null) return;
            var x = Find(a, p.Decode8());
            p.Decode1();
            uint amount = p.Decode4();
            if (x == null) return;
            if (a.Energy > 0)
            {
                a.Energy--;
                recover(x, amount);
                Save(s);
                s.Send(EINTERCLIENT.IC_Update_Manager, o => LoginFlow.EncodeUserInfo(o, a, s.Server.Data));
            }
            SendPlayer(s, x);
        }

        // ---- a played match, training ----

        /// <summary>A starter's exp for a match of this outcome.</summary>
        public static int PlayerExp(MatchReward.Outcome outcome) =>
            MatchExp[outcome == MatchReward.Outcome.MYOUTCOME_WIN ? 0 : outcome == MatchReward.Outcome.MYOUTCOME_DRAW ? 1 : 2];

        /// <summary>
        /// A match the club played: each starter gets PlayerExp (a tour stage's own) in every category (its level-ups
        /// bring their stat points) and spends MatchStamina and MatchCondition; the most tired starter, if he ends under
        /// TiredStamina, is injured a day and one more for each 10 under it. → IC_Update_Team.
        /// </summary>
        public static void AfterMatch(Session s, MatchReward.Outcome outcome, int? exp = null)
        {
            var a = s.Account;
            var levels = TrainingTables.For(s.Server);
            var starters = a.Players.Where(x => x.Slot >= 0 && x.Slot < (int)global::Position.STARTING_END).OrderBy(x => x.Slot).ToList();
            foreach (var x in starters)
            {
                for (int c = 0; c < 3; c++) levels.AddExp(x, c, (uint)(exp ?? PlayerExp(outcome)));
                x.Stamina = (byte)Math.Max(0, x.Stamina - MatchStamina);
                x.Condition = (byte)Math.Max(0, x.Condition - MatchCondition);
            }
            var tired = starters.OrderBy(x => x.Stamina).FirstOrDefault();
            if (tired != null && tired.Stamina < TiredStamina)
                tired.Recovery = (tired.Recovery > Clock.Now ? tired.Recovery : Clock.Now).AddDays(1 + (TiredStamina - tired.Stamina) / 10);
            Save(s);
            s.Send(EINTERCLIENT.IC_Update_Team, o => LoginFlow.EncodeTeamInfo(o, a, s.Server.Data));
        }

        /// <summary>A team training session: the squad spends TrainingStamina and gains TrainingCondition (to 100).</summary>
        public static void AfterTraining(Account a)
        {
            foreach (var x in a.Players.Where(x => x.Slot >= 0))
            {
                x.Stamina = (byte)Math.Max(0, x.Stamina - TrainingStamina);
                x.Condition = (byte)Math.Min(100, x.Condition + TrainingCondition);
            }
        }

        // ---- contract, release ----

        /// <summary>
        /// The renewal price, as PlayerInfo.GetContractPrice works it out: a term part from the
        /// contract's days in months, squared, plus the stat sum / 20 cubed, times the months bought;
        /// with an age row of tfdata/contractreducepercent, that percent is added and the whole is
        /// four times over.
        /// </summary>
        public static int ContractPrice(int contractDays, int statSum, int age, int days, IDictionary<int, int> agePercent)
        {
            int month = contractDays / 30;
            if (contractDays % 30 > 0) ++month;
            if (month == 0) ++month;
            int stage1 = month * 100;
            stage1 *= stage1;
            stage1 /= 125;
            int stage2 = statSum / 20;
            stage2 = (stage2 * stage2 * stage2) / 125;
            int price = (stage1 + stage2) * (days / 30);
            int percent;
            if (!agePercent.TryGetValue(age, out percent)) return price;
            float typeRate = days == 60 ? -10 : days == 90 ? -20 : 0;
            int reduce = (int)(price / 100f * (percent + typeRate));
            return (price + reduce) * 4;
        }

        /// <summary>
        /// CI_PlayerContractRequest: u64 srl, u8 days (30/60/90) → IC_UpdatePlayer and
        /// IC_UpdateMoney: the contract runs that much longer, for ContractPrice in points. Refused
        /// (the player as he was) if the points are short, the player is on the market, or more
        /// than 90 days would remain.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_PlayerContractRequest)]
        static void OnPlayerContractRequest(Session s, InPacket p)
        {
            var a = s.Account;
            if (a == null) return;
            var x = Find(a, p.Decode8());
            int days = p.Decode1();
            if (x == null) return;
            var data = s.Server.Data;
            GameData.PlayerRow row;
            data.Players.TryGetValue(x.PlayerId, out row);
            int statSum = 0;
            for (int i = 0; i < 18; i++) statSum += (row != null ? row.Score[i] : 0) + x.Attr[i];
            int age = row != null ? Clock.Now.Year - row.BirthYear : 0;
            int price = ContractPrice(x.ContractDays, statSum, age, days, data.ContractReduce());
            var end = x.ContractEnd > Clock.Now ? x.ContractEnd : Clock.Now;
            int remain = (int)Math.Ceiling((end - Clock.Now).TotalDays);
            if (days % 30 == 0 && days > 0 && x.Lock == 0 && remain + days <= MaxContractDays && a.Money >= price)
            {
                a.Money -= (uint)price;
                x.ContractEnd = end.AddDays(days);
                Save(s);
                SendMoney(s);
            }
            else s.Server.Log("[Game] contract refused");
            SendPlayer(s, x);
        }

        /// <summary>
        /// CI_PlayerRelease: u64 srl → IC_Update_Team (TeamInfo.Decodefrom) without him. Only a
        /// player outside the 18 and not on the market can go, and the squad keeps MinSquad players.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_PlayerRelease)]
        static void OnPlayerRelease(Session s, InPacket p)
        {
            var a = s.Account;
            if (a == null) return;
            var x = Find(a, p.Decode8());
            if (x != null && x.Slot < 0 && x.Lock == 0 && a.Players.Count > MinSquad)
            {
                a.Players.Remove(x);
                for (int i = 0; i < 10; i++) if (a.AutosubOrder[i] == x.Srl) a.AutosubOrder[i] = 0;
                if (a.StarPlayerSrl == x.Srl) a.StarPlayerSrl = 0;
                Save(s);
            }
            else s.Server.Log("[Game] release refused");
            s.Send(EINTERCLIENT.IC_Update_Team, o => LoginFlow.EncodeTeamInfo(o, a, s.Server.Data));
        }
    }

    /// <summary>The tfdata rows the squad screens need beyond GameData's own: orders, sold skills, contract reductions.</summary>
    static class SquadData
    {
        static readonly Dictionary<GameData, (HashSet<uint> Orders, Dictionary<int, (int, int, int)> Skills, Dictionary<int, int> Reduce)> cache
            = new Dictionary<GameData, (HashSet<uint>, Dictionary<int, (int, int, int)>, Dictionary<int, int>)>();

        public static HashSet<uint> Orders(this GameData d) => Load(d).Orders;
        public static Dictionary<int, (int Cash, int Point, int Exp)> Skills(this GameData d) => Load(d).Skills;
        public static Dictionary<int, int> ContractReduce(this GameData d) => Load(d).Reduce;

        static (HashSet<uint> Orders, Dictionary<int, (int, int, int)> Skills, Dictionary<int, int> Reduce) Load(GameData d)
        {
            lock (cache)
            {
                (HashSet<uint>, Dictionary<int, (int, int, int)>, Dictionary<int, int>) t;
                if (cache.TryGetValue(d, out t)) return t;
                var orders = new HashSet<uint>();
                foreach (var c in Rows(d, "order.txt")) orders.Add(uint.Parse(c[0]));
                // id|base|exp|effect|name id|name|icons ×2|param ×2|desc id|cash cost|point cost|...
                var skills = new Dictionary<int, (int, int, int)>();
                foreach (var c in Rows(d, "skilllevel.txt")) skills[int.Parse(c[0])] = (int.Parse(c[11]), int.Parse(c[12]), int.Parse(c[2]));
                var reduce = new Dictionary<int, int>();
                foreach (var c in Rows(d, "contractreducepercent.txt")) reduce[int.Parse(c[0])] = int.Parse(c[1]);
                return cache[d] = (orders, skills, reduce);
            }
        }

        static IEnumerable<string[]> Rows(GameData d, string file)
        {
            string path = Path.Combine(d.ResourcesDir, "tfdata", file);
            if (!File.Exists(path)) yield break;
            foreach (var row in File.ReadAllText(path).Split('~'))
            {
                var r = row.Trim('\r', '\n', ' ', '\t', '\uFEFF');
                if (r.Length > 0) yield return r.Split('|');
            }
        }
    }
}
