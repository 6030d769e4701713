// Stand-in of the game server: the match. The server simulates it: it builds the two squads
// (CMatchData), plays the match into a stream of event nodes with their contexts (kick-off to full
// time: passes, tackles, fouls and cards, shots, saves, goals, the substitutions at half
// time), and sends the stream in IC_Simulate in the layout SimulationManager.DecodeInterim reads,
// then the replay position (IC_DisplayIndex) as the match clock runs, IC_GameEnd, the record and
// the reward. The client replays the nodes itself and works out the commentary, ratings,
// statistics and highlights; the record the server sends after the match is worked out the same
// way, by the game's own SimulationManager.Analyze over the same stream.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using F1SimulationEngine;
using NetworkModule;
using Protocol;

namespace GameServer
{
    /// <summary>One simulated match: the squads as they kick off (or stood at the change of strategy it replays from), the node stream, the result.</summary>
    public sealed class MatchPlan
    {
        public CMatchData Data = new CMatchData();
        public CMatchSetting Setting = new CMatchSetting();
        public List<EventNode> Nodes = new List<EventNode>();
        public List<MatchContext> Contexts = new List<MatchContext>();
        public byte HomeGoal, AwayGoal;
        /// <summary>Index of the half-time node.</summary>
        public int HalfTime;
        public int Last => Nodes.Count - 1;
    }

    /// <summary>Builds squads and plays matches into node streams.</summary>
    public static class MatchEngine
    {
        /// <summary>Nodes in each half.</summary>
        public const int HalfLength = 90;
        /// <summary>Substitutions a side may make.</summary>
        public const byte SubstitutionCards = 3;
        /// <summary>A strategy change must leave at least this many nodes after the shown one (SimulationManager.nStrategyChangeMargin).</summary>
        public const int StrategyMargin = 5;

        // ---- squads ----

        sealed class Body { public short Height, Weight, Foot, Grade; }
        static readonly Dictionary<string, Dictionary<int, Body>> bodies = new Dictionary<string, Dictionary<int, Body>>();

        /// <summary>Height, weight, foot and grade of the tfdata/player rows (id|last|first|nat|birth|height|weight|p1|p2|foot|grade|...).</summary>
        static Body BodyOf(Server server, int playerId)
        {
            Dictionary<int, Body> map;
            string path = Path.Combine(server.Settings.ResourcesDir, "tfdata", "player.txt");
            lock (bodies)
            {
                if (!bodies.TryGetValue(path, out map))
                {
                    map = new Dictionary<int, Body>();
                    if (File.Exists(path))
                    {
                        var rows = File.ReadAllText(path).Split('~');
                        for (int i = 0; i < rows.Length - 1; i++)
                        {
                            var c = rows[i].Trim('\r', '\n', ' ', '\t', '\uFEFF').Split('|');
                            int id;
                            if (c.Length < 11 || !int.TryParse(c[0], out id)) continue;
                            short h, w, f, g;
                            short.TryParse(c[5], out h); short.TryParse(c[6], out w); short.TryParse(c[9], out f); short.TryParse(c[10], out g);
                            map[id] = new Body { Height = h, Weight = w, Foot = f, Grade = g };
                        }
                    }
                    bodies[path] = map;
                }
            }
            Body b;
            return map.TryGetValue(playerId, out b) ? b : new Body();
        }

        static CMatchPlayer MakePlayer(Server server, int csn, long srl, int playerId, byte jersey, int position, Player state)
        {
            var row = server.Data.Players[playerId];
            var body = BodyOf(server, playerId);
            var m = new CMatchPlayer();
            m.m_nCSN = csn;
            m.m_nPlayerID = playerId;
            m.m_nPlayerSrl = srl;
            m.m_nJerseyNumber = jersey;
            m.m_nPosition = (short)position;
            for (int i = 0; i < 3; i++)
            {
                m.m_nLevel[i] = state != null ? state.Level[i] : (ushort)1;
                m.m_nExp[i] = state != null ? state.Exp[i] : 0;
            }
            m.bCondition = state != null ? state.Condition : (byte)80;
            m.nFatigue = state != null ? state.Fatigue : (ushort)0;
            m.nStamina = state != null ? state.Stamina : (byte)100;
            m.nMorale = state != null ? state.Morale : (ushort)70;
            m.nTendency = state != null ? state.Tendency : (byte)0;
            for (int i = 0; i < 18; i++)
            {
                short v = (short)(row.Score[i] + (state != null ? state.Attr[i] : 0));
                m.m_caVarAttrOrigin.aScore[i] = v;
                m.m_caVarAttr.aScore[i] = v;
                m.m_caVarAttrDisplay.aScore[i] = v;
                m.m_caVarAttrAppliedTactics.aScore[i] = v;
            }
            m.m_pConstAttr.nPlayerID = playerId;
            m.m_pConstAttr.nHeight = body.Height;
            m.m_pConstAttr.nWeight = body.Weight;
            m.m_pConstAttr.nPreferPosition1 = (short)row.Prefer1;
            m.m_pConstAttr.nPreferPosition2 = (short)row.Prefer2;
            m.m_pConstAttr.nPreferredFoot = (Foot)body.Foot;
            m.m_pConstAttr.nGrade = body.Grade;
            return m;
        }

        /// <summary>The club's side: its 18 formation players (11 on the pitch, 7 on the bench), orders, kits.</summary>
        public static CMatchDataTeam TeamOf(Server server, Account a)
        {
            var t = new CMatchDataTeam();
            t.nManagerCSN = (int)a.Csn;
            t.StrManagerName = a.ManagerName;
            t.strManagerPicture = "";
            t.Nationality = (int)a.Country;
            t.nManagerLevel = (int)a.Level;
            t.nLeagueLevel = (int)a.LeagueLevel;
            t.StrTeamName = a.ClubName;
            t.TeamEmblem = (int)a.Emblem;
            t.nHomeJersey = (int)a.HomeJersey;
            t.nAwayJersey = (int)a.AwayJersey;
            t.TeamStatForDisplay = a.TeamStat(server.Data);
            t.nformation = a.FormationId;
            foreach (var x in a.Players.Where(x => x.Slot >= 0 && x.Slot <= (int)Position.SUB7 && server.Data.Players.ContainsKey(x.PlayerId)))
                t.squad[(long)x.Srl] = MakePlayer(server, (int)a.Csn, (long)x.Srl, x.PlayerId, x.Jersey, x.Slot, x);
            for (int i = 0; i < 6; i++) t.TeamOrder[i + 1] = (byte)(a.Orders[i] % 10);
            t.nSubstitutionCard = SubstitutionCards;
            // Its autosub: who comes on at each of its 11 places (0: nobody), as the client's strategy sends it.
            for (int i = 0; i < 11; i++) if (!t.AutoSubSlotPlayer.ContainsKey((byte)a.AutosubPos[i])) t.AutoSubSlotPlayer.Add((byte)a.AutosubPos[i], (long)a.AutosubSrl[i]);
            return t;
        }

        /// <summary>
        /// A friend's player lent for a match: on the pitch in the place of the side's player there
        /// (who sits out), marked borrowed; under a serial of its own (the friend's CSN above the
        /// friend's serial), as each club numbers its players from 1.
        /// </summary>
        public static void Lend(Server server, CMatchDataTeam t, Account friend, Player p, int position)
        {
            if (!server.Data.Players.ContainsKey(p.PlayerId)) return;
            foreach (var k in t.squad.Where(x => x.Value.m_nPosition == position).Select(x => x.Key).ToList()) t.squad.Remove(k);
            long srl = (long)friend.Csn << 32 | (long)p.Srl;
            var m = MakePlayer(server, t.nManagerCSN, srl, p.PlayerId, p.Jersey, position, p);
            m.m_bBorrow = 1;
            t.squad[srl] = m;
        }

        /// <summary>A preset team's side (tfdata/presetteam and presetteamplayerlink), under the given CSN.</summary>
        public static CMatchDataTeam TeamOf(Server server, League.Preset p, uint csn, int formation)
        {
            var t = new CMatchDataTeam();
            t.nManagerCSN = (int)csn;
            t.StrManagerName = p.Name;
            t.strManagerPicture = "";
            t.Nationality = (int)p.Country;
            t.nManagerLevel = 1;
            t.StrTeamName = p.Name;
            t.TeamEmblem = 1;
            t.nHomeJersey = 1;
            t.nAwayJersey = 1;
            t.nformation = formation;
            int n = 0;
            foreach (var x in p.Players.Where(x => server.Data.Players.ContainsKey(x.PlayerId)))
            {
                long srl = ((long)csn << 24) + (++n);
                t.squad[srl] = MakePlayer(server, (int)csn, srl, x.PlayerId, x.Jersey, x.Position, null);
            }
            uint stat = 0;
            foreach (var m in t.squad.Values) stat += (uint)(m.m_caVarAttrOrigin.GetStatSum() / 18);
            t.TeamStatForDisplay = stat;
            return t;
        }

