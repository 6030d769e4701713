// Stand-in of the game server: team and individual training, EXP training rooms, EXP bottles and
// trades, and the player trade-in, computed from the account state and the tables
// (tfdata/teamtraining, individualtraining, playerlevel, trainingroom, individualexptraining,
// playerexpbottle, playerexptrade, recyclebasic, player), with what the login sends for them
// (team-training reset settings, the feature list, the EXP rooms).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetworkModule;
using Protocol;

namespace GameServer
{
    /// <summary>The rows of the training tables the server reads, parsed as TFPermanentData parses them.</summary>
    public sealed class TrainingTables
    {
        public sealed class Drill
        {
            public int Id, Kind;
            public uint LimitManagerLevel, LP, Cash, Stamina, RetryMinutes, SkillExp, ResetPrice;
            /// <summary>An event drill: offered only while an open-client event of its scene names it.</summary>
            public bool Event;
            /// <summary>Exp per score category (attack, defense, PM); team drills only.</summary>
            public uint[] Exp = new uint[3];
        }

        public readonly Dictionary<int, Drill> Team = new Dictionary<int, Drill>();
        public readonly Dictionary<int, Drill> Individual = new Dictionary<int, Drill>();
        /// <summary>EXP training room id → cash to unlock it (tfdata/trainingroom).</summary>
        public readonly SortedDictionary<int, uint> Rooms = new SortedDictionary<int, uint>();
        /// <summary>EXP training room id → the league level it needs (unlock condition 1, "League level {0}"; else 0).</summary>
        public readonly Dictionary<int, uint> RoomLeagueLevel = new Dictionary<int, uint>();
        /// <summary>EXP trainings (tfdata/individualexptraining): LP = point price, Cash, Exp by category, ResetPrice = cash to skip.</summary>
        public readonly Dictionary<int, Drill> Exp = new Dictionary<int, Drill>();
        /// <summary>Trade-in (tfdata/recyclebasic): quality bounds around the average, and the point cost.</summary>
        public int RecycleLower = -5, RecycleUpper = 5, RecycleCost = 1000;
        /// <summary>Player id → trade-in quality (CPlayerAttribute.recycleQuality: (10000 - grade×100) / 100).</summary>
        public readonly SortedDictionary<int, int> Quality = new SortedDictionary<int, int>();
        /// <summary>EXP bottle item → its level (tfdata/playerexpbottle; it gives the exp of player level level/3), EXP trade item → % of each category's exp passed on (playerexptrade).</summary>
        public readonly Dictionary<int, int> BottleLevel = new Dictionary<int, int>();
        public readonly Dictionary<int, int[]> TradeRate = new Dictionary<int, int[]>();
        /// <summary>Player level → (total exp, up points gained) per category.</summary>
        public readonly SortedDictionary<int, (uint Exp, ushort Up)[]> Levels = new SortedDictionary<int, (uint, ushort)[]>();

        static readonly Dictionary<string, TrainingTables> loaded = new Dictionary<string, TrainingTables>();

        public static TrainingTables For(Server server)
        {
            string dir = Path.Combine(server.Settings.ResourcesDir, "tfdata");
            lock (loaded)
            {
                TrainingTables t;
                if (!loaded.TryGetValue(dir, out t)) loaded[dir] = t = new TrainingTables(dir);
                return t;
            }
        }

