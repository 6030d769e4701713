// Stand-in of the game server: the cup and the champions league ("super league") a club plays in
// beside its league, each with its own clubs, 13 round dates and matches, played out on the match
// clock; and their schedule and standings bodies of IC_MyLeagueInfo / IC_LeagueInfo (PVPInfo.
// SetLeagueTypeList, LeagueInfo.DecodeFrom). The cup is a knockout of 8 clubs from the quarter-finals
// (rounds 8-9, 10-11 two legs, 12 the final); the champions league two groups of four (rounds 0-5,
// each pair home and away), the top two of each into the semi-finals (10-11) and the final (12).
// Both are drawn again each league season; the other clubs are preset teams.
using System;
using System.Collections.Generic;
using System.Linq;
using F1SimulationEngine;
using NetworkModule;
using Protocol;

namespace GameServer
{
    /// <summary>One match of a cup or champions league (a penalty shoot-out only where a final ends level).</summary>
    public sealed class CupMatch
    {
        public byte Round, Slot, Home, Away;
        public byte HomeGoal, AwayGoal, HomePK, AwayPK;
        public bool Finished;
        /// <summary>The club's starters have had this match's exp (watched to full time).</summary>
        public bool Rewarded;
    }

    public sealed class CupState
    {
        public const int Rounds = 13;
        public uint Id;
        public byte Type;
        /// <summary>The league season this competition belongs to.</summary>
        public int Season;
        /// <summary>The club's place has been kept (Seasons.CupEnded) once the final was played.</summary>
        public bool Recorded;
        public List<LeagueClub> Clubs = new List<LeagueClub>();
        public List<CupMatch> Matches = new List<CupMatch>();
        public List<DateTime> Dates = new List<DateTime>();
        /// <summary>The players who played (League.Tally).</summary>
        public List<PlayerTally> Best = new List<PlayerTally>();

        public Constant.LEAGUE_TYPE LeagueType => (Constant.LEAGUE_TYPE)Type;
        public int UserIndex => Clubs.FindIndex(c => c.User);

        /// <summary>Kick-off as the client works it out: cup rounds and champions knockout rounds slot × the cup slot length, champions group rounds two kick-offs by the slot's parity.</summary>
        public DateTime KickOff(CupMatch m) =>
            LeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS && m.Round < 6
                ? Dates[m.Round].AddMinutes(m.Slot % 2 * Cup.GroupSlotMinutes)
                : Dates[m.Round].AddMinutes(m.Slot * Cup.KnockoutSlotMinutes);
    }

    public static class Cup
    {
        public const int GroupSlotMinutes = 20, KnockoutSlotMinutes = 5;
        // League ids of the two competitions: the club's league id with the type in the high bits.
        const uint CupBit = 0x10000000, ChampionsBit = 0x20000000;

        /// <summary>
        /// The club's cup or champions league of this season, drawn on first ask: round r on the
        /// day of league round r, the cup 6 hours and the champions league 12 hours after it.
        /// </summary>
        public static CupState Of(Session s, Constant.LEAGUE_TYPE type)
        {
            var l = League.Of(s);
            if (l == null) return null;
            bool cup = type == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP;
            var c = cup ? l.Cup : l.Champions;
            if (c != null && c.Season == l.Season) return c;
            c = Draw(s, l, type);
            if (cup) l.Cup = c; else l.Champions = c;
            s.Server.Accounts.Save();
            return c;
        }

        static CupState Draw(Session s, LeagueState l, Constant.LEAGUE_TYPE type)
        {
            var a = s.Account;
            bool cup = type == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP;
            var c = new CupState { Id = l.Id | (cup ? CupBit : ChampionsBit), Type = (byte)type, Season = l.Season };
            c.Clubs.Add(new LeagueClub { Csn = a.Csn, User = true, Team = a.ClubName, Manager = a.ManagerName, Emblem = a.Emblem, Country = a.Country });
            var presets = League.Presets(s.Server);
            // The cup takes the first presets, the champions league the last: the two fields differ.
            foreach (var t in (cup ? presets.Take(7) : presets.Skip(Math.Max(0, presets.Count - 7))))
                c.Clubs.Add(new LeagueClub { Csn = (uint)t.Id, PresetTeam = t.Id, Team = t.Name, Manager = t.Name, Country = t.Country, Emblem = (uint)c.Clubs.Count });
            for (int r = 0; r < CupState.Rounds; r++) c.Dates.Add(l.RoundTime(r).AddHours(cup ? 6 : 12));
            if (c.Clubs.Count < 8) return c;
            if (cup) c.Matches.AddRange(Ties(Enumerable.Range(0, 8).ToList(), 8));
            else
                for (int g = 0; g < 2; g++)
                    foreach (var f in League.RoundRobin(4, 0))
                        c.Matches.Add(new CupMatch { Round = f.Round, Slot = (byte)(g * 2 + f.Slot), Home = (byte)(g * 4 + f.Home), Away = (byte)(g * 4 + f.Away) });
            return c;
        }