        // ---- the match ----

        /// <summary>
        /// Plays a match between two sides from a seed: the same sides and seed give the same
        /// stream. `keep` nodes of `from` are taken as played (a strategy change replays the rest).
        /// </summary>
        public static MatchPlan Play(Server server, CMatchDataTeam home, CMatchDataTeam away, Constant.LEAGUE_TYPE type, int seed, MatchPlan from = null, int keep = 0, List<Substitute> subs = null)
        {
            var plan = new MatchPlan();
            plan.Data.SetTeamInfo(home, away);
            plan.Setting.eLeagueType = type;
            new Sim(plan, Times(server), seed, from, keep, subs).Run();
            return plan;
        }

        static readonly Dictionary<string, Dictionary<EventNodeID, short>> times = new Dictionary<string, Dictionary<EventNodeID, short>>();

        /// <summary>
        /// The real-game seconds of each event (tfdata/simultext: event|stringId|seconds|effect),
        /// as the client times its replay; the server times the highlights of its record with them.
        /// </summary>
        static Dictionary<EventNodeID, short> Times(Server server)
        {
            string path = Path.Combine(server.Settings.ResourcesDir, "tfdata", "simultext.txt");
            lock (times)
            {
                Dictionary<EventNodeID, short> map;
                if (times.TryGetValue(path, out map)) return map;
                map = new Dictionary<EventNodeID, short>();
                if (File.Exists(path))
                {
                    var rows = File.ReadAllText(path).Split('~');
                    for (int i = 0; i < rows.Length - 1; i++)
                    {
                        var c = rows[i].Trim('\r', '\n', ' ', '\t', '\uFEFF').Split('|');
                        EventNodeID id;
                        short t;
                        if (c.Length > 2 && Enum.TryParse(c[0], out id) && short.TryParse(c[2], out t)) map[id] = t;
                    }
                }
                return times[path] = map;
            }
        }

        /// <summary>A substitution's players on and off in their side's squad (of a copy of the match's squads).</summary>
        public static void PutOnAndOff(CMatchData data, Substitute sub)
        {
            var squad = data.GetSquad(sub.ManagerCSN);
            CMatchPlayer pin, pout;
            if (squad.TryGetValue(sub.InPlayerSrl, out pin)) pin.m_nPosition = sub.InPostion;
            if (squad.TryGetValue(sub.OutPlayerSrl, out pout)) pout.m_nPosition = (short)Position.SUB_OUT;
        }

        /// <summary>
        /// The record of a played match as the client's own SimulationManager.Analyze works it out
        /// (statistics, highlights, ratings), over a copy of the squads, with the players' match
        /// figures and the best rated player as man of the match.
        /// </summary>
        public static MatchRecord Record(MatchPlan plan, int leagueId, byte round, byte slot)
        {
            var sm = new SimulationManager();
            sm.Init();
            sm.MatchData = new CMatchData(plan.Data);
            sm.MatchSetting = plan.Setting;
            sm.resultNode.AddRange(plan.Nodes);
            sm.resultContext.AddRange(plan.Contexts);
            var record = new MatchRecord(sm.MatchData);
            int time = 0;
            for (int i = 0; i < plan.Nodes.Count; i++)
            {
                time += plan.Nodes[i].nTimeforRealGame;
                sm.Analyze(i, plan.Nodes[i], plan.Contexts[i], record, time);
                var sub = plan.Nodes[i] as EventNodeSubstitution;
                if (sub != null) PutOnAndOff(sm.MatchData, sub.subs);
            }
            record.nLeagueID = leagueId;
            record.nRound = round;
            record.nMatchSlot = slot;
            record.highlight.Sort();
            var all = sm.MatchData.HomeInfo.squad.Values.Concat(sm.MatchData.AwayInfo.squad.Values).ToList();
            // Everyone who played: the eleven, and the bench players who came on.
            var mom = all.Where(m => m.m_nPosition < (short)Position.SUB1 || m.m_nPosition == (short)Position.SUB_OUT).OrderByDescending(m => m.Evaluation).FirstOrDefault();
            foreach (var (team, rec) in new[] { (sm.MatchData.HomeInfo, record.sHomeTeamRecord), (sm.MatchData.AwayInfo, record.sAwayTeamRecord) })
            {
                rec.nManagerCSN = team.nManagerCSN;
                rec.managerInfo = new BaseManagerInfo(team);
                foreach (var m in team.squad.Values)
                {
                    if (m == mom) m.bMoM = 1;
                    rec.mRecordPlayer[m.m_nPlayerSrl] = new MatchRecordPlayer
                    {
                        nManagerCSN = m.m_nCSN,
                        nPlayerSrl = m.m_nPlayerSrl,
                        nPlayerID = m.m_nPlayerID,
                        nPosition = m.m_nPosition,
                        nJerseyNumber = m.m_nJerseyNumber,
                        nLevel = m.m_nLevel[0],
                        nStats = m.m_caVarAttrOrigin.GetStatSum() / 18,
                        nGoal = m.statistics.nGoal,
                        nAssist = m.statistics.nAssist,
                        fEvaluation = m.Evaluation,
                        bMoM = m.bMoM,
                        nTendency = m.nTendency,
                    };
                }
            }
            return record;
        }

        /// <summary>
        /// The simulation. Possession passes between the sides in phases: a few passes up the
        /// pitch, then the phase ends in an interception, a tackle, a foul (maybe a card and a
        /// free kick), the ball out of play, or a shot (saved, wide, parried for a corner, or a
        /// goal). The stronger side keeps the ball and scores more often. Each half runs
        /// HalfLength nodes; at half time a club's autosubs come on, a preset side's first bench player. A match
        /// always has a goal and a card: if none has come by late in the match, the next shot
        /// scores, the next foul is booked.
        /// </summary>
        sealed class Sim
        {
            readonly MatchPlan plan;
            readonly Dictionary<EventNodeID, short> times;
            readonly Random rng;
            readonly MatchPlan from;
            readonly int keep;
            readonly List<Substitute> pendingSubs;
            readonly int homeCsn, awayCsn;
            readonly double homeStrength, awayStrength;
            byte hg, ag;
            readonly Dictionary<long, Card> yellow = new Dictionary<long, Card>();
            readonly Dictionary<long, Card> red = new Dictionary<long, Card>();
            // Players on the pitch and on the bench, by side; positions follow the substitutions.
            readonly Dictionary<int, Dictionary<long, short>> pos = new Dictionary<int, Dictionary<long, short>>();
            int kickoffCsn;
            bool cardGiven;
            int half;

            public Sim(MatchPlan plan, Dictionary<EventNodeID, short> times, int seed, MatchPlan from, int keep, List<Substitute> subs)
            {
                this.plan = plan;
                this.times = times;
                rng = new Random(seed);
                this.from = from;
                this.keep = from != null ? Math.Min(keep, from.Nodes.Count) : 0;
                pendingSubs = subs ?? new List<Substitute>();
                homeCsn = plan.Data.HomeInfo.nManagerCSN;
                awayCsn = plan.Data.AwayInfo.nManagerCSN;
                foreach (var t in new[] { plan.Data.HomeInfo, plan.Data.AwayInfo })
                    pos[t.nManagerCSN] = t.squad.ToDictionary(kv => kv.Key, kv => kv.Value.m_nPosition);
                homeStrength = Strength(plan.Data.HomeInfo);
                awayStrength = Strength(plan.Data.AwayInfo);
            }

            static double Strength(CMatchDataTeam t)
            {
                var xi = t.squad.Values.Where(m => m.m_nPosition < (short)Position.SUB1).ToList();
                return xi.Count == 0 ? 1 : xi.Average(m => (double)m.m_caVarAttrOrigin.GetStatSum()) + 1;
            }

            CMatchPlayer P(int csn, long srl) => plan.Data.GetPlayer(csn, srl);
            int Other(int csn) => csn == homeCsn ? awayCsn : homeCsn;

            bool SentOff(long srl)
            {
                Card c;
                return red.ContainsKey(srl) || (yellow.TryGetValue(srl, out c) && c == Card.YELLOW2);
            }

            List<CMatchPlayer> OnPitch(int csn) =>
                pos[csn].Where(kv => kv.Value < (short)Position.SUB1 && !SentOff(kv.Key)).OrderBy(kv => kv.Value).Select(kv => P(csn, kv.Key)).ToList();

            /// <summary>A player of the side in a band of positions (GK 0, defence 1-10, midfield 11-20, attack 21-23), or any outfield player.</summary>
            CMatchPlayer Pick(int csn, int lo, int hi, CMatchPlayer not = null)
            {
                var xi = OnPitch(csn);
                var band = xi.Where(m => pos[csn][m.m_nPlayerSrl] >= lo && pos[csn][m.m_nPlayerSrl] <= hi && m != not).ToList();
                if (band.Count == 0) band = xi.Where(m => pos[csn][m.m_nPlayerSrl] != 0 && m != not).ToList();
                if (band.Count == 0) band = xi;
                return band[rng.Next(band.Count)];
            }