        TrainingTables(string dir)
        {
            foreach (var c in Rows(Path.Combine(dir, "teamtraining.txt")))
            {
                // id|kind|program|name|nameId|limitStruction|limitManagerLevel|LP|cash|stamina|FP|retry|effect|atk|def|pm|event|show
                var d = new Drill { Id = Int(c, 0), Kind = Int(c, 1), LimitManagerLevel = (uint)Int(c, 6), LP = (uint)Int(c, 7), Stamina = (uint)Int(c, 9), RetryMinutes = (uint)Int(c, 11), Event = Int(c, 16) != 0 };
                for (int i = 0; i < 3; i++) d.Exp[i] = (uint)Int(c, 13 + i);
                Team[d.Id] = d;
            }
            foreach (var c in Rows(Path.Combine(dir, "individualtraining.txt")))
            {
                // id|name|nameId|kind|limitStruction|limitManagerLevel|coach|speech|LP|FP|cash|retry|effect|skillExp|event|show
                Individual[Int(c, 0)] = new Drill { Id = Int(c, 0), Kind = Int(c, 3), LimitManagerLevel = (uint)Int(c, 5), LP = (uint)Int(c, 8), RetryMinutes = (uint)Int(c, 11), SkillExp = (uint)Int(c, 13), Event = Int(c, 14) != 0 };
            }
            foreach (var c in Rows(Path.Combine(dir, "trainingroom.txt")))
            {
                Rooms[Int(c, 0)] = (uint)Int(c, 5);    // id|name|nameId|unlockCondition|unlockValue|unlockPrice|event|show
                RoomLeagueLevel[Int(c, 0)] = Int(c, 3) == 1 ? (uint)Int(c, 4) : 0;
            }
            foreach (var c in Rows(Path.Combine(dir, "individualexptraining.txt")))
            {
                // id|kind|name|nameId|point|cash|retry|atk|def|pm|resetPrice|event|show
                var d = new Drill { Id = Int(c, 0), Kind = Int(c, 1), LP = (uint)Int(c, 4), Cash = (uint)Int(c, 5), RetryMinutes = (uint)Int(c, 6), ResetPrice = (uint)Int(c, 10) };
                for (int i = 0; i < 3; i++) d.Exp[i] = (uint)Int(c, 7 + i);
                Exp[d.Id] = d;
            }
            foreach (var c in Rows(Path.Combine(dir, "recyclebasic.txt")))
            {
                RecycleLower = Int(c, 0); RecycleUpper = Int(c, 1); RecycleCost = Int(c, 2);
                break;
            }
            foreach (var c in Rows(Path.Combine(dir, "player.txt")))
            {
                // id|last|first|nationality|birth|height|weight|prefer1|prefer2|foot|grade|...
                float grade;
                float.TryParse(c.Length > 10 ? c[10] : "", System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out grade);
                Quality[Int(c, 0)] = (10000 - (short)(grade * 100.0f)) / 100;
            }
            foreach (var c in Rows(Path.Combine(dir, "playerexpbottle.txt")))
                BottleLevel[Int(c, 0)] = Int(c, 1);
            foreach (var c in Rows(Path.Combine(dir, "playerexptrade.txt")))
                TradeRate[Int(c, 0)] = new[] { Int(c, 1), Int(c, 2), Int(c, 3) };
            Levels[0] = new (uint, ushort)[3];
            foreach (var c in Rows(Path.Combine(dir, "playerlevel.txt")))
            {
                // level|exp|upPoint ×3
                var l = new (uint, ushort)[3];
                for (int i = 0; i < 3; i++) l[i] = ((uint)Int(c, 1 + 2 * i), (ushort)Int(c, 2 + 2 * i));
                Levels[Int(c, 0)] = l;
            }
        }

        /// <summary>Rows end with '~' and columns are split on '|'; the piece after the last '~' is not a row.</summary>
        internal static IEnumerable<string[]> Rows(string path)
        {
            if (!File.Exists(path)) yield break;
            var rows = File.ReadAllText(path).Split('~');
            for (int i = 0; i < rows.Length - 1; i++)
            {
                var row = rows[i].Trim('\r', '\n', ' ', '\t', '\uFEFF');
                if (row.Length > 0) yield return row.Split('|');
            }
        }

        internal static int Int(string[] c, int i)
        {
            int v;
            return i < c.Length && int.TryParse(c[i].Trim(), out v) ? v : 0;
        }

        /// <summary>
        /// Adds exp in one category and raises the level while the total reaches the next
        /// level's exp, adding that level's up points (PlayerInfo.GetExpPercent's thresholds).
        /// </summary>
        public void AddExp(Player p, int category, uint exp)
        {
            p.Exp[category] += exp;
            (uint Exp, ushort Up)[] next;
            while (Levels.TryGetValue(p.Level[category] + 1, out next) && p.Exp[category] >= next[category].Exp)
            {
                p.Level[category]++;
                p.UpPoint[category] += next[category].Up;
            }
        }
    }

    static class Training
    {
        /// <summary>Team-training cooldown resets allowed a day, by kind (TFSetting TEAMTRAINING_RESET_MAXCOUNT, "~" list by kind-1).</summary>
        public const string ResetMaxCount = "3~3~3~3";
        /// <summary>Cash a reset costs, by training id (TFSetting TEAMTRAINING_RESET_CASHVALUE, "id|cost~…").</summary>
        public const string ResetCash = "1|5~2|5~3|5~4|10~5|5";

        /// <summary>The training grade from the squad's mood: the average morale of the players in the formation.</summary>
        public static TrainingResult.E_LEVEL Grade(Account a)
        {
            var squad = a.Players.Where(p => p.Slot >= 0).ToList();
            if (squad.Count == 0) return TrainingResult.E_LEVEL.NORMAL;
            double morale = squad.Average(p => (double)p.Morale);
            if (morale >= 90) return TrainingResult.E_LEVEL.FANTASTIC;
            if (morale >= 80) return TrainingResult.E_LEVEL.VERY_GOOD;
            if (morale >= 70) return TrainingResult.E_LEVEL.GOOD_JOB;
            return TrainingResult.E_LEVEL.NORMAL;
        }