        /// <summary>
        /// The ties of a knockout stage from its first round: clubs 0-1, 2-3... meet home and away
        /// (the second leg the next round, sides swapped); the final (round 12) is one match.
        /// </summary>
        public static List<CupMatch> Ties(List<int> clubs, int round)
        {
            var list = new List<CupMatch>();
            for (int i = 0; i + 1 < clubs.Count; i += 2)
            {
                byte slot = (byte)(i / 2), h = (byte)clubs[i], w = (byte)clubs[i + 1];
                list.Add(new CupMatch { Round = (byte)round, Slot = slot, Home = h, Away = w });
                if (round < 12) list.Add(new CupMatch { Round = (byte)(round + 1), Slot = slot, Home = w, Away = h });
            }
            return list;
        }

        /// <summary>
        /// Who goes through a tie: the more goals over both legs; level, the first leg's home side
        /// (as the ranking's bracket draws it, MoKnockoutRoundData). A single-leg final level after the
        /// match goes to penalties.
        /// </summary>
        public static int Winner(CupMatch first, CupMatch second)
        {
            if (second == null)
                return first.HomeGoal + first.HomePK > first.AwayGoal + first.AwayPK ? first.Home : first.Away;
            int home = first.HomeGoal + second.AwayGoal, away = first.AwayGoal + second.HomeGoal;
            return home >= away ? first.Home : first.Away;
        }

        /// <summary>The group table (club indexes) by points, goal difference, goals scored.</summary>
        public static List<int> Table(CupState c, IEnumerable<int> clubs)
        {
            var pts = new Dictionary<int, int>(); var gd = new Dictionary<int, int>(); var gf = new Dictionary<int, int>();
            foreach (var i in clubs) { pts[i] = 0; gd[i] = 0; gf[i] = 0; }
            foreach (var m in c.Matches.Where(m => m.Finished && m.Round < 6 && pts.ContainsKey(m.Home) && pts.ContainsKey(m.Away)))
            {
                gf[m.Home] += m.HomeGoal; gf[m.Away] += m.AwayGoal;
                gd[m.Home] += m.HomeGoal - m.AwayGoal; gd[m.Away] += m.AwayGoal - m.HomeGoal;
                if (m.HomeGoal > m.AwayGoal) pts[m.Home] += 3;
                else if (m.HomeGoal < m.AwayGoal) pts[m.Away] += 3;
                else { pts[m.Home]++; pts[m.Away]++; }
            }
            return pts.Keys.OrderByDescending(i => pts[i]).ThenByDescending(i => gd[i]).ThenByDescending(i => gf[i]).ThenBy(i => i).ToList();
        }

        /// <summary>
        /// The next stage once the last is played: the cup's winners of ties 1-2, 3-4... meet in
        /// that order; the champions groups' winners meet the other group's runner-up in the
        /// semi-finals. Returns false when there is nothing (more) to draw.
        /// </summary>
        public static bool Advance(CupState c)
        {
            if (c.Matches.Count == 0 || c.Matches.Any(m => !m.Finished)) return false;
            int last = c.Matches.Max(m => m.Round);
            if (last >= 12) return false;
            List<int> next;
            if (last < 6)
            {
                var a = Table(c, Enumerable.Range(0, 4)); var b = Table(c, Enumerable.Range(4, 4));
                next = new List<int> { a[0], b[1], b[0], a[1] };
            }
            else
            {
                next = new List<int>();
                var firstLegs = c.Matches.Where(m => m.Round == last - 1).OrderBy(m => m.Slot);
                foreach (var f in firstLegs)
                    next.Add(Winner(f, c.Matches.First(m => m.Round == last && m.Slot == f.Slot)));
            }
            // The club's own tie first (slot 0).
            int me = c.UserIndex, at = next.IndexOf(me);
            if (at > 1)
            {
                var pair = next.GetRange(at / 2 * 2, 2);
                next.RemoveRange(at / 2 * 2, 2);
                next.InsertRange(0, pair);
            }
            c.Matches.AddRange(Ties(next, next.Count == 2 ? 12 : 10));
            return true;
        }

        static CMatchDataTeam SideOf(Session s, CupState c, int club)
        {
            var k = c.Clubs[club];
            if (k.User) return MatchEngine.TeamOf(s.Server, s.Account);
            var preset = League.Presets(s.Server).First(p => p.Id == k.PresetTeam);
            return MatchEngine.TeamOf(s.Server, preset, k.Csn, s.Account.FormationId);
        }