            CMatchPlayer Keeper(int csn)
            {
                var xi = OnPitch(csn);
                return xi.FirstOrDefault(m => pos[csn][m.m_nPlayerSrl] == 0) ?? xi.First();
            }

            void Add(EventNodeID id, CMatchPlayer a, CMatchPlayer b, float y, byte ry = 0, Substitute sub = null)
            {
                EventNode node;
                if (sub != null)
                {
                    var s = new EventNodeSubstitution(id);
                    s.subs = sub;
                    node = s;
                }
                else node = new EventNode(id);
                node.nTimeforRealGame = TimeOf(id);
                var c = new MatchContext();
                c.nKickoffCSN = kickoffCsn;
                c.playerA = a;
                c.playerB = b;
                // Length of the pitch is 0..120 from the home goal; the width 0..90.
                c.Pos = new F1SimulationEngine.Vector2 { X = 20 + rng.Next(50), Y = Math.Max(0, Math.Min(120, y)) };
                c.RYCard = ry;
                foreach (var kv in yellow) c.mYellowCardMap[kv.Key] = kv.Value;
                foreach (var kv in red) c.mRedCardMap[kv.Key] = kv.Value;
                c.HomeGoal = hg;
                c.AwayGoal = ag;
                plan.Nodes.Add(node);
                plan.Contexts.Add(c);
            }

            short TimeOf(EventNodeID id)
            {
                short t;
                return times != null && times.TryGetValue(id, out t) ? t : (short)0;
            }

            /// <summary>Distance toward the opponent's goal for the side (home attacks toward 120).</summary>
            float Toward(int csn, float d) => csn == homeCsn ? d : 120 - d;

            public void Run()
            {
                int total = 2 * HalfLength;
                if (keep > 0) Resume();
                else
                {
                    half = 1;
                    kickoffCsn = homeCsn;
                    Add(EventNodeID.eEventKickoff1stHalf, Pick(homeCsn, 21, 23), null, 60);
                }
                int side = plan.Nodes.Count > 0 ? plan.Contexts[plan.Nodes.Count - 1].playerA.m_nCSN : homeCsn;
                ApplySubs(pendingSubs);
                while (true)
                {
                    if (half == 1 && plan.Nodes.Count >= HalfLength)
                    {
                        plan.HalfTime = plan.Nodes.Count;
                        Add(EventNodeID.eEvent1stHalfTime, Keeper(homeCsn), null, 60);
                        HalfTimeSubs();
                        half = 2;
                        kickoffCsn = awayCsn;
                        Add(EventNodeID.eEventKickoff2ndHalf, Pick(awayCsn, 21, 23), null, 60);
                        side = awayCsn;
                        continue;
                    }
                    if (half == 2 && plan.Nodes.Count >= total) break;
                    side = Phase(side, half == 2 && plan.Nodes.Count >= total * 4 / 5);
                }
                Add(EventNodeID.eEvent2ndHalfTime, Keeper(homeCsn), null, 60);
                Add(EventNodeID.eEventGameOver, Keeper(homeCsn), null, 60);
                plan.HomeGoal = hg;
                plan.AwayGoal = ag;
            }

            /// <summary>Takes the first `keep` nodes of the earlier stream as played and picks up its state.</summary>
            void Resume()
            {
                for (int i = 0; i < keep; i++)
                {
                    var n = from.Nodes[i];
                    var c = from.Contexts[i];
                    plan.Nodes.Add(n);
                    plan.Contexts.Add(c);
                    if (n.Id == EventNodeID.eEvent1stHalfTime) plan.HalfTime = i;
                    var s = n as EventNodeSubstitution;
                    if (s != null) Substitute(s.subs, false);
                }
                var last = from.Contexts[keep - 1];
                hg = last.HomeGoal;
                ag = last.AwayGoal;
                foreach (var kv in last.mYellowCardMap) yellow[kv.Key] = kv.Value;
                foreach (var kv in last.mRedCardMap) red[kv.Key] = kv.Value;
                cardGiven = yellow.Count + red.Count > 0;
                kickoffCsn = last.nKickoffCSN;
                half = from.Nodes.Take(keep).Any(n => n.Id == EventNodeID.eEvent1stHalfTime) ? 2 : 1;
            }

            void Substitute(Substitute s, bool addNode)
            {
                var side = pos[s.ManagerCSN];
                short outPos;
                if (!side.TryGetValue(s.OutPlayerSrl, out outPos) || !side.ContainsKey(s.InPlayerSrl)) return;
                side[s.InPlayerSrl] = s.InPostion;
                side[s.OutPlayerSrl] = (short)Position.SUB_OUT;
                if (addNode) Add(EventNodeID.eEventSubstitution, P(s.ManagerCSN, s.OutPlayerSrl), P(s.ManagerCSN, s.InPlayerSrl), 60, 0, s);     // off (A), on (B)
            }

            void ApplySubs(List<Substitute> subs)
            {
                foreach (var s in subs) Substitute(s, true);
            }

            /// <summary>
            /// At half time a club (whose side carries its autosub, TeamOf) brings on each bench player its autosub
            /// names for the player at his place, while it has substitutions left, spending one each; a preset
            /// side brings on its first bench player for an outfield player in the same band of the pitch.
            /// </summary>
            void HalfTimeSubs()
            {
                foreach (var t in new[] { plan.Data.HomeInfo, plan.Data.AwayInfo })
                {
                    int csn = t.nManagerCSN;
                    foreach (var kv in t.AutoSubSlotPlayer)
                    {
                        var off = pos[csn].Where(x => x.Value == kv.Key && !SentOff(x.Key)).Select(x => x.Key).ToList();
                        if (t.nSubstitutionCard == 0 || off.Count == 0 || !pos[csn].TryGetValue(kv.Value, out var at) || at < (short)Position.SUB1 || at > (short)Position.SUB7) continue;
                        Substitute(new Substitute { ManagerCSN = csn, InPlayerSrl = kv.Value, InPostion = kv.Key, OutPlayerSrl = off[0] }, true);
                        t.nSubstitutionCard--;
                    }
                    var bench = pos[csn].Where(kv => kv.Value >= (short)Position.SUB1 && kv.Value <= (short)Position.SUB7).OrderBy(kv => kv.Value).ToList();
                    if (bench.Count == 0 || t.AutoSubSlotPlayer.Count > 0) continue;
                    var inSrl = bench[0].Key;
                    var outP = Pick(csn, 1, 23);
                    Substitute(new Substitute { ManagerCSN = csn, InPlayerSrl = inSrl, InPostion = pos[csn][outP.m_nPlayerSrl], OutPlayerSrl = outP.m_nPlayerSrl }, true);
                }
            }

            /// <summary>One phase of play by `side`; returns the side that has the ball after it.</summary>
            int Phase(int side, bool late)
            {
                int opp = Other(side);
                double mine = side == homeCsn ? homeStrength : awayStrength;
                double theirs = side == homeCsn ? awayStrength : homeStrength;
                double edge = mine / (mine + theirs);       // 0.5 for equal sides

                // Passes: the passer (A) to the receiver (B), then the receiver (A) controls the passer's (B) ball.
                var carrier = Pick(side, 1, 20);
                float y = 30;
                int passes = 1 + rng.Next(4);
                for (int i = 0; i < passes; i++)
                {
                    var to = i == passes - 1 ? Pick(side, 16, 23, carrier) : Pick(side, 6, 20, carrier);
                    Add(EventNodeID.eEventPass, carrier, to, Toward(side, y));
                    y += 12 + rng.Next(10);
                    Add(EventNodeID.eEventPassCatch, to, carrier, Toward(side, y));
                    carrier = to;
                }

                double r = rng.NextDouble();
                bool mustBook = late && !cardGiven;
                if (mustBook || r < 0.12)
                {
                    var fouler = Pick(opp, 1, 20);
                    Add(EventNodeID.eEventFoul, carrier, fouler, Toward(side, y));      // the fouled player (A), the fouler (B)
                    if (mustBook || rng.NextDouble() < 0.3)
                    {
                        bool second = yellow.ContainsKey(fouler.m_nPlayerSrl);
                        if (second)
                        {
                            yellow[fouler.m_nPlayerSrl] = Card.YELLOW2;
                            Add(EventNodeID.eEventYellowCard2nd, fouler, carrier, Toward(side, y), 2);
                        }
                        else
                        {
                            yellow[fouler.m_nPlayerSrl] = Card.YELLOW;
                            Add(EventNodeID.eEventYellowCard, fouler, carrier, Toward(side, y), 1);
                        }
                        cardGiven = true;
                    }
                    Add(EventNodeID.eEventDirectFreeKick, carrier, null, Toward(side, y));
                    return side;
                }
                if (r < 0.12 + 0.25 * (1 - edge))
                {
                    var taker = Pick(opp, 1, 20);
                    Add(EventNodeID.eEventPassIntercept, taker, carrier, Toward(side, y));
                    return opp;
                }
                if (r < 0.12 + 0.45 * (1 - edge))
                {
                    var taker = Pick(opp, 1, 20);
                    Add(EventNodeID.eEventSteal, taker, carrier, Toward(side, y));
                    return opp;
                }
                if (r < 0.62)
                {
                    Add(EventNodeID.eEventLineout, carrier, null, 88);
                    Add(EventNodeID.eEventThrowIn, Pick(opp, 1, 10), null, 88);
                    return opp;
                }
                return Shot(side, carrier, edge, late && hg + ag == 0);
            }