        /// <summary>The exp bonus % of a grade (the result popup shows it above NORMAL).</summary>
        public static int BonusPercent(TrainingResult.E_LEVEL grade)
        {
            switch (grade)
            {
                case TrainingResult.E_LEVEL.FANTASTIC: return 50;
                case TrainingResult.E_LEVEL.VERY_GOOD: return 20;
                case TrainingResult.E_LEVEL.GOOD_JOB: return 10;
                default: return 0;
            }
        }

        /// <summary>TFIndividualTraining.GetTotalPrice: count × LP × (1, 1.5, 2 for one, two, three players).</summary>
        public static uint IndividualPrice(uint lp, int players)
        {
            double ratio = players == 2 ? 1.5 : players == 3 ? 2.0 : 1.0;
            return (uint)(players * lp * ratio);
        }

        /// <summary>u8 n × (u32 id, u64 seconds left) of the trainings still cooling down.</summary>
        public static void EncodeCooldowns(OutPacket o, Dictionary<int, DateTime> cool)
        {
            var now = Clock.Now;
            var left = cool.Where(kv => kv.Value > now).ToList();
            o.Encode1((byte)left.Count);
            foreach (var kv in left)
            {
                o.Encode4(kv.Key);
                o.Encode8((ulong)(kv.Value - now).TotalSeconds);
            }
        }

        /// <summary>The resets used today by kind; a new day starts from zero.</summary>
        static int[] ResetsToday(Account a)
        {
            if (a.ResetDay != Clock.Now.Date)
            {
                a.ResetDay = Clock.Now.Date;
                a.ResetsUsed = new int[4];
            }
            return a.ResetsUsed;
        }

        /// <summary>FreeData TEAM_TRAINING_RESET_COUNT_PER_DAY: a4 is the resets used today, "~" list by kind.</summary>
        public static void EncodeResetFreeData(OutPacket o, Account a)
        {
            o.Encode4((uint)FreeData.E_ID.TEAM_TRAINING_RESET_COUNT_PER_DAY);
            o.Encode4(0);
            o.Encode4(0);
            o.Encode4(0);
            o.EncodeStr(string.Join("~", ResetsToday(a)));
            o.Encode8((ulong)0);
        }

        /// <summary>IC_TFSetting: u32 n × (u32 type, u32 value, str value).</summary>
        public static void EncodeSettings(OutPacket o)
        {
            o.Encode4(3);
            o.Encode4((uint)TFSettingType.E_TYPE.TEAMTRAINING_RESET_MAXCOUNT); o.Encode4(0); o.EncodeStr(ResetMaxCount);
            o.Encode4((uint)TFSettingType.E_TYPE.TEAMTRAINING_RESET_CASHVALUE); o.Encode4(0); o.EncodeStr(ResetCash);
            Friendly.EncodeSetting(o);
        }

        /// <summary>Whether an event drill's open-client event (TFEventManager.IsActiveEventOpenClientSceneID) runs now.</summary>
        static bool EventOpen(Server server, Constant.EventOpenClientScene scene, int id)
        {
            var now = Clock.Now;
            return server.Events.Any(e => e.Type == TFEvent.TFEventType.TFEvent_OpenClient && e.Args[0] == (int)scene && e.Args[1] == id && e.Start <= now && now < e.End);
        }

        static void Error(Session s, ErrorCode.E_TYPE code) => s.Send(EINTERCLIENT.IC_ErrorCode, o => o.Encode4((uint)code));

        static void EncodeResult(OutPacket o, int id, TrainingResult.E_LEVEL grade)
        {
            o.Encode4(id);
            o.Encode4((uint)grade);
            o.Encode4(100);                     // success probability
            o.Encode4(0);                       // bonus exp
            o.Encode4(BonusPercent(grade));
        }