        public static int Seed(CupState c, CupMatch m) => (int)(c.Id * 7919 + c.Season * 1009 + m.Round * 31 + m.Slot);

        /// <summary>The stream of a match between the two clubs' squads, the same every time it is asked for.</summary>
        public static MatchPlan PlanOf(Session s, CupState c, CupMatch m) =>
            MatchEngine.Play(s.Server, SideOf(s, c, m.Home), SideOf(s, c, m.Away), c.LeagueType, Seed(c, m));

        /// <summary>
        /// Plays out every match whose time is over, then draws the next stage, until nothing more is
        /// due; where any was played, IC_Update_Team brings the client the best players (TeamInfo's).
        /// </summary>
        public static void Settle(Session s, CupState c, DateTime now)
        {
            bool changed = true, played = false;
            while (changed)
            {
                changed = false;
                foreach (var m in c.Matches.Where(m => !m.Finished && now >= c.KickOff(m).AddSeconds(s.Server.Settings.MatchSeconds)).ToList())
                {
                    Finish(c, m, PlanOf(s, c, m));
                    changed = played = true;
                }
                changed |= Advance(c);
            }
            Seasons.CupEnded(s, c);
            s.Server.Accounts.Save();
            if (played) s.Send(EINTERCLIENT.IC_Update_Team, o => LoginFlow.EncodeTeamInfo(o, s.Account, s.Server.Data));
        }

        /// <summary>A match played out: its score, and a level final's penalty shoot-out.</summary>
        public static void Finish(CupState c, CupMatch m, MatchPlan plan)
        {
            m.HomeGoal = plan.HomeGoal;
            m.AwayGoal = plan.AwayGoal;
            if (m.Round == 12 && m.HomeGoal == m.AwayGoal)
            {
                var r = new Random(Seed(c, m));
                m.HomePK = (byte)r.Next(3, 6);
                do m.AwayPK = (byte)r.Next(3, 6); while (m.AwayPK == m.HomePK);
            }
            m.Finished = true;
            League.Tally(c.Best, plan);
        }

        /// <summary>The club's cup or champions league of that id, or null.</summary>
        public static CupState ById(Session s, uint id)
        {
            var l = s.Account != null ? s.Account.League : null;
            return l == null ? null : l.Cup != null && l.Cup.Id == id ? l.Cup : l.Champions != null && l.Champions.Id == id ? l.Champions : null;
        }

        static void EncodeMatch(OutPacket o, CupState c, CupMatch m, DateTime now)
        {
            o.Encode1(m.Round);
            o.Encode1(m.Slot);
            o.Encode1(m.Home);
            o.Encode1(m.Away);
            o.Encode1((byte)(m.Finished ? MATCHSTATE.MATCH_FINISHED : now < c.KickOff(m) ? MATCHSTATE.MATCH_WAITING : MATCHSTATE.MATCH_SIMULATING));
            o.Encode1(m.Finished ? m.HomeGoal : (byte)0);
            o.Encode1(m.Finished ? m.HomePK : (byte)0);
            o.Encode1(m.Finished ? m.AwayGoal : (byte)0);
            o.Encode1(m.Finished ? m.AwayPK : (byte)0);
        }

        static void EncodeClubsAndDates(OutPacket o, CupState c)
        {
            o.Encode1((byte)c.Clubs.Count);
            foreach (var k in c.Clubs) League.EncodeClub(o, k);
            foreach (var d in c.Dates) o.EncodeUtc(d);
            o.Encode4(GroupSlotMinutes);
            o.Encode4(KnockoutSlotMinutes);
        }

        /// <summary>IC_MyLeagueInfo body of the cup or champions league: the club's own matches (PVPInfo.DecodeFrom).</summary>
        public static void SendMyLeague(Session s, Constant.LEAGUE_TYPE type)
        {
            var c = Of(s, type);
            if (c == null || c.Clubs.Count < 8)
            {
                League.SendNone(s, EINTERCLIENT.IC_MyLeagueInfo, type);
                return;
            }
            var now = Clock.Now;
            Settle(s, c, now);
            int me = c.UserIndex;
            var mine = c.Matches.Where(m => m.Home == me || m.Away == me).ToList();
            s.Send(EINTERCLIENT.IC_MyLeagueInfo, o =>
            {
                League.EncodeMyHead(o, c.Id, type, s.Account.Csn);
                EncodeClubsAndDates(o, c);
                o.Encode4((uint)mine.Count);
                foreach (var m in mine) EncodeMatch(o, c, m, now);
            });
        }

