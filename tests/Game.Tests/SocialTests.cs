using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Achievements, ranking, news, events and the daily login on the server stand-in, from Main
    /// (friends, gifts and other managers' profiles: FriendTests).
    /// </summary>
    public class SocialTests
    {
        static UserManager Users => UserManager.UniqueInstance;

        /// <summary>The main menu's button for a scene.</summary>
        static void Go(GameSession s, string scene)
        {
            s.Go(scene);
            s.RunFrames(20);
        }

        static T Find<T>() where T : Object => Object.FindObjectOfType(typeof(T)) as T;

        [Fact]
        public void AMatchPlayedOpensAnAchievementWhoseRewardIsTaken()
        {
            // The league's first round was played before the club was made: its match opens step 1 of "play matches" (1501).
            using (var s = GameSession.InMain("TestClub", "Boss", "--league-start-seconds=-3000"))
            {
                var me = s.Server.Accounts.All.First(a => a.ManagerName == "Boss");
                var achievements = Users.TeamInfo.m_Achievement;
                s.RunUntil(() => achievements.m_mReceiveReward.ContainsKey(1501), 5, "reward open");

                // The achievement list, the row's reward, the popup's take button: 1000 points and 50 manager exp.
                Go(s, "Achievement");
                s.Send("menuAchievement", "OnClick");
                s.Send("00_First Steps", "OnOpenRewardPopup");
                Assert.Contains("rewardPopup/rewardItem_0/labelItemCount : \"Points x [FFFF00]1000[-]\"", s.Screen());
                Assert.Contains("rewardPopup/rewardItem_1/labelItemCount : \"Manager EXP x [FFFF00]50[-]\"", s.Screen());
                uint money = me.Money, exp = me.Exp;
                s.Send("rewardPopup", "OnSendReward");
                s.RunUntil(() => achievements.m_mReceiveReward[1501].bGetted == 1 && Users.UserInfo.Point == money + 1000, 5, "reward taken");
                Assert.True(me.Social.Rewards[1501]);
                Assert.Equal(exp + 50, me.Exp);

                // The row goes on to step 2 (10 matches), one played.
                s.RunFrames(2);
                Assert.Contains("pGrid/Regular/labelCurrentPoint : \"1\"", s.Screen());
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void AchievementsShowWhatPlayHasCountedBetweenTheirSteps()
        {
            // Four rounds played before the club was made: the matches (type 15) go past step 1's one, the goals (19) toward 25.
            using (var s = GameSession.InMain("TestClub", "Boss", "--league-start-seconds=-260000"))
            {
                var counts = s.Account.Social.Counts;
                s.RunUntil(() => counts.ContainsKey(15) && counts[15] == 4, 5, "four matches");
                Go(s, "Achievement");
                s.Send("menuAchievement", "OnClick");
                Assert.Contains("pGrid/00_First Steps/labelCurrentPoint : \"4\"", s.Screen());
                Assert.Contains("pGrid/Goal Machine/labelCurrentPoint : \"" + counts[19] + "\"", s.Screen());
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void AnAchievementNotReachedGivesNoReward()
        {
            using (var s = GameSession.InMain())
            {
                // No match played: "play 1 match" has no reward to take; asked for anyway, the server refuses.
                var me = s.Server.Accounts.All.First(a => a.ManagerName == "Boss");
                Go(s, "Achievement");
                s.Send("menuAchievement", "OnClick");
                uint money = me.Money;
                int answers = s.ServerLog.Count(l => l.Contains("-> IC_UpdateAchievementReward"));
                s.Send("First Steps", "OnOpenRewardPopup");
                s.Send("rewardPopup", "OnSendReward");
                s.RunUntil(() => s.ServerLog.Count(l => l.Contains("-> IC_UpdateAchievementReward")) == answers + 1, 5, "refused");
                s.RunFrames(5);
                Assert.Equal(money, me.Money);
                Assert.Empty(me.Social.Rewards);
                Assert.Empty(Users.TeamInfo.m_Achievement.m_mReceiveReward);
                Assert.Contains("pGrid/First Steps/labelCurrentPoint : \"0\"", s.Screen());
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void ACupsPlaceIsKeptOnceItsFinalIsPlayed()
        {
            // The club (index 0) of a cup of 8: its place by how far it went once the final (round 12) is played.
            GameServer.SeasonRecord Place(params GameServer.CupMatch[] matches)
            {
                var c = new GameServer.CupState { Type = (byte)Constant.LEAGUE_TYPE.LEAGUETYPE_CUP, Dates = { new System.DateTime(2026, 12, 1) } };
                for (int i = 0; i < 8; i++) c.Clubs.Add(new GameServer.LeagueClub { User = i == 0 });
                c.Matches.AddRange(matches);
                return GameServer.Seasons.CupRecord(c, 2);
            }
            GameServer.CupMatch M(byte round, byte home, byte away, byte hg, byte ag, byte hpk = 0, byte apk = 0) =>
                new GameServer.CupMatch { Round = round, Home = home, Away = away, HomeGoal = hg, AwayGoal = ag, HomePK = hpk, AwayPK = apk, Finished = true };

            var won = Place(M(8, 0, 1, 2, 0), M(10, 0, 2, 1, 1), M(12, 4, 0, 1, 1, 3, 4));
            Assert.Equal(1, won.Rank);
            Assert.Equal((1, 2, 0, 4, 2), ((int)won.Win, (int)won.Draw, (int)won.Lose, (int)won.For, (int)won.Against));
            Assert.Equal(2, Place(M(10, 0, 2, 1, 0), M(12, 0, 4, 0, 2)).Rank);
            Assert.Equal(3, Place(M(10, 0, 2, 0, 1), M(12, 2, 4, 1, 0)).Rank);
            Assert.Equal(5, Place(M(8, 0, 1, 0, 3), M(12, 2, 4, 1, 0)).Rank);
            Assert.Null(Place(M(10, 0, 2, 1, 0)));
        }

        [Fact]
        public void NewsReadDeleteMoreAndLink()
        {
            using (var s = GameSession.InMain())
            {
                // The first news: three players of the starting eleven have signed.
                Assert.Equal(3, Users.NewsInfo.newsList.Count);
                Go(s, "News");
                var news = MoNewsManager.instance.transform;
                s.Send("newsListTab", "OnClick");
                Assert.Contains("listParent/" + Users.NewsInfo.newsList[0].nSerial + "/category : [i_player]", s.Screen());
                long first = Users.NewsInfo.newsList[0].nSerial, second = Users.NewsInfo.newsList[1].nSerial;

                // Open the first (read): its date and category head the page; delete it from its page; the next one is shown and read.
                s.Send("listParent/" + first, "OnClick");
                var content = news.Find("panel/contentPage");
                Assert.Equal(Constant.NEWS_STATE.NEWS_STATE_READ, Users.NewsInfo.newsList[0].eNewsState);
                Assert.Contains("contentPage/timeStampText : \"" + Users.NewsInfo.newsList[0].stDate.ToString("yyyy/MM/dd HH:mm") + "\"", s.Screen());
                Assert.Contains("contentPage/categoryText : \"Player\"", s.Screen());
                content.SendMessage("_OnDeleteNews");
                Assert.Equal(2, Users.NewsInfo.newsList.Count);

                // Its link goes to the squad; leaving tells the server what was read and deleted.
                content.SendMessage("_OnGoMenu");
                s.RunUntil(() => s.Scene == "TeamManage", 10, "TeamManage");
                s.RunUntil(() => s.Requests("CI_LastRecvNews") == 1, 5, "news saved");
                var kept = s.Server.Accounts.All.First(a => a.ManagerName == "Boss").Social.News;
                Assert.DoesNotContain(kept, n => (long)n.Srl == first);
                Assert.True(kept.First(n => (long)n.Srl == second).Read);

                // A new item (an item arrives) is announced; the client asks for what is after its last.
                var me = s.Server.Accounts.All.First(a => a.ManagerName == "Boss");
                lock (s.Server.Sync) GameServer.Social.AddNews(s.Server, me, Constant.NEWS_TYPE.E_NEWS_FITNESS_ITEM, "1");
                s.RunUntil(() => Users.NewsInfo.newsList.Count == 3, 5, "news added");
                Assert.Equal((int)Constant.NEWS_TYPE.E_NEWS_FITNESS_ITEM, Users.NewsInfo.newsList[0].eType);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void DailyLoginCalendarGivesTheDaysReward()
        {
            using (var s = GameSession.InMain())
            {
                // The first login of the day counts day 1; the calendar opens about 3 s later.
                Assert.Equal(28, MonoSingleton<DailyLoginManager>.UniqueInstance.mDailyReward.Count);
                Assert.Equal("0", Users.freeDataManager.GetFreeData(FreeData.E_ID.DAILY_LOGIN_REWARD).m_sArg4);
                s.RunUntil(() => Find<DailyLoginPopup>() != null, 6, "calendar");
                s.RunFrames(3);
                var days = Object.FindObjectsOfType(typeof(MoDailyLoginItem)).Cast<MoDailyLoginItem>().Where(x => x.name.StartsWith("DailyItem"));
                Assert.Equal(28, days.Count());

                // Closing it takes day 1's reward (1000 points) into the gift box.
                Find<DailyLoginPopup>().SendMessage("OnCloseDailyLoginPopup");
                s.RunUntil(() => Users.GiftBoxManager.lGiftList.Count == 1, 5, "reward in the gift box");
                var gift = Users.GiftBoxManager.lGiftList[0];
                Assert.Equal(Constant.GIFT_TYPE.E_GIFT_TYPE_POINT, gift.eGiftType);
                Assert.Equal(1000, gift.nItemID);
                s.RunUntil(() => Users.freeDataManager.GetFreeData(FreeData.E_ID.DAILY_LOGIN_REWARD).m_sArg4 == "1", 5, "taken");
                s.Go("Gift");
                Assert.Contains("layout/0/labelMessage : \"Your daily login reward.\"", s.Screen());

                // The next start the same day opens no calendar.
                s.StartClient();
                s.LogIn();
                Assert.Equal(1, s.ServerLog.Count(l => l.Contains("-> IC_DailyLogin (")));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void EventsNoticesAndRosterUpdateArriveOnLoginAndTheEventsRewardOnce()
        {
            using (var s = GameSession.InMain())
            {
                // The operator's events.txt: a login event (500 points once), an event team training, a notice
                // and a roster update; the next login brings them.
                var now = GameServer.Clock.Now;
                string At(System.DateTime t) => t.ToString("yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                int training = 5, player = Users.TeamInfo.m_lPlayerList[0].nPlayerID;
                System.IO.File.WriteAllText(System.IO.Path.Combine(s.Server.Settings.DataDir, "events.txt"),
                    "event|7|1|" + At(now.AddHours(-1)) + "|" + At(now.AddDays(1)) + "|Welcome week|Log in for 500 points.|500~\n" +
                    "event|8|2|" + At(now.AddHours(-1)) + "|" + At(now.AddDays(1)) + "|Derby week|The derby drill is open.|0|0|0|0|0|0|" + (int)Constant.EventOpenClientScene.TeamTraining + "|" + training + "~\n" +
                    "notice|1|" + At(now.AddMinutes(-5)) + "|" + At(now.AddMinutes(15)) + "|10|Check|Server check at noon~\n" +
                    "roster|1|91040010|" + player + "|5~\n");
                uint points = Users.UserInfo.Point;
                s.StartClient();
                s.LogIn();

                // The event reward popup, the points; the event opens its training.
                s.RunUntil(() => Find<EventRewardPopup>() != null, 5, "event reward popup");
                s.RunFrames(2);
                Assert.Contains("MoEventRewardPopup/eventTopic : \"Welcome week\"", s.Screen());
                Assert.Contains("MoEventRewardPopup/itemUi/labelItemName : \"Points\"", s.Screen());
                Assert.Equal(points + 500, Users.UserInfo.Point);
                Assert.True(TFEventManager.UniqueInstance.IsActiveEventOpenClientSceneID(Constant.EventOpenClientScene.TeamTraining, training));
                Assert.False(TFEventManager.UniqueInstance.IsActiveEventOpenClientSceneID(Constant.EventOpenClientScene.Shop, training));

                // The notice, cut into 10-minute slots for the banner.
                var slots = MonoSingleton<BannerNoticeManager>.UniqueInstance.noticeList;
                Assert.Equal(2, slots.Count);
                Assert.Equal(slots[0].endDate, slots[1].startDate);
                Assert.Equal("Server check at noon", slots[0].message);

                // The roster update notice after its wait.
                s.RunUntil(() => GameObject.Find("M_RosterNotice(Clone)") != null, 6, "roster notice");
                s.RunFrames(2);
                Assert.Contains("Roster update: New season", s.Screen());
                Assert.Contains("Level 5", s.Screen());

                // The next login the same day: the event has given its one reward, the roster update was shown.
                s.StartClient();
                s.LogIn();
                s.RunFor(5);
                Assert.Null(Find<EventRewardPopup>());
                Assert.Null(GameObject.Find("M_RosterNotice(Clone)"));
                Assert.Equal(points + 500, Users.UserInfo.Point);
                Assert.Equal(1, s.ServerLog.Count(l => l.Contains("-> IC_EventReward (")));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void ABottomNoticeIsQueuedOnceAndClosedForGood()
        {
            using (var s = GameSession.InMain())
            {
                // Energy 10: the energy notice shows after the welcome one; closed, no copy of it waits and it does not come back.
                const string energy = "Your energy is above 10.";
                s.RunUntil(() => s.Screen().Contains(energy), 25, "energy notice");
                s.Send("M_BottomNoticeUI(Clone)", "OnClickClose");
                lock (s.ClientLog) Assert.DoesNotContain(s.ClientLog, l => l.Contains("DeleteNotice] Remove(content)"));
                s.RunUntil(() => !s.Screen().Contains(energy), 5, "notice gone");
                for (int i = 0; i < 8; i++)
                {
                    s.RunFor(1);
                    Assert.DoesNotContain(energy, s.Screen());
                }
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void TheCupsAndChampionsBestPlayersAsTheClientGotThemAtLogin()
        {
            // The season began 12 days before the club joined: the cup and champions league have played rounds.
            using (var s = GameSession.InMain("Harbour", "Ann", "--league-start-seconds=-1100000"))
            {
                var pages = new[] { ("menuCup", "cupBest"), ("menuSuperLeague", "champsBest") };
                string Page(string menu, string tab)
                {
                    Users.PvpInfo.UpdatePvPSchedule(0);
                    s.RunUntil(() => Users.LeagueInfo.m_lLeagueChamps.Count > 0, 5, "league");
                    Go(s, "Prize");
                    s.Send(menu, "OnClick");
                    s.RunFrames(10);
                    s.Send("Tabs/" + tab, "OnClick");
                    s.RunFrames(30);
                    return s.Screen();
                }
                // The competitions are drawn and played when the schedule comes; the next start: each one's top
                // scorer, as the server tallied him.
                Users.PvpInfo.UpdatePvPSchedule(0);
                s.RunUntil(() => Users.LeagueInfo.m_lLeagueChamps.Count > 0, 5, "league");
                s.StartClient();
                s.LogIn();
                var league = s.Server.Accounts.All.First(a => a.ManagerName == "Ann").League;
                foreach (var (best, (menu, tab)) in new[] { league.Cup.Best, league.Champions.Best }.Zip(pages))
                {
                    var top = best.OrderByDescending(t => t.Goals).ThenByDescending(t => t.Apps).First();
                    string name = TFPermanentData.UniqueInstance.GetPlayerInfo(top.PlayerId).caConstAttr.sLastName;
                    string text = Page(menu, tab);
                    Assert.Contains(tab + "/GOAL/bestPlayerList_0/player/label : \"" + name + "\"", text);
                    Assert.Contains(tab + "/GOAL/bestPlayerList_0/point1 : \"" + top.Goals + "\"", text);
                    // A player of a preset club: his row opens his popup with the server's copy of him.
                    int k = Enumerable.Range(0, 5).First(i => !text.Contains(tab + "/GOAL/bestPlayerList_" + i + "/team/label : \"Harbour\""));
                    string his = text.Split('\n').First(l => l.Contains(tab + "/GOAL/bestPlayerList_" + k + "/player/label")).Split('"')[1];
                    s.Send(tab + "/GOAL/bestPlayerList_" + k + "/player", "OnClick");
                    s.RunUntil(() => s.Screen().Split('\n').Any(l => l.Contains("MoPlayerInfoPopup/Pages/Grid/profile/playerName") && l.Contains(his)), 5, "player info");
                    s.Send("btnBack", "OnClick");
                    s.Send("btnBack", "OnClick");
                }
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void RankingStandings()
        {
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-league-level=4"))
            {
                // The league's table comes with the schedule (the client's 60 s timer).
                int before = s.Requests("CI_LeagueInfo");
                Users.PvpInfo.UpdatePvPSchedule(0);
                s.RunUntil(() => s.Requests("CI_LeagueInfo") > before && Users.LeagueInfo.m_lNormalUserInfo.Count > 0, 5, "league");
                int clubs = Users.LeagueInfo.m_lNormalUserInfo.Count;

                // Ranking, league standings: one row a club, ranked from 1.
                Go(s, "Prize");
                s.Send("menuLeague", "OnClick");
                s.RunFrames(1);
                var rows = Object.FindObjectsOfType(typeof(MoLeagueStandingsItem)).Cast<MoLeagueStandingsItem>().Where(x => x.name.StartsWith("Item_")).ToList();
                Assert.Equal(clubs, rows.Count);
                Assert.Contains(rows, r => r.TeamNameLabel.text == "TestClub");
                Assert.Equal(Enumerable.Range(1, clubs).Select(i => i.ToString()), rows.Select(r => r.RankLabel.text).OrderBy(x => int.Parse(x)));
                // Its awards tab: the place prizes grown 30% at the club's level 4, rounded (7th 3000 is 3900); its rules button opens the league's rules, their close button closes them.
                s.Send("Tabs/leagueAwards", "OnClick");
                s.RunFrames(1);
                s.Send("btnRules", "OnClick");
                s.RunFrames(1);
                Assert.Contains("leagueAwards/gradePrizeLabels_6 : \"3900\"", s.Screen());
                Assert.Contains("rulesPopup/titleLabel : \"League Rules\"", s.Screen());
                s.Send("btnCloseRules", "OnClick");
                s.RunFrames(1);
                Assert.DoesNotContain("rulesPopup", s.Screen());

                Assert.Empty(s.Errors);
            }
        }
    }
}