        /// <summary>
        /// CI_TrainingSquad(u32 trainingId): the drill costs its stamina in energy and gives its exp
        /// (plus the grade's bonus) in each category to every player in the formation, who spend
        /// stamina and gain condition on it (Squad.AfterTraining), then cools
        /// down for its retry minutes. → IC_Update_Manager (energy), IC_Update_Team (the players),
        /// IC_Update_TeamTraining(id, result, bonus %, cooldowns). Unknown, locked, cooling or
        /// unaffordable drills, and event drills outside their event, are refused with IC_ErrorCode.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_TrainingSquad)]
        static void OnTrainingSquad(Session s, InPacket p)
        {
            int id = (int)p.Decode4();
            var a = s.Account;
            if (a == null) return;
            var data = TrainingTables.For(s.Server);
            TrainingTables.Drill d;
            DateTime until;
            if (!data.Team.TryGetValue(id, out d) || d.LimitManagerLevel > a.Level
                || d.Event && !EventOpen(s.Server, Constant.EventOpenClientScene.TeamTraining, id)) { Error(s, ErrorCode.E_TYPE.ITEM_NO_INFO); return; }
            if (a.TeamTrainingCool.TryGetValue(id, out until) && until > Clock.Now) { Error(s, ErrorCode.E_TYPE.ITEM_TIME_LIMITED_ITEM_ERROR); return; }
            if (a.Energy < d.Stamina) { Error(s, ErrorCode.E_TYPE.FRIENDLY_MATCH_NO_ENERGY); return; }

            var grade = Grade(a);
            int bonus = BonusPercent(grade);
            a.Energy -= d.Stamina;
            foreach (var x in a.Players.Where(x => x.Slot >= 0))
                for (int c = 0; c < 3; c++)
                    data.AddExp(x, c, d.Exp[c] + d.Exp[c] * (uint)bonus / 100);
            Squad.AfterTraining(a);
            a.TeamTrainingCool[id] = Clock.Now.AddMinutes(d.RetryMinutes);
            s.Server.Accounts.Save();
            Social.Count(s.Server, a, (Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_USED_TEAM_TRAINING, 1));

            s.Send(EINTERCLIENT.IC_Update_Manager, o => LoginFlow.EncodeUserInfo(o, a, s.Server.Data));
            s.Send(EINTERCLIENT.IC_Update_Team, o => LoginFlow.EncodeTeamInfo(o, a, s.Server.Data));
            s.Send(EINTERCLIENT.IC_Update_TeamTraining, o => { EncodeResult(o, id, grade); EncodeCooldowns(o, a.TeamTrainingCool); });
        }