        /// <summary>
        /// IC_LeagueInfo of the cup or champions league: every match, the clubs in table order now
        /// and before the last played round (the cup: by the round each went out in; the champions
        /// league: group by group), and for the champions league each club's place in its group.
        /// </summary>
        public static void SendLeagueInfo(Session s, Constant.LEAGUE_TYPE type)
        {
            var c = Of(s, type);
            if (c == null || c.Clubs.Count < 8)
            {
                League.SendNone(s, EINTERCLIENT.IC_LeagueInfo, type);
                return;
            }
            var now = Clock.Now;
            Settle(s, c, now);
            int lastRound = c.Matches.Where(m => m.Finished).Select(m => (int)m.Round).DefaultIfEmpty(-1).Max();
            var table = Order(c, lastRound);
            var before = Order(c, lastRound - 1);
            s.Send(EINTERCLIENT.IC_LeagueInfo, o =>
            {
                League.EncodeInfoHead(o, c.Id, type, KnockoutSlotMinutes);
                EncodeClubsAndDates(o, c);
                o.Encode4((uint)c.Matches.Count);
                foreach (var m in c.Matches) EncodeMatch(o, c, m, now);
                o.Encode1((byte)table.Count);
                foreach (var i in table) o.Encode1((byte)i);
                o.Encode1((byte)before.Count);
                foreach (var i in before) o.Encode1((byte)i);
                if (type == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
                {
                    var a = Table(c, Enumerable.Range(0, 4)); var b = Table(c, Enumerable.Range(4, 4));
                    o.Encode1((byte)c.Clubs.Count);
                    for (int i = 0; i < c.Clubs.Count; i++) o.Encode1((byte)(i < 4 ? a.IndexOf(i) : b.IndexOf(i)));
                }
            });
        }

        /// <summary>IC_OtherLeagueInfo of another club's cup or champions league: as League.EncodeOther, the cup's dates and slot lengths.</summary>
        public static void EncodeOther(OutPacket o, CupState c, uint csn)
        {
            var now = Clock.Now;
            int club = c.Clubs.FindIndex(k => k.Csn == csn);
            var its = c.Matches.Where(m => m.Home == club || m.Away == club).ToList();
            int lastRound = c.Matches.Where(m => m.Finished).Select(m => (int)m.Round).DefaultIfEmpty(-1).Max();
            o.Encode2((ushort)c.LeagueType);
            o.Encode4(c.Id);
            o.Encode2((ushort)KnockoutSlotMinutes);
            EncodeClubsAndDates(o, c);
            o.Encode4((uint)its.Count);
            foreach (var m in its) EncodeMatch(o, c, m, now);
            foreach (var table in new[] { Order(c, lastRound), Order(c, lastRound - 1) })
            {
                o.Encode1((byte)table.Count);
                foreach (var i in table) o.Encode1((byte)i);
            }
        }

        /// <summary>The clubs by how far they went (the last round each played, then group place / index), counting rounds up to upTo.</summary>
        static List<int> Order(CupState c, int upTo)
        {
            var played = c.Matches.Where(m => m.Finished && m.Round <= upTo).ToList();
            Func<int, int> reached = i => played.Where(m => m.Home == i || m.Away == i).Select(m => (int)m.Round).DefaultIfEmpty(-1).Max();
            var a = Table(c, Enumerable.Range(0, 4)); var b = Table(c, Enumerable.Range(4, 4));
            Func<int, int> place = i => c.LeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS ? (i < 4 ? a.IndexOf(i) : b.IndexOf(i)) : 0;
            var final = played.FirstOrDefault(m => m.Round == 12);
            int champion = final != null ? Winner(final, null) : -1;
            return Enumerable.Range(0, c.Clubs.Count).OrderByDescending(i => i == champion).ThenByDescending(reached).ThenBy(place).ThenBy(i => i).ToList();
        }

        /// <summary>CI_RequestMatchRecord of a cup or champions match: IC_ResultMatchRecord(1, record) once played, (0) otherwise. False when the id is no competition of the club.</summary>
        public static bool SendRecord(Session s, uint leagueId, byte round, byte slot)
        {
            var c = ById(s, leagueId);
            if (c == null) return false;
            Settle(s, c, Clock.Now);
            var m = c.Matches.FirstOrDefault(x => x.Round == round && x.Slot == slot && x.Finished);
            if (m == null)
            {
                s.Send(EINTERCLIENT.IC_ResultMatchRecord, o => o.Encode1(0));
                return true;
            }
            var record = MatchEngine.Record(PlanOf(s, c, m), (int)c.Id, m.Round, m.Slot);
            s.Send(EINTERCLIENT.IC_ResultMatchRecord, o => { o.Encode1(1); record.EncodeInto(o); });
            return true;
        }
    }
}
