// Stand-in of the game server: the league a club plays in (its clubs, the 30 round dates, the
// fixtures and their results, the end of a season and its prize) and the schedule and standings
// replies: CI_MyLeagueInfo, CI_LeagueInfo (the client's 60 s PvP-schedule timer),
// CI_NowPlayingLeagueInfo, CI_SeasonRewardPopupRequest; and friendly matches between clubs
// (CI_RequestFriendlyMatch, CI_RequestFriendlyMatchConfirm, CI_FriendlyMatchSchedule). The other
// clubs of a league are the stand-in's own managers (Social.cs) and preset teams of tfdata/presetteam.
// The cup and champions league are in Cup.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetworkModule;
using Protocol;

namespace GameServer
{
    /// <summary>One club of a league: the account's club, or a preset team (bUser 0) run by the server.</summary>
    public sealed class LeagueClub
    {
        public uint Csn;
        public bool User;
        public int PresetTeam;
        public string Team = "", Manager = "";
        public uint Emblem = 1, Country;
    }

    /// <summary>One match of a league: round, slot (kick-off = round date + slot × SlotMinutes), the clubs by index, the result.</summary>
    public sealed class Fixture
    {
        public byte Round, Slot, Home, Away;
        public byte HomeGoal, AwayGoal;
        public bool Finished;
        /// <summary>The user's reward for this match has been given.</summary>
        public bool Rewarded;
        /// <summary>Nodes skipped ahead by CI_MatchSkip, and the seed of the last strategy change (0 = none).</summary>
        public int SkipOffset;
        public int StrategySeed;
    }

    /// <summary>A player's tally in a competition's played matches (the ranking's best players, the player's statistics): goals, assists, ratings summed, matches, men of the match, cards.</summary>
    public sealed class PlayerTally
    {
        public uint Csn;
        public ulong Srl;
        public int PlayerId, Goals, Assists, Rating, Apps, Mom, Yellow, Red;

        /// <summary>This tally and another (none: nothing) summed.</summary>
        public PlayerTally Plus(PlayerTally o)
        {
            o = o ?? new PlayerTally();
            return new PlayerTally { Goals = Goals + o.Goals, Assists = Assists + o.Assists, Rating = Rating + o.Rating, Apps = Apps + o.Apps, Mom = Mom + o.Mom, Yellow = Yellow + o.Yellow, Red = Red + o.Red };
        }
    }

    public sealed class LeagueState
    {
        public const int Rounds = 30;
        public uint Id;
        /// <summary>The date of round 0 (UTC); round r is r days later.</summary>
        public DateTime Start;
        public int SlotMinutes = 10;
        public List<LeagueClub> Clubs = new List<LeagueClub>();
        public List<Fixture> Fixtures = new List<Fixture>();
        /// <summary>Seasons played before this one; ended seasons (the cups' too) whose result the club has not been shown yet.</summary>
        public int Season;
        public List<SeasonRecord> Unshown = new List<SeasonRecord>();
        /// <summary>The friendly matches this club asked for (Friendly).</summary>
        public List<FriendlyMatch> Friendlies = new List<FriendlyMatch>();
        /// <summary>This season's cup and champions league (Cup.cs).</summary>
        public CupState Cup, Champions;
        /// <summary>This season's players who played (Tally).</summary>
        public List<PlayerTally> Best = new List<PlayerTally>();

        public DateTime RoundTime(int round) => Start.AddDays(round);
        public DateTime KickOff(Fixture f) => RoundTime(f.Round).AddMinutes(f.Slot * SlotMinutes);
        public int UserIndex => Clubs.FindIndex(c => c.User);
    }

    public static class League
    {
        /// <summary>The preset teams (tfdata/presetteam: id|name|...|country|...) and their players (presetteamplayerlink: team|player|jersey|position|-).</summary>
        public sealed class Preset
        {
            public int Id;
            public string Name;
            public uint Country;
            public List<(int PlayerId, byte Jersey, int Position)> Players = new List<(int, byte, int)>();
        }

        static Dictionary<string, List<Preset>> presets = new Dictionary<string, List<Preset>>();