            int Shot(int side, CMatchPlayer shooter, double edge, bool mustScore)
            {
                int opp = Other(side);
                var keeper = Keeper(opp);
                Add(EventNodeID.eEventShoot, shooter, null, Toward(side, 100));
                double r = rng.NextDouble();
                double goal = 0.12 + 0.3 * edge;
                if (mustScore || r < goal)
                {
                    if (side == homeCsn) hg++; else ag++;
                    Add(EventNodeID.eEventGoal, shooter, keeper, Toward(side, 120));
                    kickoffCsn = opp;
                    Add(EventNodeID.eEventKickoff, Pick(opp, 21, 23), null, 60);
                    return opp;
                }
                if (r < goal + 0.3)
                {
                    Add(EventNodeID.eEventBallCatchGK, keeper, shooter, Toward(side, 115));
                    return opp;
                }
                if (r < goal + 0.45)
                {
                    Add(EventNodeID.eEventPunchingGK, keeper, shooter, Toward(side, 115));
                    Add(EventNodeID.eEventCornerKick, Pick(side, 11, 23), null, Toward(side, 120));
                    return side;
                }
                Add(EventNodeID.eEventShootLineout, shooter, null, Toward(side, 120));
                Add(EventNodeID.eEventGoalKick, keeper, null, Toward(side, 114));
                return opp;
            }
        }

        // ---- wire ----

        /// <summary>IC_Simulate: the node stream from index 0 (SimulationManager.EncodeInterim), the squads (with the cards left at the index shown), the setting, the index shown now.</summary>
        public static void EncodeSimulate(OutPacket o, MatchPlan plan, int shown)
        {
            EncodeNodes(o, plan, 0);
            CardsAt(plan, shown).EncodeInto(o);
            plan.Setting.EncodeInto(o);
            o.Encode2((short)shown);
        }

        /// <summary>
        /// A copy of the plan's squads with the substitution cards of each club's side (a preset side spends none) as
        /// they stand after node `at`: the plan's data has spent those of the whole stream, half time's autosubs too.
        /// </summary>
        public static CMatchData CardsAt(MatchPlan plan, int at)
        {
            var data = new CMatchData(plan.Data);
            foreach (var (t, from) in new[] { (data.HomeInfo, plan.Data.HomeInfo), (data.AwayInfo, plan.Data.AwayInfo) })
            {
                // The game's copy of a player drops his borrowed mark (a friend's star lent for a stage): he keeps it.
                foreach (var kv in t.squad) kv.Value.m_bBorrow = from.squad[kv.Key].m_bBorrow;
                if (t.AutoSubSlotPlayer.Count > 0)
                    t.nSubstitutionCard += (byte)plan.Nodes.Skip(at + 1).OfType<EventNodeSubstitution>().Count(n => n.subs.ManagerCSN == t.nManagerCSN);
            }
            return data;
        }

        /// <summary>CardsAt's squads with the players of the substitutions up to node `at` put on and off, as they stand once it is shown.</summary>
        public static CMatchData SquadsAt(MatchPlan plan, int at)
        {
            var data = CardsAt(plan, at);
            foreach (var n in plan.Nodes.Take(at + 1).OfType<EventNodeSubstitution>()) PutOnAndOff(data, n.subs);
            return data;
        }

        /// <summary>SimulationManager.EncodeInterim's layout: begin, count, then each node id, its Substitute if a substitution, its context.</summary>
        public static void EncodeNodes(OutPacket o, MatchPlan plan, int begin)
        {
            var sm = new SimulationManager();
            sm.resultNode.AddRange(plan.Nodes);
            sm.resultContext.AddRange(plan.Contexts);
            sm.EncodeInterim(ref o, (short)begin);
        }
    }

    /// <summary>
    /// A club watching a match: CI_EnterRoom gives it the stream, then the server runs the
    /// match clock (kick-off to full time in Settings.MatchSeconds) and tells the replay position;
    /// at full time the result, record and reward. Also the requests made while watching: change
    /// of strategy, skip, leave, and the record of a played match.
    /// </summary>
    public sealed class MatchRoom
    {
        public LeagueState League;
        public Fixture Fixture;
        /// <summary>The world-tour stage played (no league then; the fixture only carries the skip).</summary>
        public TourStage Stage;
        /// <summary>The friendly match played (likewise).</summary>
        public FriendlyMatch Friendly;
        /// <summary>The cup or champions match played (likewise).</summary>
        public CupState Competition;
        public CupMatch CupMatch;
        public MatchPlan Plan;
        public DateTime KickOff;
        public int Shown = -1;
        public bool Ended;
        Timer timer;

        const string Key = "match-room";
        // The friend's player lent for the next stage (CI_StarPlayerInfoRequest).
        const string LentKey = "lent-star";
        // The plans of each server's matches, by league, round and slot.
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Server, Dictionary<(uint, int, byte, byte), MatchPlan>> plans =
            new System.Runtime.CompilerServices.ConditionalWeakTable<Server, Dictionary<(uint, int, byte, byte), MatchPlan>>();

        /// <summary>Per-match reward (invented; no table holds it): manager exp and points for a win, a draw, a loss.</summary>
        public static readonly (int Exp, int Point)[] Rewards = { (30, 300), (15, 150), (10, 100) };

        /// <summary>The stream of a league match, simulated once (and again after a strategy change) and kept.</summary>
        public static MatchPlan PlanOf(Server server, Account a, LeagueState l, Fixture f)
        {
            MatchPlan plan;
            var mine = plans.GetOrCreateValue(server);
            lock (mine)
                if (mine.TryGetValue((l.Id, l.Season, f.Round, f.Slot), out plan)) return plan;
            plan = MatchEngine.Play(server, SideOf(server, a, l, f.Home), SideOf(server, a, l, f.Away), Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, Seed(l, f));
            lock (mine) mine[(l.Id, l.Season, f.Round, f.Slot)] = plan;
            return plan;
        }

        static void Replace(Server server, LeagueState l, Fixture f, MatchPlan plan)
        {
            var mine = plans.GetOrCreateValue(server);
            lock (mine) mine[(l.Id, l.Season, f.Round, f.Slot)] = plan;
        }

        static int Seed(LeagueState l, Fixture f) => (int)(l.Id * 7919 + l.Season * 1009 + f.Round * 31 + f.Slot) ^ f.StrategySeed;

        static CMatchDataTeam SideOf(Server server, Account a, LeagueState l, int club)
        {
            var c = l.Clubs[club];
            if (c.User) return MatchEngine.TeamOf(server, a);
            if (c.PresetTeam == 0) return MatchEngine.TeamOf(server, server.Accounts.ByCsn(c.Csn));   // one of the stand-in's managers
            var preset = global::GameServer.League.Presets(server).First(p => p.Id == c.PresetTeam);
            return MatchEngine.TeamOf(server, preset, c.Csn, a.FormationId);
        }

        public static bool SkippedToEnd(Server server, LeagueState l, Fixture f) => f.SkipOffset == int.MaxValue;

        /// <summary>The replay position by the clock: kick-off to full time in MatchSeconds, ahead by the nodes skipped.</summary>
        public int IndexAt(Server server, DateTime now)
        {
            double part = (now - KickOff).TotalSeconds / Math.Max(1, server.Settings.MatchSeconds);
            int i = (int)Math.Floor(Math.Max(0, Math.Min(1, part)) * Plan.Last);
            if (Fixture != null) i = (int)Math.Min(Plan.Last, (long)i + Fixture.SkipOffset);
            return i;
        }

