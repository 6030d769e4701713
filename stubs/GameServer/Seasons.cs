// Stand-in of the game server: the club's ended seasons, kept with the account once a season is
// over (League.cs) or a cup's or champions league's final is played (Cup.cs), and what is built
// from them: the trophies (CI_TrophyList → IC_NewTrophyListResult), the club history
// (CI_RequestClubHistory → IC_ClubHistoryList), and the notices that the club's league is being
// made and is made for the next season (IC_LeagueMakingNotice, IC_LeagueMadeNotice).
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkModule;
using Protocol;

namespace GameServer
{
    /// <summary>The club's line of one ended season of one league type.</summary>
    public sealed class SeasonRecord
    {
        public Constant.LEAGUE_TYPE Type;
        public ushort Year, Month, Level, Win, Draw, Lose, For, Against, Rank;
        public int Reward;
        public int Points => Win * 3 + Draw;
    }

    public static class Seasons
    {
        /// <summary>Places 1 to 3 win a trophy (the trophy art has those three).</summary>
        public const int TrophyPlaces = 3;

        /// <summary>The place's word is string -(RankStringBase + place) of the string table (1st to 10th), which the history shows.</summary>
        public const uint RankStringBase = 130100;

        /// <summary>
        /// A season of the normal league is over (League.EndSeason): its line is kept with the
        /// account and to be shown (IC_SeasonReward); the club is told its league is being made and is made, with the seconds until
        /// the new season's first round; its trophies follow.
        /// </summary>
        public static void Ended(Session s, LeagueState l, SeasonRecord r)
        {
            s.Account.SeasonRecords.Add(r);
            l.Unshown.Add(r);
            s.Send(EINTERCLIENT.IC_LeagueMakingNotice, o => { });
            int remain = Math.Max(0, (int)(l.Start - Clock.Now).TotalSeconds);
            s.Send(EINTERCLIENT.IC_LeagueMadeNotice, o => o.Encode4((uint)remain));
            SendTrophies(s);
        }

        /// <summary>
        /// A cup or champions league whose final is played: the club's line is kept once, with its
        /// place's prize (League.Prize) paid in and told (IC_UpdateMoney, the income) and kept to be
        /// shown (IC_SeasonReward); its trophies follow.
        /// </summary>
        public static void CupEnded(Session s, CupState c)
        {
            var r = c.Recorded ? null : CupRecord(c, (ushort)s.Account.LeagueLevel);
            if (r == null) return;
            c.Recorded = true;
            r.Reward = League.Prize(s, r.Type, r.Rank);
            Club.PointIncome(s.Account, FinanceIncome.E_TYPE.GAME_PRIZE, r.Reward);
            Club.SendMoney(s, s.Account);
            Club.SendIncome(s, s.Account);
            s.Account.SeasonRecords.Add(r);
            s.Account.League.Unshown.Add(r);
            SendTrophies(s);
        }

        /// <summary>
        /// The club's line of a cup or champions league once its final is played (else null): its
        /// results and its place, 1 (won the final), 2 (lost it), 3 (out in the semi-finals) or 5 (out before).
        /// </summary>
        public static SeasonRecord CupRecord(CupState c, ushort level)
        {
            var final = c.Matches.FirstOrDefault(m => m.Round == 12 && m.Finished);
            int me = c.UserIndex;
            if (final == null || me < 0) return null;
            var r = new SeasonRecord { Type = c.LeagueType, Year = (ushort)c.Dates[0].Year, Month = (ushort)c.Dates[0].Month, Level = level };
            foreach (var m in c.Matches.Where(m => m.Finished && (m.Home == me || m.Away == me)))
            {
                int mine = m.Home == me ? m.HomeGoal : m.AwayGoal, theirs = m.Home == me ? m.AwayGoal : m.HomeGoal;
                r.For += (ushort)mine;
                r.Against += (ushort)theirs;
                if (mine > theirs) r.Win++; else if (mine < theirs) r.Lose++; else r.Draw++;
            }
            r.Rank = (ushort)(Cup.Winner(final, null) == me ? 1 : final.Home == me || final.Away == me ? 2 : c.Matches.Any(m => m.Round == 10 && (m.Home == me || m.Away == me)) ? 3 : 5);
            return r;
        }

        /// <summary>
        /// IC_NewTrophyListResult: for the league, the cup and the champions league in turn, u32 n,
        /// n×CTrophy (i16 year, i16 season month, i16 goals for, i16 against, i16 points, u8 place,
        /// u8 top scorer, u8 top assists, u8 top rating, i16 league level) of the seasons placed 1 to 3.
        /// </summary>
        public static void SendTrophies(Session s)
        {
            var records = s.Account != null ? s.Account.SeasonRecords : new List<SeasonRecord>();
            s.Send(EINTERCLIENT.IC_NewTrophyListResult, o =>
            {
                foreach (var type in new[] { Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, Constant.LEAGUE_TYPE.LEAGUETYPE_CUP, Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS })
                {
                    var won = records.Where(r => r.Type == type && r.Rank >= 1 && r.Rank <= TrophyPlaces).ToList();
                    o.Encode4((uint)won.Count);
                    foreach (var r in won)
                    {
                        o.Encode2(r.Year);
                        o.Encode2(r.Month);
                        o.Encode2(r.For);
                        o.Encode2(r.Against);
                        o.Encode2((ushort)r.Points);
                        o.Encode1((byte)r.Rank);
                        o.Encode1(0); o.Encode1(0); o.Encode1(0);   // the club's top scorer, assists, rating: not kept
                        o.Encode2(r.Level);
                    }
                }
            });
        }

        /// <summary>IC_ClubHistoryList(u32 n, n×ClubHistoryData) of every ended season of that club.</summary>
        public static void SendClubHistory(Session s, uint csn)
        {
            var a = s.Server.Accounts.ByCsn(csn);
            var records = a != null ? a.SeasonRecords : new List<SeasonRecord>();
            s.Send(EINTERCLIENT.IC_ClubHistoryList, o =>
            {
                o.Encode4((uint)records.Count);
                foreach (var r in records)
                {
                    o.Encode4(csn);
                    o.Encode2(r.Year);
                    o.Encode2(r.Month);
                    o.Encode2(r.Level);
                    o.Encode2((ushort)r.Type);
                    o.Encode2(r.Win); o.Encode2(r.Draw); o.Encode2(r.Lose);
                    o.Encode2(r.For); o.Encode2(r.Against); o.Encode2(r.Rank);
                    o.Encode1(0); o.Encode1(0); o.Encode1(0);   // the club's top scorer, assists, rating: not kept
                    o.Encode4(r.Reward);
                    o.Encode2((ushort)0);
                    o.Encode4(r.Rank >= 1 && r.Rank <= 10 ? RankStringBase + r.Rank : 0u);
                }
            });
        }
    }
}
