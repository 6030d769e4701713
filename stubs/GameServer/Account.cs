// Stand-in of the game server: the state of each account (club, squad, money...) kept in memory
// and saved to a small JSON file, and the tfdata tables the server reads to build squads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    /// <summary>The rows of tfdata/player, formation and startpack the server needs, parsed as TFPermanentData parses them.</summary>
    public sealed class GameData
    {
        public sealed class PlayerRow
        {
            public int Id;
            public string LastName, FirstName;
            public int Nationality;
            public int Prefer1, Prefer2;
            public int BirthYear;
            public short[] Score = new short[18];
            public int ScoreSum => Score.Sum(x => (int)x);
        }

        public sealed class FormationRow
        {
            public int Id;
            /// <summary>Enabled positions (Position enum GK..RS), 11 in a playable formation.</summary>
            public List<int> Positions = new List<int>();
        }

        public readonly SortedDictionary<int, PlayerRow> Players = new SortedDictionary<int, PlayerRow>();
        public readonly SortedDictionary<int, FormationRow> Formations = new SortedDictionary<int, FormationRow>();
        /// <summary>Items given at start (tfdata/startpack: item id, count): the jerseys and emblems a new club picks from, and its first inventory.</summary>
        public readonly List<(int Id, int Count)> StartItems = new List<(int, int)>();

        // Column order of the position flags in tfdata/formation (TFPermanentData.LoadFormation).
        static readonly int[] FormationFlagOrder = { 21, 22, 23, 16, 17, 18, 19, 20, 11, 12, 13, 14, 15, 6, 7, 8, 9, 10, 1, 2, 3, 4, 5, 0 };

        /// <summary>The resources folder the tables were read from.</summary>
        public readonly string ResourcesDir;

        public GameData(string resourcesDir, Action<string> log)
        {
            ResourcesDir = resourcesDir;
            string dir = Path.Combine(resourcesDir, "tfdata");
            foreach (var c in Rows(Path.Combine(dir, "player.txt"), log))
            {
                // id|last|first|nationality|birth|height|weight|prefer1|prefer2|foot|grade|-|18 scores|...
                var r = new PlayerRow();
                r.Id = Convert.ToInt32(c[0]);
                r.LastName = c[1];
                r.FirstName = c[2];
                r.Nationality = Int(c, 3);
                r.Prefer1 = Int(c, 7);
                r.Prefer2 = Int(c, 8);
                r.BirthYear = c.Length > 4 ? Int(c[4].Split('/'), 2) : 0;
                for (int j = 0; j < 18; j++) r.Score[j] = (short)Int(c, 12 + j);
                if (!Players.ContainsKey(r.Id)) Players.Add(r.Id, r);
            }
            foreach (var c in Rows(Path.Combine(dir, "formation.txt"), log))
            {
                // id|6 opponent columns|desc|descStringId|24 position flags|...
                var f = new FormationRow { Id = Convert.ToInt32(c[0]) };
                for (int j = 0; j < FormationFlagOrder.Length; j++)
                    if (Int(c, 9 + j) != 0) f.Positions.Add(FormationFlagOrder[j]);
                f.Positions.Sort();
                if (!Formations.ContainsKey(f.Id)) Formations.Add(f.Id, f);
            }
            foreach (var c in Rows(Path.Combine(dir, "startpack.txt"), log))
                if (c.Length > 2) StartItems.Add((Convert.ToInt32(c[2]), Int(c, 3)));
            log(string.Format("[data] {0} players, {1} formations, {2} start items from {3}", Players.Count, Formations.Count, StartItems.Count, dir));
        }

        /// <summary>Rows end with '~' and columns are split on '|'; the piece after the last '~' is not a row.</summary>
        static IEnumerable<string[]> Rows(string path, Action<string> log)
        {
            if (!File.Exists(path)) { log("[data] missing " + path); yield break; }
            var rows = File.ReadAllText(path).Split('~');
            for (int i = 0; i < rows.Length - 1; i++)
            {
                var row = rows[i].Trim('\r', '\n', ' ', '\t', '\uFEFF');
                if (row.Length == 0) continue;
                yield return row.Split('|');
            }
        }

        static int Int(string[] c, int i)
        {
            int v;
            return i < c.Length && int.TryParse(c[i].Trim(), out v) ? v : 0;
        }

        /// <summary>The item code of an item id: the ItemCode block it falls in (40001 → TREATMENT_PACK, 111001 → FRIENDLY_MATCH_TICKET).</summary>
        public static ItemCode.E_CODE CodeOf(int itemId)
        {
            var code = ItemCode.E_CODE.NONE;
            foreach (ItemCode.E_CODE c in Enum.GetValues(typeof(ItemCode.E_CODE)))
                if ((int)c <= itemId && (int)c > (int)code) code = c;
            return code;
        }

        public FormationRow DefaultFormation()
        {
            foreach (var f in Formations.Values)
                if (f.Positions.Count == 11 && f.Positions.Contains(0)) return f;
            return Formations.Values.FirstOrDefault();
        }
    }

    public sealed class Player
    {
        public ulong Srl;
        public int PlayerId;
        public byte Jersey;
        /// <summary>Place in the formation (Position enum: GK..RS starting, SUB1..SUB7 bench), or -1 outside it.</summary>
        public int Slot = -1;
        public ushort[] Level = new ushort[3];
        public uint[] Exp = new uint[3];
        public byte Condition = 80;
        public ushort Fatigue = 4;
        public byte Stamina = 100;
        public DateTime Recovery = DateTime.MinValue;
        public ushort Morale = 70;
        public byte Tendency;
        public ushort[] UpPoint = new ushort[3];
        public uint SkillId, SkillExp;
        /// <summary>Attribute deltas over the table's scores.</summary>
        public short[] Attr = new short[18];
        public DateTime ContractEnd;
        public ushort ContractDays = 30;
        public uint Lock, Untradeable;
        /// <summary>The ended seasons' figures by competition, in PlayerInfo's order (League.SeasonTally).</summary>
        public PlayerTally[] Career = new PlayerTally[4];
    }

    /// <summary>An EXP training room in use: the training, its player, and when the room is free again.</summary>
    public sealed class ExpRoomUse
    {
        public int TrainingId;
        public ulong PlayerSrl;
        public DateTime Until;
    }

    public sealed class Account
    {
        public string Id;
        public byte AccountType;
        public uint Csn;
        /// <summary>False until CI_NewChar has made the club.</summary>
        public bool Created;
        public string ClubName = "", ManagerName = "";
        public uint Uniform = 1, Emblem = 1, HomeJersey = 1, AwayJersey = 1, Country;
        public uint Money, Cash, FriendPoint, Energy, Level = 1, Exp;
        public uint LeagueId, LeagueLevel;
        public ulong StarPlayerSrl;
        public DateTime Registered, StaminaUpdated;
        public bool TutorialDone;
        public int FormationId;
        /// <summary>Orders 1..6 as kind*10+level (kind is the slot: mentality, focus passing, pressing, tackling, passing, marking).</summary>
        public uint[] Orders = { 13, 23, 32, 42, 52, 62 };
        /// <summary>Autosub of the formation: 11 × (player serial, position), and the 10 serials of the autosub order list.</summary>
        public ulong[] AutosubSrl = new ulong[11];
        public uint[] AutosubPos = new uint[11];
        public ulong[] AutosubOrder = new ulong[10];
        public List<Player> Players = new List<Player>();
        /// <summary>Inventory: item code → count.</summary>
        public Dictionary<int, int> Items = new Dictionary<int, int>();
        /// <summary>Options: type → value (only the ones the client has saved).</summary>
        public Dictionary<int, int> Options = new Dictionary<int, int>();
        public ulong NextSrl = 1;
        /// <summary>The key of the last IC_MigrateOut; CI_MigrateIn must bring it back.</summary>
        public uint SessionKey;
        /// <summary>Friends, gifts, requests, news (Social.cs).</summary>
        public SocialState Social = new SocialState();
        /// <summary>Market/scouting (Market.cs): when each agent is ready again, the scouted players on offer, the youth academy's players.</summary>
        public Dictionary<int, DateTime> AgentCooldowns = new Dictionary<int, DateTime>();
        public List<Player> ScoutPlayers = new List<Player>();
        public DateTime ScoutListEnd;
        public List<Player> YouthPlayers = new List<Player>();
        /// <summary>The league the club plays in (League.cs), made on first ask.</summary>
        public LeagueState League;
        /// <summary>The club's ended seasons, for its trophies and history (Seasons.cs).</summary>
        public List<SeasonRecord> SeasonRecords = new List<SeasonRecord>();
        /// <summary>World tour: for each continent reached, the stage it plays now (the id past its last once cleared) (Match.cs).</summary>
        public Dictionary<int, int> TourClears = new Dictionary<int, int>();
        /// <summary>World tour treasures by id: 0 won (a stage holding it cleared), 1 opened.</summary>
        public Dictionary<int, byte> Treasures = new Dictionary<int, byte>();
        /// <summary>Finance, club items and energy (Club.cs).</summary>
        public ClubState Club = new ClubState();
        // Training (Training.cs): when each team/individual training id can run again, and the
        // team-training cooldown resets used on ResetDay, by kind (1..4).
        public Dictionary<int, DateTime> TeamTrainingCool = new Dictionary<int, DateTime>();
        public Dictionary<int, DateTime> IndividualTrainingCool = new Dictionary<int, DateTime>();
        public DateTime ResetDay;
        public int[] ResetsUsed = new int[4];
        /// <summary>EXP training rooms bought (rooms free in tfdata/trainingroom are owned anyway), and what each room holds.</summary>
        public List<int> ExpRooms = new List<int>();
        public Dictionary<int, ExpRoomUse> ExpRoomUses = new Dictionary<int, ExpRoomUse>();

        public Player AddPlayer(int playerId) => AddPlayer(new Player { Srl = ((ulong)Csn << 24) + NextSrl++, PlayerId = playerId, ContractEnd = Clock.Now.AddDays(30) });

        /// <summary>A player joins the squad with the first shirt number from 2 that the club does not use.</summary>
        public Player AddPlayer(Player p)
        {
            p.Jersey = (byte)Enumerable.Range(2, 98).First(n => Players.All(x => x.Jersey != n));
            Players.Add(p);
            return p;
        }

        /// <summary>The items given at start that the inventory holds (InventoryManager.CreateInventoryItem's codes).</summary>
        public void GiveStartItems(GameData data)
        {
            foreach (var (id, count) in data.StartItems)
            {
                var code = GameData.CodeOf(id);
                if (code == ItemCode.E_CODE.PLAYER_SLOT || code == ItemCode.E_CODE.TREATMENT_PACK || code == ItemCode.E_CODE.HEALTH_PACK
                    || code == ItemCode.E_CODE.CONDITION_DRINK || code == ItemCode.E_CODE.FRIENDLY_MATCH_TICKET)
                {
                    int have;
                    Items.TryGetValue((int)code, out have);
                    Items[(int)code] = have + count;
                }
            }
        }

        /// <summary>
        /// Builds the starting squad: the players picked at creation, then table players so that
        /// each place of the formation has a player of that preferred position where the table has
        /// one, then more until there are squadSize; places the best fits in the 11, the next 7 on
        /// the bench, and numbers the shirts.
        /// </summary>
        public void BuildSquad(GameData data, IEnumerable<int> picked, int squadSize)
        {
            var formation = data.DefaultFormation();
            FormationId = formation != null ? formation.Id : 0;
            var places = formation != null ? formation.Positions : new List<int>();
            var ids = new List<int>();
            foreach (var id in picked) if (data.Players.ContainsKey(id) && !ids.Contains(id)) ids.Add(id);
            foreach (var pos in places)
            {
                if (ids.Any(id => data.Players[id].Prefer1 == pos)) continue;
                var row = data.Players.Values.FirstOrDefault(r => r.Prefer1 == pos && !ids.Contains(r.Id));
                if (row != null) ids.Add(row.Id);
            }
            foreach (var row in data.Players.Values)
            {
                if (ids.Count >= Math.Max(squadSize, 18)) break;
                if (!ids.Contains(row.Id)) ids.Add(row.Id);
            }
            foreach (var id in ids) AddPlayer(id);
            PlaceSquad(data, places);
        }

        void PlaceSquad(GameData data, List<int> places)
        {
            var free = new List<Player>(Players);
            foreach (var p in free) p.Slot = -1;
            foreach (var pos in places)
            {
                var best = free.OrderBy(p => Fit(data.Players[p.PlayerId], pos)).ThenByDescending(p => data.Players[p.PlayerId].ScoreSum).FirstOrDefault();
                if (best == null) break;
                best.Slot = pos;
                free.Remove(best);
            }
            // The autosub list starts on the 11 places, with nobody to come on (CheckFormationAndFix's layout).
            for (int i = 0; i < AutosubPos.Length && i < places.Count; i++) AutosubPos[i] = (uint)places[i];
            int sub = (int)global::Position.SUB1;
            foreach (var p in free.OrderByDescending(p => data.Players[p.PlayerId].ScoreSum).ToList())
            {
                if (sub > (int)global::Position.SUB7) break;
                p.Slot = sub++;
            }
            byte shirt = 2;
            foreach (var p in Players.OrderBy(p => p.Slot < 0 ? 99 : p.Slot))
                p.Jersey = p.Slot == (int)global::Position.GK ? (byte)1 : shirt++;
        }

        static int Fit(GameData.PlayerRow r, int pos)
        {
            if (r.Prefer1 == pos) return 0;
            if (r.Prefer2 == pos && r.Prefer2 != 0) return 1;
            // A keeper only plays in goal and nobody else goes there if it can be helped.
            if ((r.Prefer1 == 0) != (pos == 0)) return 1000;
            return 2 + Math.Abs(r.Prefer1 - pos);
        }

        /// <summary>Sum over the 18 formation players of their average score (the client shows it against 18×80/90).</summary>
        public uint TeamStat(GameData data)
        {
            int sum = 0;
            foreach (var p in Players)
            {
                GameData.PlayerRow r;
                if (p.Slot < 0 || !data.Players.TryGetValue(p.PlayerId, out r)) continue;
                int s = 0;
                for (int i = 0; i < 18; i++) s += r.Score[i] + p.Attr[i];
                sum += s / 18;
            }
            return (uint)sum;
        }
    }

    /// <summary>All accounts, by login id; saved to DataDir/accounts.json after each change.</summary>
    public sealed class AccountStore
    {
        public sealed class FileForm
        {
            public uint NextCsn = 1001;
            public List<Account> Accounts = new List<Account>();
        }

        static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
        readonly string path;
        FileForm state = new FileForm();

        public AccountStore(string dataDir)
        {
            path = Path.Combine(dataDir, "accounts.json");
            if (File.Exists(path)) state = JsonSerializer.Deserialize<FileForm>(File.ReadAllText(path), json) ?? new FileForm();
        }

        public IEnumerable<Account> All => state.Accounts;

        public Account ById(string id) => state.Accounts.FirstOrDefault(a => a.Id == id);
        public Account ByCsn(uint csn) => state.Accounts.FirstOrDefault(a => a.Csn == csn);

        /// <summary>A new account with a fresh CSN and no club yet.</summary>
        public Account Add(string id, byte accountType)
        {
            var a = new Account { Id = id, AccountType = accountType, Csn = state.NextCsn++ };
            state.Accounts.Add(a);
            Save();
            return a;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string tmp = path + ".tmp";
            File.WriteAllText(tmp, JsonSerializer.Serialize(state, json));
            File.Move(tmp, path, true);
        }
    }
}