        /// <summary>
        /// The outcome for the club and its reward (given to the account once): manager exp and
        /// points by Rewards, a home match's ticket income (Club.TicketIncome), and what the match
        /// did to the starters (Squad.AfterMatch).
        /// </summary>
        public static (MatchReward.Outcome Mine, int Exp, int Point, uint PrevLevel, uint PrevExp) Reward(Session s, LeagueState l, Fixture f, MatchPlan plan)
        {
            var a = s.Account;
            bool home = l.Clubs[f.Home].User;
            int mine = home ? plan.HomeGoal - plan.AwayGoal : plan.AwayGoal - plan.HomeGoal;
            var outcome = mine > 0 ? MatchReward.Outcome.MYOUTCOME_WIN : mine < 0 ? MatchReward.Outcome.MYOUTCOME_LOSE : MatchReward.Outcome.MYOUTCOME_DRAW;
            var r = Rewards[mine > 0 ? 0 : mine == 0 ? 1 : 2];
            uint prevLevel = a.Level, prevExp = a.Exp;
            if (!f.Rewarded) Social.CountMatch(s.Server, a, plan, home, false);
            if (!f.Rewarded)
            {
                f.Rewarded = true;
                Club.GainExp(s.Server, a, (uint)r.Exp);
                Club.PointIncome(a, FinanceIncome.E_TYPE.GAME_PRIZE, r.Point);
                if (home) Club.TicketIncome(s, a);
                Squad.AfterMatch(s, outcome);
            }
            else
            {
                prevExp = (uint)Math.Max(0, (int)a.Exp - r.Exp);
                prevLevel = (uint)ClubTables.Of(s.Server).Levels.Values.Where(x => x.AccExp <= prevExp).Max(x => x.Level);
            }
            return (outcome, r.Exp, r.Point, prevLevel, prevExp);
        }

        /// <summary>RewardInfo.DecodeFrom.</summary>
        static void EncodeReward(OutPacket o, Account a, bool home, Constant.LEAGUE_TYPE type, int stage, (MatchReward.Outcome Mine, int Exp, int Point, uint PrevLevel, uint PrevExp) r, uint otherStat, int? playerExp = null)
        {
            o.Encode1(home ? (byte)1 : (byte)0);
            o.Encode1((byte)type);
            o.Encode4(stage);
            o.Encode4((int)r.Mine);
            o.Encode4(a.Level);
            o.Encode4(r.Exp);               // manager exp
            o.Encode4(0);                   // of it from events
            o.Encode4(playerExp ?? Squad.PlayerExp(r.Mine));  // each starter's exp
            o.Encode4(0);
            o.Encode4(r.Point);             // points
            o.Encode4(0);
            o.Encode4(0);                   // fan base
            o.Encode4(0);                   // fans
            o.Encode4(home && type == Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL ? a.Club.LastIncome[0] : 0);   // spectator income
            o.Encode4(0);
            o.Encode1(0);                   // pvp exp bonus %
            o.Encode1(0);                   // pvp income bonus %
            o.Encode4(0);                   // cash
            o.Encode4(0);
            o.Encode4(0);                   // friend points
            o.Encode4(0);
            o.Encode4(0);                   // players' exp: none
            Club.EncodeTickets(o, a.Club);
            o.Encode4(0);                   // events
            o.Encode4(0);                   // reward item
            o.Encode4(0);
            o.Encode4(r.PrevLevel);
            o.Encode8((ulong)r.PrevExp);
            o.Encode4(otherStat);
        }

        static MatchRoom Of(Session s)
        {
            object r;
            return s.Items.TryGetValue(Key, out r) ? (MatchRoom)r : null;
        }