        public static List<Preset> Presets(Server server)
        {
            List<Preset> list;
            string dir = Path.Combine(server.Settings.ResourcesDir, "tfdata");
            if (presets.TryGetValue(dir, out list)) return list;
            list = new List<Preset>();
            foreach (var c in Rows(Path.Combine(dir, "presetteam.txt")))
            {
                uint country;
                uint.TryParse(c.Length > 5 ? c[5] : "", out country);
                list.Add(new Preset { Id = int.Parse(c[0]), Name = c[1], Country = country });
            }
            foreach (var c in Rows(Path.Combine(dir, "presetteamplayerlink.txt")))
            {
                var t = list.FirstOrDefault(x => x.Id == int.Parse(c[0]));
                if (t != null) t.Players.Add((int.Parse(c[1]), byte.Parse(c[2]), int.Parse(c[3])));
            }
            list.RemoveAll(t => t.Players.Count(p => p.Position < (int)Position.SUB1) != 11);
            presets[dir] = list;
            return list;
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

        /// <summary>
        /// The league of a created club, made on first ask: the club and up to 9 preset teams (an
        /// even number of clubs), a double round robin (each pair meets home and away), the club's
        /// own match first (slot 0) in each round, round 0 kicking off now (or as set). The
        /// stand-in's own managers (Social.Others) play in the first preset teams' places.
        /// </summary>
        public static LeagueState Of(Session s)
        {
            var a = s.Account;
            if (a == null || !a.Created) return null;
            if (a.League != null) return a.League;
            var now = Clock.Now;
            var l = new LeagueState { Id = a.Csn, Start = now.AddMilliseconds(-now.Millisecond).AddSeconds(s.Server.Settings.LeagueStartSeconds) };
            l.Clubs.Add(new LeagueClub { Csn = a.Csn, User = true, Team = a.ClubName, Manager = a.ManagerName, Emblem = a.Emblem, Country = a.Country });
            var presets = Presets(s.Server).Take(9).ToList();
            foreach (var m in Social.Others(s.Server).Take(presets.Count))
                l.Clubs.Add(new LeagueClub { Csn = m.Csn, Team = m.ClubName, Manager = m.ManagerName, Emblem = m.Emblem, Country = m.Country });
            foreach (var t in presets.Skip(l.Clubs.Count - 1))
                l.Clubs.Add(new LeagueClub { Csn = (uint)t.Id, PresetTeam = t.Id, Team = t.Name, Manager = t.Name, Country = t.Country, Emblem = (uint)(l.Clubs.Count) });
            if (l.Clubs.Count % 2 == 1) l.Clubs.RemoveAt(l.Clubs.Count - 1);
            l.Fixtures = RoundRobin(l.Clubs.Count, l.UserIndex);
            a.League = l;
            a.LeagueId = l.Id;
            s.Server.Accounts.Save();
            return l;
        }

        /// <summary>
        /// Double round robin of n clubs (n even) by the circle method: n-1 rounds, then the same
        /// rounds with home and away swapped. In each round the match of club `first` takes slot 0,
        /// the others follow in order.
        /// </summary>
        public static List<Fixture> RoundRobin(int n, int first)
        {
            var list = new List<Fixture>();
            if (n < 2) return list;
            var ring = Enumerable.Range(0, n).ToList();
            for (int r = 0; r < n - 1; r++)
            {
                var round = new List<Fixture>();
                for (int i = 0; i < n / 2; i++)
                {
                    int h = ring[i], w = ring[n - 1 - i];
                    if ((r + i) % 2 == 1) { int t = h; h = w; w = t; }
                    round.Add(new Fixture { Round = (byte)r, Home = (byte)h, Away = (byte)w });
                }
                int mine = round.FindIndex(f => f.Home == first || f.Away == first);
                if (mine > 0) { var f = round[mine]; round.RemoveAt(mine); round.Insert(0, f); }
                for (int i = 0; i < round.Count; i++) round[i].Slot = (byte)i;
                list.AddRange(round);
                // Keep ring[0], turn the others one place.
                int last = ring[n - 1];
                ring.RemoveAt(n - 1);
                ring.Insert(1, last);
            }
            int firstLeg = list.Count;
            for (int i = 0; i < firstLeg; i++)
            {
                var f = list[i];
                list.Add(new Fixture { Round = (byte)(f.Round + n - 1), Slot = f.Slot, Home = f.Away, Away = f.Home });
            }
            return list;
        }

        /// <summary>Match state on the client's scale: waiting before kick-off, simulating until the match ends, then finished.</summary>
        public static MATCHSTATE StateOf(LeagueState l, Fixture f, DateTime now)
        {
            if (f.Finished) return MATCHSTATE.MATCH_FINISHED;
            return now < l.KickOff(f) ? MATCHSTATE.MATCH_WAITING : MATCHSTATE.MATCH_SIMULATING;
        }

        /// <summary>
        /// Plays out every match whose time is over (kick-off + the match length, less what was
        /// skipped): the result of its node stream, and the user's reward once; the points it
        /// brought (reward, tickets, season prize) are told (IC_UpdateMoney), and the income they make.
        /// </summary>
        public static void Settle(Session s, LeagueState l, DateTime now)
        {
            uint money = s.Account.Money;
            foreach (var f in l.Fixtures)
            {
                if (f.Finished) continue;
                if (now < l.KickOff(f).AddSeconds(s.Server.Settings.MatchSeconds) && !MatchRoom.SkippedToEnd(s.Server, l, f)) continue;
                var plan = MatchRoom.PlanOf(s.Server, s.Account, l, f);
                f.HomeGoal = plan.HomeGoal;
                f.AwayGoal = plan.AwayGoal;
                f.Finished = true;
                Tally(l.Best, plan);
                if (l.Clubs[f.Home].User || l.Clubs[f.Away].User) MatchRoom.Reward(s, l, f, plan);
            }
            if (l.Fixtures.Count > 0 && l.Fixtures.All(f => f.Finished)) EndSeason(s, l);
            if (s.Account.Money != money) { Club.SendMoney(s, s.Account); Club.SendIncome(s, s.Account); }
            s.Server.Accounts.Save();
        }

        /// <summary>
        /// A competition's prize of a place at the club's league level: tfdata/matchprize's row of
        /// its league type (the league's places 1 to 8, the cups' 1 to 3; 0 for another), grown 10%
        /// a level above 1 as the client shows it (MoRankingAwards).
        /// </summary>
        public static int Prize(Session s, Constant.LEAGUE_TYPE type, int rank)
        {
            var prizes = Rows(Path.Combine(s.Server.Settings.ResourcesDir, "tfdata", "matchprize.txt")).FirstOrDefault(c => c[0] == ((int)type).ToString());
            int prize;
            if (prizes == null || rank < 1 || rank > (type == Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL ? 8 : Seasons.TrophyPlaces) || !int.TryParse(prizes[rank], out prize)) return 0;
            return (int)Math.Round(prize * (1.0f + ((float)s.Account.LeagueLevel - 1.0f) * 0.1f));
        }

        /// <summary>
        /// The season is over once every match is played: the club's line (results, goals, place
        /// in the table) and its prize money by place (Prize), kept to be shown; its players' figures
        /// go to their careers; the next season's rounds start 30 days after this season's.
        /// </summary>
        static void EndSeason(Session s, LeagueState l)
        {
            int me = l.UserIndex;
            var r = new SeasonRecord { Type = Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, Year = (ushort)l.Start.Year, Month = (ushort)l.Start.Month, Level = (ushort)s.Account.LeagueLevel };
            foreach (var f in l.Fixtures.Where(f => f.Home == me || f.Away == me))
            {
                int mine = f.Home == me ? f.HomeGoal : f.AwayGoal, theirs = f.Home == me ? f.AwayGoal : f.HomeGoal;
                r.For += (ushort)mine;
                r.Against += (ushort)theirs;
                if (mine > theirs) r.Win++; else if (mine < theirs) r.Lose++; else r.Draw++;
            }
            r.Rank = (ushort)(Standings(l, int.MaxValue).IndexOf(me) + 1);
            r.Reward = Prize(s, Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, r.Rank);
            Club.PointIncome(s.Account, FinanceIncome.E_TYPE.GAME_PRIZE, r.Reward);
            // The club's players keep the season's figures (its cup's and champions league's too) in their careers.
            foreach (var x in s.Account.Players)
                for (int k = 1; k < 4; k++) x.Career[k] = SeasonTally(l, k, s.Account.Csn, x.Srl).Plus(x.Career[k]);
            l.Season++;
            l.Best.Clear();
            l.Start = l.Start.AddDays(LeagueState.Rounds);
            l.Fixtures = RoundRobin(l.Clubs.Count, me);
            s.Send(EINTERCLIENT.IC_Update_Team, o => LoginFlow.EncodeTeamInfo(o, s.Account, s.Server.Data));    // the players' new season
            Seasons.Ended(s, l, r);
        }

        /// <summary>IC_SeasonReward(u32 n, n×ClubHistoryData) of the seasons (league, cup, champions league) ended since the club last looked; then they are shown.</summary>
        public static void SendSeasonReward(Session s)
        {
            var l = Of(s);
            if (l != null)
            {
                foreach (var c in new[] { l.Cup, l.Champions }) if (c != null) Cup.Settle(s, c, Clock.Now);
                Settle(s, l, Clock.Now);
            }
            var list = l != null ? l.Unshown.ToList() : new List<SeasonRecord>();
            s.Send(EINTERCLIENT.IC_SeasonReward, o =>
            {
                o.Encode4((uint)list.Count);
                foreach (var r in list)
                {
                    o.Encode4(s.Account.Csn);
                    o.Encode2(r.Year);
                    o.Encode2(r.Month);
                    o.Encode2(r.Level);
                    o.Encode2((ushort)r.Type);
                    o.Encode2(r.Win); o.Encode2(r.Draw); o.Encode2(r.Lose);
                    o.Encode2(r.For); o.Encode2(r.Against); o.Encode2(r.Rank);
                    o.Encode1(0); o.Encode1(0); o.Encode1(0);   // the club's top scorer, assists, rating: not kept
                    o.Encode4(r.Reward);
                    o.Encode2((ushort)0);
                    o.Encode4(0);
                }
            });
            if (l != null && list.Count > 0)
            {
                l.Unshown.Clear();
                s.Server.Accounts.Save();
                s.Send(EINTERCLIENT.IC_Update_Manager, o => LoginFlow.EncodeUserInfo(o, s.Account, s.Server.Data));
            }
        }

        /// <summary>Adds a played match's players (the eleven and those who came on) to a competition's tallies; their cards as the last node holds them (a second yellow, YELLOW2, is two).</summary>
        public static void Tally(List<PlayerTally> best, MatchPlan plan)
        {
            var record = MatchEngine.Record(plan, 0, 0, 0);
            var cards = plan.Contexts[plan.Last];
            foreach (var p in record.sHomeTeamRecord.mRecordPlayer.Values.Concat(record.sAwayTeamRecord.mRecordPlayer.Values))
            {
                if (p.nPosition >= (short)Position.SUB1 && p.nPosition != (short)Position.SUB_OUT) continue;
                var t = best.FirstOrDefault(x => x.Csn == (uint)p.nManagerCSN && x.Srl == (ulong)p.nPlayerSrl);
                if (t == null) best.Add(t = new PlayerTally { Csn = (uint)p.nManagerCSN, Srl = (ulong)p.nPlayerSrl, PlayerId = p.nPlayerID });
                t.Goals += p.nGoal;
                t.Assists += p.nAssist;
                t.Rating += p.fEvaluation;
                t.Apps++;
                t.Mom += p.bMoM;
                Card card;
                if (cards.mYellowCardMap.TryGetValue(p.nPlayerSrl, out card)) t.Yellow += (int)card;
                if (cards.mRedCardMap.ContainsKey(p.nPlayerSrl)) t.Red++;
            }
        }

        /// <summary>
        /// A player's tally this season in a competition, in PlayerInfo's order of them (the world tour, which
        /// keeps none, the league, the champions league, the cup); an empty one where he has not played.
        /// </summary>
        public static PlayerTally SeasonTally(LeagueState l, int k, uint csn, ulong srl)
        {
            var c = k == 2 ? l?.Champions : k == 3 ? l?.Cup : null;
            var best = k == 1 ? l?.Best : c != null && c.Season == l.Season ? c.Best : null;
            return best?.FirstOrDefault(t => t.Csn == csn && t.Srl == srl) ?? new PlayerTally();
        }

        /// <summary>
        /// TeamInfo's best players, one record a league type (normal, cup, champions; the others
        /// empty): the five top scorers, assisters and average ratings of that competition this season.
        /// </summary>
        public static void EncodeBestPlayers(OutPacket o, Account a)
        {
            var l = a.League;
            for (int type = 0; type < 5; type++)
            {
                var c = type == 1 ? l?.Cup : type == 2 ? l?.Champions : null;
                var best = (type == 0 ? l?.Best : c?.Best) ?? new List<PlayerTally>();
                var clubs = (type == 0 ? l?.Clubs : c?.Clubs) ?? new List<LeagueClub>();
                // Goals, assists: the count; rating: the sum, ranked by its average (the client divides by the matches).
                foreach (var (count, rank) in new (Func<PlayerTally, int>, Func<PlayerTally, double>)[]
                    { (t => t.Goals, t => t.Goals), (t => t.Assists, t => t.Assists), (t => t.Rating, t => t.Rating / (double)t.Apps) })
                {
                    var top = best.OrderByDescending(rank).ThenByDescending(t => t.Apps).Take(5).ToList();
                    for (int i = 0; i < 5; i++)
                    {
                        var t = i < top.Count ? top[i] : null;
                        var club = t == null ? null : clubs.FirstOrDefault(x => x.Csn == t.Csn);
                        o.Encode4(t?.Csn ?? 0);
                        o.Encode8(t?.Srl ?? 0);
                        o.Encode4(t?.PlayerId ?? 0);
                        o.Encode4(t == null ? 0 : count(t));
                        o.Encode4(t?.Apps ?? 0);
                        o.Encode4(club?.Emblem ?? 0);
                        o.EncodeStr(club?.Team ?? "");
                    }
                }
            }
        }

        /// <summary>The table: index of each club by points, goal difference, goals scored (finished matches up to round `upTo`).</summary>
        public static List<int> Standings(LeagueState l, int upTo)
        {
            int n = l.Clubs.Count;
            var pts = new int[n]; var gd = new int[n]; var gf = new int[n];
            foreach (var f in l.Fixtures)
            {
                if (!f.Finished || f.Round > upTo) continue;
                gf[f.Home] += f.HomeGoal; gf[f.Away] += f.AwayGoal;
                gd[f.Home] += f.HomeGoal - f.AwayGoal; gd[f.Away] += f.AwayGoal - f.HomeGoal;
                if (f.HomeGoal > f.AwayGoal) pts[f.Home] += 3;
                else if (f.HomeGoal < f.AwayGoal) pts[f.Away] += 3;
                else { pts[f.Home]++; pts[f.Away]++; }
            }
            return Enumerable.Range(0, n).OrderByDescending(i => pts[i]).ThenByDescending(i => gd[i]).ThenByDescending(i => gf[i]).ThenBy(i => i).ToList();
        }

        /// <summary>SimpleUserInfo.DecodeFromUser.</summary>
        public static void EncodeClub(OutPacket o, LeagueClub c)
        {
            o.Encode4(c.Csn);
            o.Encode4(c.Emblem);
            o.Encode1(c.User ? (byte)1 : (byte)0);
            o.EncodeStr(c.Team);
            o.EncodeStr(c.Manager);
            o.Encode4(c.Country);
            o.EncodeStr("0");
        }

        /// <summary>SingleLeague.DecodeFrom: round, slot, home and away club index, state, goals and shoot-out goals.</summary>
        static void EncodeFixture(OutPacket o, LeagueState l, Fixture f, DateTime now)
        {
            o.Encode1(f.Round);
            o.Encode1(f.Slot);
            o.Encode1(f.Home);
            o.Encode1(f.Away);
            o.Encode1((byte)StateOf(l, f, now));
            o.Encode1(f.Finished ? f.HomeGoal : (byte)0);
            o.Encode1(0);
            o.Encode1(f.Finished ? f.AwayGoal : (byte)0);
            o.Encode1(0);
        }

        /// <summary>The clubs, the 30 round dates and the two slot lengths (normal, cup) that both schedule bodies start with.</summary>
        static void EncodeClubsAndDates(OutPacket o, LeagueState l)
        {
            o.Encode1((byte)l.Clubs.Count);
            foreach (var c in l.Clubs) EncodeClub(o, c);
            for (int r = 0; r < LeagueState.Rounds; r++) o.EncodeUtc(l.RoundTime(r));
            o.Encode4(l.SlotMinutes);
            o.Encode4(l.SlotMinutes);
        }

        /// <summary>
        /// IC_MyLeagueInfo(u32 league, u8 type, u8 has): for the normal league the club's own
        /// matches (PVPInfo.DecodeFrom: u32 csn, u16 type, u32 league, u16 -, clubs, dates, slot
        /// lengths, u32 n, n×match); the cup and champions league likewise (Cup.cs).
        /// </summary>
        public static void SendMyLeague(Session s, Constant.LEAGUE_TYPE type)
        {
            if (type == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP || type == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
            {
                GameServer.Cup.SendMyLeague(s, type);
                return;
            }
            var l = Of(s);
            if (l == null || type != Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)
            {
                SendNone(s, EINTERCLIENT.IC_MyLeagueInfo, type);
                return;
            }
            var now = Clock.Now;
            Settle(s, l, now);
            int me = l.UserIndex;
            var mine = l.Fixtures.Where(f => f.Home == me || f.Away == me).ToList();
            s.Send(EINTERCLIENT.IC_MyLeagueInfo, o =>
            {
                EncodeMyHead(o, l.Id, type, s.Account.Csn);
                EncodeClubsAndDates(o, l);
                o.Encode4((uint)mine.Count);
                foreach (var f in mine) EncodeFixture(o, l, f, now);
            });
        }

        /// <summary>
        /// IC_LeagueInfo(u32 league, u8 type, u8 has, LeagueInfo.DecodeFrom: u16 type, u32 league,
        /// u16 minutes per slot, clubs, dates, slot lengths, u32 n, n×match, u8 n + club indexes
        /// in table order now, u8 n + the same before the last played round).
        /// </summary>
        public static void SendLeagueInfo(Session s)
        {
            var l = Of(s);
            if (l == null)
            {
                SendNone(s, EINTERCLIENT.IC_LeagueInfo, Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL);
                return;
            }
            var now = Clock.Now;
            Settle(s, l, now);
            int lastRound = l.Fixtures.Where(f => f.Finished).Select(f => (int)f.Round).DefaultIfEmpty(-1).Max();
            var table = Standings(l, lastRound);
            var before = Standings(l, lastRound - 1);
            s.Send(EINTERCLIENT.IC_LeagueInfo, o =>
            {
                EncodeInfoHead(o, l.Id, Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, l.SlotMinutes);
                EncodeClubsAndDates(o, l);
                o.Encode4((uint)l.Fixtures.Count);
                foreach (var f in l.Fixtures) EncodeFixture(o, l, f, now);
                o.Encode1((byte)table.Count);
                foreach (var i in table) o.Encode1((byte)i);
                o.Encode1((byte)before.Count);
                foreach (var i in before) o.Encode1((byte)i);
            });
            GameServer.Cup.SendLeagueInfo(s, Constant.LEAGUE_TYPE.LEAGUETYPE_CUP);
            GameServer.Cup.SendLeagueInfo(s, Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS);
        }

        /// <summary>
        /// IC_OtherLeagueInfo of another club's league (FriendLeagueInfo.DecodeFrom: u16 type, u32 league,
        /// u16 minutes per slot, clubs, dates, slot lengths, u32 n, n×that club's match, u8 n + club indexes
        /// in table order now, u8 n + the same before the last played round).
        /// </summary>
        public static void EncodeOther(OutPacket o, LeagueState l, uint csn)
        {
            var now = Clock.Now;
            int club = l.Clubs.FindIndex(c => c.Csn == csn);
            var its = l.Fixtures.Where(f => f.Home == club || f.Away == club).ToList();
            int lastRound = l.Fixtures.Where(f => f.Finished).Select(f => (int)f.Round).DefaultIfEmpty(-1).Max();
            o.Encode2((ushort)Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL);
            o.Encode4(l.Id);
            o.Encode2((ushort)l.SlotMinutes);
            EncodeClubsAndDates(o, l);
            o.Encode4((uint)its.Count);
            foreach (var f in its) EncodeFixture(o, l, f, now);
            foreach (var table in new[] { Standings(l, lastRound), Standings(l, lastRound - 1) })
            {
                o.Encode1((byte)table.Count);
                foreach (var i in table) o.Encode1((byte)i);
            }
        }

        /// <summary>IC_MyLeagueInfo or IC_LeagueInfo of a league type the club plays none of.</summary>
        public static void SendNone(Session s, EINTERCLIENT reply, Constant.LEAGUE_TYPE type) =>
            s.Send(reply, o => { o.Encode4(0); o.Encode1((byte)type); o.Encode1(0); });

        /// <summary>The head of IC_MyLeagueInfo: league, type, one follows, the club; PVPInfo.DecodeFrom's type, league and a u16 it skips.</summary>
        public static void EncodeMyHead(OutPacket o, uint id, Constant.LEAGUE_TYPE type, uint csn)
        {
            o.Encode4(id);
            o.Encode1((byte)type);
            o.Encode1(1);
            o.Encode4(csn);
            o.Encode2((ushort)type);
            o.Encode4(id);
            o.Encode2((ushort)0);
        }

        /// <summary>The head of IC_LeagueInfo: league, type, one follows; LeagueInfo.DecodeFrom's type, league and minutes per slot.</summary>
        public static void EncodeInfoHead(OutPacket o, uint id, Constant.LEAGUE_TYPE type, int slotMinutes)
        {
            o.Encode4(id);
            o.Encode1((byte)type);
            o.Encode1(1);
            o.Encode2((ushort)type);
            o.Encode4(id);
            o.Encode2((ushort)slotMinutes);
        }

        /// <summary>The whole PvP schedule: the three league types, then the friendly matches (PVPInfo publishes once all four are in).</summary>
        public static void SendSchedule(Session s)
        {
            SendMyLeague(s, Constant.LEAGUE_TYPE.LEAGUETYPE_CUP);
            SendMyLeague(s, Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS);
            Friendly.SendSchedule(s, s.Account, 1);
            SendMyLeague(s, Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL);
        }

        /// <summary>CI_MyLeagueInfo(u32 csn, u32 league, u8 type) → IC_MyLeagueInfo of that type.</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_MyLeagueInfo)]
        static void OnMyLeagueInfo(Session s, InPacket p)
        {
            p.Decode4();
            p.Decode4();
            SendMyLeague(s, (Constant.LEAGUE_TYPE)p.Decode1());
        }

        /// <summary>CI_NowPlayingLeagueInfo → IC_NowPlayingLeagueInfo (the client reads no body).</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_NowPlayingLeagueInfo)]
        static void OnNowPlaying(Session s, InPacket p)
        {
            s.Send(EINTERCLIENT.IC_NowPlayingLeagueInfo, o => o.Encode4(0));
        }
    }

    /// <summary>A friendly match one club asked of another, once the asker confirmed its time.</summary>
    public sealed class FriendlyMatch
    {
        public uint Id, Home, Away;
        public DateTime Time;
        public bool Confirmed, Finished;
        public byte HomeGoal, AwayGoal;
        /// <summary>The clubs whose starters have had this match's exp (watched to full time).</summary>
        public List<uint> Rewarded = new List<uint>();
    }

    /// <summary>
    /// Friendly matches between clubs: a club asks another for a match in so many minutes
    /// (CI_RequestFriendlyMatch), confirms or drops the time offered (CI_RequestFriendlyMatchConfirm),
    /// and finds it in the schedule (CI_FriendlyMatchSchedule / the PvP-schedule push); at its time
    /// the server plays it out between the two squads. A club hosts at most PerDay confirmed matches
    /// a day (TFSetting FRIENDLY_MATCH_PER_DAY; FreeData FRIENDLY_MATCH_IN_A_DAY counts them), more
    /// with a friendly-match ticket each.
    /// </summary>
    public static class Friendly
    {
        public const int PerDay = 5;

        /// <summary>The TFSetting entry of the daily count (IC_TFSetting: u32 type, u32 value, str value).</summary>
        public static void EncodeSetting(OutPacket o)
        {
            o.Encode4((uint)TFSettingType.E_TYPE.FRIENDLY_MATCH_PER_DAY); o.Encode4(PerDay); o.EncodeStr(PerDay.ToString());
        }

        /// <summary>FreeData FRIENDLY_MATCH_IN_A_DAY: arg2 the matches hosted today.</summary>
        public static void EncodeFreeData(OutPacket o, Account a)
        {
            o.Encode4((uint)FreeData.E_ID.FRIENDLY_MATCH_IN_A_DAY);
            o.Encode4(0);
            o.Encode4((uint)HostedToday(a));
            o.Encode4(0);
            o.EncodeStr("");
            o.Encode8((ulong)0);
        }

        static List<FriendlyMatch> Own(Account a) => a.League != null ? a.League.Friendlies : new List<FriendlyMatch>();

        public static int HostedToday(Account a) => Own(a).Count(m => m.Confirmed && m.Home == a.Csn && m.Time.Date == Clock.Now.Date);

        /// <summary>The club's friendly matches, asked or asked of it.</summary>
        static List<FriendlyMatch> Of(Server server, Account a) =>
            server.Accounts.All.Where(x => x.League != null).SelectMany(x => x.League.Friendlies).Where(m => m.Confirmed && (m.Home == a.Csn || m.Away == a.Csn)).OrderBy(m => m.Time).ToList();

        static LeagueClub Club(Account a) => new LeagueClub { Csn = a.Csn, User = true, Team = a.ClubName, Manager = a.ManagerName, Emblem = a.Emblem, Country = a.Country };

        /// <summary>The stream of a friendly match: the two clubs' squads, the match id as seed.</summary>
        public static MatchPlan PlanOf(Server server, FriendlyMatch m) =>
            MatchEngine.Play(server, MatchEngine.TeamOf(server, server.Accounts.ByCsn(m.Home)), MatchEngine.TeamOf(server, server.Accounts.ByCsn(m.Away)), Constant.LEAGUE_TYPE.LEAGUETYPE_FRIEND, (int)m.Id);

        /// <summary>Plays out the matches whose time is over, between the two clubs' squads.</summary>
        static void Settle(Server server, List<FriendlyMatch> list)
        {
            var now = Clock.Now;
            foreach (var m in list.Where(m => !m.Finished && now >= m.Time.AddSeconds(server.Settings.MatchSeconds)))
            {
                var plan = PlanOf(server, m);
                m.HomeGoal = plan.HomeGoal;
                m.AwayGoal = plan.AwayGoal;
                m.Finished = true;
            }
        }

        /// <summary>
        /// IC_FriendlyMatchRefresh(u32 mode, u32 n, n×(u32 id, date, u8 state, home club, away
        /// club, u32, u32, u32 home goals, u32 away goals, u32, u32, u32)) of the account's
        /// friendly matches; mode 1 is the club's own schedule, 2 a friend's, 3 another manager's.
        /// Then, for its own, the record against each friend played (IC_FriendlyMatchResultUpdate:
        /// u32 friend, u32 wins, u32 draws, str facebook id).
        /// </summary>
        public static void SendSchedule(Session s, Account of, uint mode)
        {
            var list = of != null ? Of(s.Server, of) : new List<FriendlyMatch>();
            Settle(s.Server, list);
            var now = Clock.Now;
            s.Send(EINTERCLIENT.IC_FriendlyMatchRefresh, o =>
            {
                o.Encode4(mode);
                o.Encode4((uint)list.Count);
                foreach (var m in list)
                {
                    o.Encode4(m.Id);
                    o.EncodeUtc(m.Time);
                    o.Encode1((byte)(m.Finished ? MATCHSTATE.MATCH_FINISHED : now < m.Time ? MATCHSTATE.MATCH_WAITING : MATCHSTATE.MATCH_SIMULATING));
                    global::GameServer.League.EncodeClub(o, Club(s.Server.Accounts.ByCsn(m.Home)));
                    global::GameServer.League.EncodeClub(o, Club(s.Server.Accounts.ByCsn(m.Away)));
                    o.Encode4(0);
                    o.Encode4(0);
                    o.Encode4(m.HomeGoal);
                    o.Encode4(m.AwayGoal);
                    o.Encode4(0);
                    o.Encode4(0);
                    o.Encode4(0);
                }
            });
            if (of == null || of != s.Account) return;
            foreach (var g in list.Where(m => m.Finished).GroupBy(m => m.Home == of.Csn ? m.Away : m.Home))
            {
                int wins = g.Count(m => (m.Home == of.Csn ? m.HomeGoal - m.AwayGoal : m.AwayGoal - m.HomeGoal) > 0);
                int draws = g.Count(m => m.HomeGoal == m.AwayGoal);
                s.Send(EINTERCLIENT.IC_FriendlyMatchResultUpdate, o => { o.Encode4(g.Key); o.Encode4(wins); o.Encode4(draws); o.EncodeStr("0"); });
            }
        }

        /// <summary>CI_FriendlyMatchSchedule(u32 csn, u32 mode) → IC_FriendlyMatchRefresh of that club.</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_FriendlyMatchSchedule)]
        static void OnSchedule(Session s, InPacket p)
        {
            uint csn = p.Decode4();
            uint mode = p.Decode4();
            SendSchedule(s, s.Server.Accounts.ByCsn(csn), mode);
        }

        /// <summary>
        /// CI_RequestFriendlyMatch(u32 friend, u32 minutes from now) → IC_AddFriendlyMatch(1, u32
        /// id, the time) for the club to confirm, or (0, u32 error): no such club
        /// (FRIENDLY_MATCH_NOT_FRIEND), the day's matches used and no ticket (FRIENDLY_MATCH_OVER_5TIMES).
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_RequestFriendlyMatch)]
        static void OnRequest(Session s, InPacket p)
        {
            uint friend = p.Decode4();
            int minutes = (int)p.Decode4();
            var a = s.Account;
            var other = s.Server.Accounts.ByCsn(friend);
            var l = global::GameServer.League.Of(s);
            ErrorCode.E_TYPE error = 0;
            if (l == null || other == null || !other.Created || other == a) error = ErrorCode.E_TYPE.FRIENDLY_MATCH_NOT_FRIEND;
            else if (HostedToday(a) >= PerDay && Tickets(a) == 0) error = ErrorCode.E_TYPE.FRIENDLY_MATCH_OVER_5TIMES;
            if (error != 0)
            {
                s.Send(EINTERCLIENT.IC_AddFriendlyMatch, o => { o.Encode1(0); o.Encode4((uint)error); });
                return;
            }
            var now = Clock.Now;
            var m = new FriendlyMatch { Id = a.Csn * 1000 + (uint)l.Friendlies.Count + 1, Home = a.Csn, Away = friend, Time = now.AddMilliseconds(-now.Millisecond).AddMinutes(Math.Max(0, minutes)) };
            l.Friendlies.Add(m);
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_AddFriendlyMatch, o => { o.Encode1(1); o.Encode4(m.Id); o.EncodeUtc(m.Time); });
        }

