using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The end of a league season on the server stand-in, from Main: the notices that the club's
    /// league is being made and is made, the season's trophy on the trophy screen, its line in the
    /// club history.
    /// </summary>
    public class SeasonTests
    {
        static UserManager Users => UserManager.UniqueInstance;

        static void Go(GameSession s, string scene)
        {
            s.Go(scene);
            s.RunFrames(20);
        }

        static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType(typeof(T)) as T;

        [Fact]
        public void AnEndedSeasonGivesTheLeagueNoticesItsTrophyAndItsHistoryLine()
        {
            using (var s = GameSession.InMain("Harbour", "Ann", GameSession.ClockAt(12)))
            {
                // The club's squad made far stronger, the season moved 20 days back: on the next login all its rounds are played.
                var club = s.Account;
                lock (s.Server.Sync)
                {
                    foreach (var p in club.Players) for (int i = 0; i < p.Attr.Length; i++) p.Attr[i] = 150;
                    club.League.Start = club.League.Start.AddDays(-20);
                }
                s.StartClient();
                s.LogIn();

                // The new season's league is made: the schedule waits on it, its first round is the deadline shown.
                s.RunUntil(() => Users.PvpInfo.IsLeagueMaking() && BannerNoticeManager.UniqueInstance.GetCloseConnectTime() > ServerTimer.Now, 5, "league making and made");
                var record = club.SeasonRecords.Single();
                var left = BannerNoticeManager.UniqueInstance.GetCloseConnectTime() - ServerTimer.Now;
                Assert.InRange((club.League.Start - GameServer.Clock.Now - left).TotalSeconds, -5, 5);
                var banner = Find<Schedule_UI_Controller>().transform.Find("bannerList_6");
                s.RunUntil(() => banner.gameObject.activeInHierarchy, 5, "league made banner");
                s.RunFrames(2);
                // 10 days: the new season starts 30 days after the old one.
                Assert.Matches(@"^Your new league is made\. Its first round starts in 86\d{4} seconds\.$", banner.GetComponentInChildren<UILabel>().text);

                // The trophy of its place (the club is far the strongest, so it is one of the first three), sent
                // as the season ends and asked for on the next login.
                Assert.InRange(record.Rank, 1, 3);
                Assert.Equal(record.Rank, Users.TeamInfo.m_TrophyLeague.Single().bRanking);
                s.StartClient();
                s.LogIn();
                var trophy = Users.TeamInfo.m_TrophyLeague.Single();
                Assert.Equal(record.Rank, trophy.bRanking);
                Assert.Equal(record.Win * 3 + record.Draw, trophy.nPoint);
                Go(s, "Achievement");
                s.Send("menuTrophy", "OnClick");
                s.RunFrames(3);
                var item = Find<MoTrophyItem>();
                Assert.Equal(record.Year.ToString(), item.labelYear.text);
                Assert.Equal("trophy_no." + record.Rank, item.spriteGrade.spriteName);
                Assert.Equal(System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(record.Month), item.labelSeason.text);
                Assert.False(Find<MoTrophyController>().objectLeagueEmpty.activeSelf);

                // The club screen's history: the season's line.
                Go(s, "Club");
                var line = Find<MoClubHistoryItem>();
                Assert.Equal(record.Win.ToString(), line.league.labelWin.text);
                Assert.Equal("-" + record.Against, line.league.labelGA.text);
                Assert.Equal("Place " + new[] { "1st", "2nd", "3rd" }[record.Rank - 1], line.league.labelRank.text);
                Assert.StartsWith(record.Year + "." + record.Month.ToString("D2"), line.labelSeason.text);
                Assert.Empty(s.Errors);
            }
        }
    }
}