        /// <summary>
        /// CI_EnterRoom(u32 league, u8 type, u8 round, u8 slot, u32 stage). A league match that
        /// has kicked off → IC_Simulate (stream, squads, setting, position now), then the clock
        /// runs; a finished one is shown at full time. No such match, or one not yet started →
        /// IC_ExitRoom (the client leaves the match screen).
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_EnterRoom)]
        static void OnEnterRoom(Session s, InPacket p)
        {
            uint leagueId = p.Decode4();
            byte type = p.Decode1();
            byte round = p.Decode1();
            byte slot = p.Decode1();
            uint stage = p.Decode4();
            Stop(s);
            var now = Clock.Now;
            var l = s.Account != null ? s.Account.League : null;
            var f = l == null || l.Id != leagueId || type != (byte)Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL ? null
                : l.Fixtures.FirstOrDefault(x => x.Round == round && x.Slot == slot && (l.Clubs[x.Home].User || l.Clubs[x.Away].User));
            if (stage != 0)
            {
                EnterStage(s, (int)stage);
                return;
            }
            if (type == (byte)Constant.LEAGUE_TYPE.LEAGUETYPE_FRIEND)
            {
                EnterFriendly(s, leagueId);
                return;
            }
            if (type == (byte)Constant.LEAGUE_TYPE.LEAGUETYPE_CUP || type == (byte)Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
            {
                EnterCup(s, leagueId, round, slot);
                return;
            }
            if (f == null || now < l.KickOff(f))
            {
                s.Send(EINTERCLIENT.IC_ExitRoom);
                return;
            }
            Watch(s, new MatchRoom { League = l, Fixture = f, Plan = PlanOf(s.Server, s.Account, l, f), KickOff = l.KickOff(f) });
        }

        /// <summary>The club watches the room's match: the stream from the position now (full time once played), then the clock runs.</summary>
        static void Watch(Session s, MatchRoom room)
        {
            s.Items[Key] = room;
            room.Shown = room.Fixture.Finished ? room.Plan.Last : room.IndexAt(s.Server, Clock.Now);
            s.Send(EINTERCLIENT.IC_Simulate, o => MatchEngine.EncodeSimulate(o, room.Plan, room.Shown));
            room.Start(s);
        }

        void Start(Session s)
        {
            int period = Math.Max(20, s.Server.Settings.MatchSeconds * 1000 / Math.Max(1, Plan.Last) / 2);
            timer = new Timer(_ =>
            {
                lock (s.Server.Sync)
                {
                    if (Of(s) != this) return;
                    try { Tick(s, Clock.Now); }
                    catch (Exception e) { s.Server.Log("[Game] match clock failed: " + e); timer?.Dispose(); }
                }
            }, null, period, period);
            Tick(s, Clock.Now);
        }

        /// <summary>
        /// Sends the new replay position; at full time the end of the match. A substitution among the nodes now shown
        /// (half time's autosubs too) has spent its card: IC_SimulateStrategy2 then brings the squads as after it, the
        /// stream left as it is (no node from its end on).
        /// </summary>
        void Tick(Session s, DateTime now)
        {
            if (Ended) return;
            int i = Fixture.Finished ? Plan.Last : IndexAt(s.Server, now);
            if (i > Shown)
            {
                bool subs = Plan.Nodes.Skip(Shown + 1).Take(i - Shown).OfType<EventNodeSubstitution>().Any();
                Shown = i;
                s.Send(EINTERCLIENT.IC_DisplayIndex, o => o.Encode2((short)i));
                if (subs) SendStrategy(s, Plan, Plan.Nodes.Count, MatchEngine.SquadsAt(Plan, i));
            }
            if (Shown >= Plan.Last) End(s);
        }

        /// <summary>Full time: the result is kept, then IC_GameEnd, IC_ResultMatchRecord, IC_MatchReward and the manager's new figures.</summary>
        void End(Session s)
        {
            Ended = true;
            timer?.Dispose();
            if (Stage != null)
            {
                EndStage(s);
                return;
            }
            if (Friendly != null)
            {
                EndFriendly(s);
                return;
            }
            if (CupMatch != null)
            {
                EndCup(s);
                return;
            }
            var l = League;
            var f = Fixture;
            if (!f.Finished) global::GameServer.League.Tally(l.Best, Plan);
            f.HomeGoal = Plan.HomeGoal;
            f.AwayGoal = Plan.AwayGoal;
            f.Finished = true;
            var reward = Reward(s, l, f, Plan);
            var record = MatchEngine.Record(Plan, (int)l.Id, f.Round, f.Slot);
            bool home = l.Clubs[f.Home].User;
            uint other = home ? Plan.Data.AwayInfo.TeamStatForDisplay : Plan.Data.HomeInfo.TeamStatForDisplay;
            var a = s.Account;
            s.Send(EINTERCLIENT.IC_GameEnd);
            s.Send(EINTERCLIENT.IC_ResultMatchRecord, o => { o.Encode1(1); record.EncodeInto(o); });
            s.Send(EINTERCLIENT.IC_MatchReward, o => EncodeReward(o, a, home, Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, 0, reward, other));
            s.Send(EINTERCLIENT.IC_Update_Manager, o => LoginFlow.EncodeUserInfo(o, a, s.Server.Data));
            Club.SendIncome(s, a);
        }

        static void Stop(Session s)
        {
            var room = Of(s);
            if (room == null) return;
            room.timer?.Dispose();
            s.Items.Remove(Key);
        }

        /// <summary>
        /// CI_ExitRoom → IC_Update_Team (the client has put back the squad it had before the match), IC_ExitRoom.
        /// The match goes on without the watcher and is settled at its time.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_ExitRoom)]
        static void OnExitRoom(Session s, InPacket p)
        {
            Stop(s);
            if (s.Account != null) s.Send(EINTERCLIENT.IC_Update_Team, o => LoginFlow.EncodeTeamInfo(o, s.Account, s.Server.Data));
            s.Send(EINTERCLIENT.IC_ExitRoom);
        }

        /// <summary>
        /// CI_MatchSkip(u32 csn, u8 type): a half skip (5 friend points) jumps to half time (in the
        /// second half, to full time), a full skip (1 cash) to full time; the client checks the
        /// balance first, the server again.
        /// Then the new position (and at full time the end) and the manager's new figures.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_MatchSkip)]
        static void OnMatchSkip(Session s, InPacket p)
        {
            p.Decode4();
            var type = (Constant.MATCH_SKIP_TYPE)p.Decode1();
            var room = Of(s);
            var a = s.Account;
            if (room == null || room.Ended || a == null) return;
            if (type == Constant.MATCH_SKIP_TYPE.MATCH_SKIP_HALF)
            {
                if (a.FriendPoint < 5) return;
                a.FriendPoint -= 5;
                room.Fixture.SkipOffset = room.Shown < room.Plan.HalfTime ? room.Plan.HalfTime - room.Shown : int.MaxValue;
            }
            else if (type == Constant.MATCH_SKIP_TYPE.MATCH_SKIP_FULL)
            {
                if (a.Cash < 1) return;
                a.Cash -= 1;
                room.Fixture.SkipOffset = int.MaxValue;
            }
            else return;
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_Update_Manager, o => LoginFlow.EncodeUserInfo(o, a, s.Server.Data));
            room.Tick(s, Clock.Now);
        }

        /// <summary>
        /// CI_SimulateStrategy(u32 shown index, CMatchDataTeam): the club's new formation,
        /// positions, tendencies and orders. A bench player put on the pitch for one taken off is a
        /// substitution. Refused (IC_SimulateStrategy2 with the error) when too close to full time
        /// (NEED_MORE_TIME), with more substitutions than cards left (SUBSTITUTION_COUNT), or with
        /// players on and off that do not pair up (SUBSTITUTION_MISS). Otherwise the match is played
        /// again from just after the shown node, the substitutions first, and
        /// IC_SimulateStrategy2(NONE, nodes from there, both squads) replaces the rest.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_SimulateStrategy)]
        static void OnSimulateStrategy(Session s, InPacket p)
        {
            int shown = (int)p.Decode4();
            var change = StrategyTeam.Decode(p);
            var room = Of(s);
            if (room == null || room.Ended) { s.Send(EINTERCLIENT.IC_FailureStrategy); return; }
            var plan = room.Plan;
            int begin = Math.Max(shown, room.Shown) + 1;
            // The squads as they stand at the shown node: the substitutions before it (earlier
            // changes' and half time's) have put their players on and off; those from `begin` on
            // are played again, and their cards come back.
            var data = MatchEngine.SquadsAt(plan, begin - 1);
            var home = data.HomeInfo;
            var away = data.AwayInfo;
            var side = home.nManagerCSN == (int)s.Account.Csn ? home : away;
            var error = Check(room, side, change, begin - 1, out var subs);
            if (error != SIMULATION_ERROR.NONE)
            {
                s.Send(EINTERCLIENT.IC_SimulateStrategy2, o => o.Encode1((byte)error));
                return;
            }
            // The new side: the positions of the players staying where they are or moving on the
            // pitch change now; in the stream the players coming on and going off change with their
            // substitution node (the squads sent back hold them, and the cards, as after it at once).
            var onOff = new HashSet<long>(subs.SelectMany(x => new[] { x.InPlayerSrl, x.OutPlayerSrl }));
            foreach (var kv in change.Players)
            {
                CMatchPlayer m;
                if (!side.squad.TryGetValue(kv.Key, out m)) continue;
                m.nTendency = kv.Value.Tendency;
                if (!onOff.Contains(kv.Key) && m.m_nPosition < (short)Position.SUB1 && kv.Value.Position < (short)Position.SUB1) m.m_nPosition = kv.Value.Position;
            }
            side.nformation = change.Formation;
            for (int i = 1; i < 7; i++) side.TeamOrder[i] = change.Orders[i];
            side.nSubstitutionCard = (byte)(side.nSubstitutionCard - subs.Count);
            var fixture = room.Fixture;
            fixture.StrategySeed = fixture.StrategySeed * 31 + begin + 1;
            var replay = MatchEngine.Play(s.Server, home, away, plan.Setting.eLeagueType, room.League != null ? Seed(room.League, fixture) : fixture.StrategySeed, plan, begin, subs);
            replay.Setting = plan.Setting;
            room.Plan = replay;
            if (room.League != null) Replace(s.Server, room.League, fixture, replay);
            var sent = MatchEngine.CardsAt(replay, begin - 1 + subs.Count);
            foreach (var x in subs) MatchEngine.PutOnAndOff(sent, x);
            SendStrategy(s, replay, begin, sent);
        }

        /// <summary>IC_SimulateStrategy2 taken: the plan's nodes from `begin` on and the squads the client is to hold.</summary>
        static void SendStrategy(Session s, MatchPlan plan, int begin, CMatchData squads) => s.Send(EINTERCLIENT.IC_SimulateStrategy2, o =>
        {
            o.Encode1((byte)SIMULATION_ERROR.NONE);
            MatchEngine.EncodeNodes(o, plan, begin);
            squads.EncodeInto(o);
        });

        /// <summary>The substitutions a strategy change makes, or why it is refused.</summary>
        public static SIMULATION_ERROR Check(MatchRoom room, CMatchDataTeam mine, StrategyTeam change, int shown, out List<Substitute> subs)
        {
            subs = new List<Substitute>();
            if (shown + MatchEngine.StrategyMargin >= room.Plan.Last) return SIMULATION_ERROR.NEED_MORE_TIME;
            var on = new List<(long Srl, short Pos)>();
            var off = new List<(long Srl, short Pos)>();
            foreach (var m in mine.squad.Values)
            {
                StrategyTeam.Entry e;
                if (!change.Players.TryGetValue(m.m_nPlayerSrl, out e)) continue;
                bool wasOn = m.m_nPosition < (short)Position.SUB1;
                bool isOn = e.Position < (short)Position.SUB1;
                if (!wasOn && isOn)
                {
                    if (m.m_nPosition == (short)Position.SUB_OUT) return SIMULATION_ERROR.SUBSTITUTION_MISS;
                    on.Add((m.m_nPlayerSrl, e.Position));
                }
                else if (wasOn && !isOn) off.Add((m.m_nPlayerSrl, m.m_nPosition));
            }
            if (on.Count != off.Count) return SIMULATION_ERROR.SUBSTITUTION_MISS;
            if (on.Count > mine.nSubstitutionCard) return SIMULATION_ERROR.SUBSTITUTION_COUNT;
            // Each coming on replaces the one going off whose place he takes (those taking another's, in turn).
            foreach (var x in on.OrderBy(x => off.Exists(o => o.Pos == x.Pos) ? 0 : 1))
            {
                int k = Math.Max(0, off.FindIndex(o => o.Pos == x.Pos));
                subs.Add(new Substitute { ManagerCSN = mine.nManagerCSN, InPlayerSrl = x.Srl, InPostion = x.Pos, OutPlayerSrl = off[k].Srl });
                off.RemoveAt(k);
            }
            return SIMULATION_ERROR.NONE;
        }

        /// <summary>A row of tfdata/tourstage (TFPermanentData.LoadTourStageTable's columns; the id is the row's stage + country × 100).</summary>
        public sealed class TourStage
        {
            public int Id, Continent, Country, City, Opponent, Energy, Treasure, Coefficient, Difficulty;
            public int ExpFirst, PlayerExpFirst, PointFirst, CashFirst, ExpRepeat, PlayerExpRepeat, PointRepeat;
        }

        public static List<TourStage> Stages(Server server)
        {
            var list = new List<TourStage>();
            string path = Path.Combine(server.Settings.ResourcesDir, "tfdata", "tourstage.txt");
            if (!File.Exists(path)) return list;
            var rows = File.ReadAllText(path).Split('~');
            for (int i = 0; i < rows.Length - 1; i++)
            {
                var c = rows[i].Trim('\r', '\n', ' ', '\t', '\uFEFF').Split('|');
                if (c.Length < 20) continue;
                Func<int, int> n = k => { int v; int.TryParse(c[k], out v); return v; };
                list.Add(new TourStage
                {
                    Id = n(0) + n(2) * 100, Continent = n(1), Country = n(2), City = n(3), Opponent = n(4), Energy = n(5), Treasure = n(6),
                    Coefficient = n(7), Difficulty = n(8), ExpFirst = n(11), PlayerExpFirst = n(12), PointFirst = n(13), CashFirst = n(14),
                    ExpRepeat = n(17), PlayerExpRepeat = n(18), PointRepeat = n(19),
                });
            }
            return list;
        }

        /// <summary>
        /// The stage a continent plays after this one (Account.TourClears, PVEInfo.OfCity): the next
        /// of its continent in the table; none after its last (then the id past it marks the
        /// continent cleared, PVEInfo.OfContinent).
        /// </summary>
        static TourStage NextStage(List<TourStage> all, TourStage st)
        {
            var next = all.SkipWhile(x => x.Id != st.Id).Skip(1).FirstOrDefault();
            return next != null && next.Continent == st.Continent ? next : null;
        }

        /// <summary>A stage is open up to the one its continent plays now (none of a continent not yet reached).</summary>
        static bool Open(List<TourStage> all, Account a, TourStage st)
        {
            int now;
            if (!a.TourClears.TryGetValue(st.Continent, out now)) return false;
            var mine = all.Where(x => x.Continent == st.Continent).ToList();
            int at = mine.FindIndex(x => x.Id == now);
            return at < 0 || mine.IndexOf(st) <= at;
        }

        /// <summary>A new club's tour: the first stage of the table is the one to play.</summary>
        public static void StartTour(Server server, Account a)
        {
            var first = Stages(server).FirstOrDefault();
            if (first != null) a.TourClears[first.Continent] = first.Id;
        }

        /// <summary>
        /// A world-tour stage: the stage's team (a preset team) at home, the club away, the
        /// stage's difficulty and coefficient in the setting; it costs the stage's energy and
        /// kicks off at once. No such stage, one not yet open, or not enough energy → IC_ExitRoom.
        /// </summary>
        static void EnterStage(Session s, int stageId)
        {
            var a = s.Account;
            var all = Stages(s.Server);
            var st = all.FirstOrDefault(x => x.Id == stageId);
            var preset = st != null ? global::GameServer.League.Presets(s.Server).FirstOrDefault(p => p.Id == st.Opponent) : null;
            if (a == null || preset == null || !Open(all, a, st) || a.Energy < st.Energy)
            {
                s.Send(EINTERCLIENT.IC_ExitRoom);
                return;
            }
            a.Energy -= (uint)st.Energy;
            s.Server.Accounts.Save();
            int seed = (int)a.Csn * 31 + stageId * 7 + Environment.TickCount;
            var mine = MatchEngine.TeamOf(s.Server, a);
            object lent;
            if (s.Items.TryGetValue(LentKey, out lent))
            {
                s.Items.Remove(LentKey);
                var (friend, player, place) = ((Account, Player, int))lent;
                MatchEngine.Lend(s.Server, mine, friend, player, place);
            }
            var plan = MatchEngine.Play(s.Server, MatchEngine.TeamOf(s.Server, preset, (uint)preset.Id, a.FormationId), mine, Constant.LEAGUE_TYPE.LEAGUE_TYPE_PVE, seed);
            plan.Setting.DifficultyForPVE = (byte)st.Difficulty;
            plan.Setting.CoefficientForPVE = st.Coefficient;
            var room = new MatchRoom { Stage = st, Fixture = new Fixture { StrategySeed = seed }, Plan = plan, KickOff = Clock.Now };
            s.Items[Key] = room;
            room.Shown = 0;
            s.Send(EINTERCLIENT.IC_Update_Manager, o => LoginFlow.EncodeUserInfo(o, a, s.Server.Data));
            s.Send(EINTERCLIENT.IC_Simulate, o => MatchEngine.EncodeSimulate(o, plan, 0));
            room.Start(s);
        }

        /// <summary>
        /// End of a stage: a win of the stage its continent plays now clears it (the continent
        /// moves on to the next stage; past its last, the next continent opens at its first) and
        /// pays the stage's first-clear reward (the manager's and the starters' exp, points, cash); a win of a cleared
        /// stage its repeat reward; a draw or loss pays nothing; the starters' stamina and condition go as for any match
        /// (Squad.AfterMatch).
        /// Then IC_GameEnd, the record, IC_MatchReward, the manager's new figures.
        /// </summary>
        void EndStage(Session s)
        {
            var a = s.Account;
            var st = Stage;
            bool won = Plan.AwayGoal > Plan.HomeGoal;
            var outcome = won ? MatchReward.Outcome.MYOUTCOME_WIN : Plan.AwayGoal < Plan.HomeGoal ? MatchReward.Outcome.MYOUTCOME_LOSE : MatchReward.Outcome.MYOUTCOME_DRAW;
            int now;
            bool first = a.TourClears.TryGetValue(st.Continent, out now) && now == st.Id;
            int exp = won ? (first ? st.ExpFirst : st.ExpRepeat) : 0;
            int playerExp = won ? (first ? st.PlayerExpFirst : st.PlayerExpRepeat) : 0;
            int point = won ? (first ? st.PointFirst : st.PointRepeat) : 0;
            int cash = won && first ? st.CashFirst : 0;
            uint prevLevel = a.Level, prevExp = a.Exp;
            Club.GainExp(s.Server, a, (uint)exp);
            a.Money += (uint)point;
            a.Cash += (uint)cash;
            if (won && first)
            {
                var all = Stages(s.Server);
                var next = NextStage(all, st);
                a.TourClears[st.Continent] = next != null ? next.Id : st.Id + 1;
                var opened = next == null ? all.FirstOrDefault(x => x.Continent == st.Continent + 1) : null;
                if (opened != null && !a.TourClears.ContainsKey(opened.Continent)) a.TourClears[opened.Continent] = opened.Id;
                if (st.Treasure != 0 && !a.Treasures.ContainsKey(st.Treasure)) a.Treasures[st.Treasure] = 0;
            }
            Squad.AfterMatch(s, outcome, playerExp);
            var record = MatchEngine.Record(Plan, 0, 0, 0);
            s.Send(EINTERCLIENT.IC_GameEnd);
            Social.CountMatch(s.Server, a, Plan, false, true);
            s.Send(EINTERCLIENT.IC_ResultMatchRecord, o => { o.Encode1(1); record.EncodeInto(o); });
            s.Send(EINTERCLIENT.IC_MatchReward, o => EncodeReward(o, a, false, Constant.LEAGUE_TYPE.LEAGUE_TYPE_PVE, st.Id, (outcome, exp, point, prevLevel, prevExp), Plan.Data.HomeInfo.TeamStatForDisplay, playerExp));
            s.Send(EINTERCLIENT.IC_Update_Manager, o => LoginFlow.EncodeUserInfo(o, a, s.Server.Data));
        }

        /// <summary>
        /// A friendly match of the club (the id in the league field) that has kicked off: the
        /// same stream the server settles it with (the two squads, the match id as seed), on the
        /// match clock. Otherwise IC_ExitRoom.
        /// </summary>
        static void EnterFriendly(Session s, uint id)
        {
            var a = s.Account;
            var m = s.Server.Accounts.All.Where(x => x.League != null).SelectMany(x => x.League.Friendlies)
                .FirstOrDefault(x => x.Id == id && x.Confirmed && a != null && (x.Home == a.Csn || x.Away == a.Csn));
            if (m == null || Clock.Now < m.Time)
            {
                s.Send(EINTERCLIENT.IC_ExitRoom);
                return;
            }
            Watch(s, new MatchRoom { Friendly = m, Fixture = new Fixture { Finished = m.Finished, StrategySeed = (int)m.Id }, Plan = global::GameServer.Friendly.PlanOf(s.Server, m), KickOff = m.Time });
        }

        /// <summary>Full time of a friendly: the result is kept (no points or manager exp), then IC_GameEnd, the record, IC_MatchReward (the starters' exp, once a club) and the record against that friend.</summary>
        void EndFriendly(Session s)
        {
            var a = s.Account;
            var m = Friendly;
            m.HomeGoal = Plan.HomeGoal;
            m.AwayGoal = Plan.AwayGoal;
            m.Finished = true;
            bool first = !m.Rewarded.Contains(a.Csn);
            if (first) m.Rewarded.Add(a.Csn);
            s.Server.Accounts.Save();
            SendEnd(s, m.Home == a.Csn, Constant.LEAGUE_TYPE.LEAGUETYPE_FRIEND, (int)m.Id, byte.MaxValue, byte.MaxValue, first);
            global::GameServer.Friendly.SendSchedule(s, a, 1);
        }

        /// <summary>Full time of a match that pays no points: the starters' exp (Squad.AfterMatch) the first time, IC_GameEnd, the record and IC_MatchReward with the club's outcome.</summary>
        void SendEnd(Session s, bool home, Constant.LEAGUE_TYPE type, int id, byte round, byte slot, bool first)
        {
            var a = s.Account;
            int mine = home ? Plan.HomeGoal - Plan.AwayGoal : Plan.AwayGoal - Plan.HomeGoal;
            var outcome = mine > 0 ? MatchReward.Outcome.MYOUTCOME_WIN : mine < 0 ? MatchReward.Outcome.MYOUTCOME_LOSE : MatchReward.Outcome.MYOUTCOME_DRAW;
            if (first) Squad.AfterMatch(s, outcome);
            var record = MatchEngine.Record(Plan, id, round, slot);
            uint other = home ? Plan.Data.AwayInfo.TeamStatForDisplay : Plan.Data.HomeInfo.TeamStatForDisplay;
            s.Send(EINTERCLIENT.IC_GameEnd);
            s.Send(EINTERCLIENT.IC_ResultMatchRecord, o => { o.Encode1(1); record.EncodeInto(o); });
            s.Send(EINTERCLIENT.IC_MatchReward, o => EncodeReward(o, a, home, type, 0, (outcome, 0, 0, a.Level, a.Exp), other));
        }

        /// <summary>
        /// A cup or champions match of the club that has kicked off: the same stream the server
        /// settles it with, on the match clock. Otherwise IC_ExitRoom.
        /// </summary>
        static void EnterCup(Session s, uint id, byte round, byte slot)
        {
            var c = Cup.ById(s, id);
            var m = c == null ? null : c.Matches.FirstOrDefault(x => x.Round == round && x.Slot == slot && (x.Home == c.UserIndex || x.Away == c.UserIndex));
            if (m == null || Clock.Now < c.KickOff(m))
            {
                s.Send(EINTERCLIENT.IC_ExitRoom);
                return;
            }
            Watch(s, new MatchRoom { Competition = c, CupMatch = m, Fixture = new Fixture { Finished = m.Finished, StrategySeed = Cup.Seed(c, m) }, Plan = Cup.PlanOf(s, c, m), KickOff = c.KickOff(m) });
        }

        /// <summary>Full time of a cup or champions match: the result is kept (no points or manager exp, as for the matches the server settles), then IC_GameEnd, the record and IC_MatchReward (the starters' exp, once).</summary>
        void EndCup(Session s)
        {
            if (!CupMatch.Finished) Cup.Finish(Competition, CupMatch, Plan);
            bool first = !CupMatch.Rewarded;
            CupMatch.Rewarded = true;
            s.Server.Accounts.Save();
            SendEnd(s, Competition.Clubs[CupMatch.Home].User, Competition.LeagueType, (int)Competition.Id, CupMatch.Round, CupMatch.Slot, first);
        }

        /// <summary>
        /// CI_TreasureOpen(u32 stage): the treasure of a cleared stage, not yet opened, gives its
        /// points and item (tfdata/treasure: id|points|item|count) → IC_PVETreasureInfo (every
        /// treasure: id, opened) and the manager's new figures; otherwise only the treasure list.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_TreasureOpen)]
        static void OnTreasureOpen(Session s, InPacket p)
        {
            int stageId = (int)p.Decode4();
            var a = s.Account;
            var st = Stages(s.Server).FirstOrDefault(x => x.Id == stageId);
            byte state;
            if (a != null && st != null && a.Treasures.TryGetValue(st.Treasure, out state) && state == 0)
            {
                string path = Path.Combine(s.Server.Settings.ResourcesDir, "tfdata", "treasure.txt");
                var row = File.Exists(path) ? File.ReadAllText(path).Split('~').Select(r => r.Trim('\r', '\n', ' ').Split('|')).FirstOrDefault(c => c[0] == st.Treasure.ToString() && c.Length > 3) : null;
                if (row != null)
                {
                    a.Money += uint.Parse(row[1]);
                    var code = (int)GameData.CodeOf(int.Parse(row[2]));
                    int have;
                    a.Items.TryGetValue(code, out have);
                    a.Items[code] = have + int.Parse(row[3]);
                }
                a.Treasures[st.Treasure] = 1;
                s.Server.Accounts.Save();
                s.Send(EINTERCLIENT.IC_Update_Manager, o => LoginFlow.EncodeUserInfo(o, a, s.Server.Data));
            }
            s.Send(EINTERCLIENT.IC_PVETreasureInfo, o =>
            {
                o.Encode4(a != null ? (uint)a.Treasures.Count : 0);
                if (a != null) foreach (var kv in a.Treasures) { o.Encode4(kv.Key); o.Encode1(kv.Value); }
            });
        }

        /// <summary>
        /// CI_StarPlayerInfoRequest(u64 player, u16 place, u32 friend): a friend lends a player for
        /// a stage → IC_StarPlayerInfoResult (the friend's player) and IC_PVEFriendPlayerCooltime(friend,
        /// when that friend lends again, Unix seconds: in an hour). The player plays the club's next
        /// stage in that place (the place of the club's player the manager picked to make way).
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_StarPlayerInfoRequest)]
        static void OnStarPlayerInfoRequest(Session s, InPacket p)
        {
            ulong srl = p.Decode8();
            int place = p.Decode2();
            uint friend = p.Decode4();
            var f = s.Server.Accounts.ByCsn(friend);
            var player = f != null ? f.Players.FirstOrDefault(x => x.Srl == srl) ?? f.Players.FirstOrDefault(x => x.Srl == f.StarPlayerSrl) : null;
            if (player == null) return;
            if (place < (int)Position.SUB1) s.Items[LentKey] = (f, player, place);
            s.Send(EINTERCLIENT.IC_StarPlayerInfoResult, o => LoginFlow.EncodePlayer(o, f, player));
            ulong until = (ulong)(Clock.Now.AddHours(1) - new DateTime(1970, 1, 1)).TotalSeconds;
            s.Send(EINTERCLIENT.IC_PVEFriendPlayerCooltime, o => { o.Encode4(friend); o.Encode8(until); });
        }

        /// <summary>
        /// CI_RequestMatchRecord(u32 league, u8 round, u8 slot) → IC_ResultMatchRecord(1, record)
        /// of a finished match of the club's league, or (0) when there is none.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_RequestMatchRecord)]
        static void OnRequestMatchRecord(Session s, InPacket p)
        {
            uint leagueId = p.Decode4();
            byte round = p.Decode1();
            byte slot = p.Decode1();
            if (Cup.SendRecord(s, leagueId, round, slot)) return;
            var l = s.Account != null ? s.Account.League : null;
            var f = l != null && l.Id == leagueId ? l.Fixtures.FirstOrDefault(x => x.Round == round && x.Slot == slot) : null;
            if (f != null && !f.Finished) global::GameServer.League.Settle(s, l, Clock.Now);
            if (f == null || !f.Finished)
            {
                s.Send(EINTERCLIENT.IC_ResultMatchRecord, o => o.Encode1(0));
                return;
            }
            var record = MatchEngine.Record(PlanOf(s.Server, s.Account, l, f), (int)l.Id, f.Round, f.Slot);
            s.Send(EINTERCLIENT.IC_ResultMatchRecord, o => { o.Encode1(1); record.EncodeInto(o); });
        }
    }

    /// <summary>
    /// The side a strategy change sends (CMatchDataTeam.EncodeInto's layout), read without the
    /// game's tables: per player its position and tendency, the formation and the orders.
    /// </summary>
    public sealed class StrategyTeam
    {
        public struct Entry { public short Position; public byte Tendency; }
        public int Formation;
        public Dictionary<long, Entry> Players = new Dictionary<long, Entry>();
        public byte[] Orders = new byte[7];

        public static StrategyTeam Decode(InPacket p)
        {
            var t = new StrategyTeam();
            p.Decode4(); p.DecodeStr(); p.DecodeStr();
            p.Decode4(); p.Decode4(); p.Decode4();
            p.DecodeStr();
            p.Decode4(); p.Decode4(); p.Decode4(); p.Decode4();
            t.Formation = (int)p.Decode4();
            int n = p.Decode1();
            for (int i = 0; i < n; i++)
            {
                if (p.Decode4() == 0) continue;             // player id
                p.Decode4();                                // csn
                long srl = (long)p.Decode8();
                p.Decode1(); p.Decode1();                   // borrowed, jersey
                short position = (short)p.Decode2();
                for (int k = 0; k < 3; k++) p.Decode2();
                for (int k = 0; k < 3; k++) p.Decode4();
                p.Decode1(); p.Decode2(); p.Decode1(); p.Decode2(); p.Decode2();   // condition, fatigue, stamina, injury days, morale
                byte tendency = p.Decode1();
                p.Decode1(); p.Decode1();                   // evaluation, man of the match
                p.Decode2(); for (int k = 0; k < 8; k++) p.Decode1();               // statistics
                if (p.Decode4() != 0) { new TFSkillLevel().DecodeFrom(p); p.Decode4(); }
                for (int k = 0; k < 36; k++) p.Decode2();   // attributes as given and as shown
                for (int k = 0; k < 4; k++) p.Decode2();    // height, weight, two positions
                p.Decode1();                                // foot
                for (int k = 0; k < 6; k++) p.Decode2();    // grade and ranges
                p.Decode2();                                // state
                t.Players[srl] = new Entry { Position = position, Tendency = tendency };
            }
            int subs = p.Decode1();
            for (int i = 0; i < subs; i++) { p.Decode1(); p.Decode8(); }
            for (int i = 0; i < 10; i++) p.Decode8();
            for (int i = 0; i < 7; i++) t.Orders[i] = p.Decode1();
            return t;
        }
    }
}