        static int Tickets(Account a)
        {
            int n;
            return a.Items.TryGetValue((int)ItemCode.E_CODE.FRIENDLY_MATCH_TICKET, out n) ? n : 0;
        }

        /// <summary>
        /// CI_RequestFriendlyMatchConfirm(u32 id, u8 1 = take, 0 = drop) → IC_FriendlyMatchConfirm(id,
        /// the same, u8 1 done / 0 no such request). A match taken past the day's count uses a ticket;
        /// the day's count (IC_UpdateFreeData) comes before the answer.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_RequestFriendlyMatchConfirm)]
        static void OnConfirm(Session s, InPacket p)
        {
            uint id = p.Decode4();
            byte take = p.Decode1();
            var a = s.Account;
            var m = Own(a).FirstOrDefault(x => x.Id == id && !x.Confirmed);
            byte done = 1;
            if (m == null || take == 1 && HostedToday(a) >= PerDay && Tickets(a) == 0) done = 0;
            else if (take == 1)
            {
                if (HostedToday(a) >= PerDay) a.Items[(int)ItemCode.E_CODE.FRIENDLY_MATCH_TICKET] = Tickets(a) - 1;
                m.Confirmed = true;
            }
            else a.League.Friendlies.Remove(m);
            s.Server.Accounts.Save();
            // The count first: the client's answer to the confirm redraws the remaining-count label from it.
            if (done == 1 && take == 1) s.Send(EINTERCLIENT.IC_UpdateFreeData, o => EncodeFreeData(o, a));
            s.Send(EINTERCLIENT.IC_FriendlyMatchConfirm, o => { o.Encode4(id); o.Encode1(take); o.Encode1(done); });
        }
    }
}