        /// <summary>
        /// CI_ResetTeamTraining(u32 trainingId): ends that drill's cooldown for the cash of
        /// ResetCash, at most ResetMaxCount a day for its kind. → IC_UpdateFreeData (resets used),
        /// IC_Update_Manager (cash), IC_ResetTeamTrainingResult(id).
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_ResetTeamTraining)]
        static void OnResetTeamTraining(Session s, InPacket p)
        {
            int id = (int)p.Decode4();
            var a = s.Account;
            if (a == null) return;
            TrainingTables.Drill d;
            DateTime until;
            if (!TrainingTables.For(s.Server).Team.TryGetValue(id, out d) || d.Kind < 1 || d.Kind > 4
                || !a.TeamTrainingCool.TryGetValue(id, out until) || until <= Clock.Now) { Error(s, ErrorCode.E_TYPE.ITEM_NO_INFO); return; }
            uint cost = 0;
            foreach (var pair in ResetCash.Split('~'))
            {
                var c = pair.Split('|');
                if (int.Parse(c[0]) == id) cost = uint.Parse(c[1]);
            }
            int max = int.Parse(ResetMaxCount.Split('~')[d.Kind - 1]);
            var used = ResetsToday(a);
            if (used[d.Kind - 1] >= max) { Error(s, ErrorCode.E_TYPE.TRAINING_MAX_INDIVIDUAL_TRAINING_COUNT); return; }
            if (cost == 0 || a.Cash < cost) { Error(s, ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_CASH); return; }

            a.Cash -= cost;
            used[d.Kind - 1]++;
            a.TeamTrainingCool.Remove(id);
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_UpdateFreeData, o => EncodeResetFreeData(o, a));
            s.Send(EINTERCLIENT.IC_Update_Manager, o => LoginFlow.EncodeUserInfo(o, a, s.Server.Data));
            s.Send(EINTERCLIENT.IC_ResetTeamTrainingResult, o => o.Encode4(id));
        }

        /// <summary>
        /// CI_TrainingSkillSquad(u16 n, n×u64 srl, u32 trainingId): the session costs
        /// IndividualPrice in points and gives its skill exp (plus the grade's bonus) to each
        /// chosen player, then cools down for its retry minutes. → IC_Update_Manager (points),
        /// IC_UpdatePlayer per player, IC_Update_IndividualTraining(id, result, bonus %, cooldowns).
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_TrainingSkillSquad)]
        static void OnTrainingSkillSquad(Session s, InPacket p)
        {
            int n = p.Decode2();
            var srls = new List<ulong>();
            for (int i = 0; i < n; i++) srls.Add(p.Decode8());
            int id = (int)p.Decode4();
            var a = s.Account;
            if (a == null) return;
            TrainingTables.Drill d;
            DateTime until;
            var players = srls.Distinct().Select(srl => a.Players.FirstOrDefault(x => x.Srl == srl)).ToList();
            if (!TrainingTables.For(s.Server).Individual.TryGetValue(id, out d) || d.LimitManagerLevel > a.Level
                || d.Event && !EventOpen(s.Server, Constant.EventOpenClientScene.IndividualTraining, id) || players.Count == 0 || players.Contains(null)) { Error(s, ErrorCode.E_TYPE.ITEM_INVALID_USER_PLAYER); return; }
            if (players.Count > 3) { Error(s, ErrorCode.E_TYPE.TRAINING_MAX_INDIVIDUAL_TRAINING_COUNT); return; }
            if (a.IndividualTrainingCool.TryGetValue(id, out until) && until > Clock.Now) { Error(s, ErrorCode.E_TYPE.ITEM_TIME_LIMITED_ITEM_ERROR); return; }
            uint price = IndividualPrice(d.LP, players.Count);
            if (a.Money < price) { Error(s, ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_POINT); return; }

            var grade = Grade(a);
            int bonus = BonusPercent(grade);
            a.Money -= price;
            foreach (var x in players) x.SkillExp += d.SkillExp + d.SkillExp * (uint)bonus / 100;
            a.IndividualTrainingCool[id] = Clock.Now.AddMinutes(d.RetryMinutes);
            s.Server.Accounts.Save();
            Social.Count(s.Server, a, (Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_USED_INDIVIDUAL_TRAINING, 1));

            s.Send(EINTERCLIENT.IC_Update_Manager, o => LoginFlow.EncodeUserInfo(o, a, s.Server.Data));
            foreach (var x in players)
                s.Send(EINTERCLIENT.IC_UpdatePlayer, o => { o.Encode8(x.Srl); LoginFlow.EncodePlayer(o, a, x); });
            s.Send(EINTERCLIENT.IC_Update_IndividualTraining, o => { EncodeResult(o, id, grade); EncodeCooldowns(o, a.IndividualTrainingCool); });
        }

        // ---- individual EXP training rooms ----

        /// <summary>The rooms the club owns: the free ones of its league level and the ones bought.</summary>
        public static List<int> OwnedRooms(Account a, TrainingTables t) =>
            t.Rooms.Where(r => r.Value == 0 && a.LeagueLevel >= t.RoomLeagueLevel[r.Key] || a.ExpRooms.Contains(r.Key)).Select(r => r.Key).ToList();

        /// <summary>FreeData INDIVIDUAL_EXP_TRAINING_ROOM: a4 is the owned room ids, "~" list.</summary>
        public static void EncodeRoomFreeData(OutPacket o, Account a, TrainingTables t)
        {
            o.Encode4((uint)FreeData.E_ID.INDIVIDUAL_EXP_TRAINING_ROOM);
            o.Encode4(0);
            o.Encode4(0);
            o.Encode4(0);
            o.EncodeStr(string.Join("~", OwnedRooms(a, t)));
            o.Encode8((ulong)0);
        }

        /// <summary>u8 n × (u32 room, u32 trainingId, DateTime free again) of the rooms in use (TeamInfo.DecodeFromUpdateIndividualEXPTraining).</summary>
        public static void EncodeRooms(OutPacket o, Account a)
        {
            o.Encode1((byte)a.ExpRoomUses.Count);
            foreach (var kv in a.ExpRoomUses)
            {
                o.Encode4(kv.Key);
                o.Encode4(kv.Value.TrainingId);
                o.EncodeUtc(kv.Value.Until);
            }
        }

        /// <summary>IC_FeatureList: u16 n × u16 feature; player trade-in and EXP training rooms are on.</summary>
        public static void EncodeFeatures(OutPacket o)
        {
            o.Encode2((ushort)2);
            o.Encode2((ushort)Feature._ePlayerRecycle);
            o.Encode2((ushort)Feature._eIndividualExpTraining);
        }

        /// <summary>What the login sends for the rooms: the owned rooms (free data) and the rooms in use.</summary>
        public static void SendRooms(Session s)
        {
            var t = TrainingTables.For(s.Server);
            s.Send(EINTERCLIENT.IC_UpdateFreeData, o => EncodeRoomFreeData(o, s.Account, t));
            s.Send(EINTERCLIENT.IC_IndividualEXPTraining, o => EncodeRooms(o, s.Account));
        }

        /// <summary>
        /// CI_IndividualEXPTraining(u32 room, u32 trainingId, u64 srl): puts a player in an owned,
        /// free room. The training costs its cash if it has one, else its points, and gives the exp
        /// of its kind's category (plus the grade's bonus); the room is busy for its retry minutes.
        /// → IC_Update_Manager, IC_UpdatePlayer, IC_ResultIndividualEXPTraining(SUCCESS, id, result,
        /// bonus %, rooms), or IC_ResultIndividualEXPTraining(error).
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_IndividualEXPTraining)]
        static void OnIndividualEXPTraining(Session s, InPacket p)
        {
            int room = (int)p.Decode4();
            int id = (int)p.Decode4();
            ulong srl = p.Decode8();
            var a = s.Account;
            if (a == null) return;
            var t = TrainingTables.For(s.Server);
            Action<ErrorCode.E_TYPE> fail = code => s.Send(EINTERCLIENT.IC_ResultIndividualEXPTraining, o => o.Encode4((uint)code));
            TrainingTables.Drill d;
            ExpRoomUse use;
            var x = a.Players.FirstOrDefault(y => y.Srl == srl);
            if (!OwnedRooms(a, t).Contains(room)) { fail(ErrorCode.E_TYPE.INDIVIDUAL_EXP_TRAINING_NO_TRAINING_ROOM); return; }
            if (!t.Exp.TryGetValue(id, out d)) { fail(ErrorCode.E_TYPE.INDIVIDUAL_EXP_TRAINING_INCORRECT_TRAININGID); return; }
            if (x == null) { fail(ErrorCode.E_TYPE.INDIVIDUAL_EXP_TRAINING_NO_PLAYER); return; }
            if (a.ExpRoomUses.TryGetValue(room, out use) && use.Until > Clock.Now) { fail(ErrorCode.E_TYPE.INDIVIDUAL_EXP_TRAINING_COOLTIME_LIMIT); return; }
            if (a.ExpRoomUses.Any(kv => kv.Value.PlayerSrl == srl && kv.Value.Until > Clock.Now)) { fail(ErrorCode.E_TYPE.INDIVIDUAL_EXP_TRAINING_INCORRECT_PLAYER_STATUS); return; }
            if (d.Cash != 0 ? a.Cash < d.Cash : a.Money < d.LP)
            {
                fail(d.Cash != 0 ? ErrorCode.E_TYPE.INDIVIDUAL_EXP_TRAINING_NOT_ENOUGHT_CASH : ErrorCode.E_TYPE.INDIVIDUAL_EXP_TRAINING_NOT_ENOUGHT_POINT);
                return;
            }

            var grade = Grade(a);
            int bonus = BonusPercent(grade);
            if (d.Cash != 0) a.Cash -= d.Cash; else a.Money -= d.LP;
            int c = d.Kind - 1;
            if (c >= 0 && c < 3) t.AddExp(x, c, d.Exp[c] + d.Exp[c] * (uint)bonus / 100);
            a.ExpRoomUses[room] = new ExpRoomUse { TrainingId = id, PlayerSrl = srl, Until = Clock.Now.AddMinutes(d.RetryMinutes) };
            s.Server.Accounts.Save();

            s.Send(EINTERCLIENT.IC_Update_Manager, o => LoginFlow.EncodeUserInfo(o, a, s.Server.Data));
            s.Send(EINTERCLIENT.IC_UpdatePlayer, o => { o.Encode8(x.Srl); LoginFlow.EncodePlayer(o, a, x); });
            s.Send(EINTERCLIENT.IC_ResultIndividualEXPTraining, o =>
            {
                o.Encode4((uint)ErrorCode.E_TYPE.INDIVIDUAL_EXP_TRAINING_SUCCESS);
                EncodeResult(o, id, grade);
                EncodeRooms(o, a);
            });
        }

        /// <summary>
        /// CI_SkipIndividualEXPTraining(u32 room, u32 trainingId): frees a busy room at once for the
        /// training's reset price in cash. → IC_Update_Manager, IC_ResultSkipIndividualEXPTraining(SUCCESS, rooms)
        /// or (error).
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_SkipIndividualEXPTraining)]
        static void OnSkipIndividualEXPTraining(Session s, InPacket p)
        {
            int room = (int)p.Decode4();
            int id = (int)p.Decode4();
            var a = s.Account;
            if (a == null) return;
            var t = TrainingTables.For(s.Server);
            Action<ErrorCode.E_TYPE> fail = code => s.Send(EINTERCLIENT.IC_ResultSkipIndividualEXPTraining, o => o.Encode4((uint)code));
            TrainingTables.Drill d;
            ExpRoomUse use;
            if (!t.Rooms.ContainsKey(room)) { fail(ErrorCode.E_TYPE.SKIP_INDIVIDUAL_EXP_TRAINING_INCORRECT_ROOMID); return; }
            if (!a.ExpRoomUses.TryGetValue(room, out use) || use.Until <= Clock.Now) { fail(ErrorCode.E_TYPE.SKIP_INDIVIDUAL_EXP_TRAINING_NO_COOLTIME); return; }
            if (use.TrainingId != id || !t.Exp.TryGetValue(id, out d)) { fail(ErrorCode.E_TYPE.SKIP_INDIVIDUAL_EXP_TRAINING_INCORRECT_TRAINING_ID); return; }
            if (a.Cash < d.ResetPrice) { fail(ErrorCode.E_TYPE.SKIP_INDIVIDUAL_EXP_TRAINING_NOT_ENOUGHT_CASH); return; }

            a.Cash -= d.ResetPrice;
            use.Until = Clock.Now;
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_Update_Manager, o => LoginFlow.EncodeUserInfo(o, a, s.Server.Data));
            s.Send(EINTERCLIENT.IC_ResultSkipIndividualEXPTraining, o =>
            {
                o.Encode4((uint)ErrorCode.E_TYPE.SKIP_INDIVIDUAL_EXP_TRAINING_SUCCESS);
                EncodeRooms(o, a);
            });
        }

        /// <summary>
        /// CI_BuyIndividualEXPTrainingRoom(u32 room): unlocks a room for its price in cash, once the
        /// club is at the league level the room needs (else INCORRECT_ROOMID: not a room it may buy).
        /// → IC_Update_Manager, IC_UpdateFreeData (owned rooms), IC_ResultBuyIndividualEXPTrainingRoom(SUCCESS) or (error).
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_BuyIndividualEXPTrainingRoom)]
        static void OnBuyIndividualEXPTrainingRoom(Session s, InPacket p)
        {
            int room = (int)p.Decode4();
            var a = s.Account;
            if (a == null) return;
            var t = TrainingTables.For(s.Server);
            Action<ErrorCode.E_TYPE> reply = code => s.Send(EINTERCLIENT.IC_ResultBuyIndividualEXPTrainingRoom, o => o.Encode4((uint)code));
            uint price;
            if (!t.Rooms.TryGetValue(room, out price)) { reply(ErrorCode.E_TYPE.BUY_INDIVIDUAL_EXP_TRAINING_INCORRECT_ROOMID); return; }
            if (OwnedRooms(a, t).Contains(room)) { reply(ErrorCode.E_TYPE.BUY_INDIVIDUAL_EXP_TRAINING_DUPLICATE); return; }
            if (a.Cash < price) { reply(ErrorCode.E_TYPE.BUY_INDIVIDUAL_EXP_TRAINING_NOT_ENOUGHT_CASH); return; }
            if (a.LeagueLevel < t.RoomLeagueLevel[room]) { reply(ErrorCode.E_TYPE.BUY_INDIVIDUAL_EXP_TRAINING_INCORRECT_ROOMID); return; }

            a.Cash -= price;
            a.ExpRooms.Add(room);
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_Update_Manager, o => LoginFlow.EncodeUserInfo(o, a, s.Server.Data));
            s.Send(EINTERCLIENT.IC_UpdateFreeData, o => EncodeRoomFreeData(o, a, t));
            reply(ErrorCode.E_TYPE.BUY_INDIVIDUAL_EXP_TRAINING_SUCCESS);
        }

        // ---- player trade-in ----

        /// <summary>
        /// CI_RecyclePlayers(n × u64 srl, one per slot): the club gives up its outfield players in
        /// the slots for the cost in points and gets one table player it does not have, of the slot
        /// players' common preferred position when they share one, whose trade-in quality lies in
        /// their average quality plus the table's bounds (clamped to 0..100), the nearest to the
        /// average. → IC_Update_Manager (points), IC_Update_Team, IC_RecyclePlayerResponse(0, 0, new
        /// srl); a refusal is IC_RecyclePlayerResponse(error, 0, 0).
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_RecyclePlayers)]
        static void OnRecyclePlayers(Session s, InPacket p)
        {
            var srls = new List<ulong>();
            while (p.BytesAvalable >= 8) srls.Add(p.Decode8());
            var a = s.Account;
            if (a == null) return;
            var t = TrainingTables.For(s.Server);
            var data = s.Server.Data;
            Action<ErrorCode.E_TYPE> fail = code => s.Send(EINTERCLIENT.IC_RecyclePlayerResponse, o => { o.Encode4((uint)code); o.Encode4(0); o.Encode8((ulong)0); });
            var given = srls.Distinct().Select(srl => a.Players.FirstOrDefault(x => x.Srl == srl)).ToList();
            if (given.Count == 0 || given.Count != srls.Count || given.Any(x => x == null || x.Slot == (int)Position.GK || x.Lock != 0
                || !data.Players.ContainsKey(x.PlayerId) || !t.Quality.ContainsKey(x.PlayerId))) { fail(ErrorCode.E_TYPE.RECYCLE_WRONG_PLAYERS); return; }
            if (a.Money < t.RecycleCost) { fail(ErrorCode.E_TYPE.RECYCLE_NOT_ENOUGH_PONT); return; }

            int average = given.Sum(x => t.Quality[x.PlayerId]) / given.Count;
            int from = Math.Max(0, average + t.RecycleLower), to = Math.Min(average + t.RecycleUpper, 100);
            int position = given.Select(x => data.Players[x.PlayerId].Prefer1).Distinct().Count() == 1 ? data.Players[given[0].PlayerId].Prefer1 : -1;
            var pick = data.Players.Values
                .Where(r => t.Quality.ContainsKey(r.Id) && t.Quality[r.Id] >= from && t.Quality[r.Id] <= to && a.Players.All(x => x.PlayerId != r.Id))
                .OrderBy(r => position < 0 || r.Prefer1 == position ? 0 : 1).ThenBy(r => Math.Abs(t.Quality[r.Id] - average)).ThenBy(r => r.Id)
                .FirstOrDefault();
            if (pick == null) { fail(ErrorCode.E_TYPE.RECYCLE_WRONG_PLAYERS); return; }

            a.Money -= (uint)t.RecycleCost;
            foreach (var x in given) a.Players.Remove(x);
            var got = a.AddPlayer(pick.Id);
            got.Slot = given.Where(x => x.Slot >= 0).Select(x => x.Slot).DefaultIfEmpty(-1).Min();    // the first place they leave
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_Update_Manager, o => LoginFlow.EncodeUserInfo(o, a, data));
            s.Send(EINTERCLIENT.IC_Update_Team, o => LoginFlow.EncodeTeamInfo(o, a, data));
            s.Send(EINTERCLIENT.IC_RecyclePlayerResponse, o => { o.Encode4(0); o.Encode4(0); o.Encode8(got.Srl); });
        }

        // ---- EXP bottle and EXP trade (bought in the shop) ----

        /// <summary>
        /// CI_BuyItem of an EXP bottle (u32 itemId, u64 srl) or an EXP trade (u32 itemId, u64 source,
        /// u64 target), priced as the shop prices it. A bottle gives the player, in each category,
        /// the exp of player level (bottle level / 3) (PlayerExpBottlePopup's toAddExp); a trade
        /// passes the table's % of each category's exp from the source to the target, and the
        /// source keeps the rest. → IC_UpdatePlayer per player, then IC_BuyItemResult(id, success,
        /// cash, points), or IC_BuyItemResult(id, error).
        /// </summary>
        public static void OnBuyExpItem(Session s, InPacket p, int id, ItemInfo.E_PRICE_TYPE priceType, int price)
        {
            var a = s.Account;
            var t = TrainingTables.For(s.Server);
            var code = GameData.CodeOf(id);
            ulong srl = p.BytesAvalable >= 8 ? p.Decode8() : 0, target = code == ItemCode.E_CODE.PLAYER_EXP_TRADE && p.BytesAvalable >= 8 ? p.Decode8() : 0;
            var x = a.Players.FirstOrDefault(y => y.Srl == srl);
            var to = a.Players.FirstOrDefault(y => y.Srl == target);
            Action<ErrorCode.E_TYPE> fail = e => s.Send(EINTERCLIENT.IC_BuyItemResult, o => { o.Encode4(id); o.Encode4((uint)e); });
            if (x == null || (code == ItemCode.E_CODE.PLAYER_EXP_BOTTLE ? !t.BottleLevel.ContainsKey(id) : !t.TradeRate.ContainsKey(id) || to == null || to == x))
            {
                fail(ErrorCode.E_TYPE.ITEM_INVALID_USER_PLAYER);
                return;
            }
            if (priceType == ItemInfo.E_PRICE_TYPE.CASH ? a.Cash < price : a.Money < price)
            {
                fail(priceType == ItemInfo.E_PRICE_TYPE.CASH ? ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_CASH : ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_POINT);
                return;
            }

            if (priceType == ItemInfo.E_PRICE_TYPE.CASH) a.Cash -= (uint)price; else a.Money -= (uint)price;
            var changed = new List<Player> { x };
            if (code == ItemCode.E_CODE.PLAYER_EXP_BOTTLE)
            {
                (uint Exp, ushort Up)[] row;
                if (t.Levels.TryGetValue(t.BottleLevel[id] / 3, out row))
                    for (int c = 0; c < 3; c++) t.AddExp(x, c, row[c].Exp);
            }
            else
            {
                for (int c = 0; c < 3; c++)
                {
                    uint moved = (uint)((long)x.Exp[c] * t.TradeRate[id][c] / 100);
                    x.Exp[c] -= moved;
                    t.AddExp(to, c, moved);
                }
                changed.Add(to);
            }
            s.Server.Accounts.Save();
            foreach (var y in changed)
                s.Send(EINTERCLIENT.IC_UpdatePlayer, o => { o.Encode8(y.Srl); LoginFlow.EncodePlayer(o, a, y); });
            s.Send(EINTERCLIENT.IC_BuyItemResult, o => { o.Encode4(id); o.Encode4((uint)ErrorCode.E_TYPE.ITEM_SUCCESS); o.Encode4(a.Cash); o.Encode4(a.Money); });
        }
    }
}
