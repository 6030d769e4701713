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
        public void AchievementOfThreeFriendsGivesItsReward()
        {
            using (var s = GameSession.InMain())
            {
                // Three friends on the server; the next login opens step 1 of "add friends" (3001).
                var me = s.Server.Accounts.All.First(a => a.ManagerName == "Boss");
                foreach (var other in GameServer.Social.Others(s.Server)) { me.Social.Friends.Add(other.Csn); other.Social.Friends.Add(me.Csn); }
                s.StartClient();
                s.LogIn();
                // The friend list comes sorted by manager level, highest first.
                Assert.Equal(new[] { "Cedar", "Birch", "Alder" }, Users.Friends.Select(f => f.StrManagerName));
                var achievements = Users.TeamInfo.m_Achievement;
                Assert.Equal(1, achievements.GetStep(Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_ADDED_FRIEND));
                Assert.Equal(3002, achievements.GetCurrentIDByType(Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_ADDED_FRIEND));
                Assert.Equal(0, achievements.m_mReceiveReward[3001].bGetted);

                // The achievement list, its row's reward button, the popup's take button.
                Go(s, "Achievement");
                s.Send("menuAchievement", "OnClick");
                s.RunFrames(3);
                var row = Object.FindObjectsOfType(typeof(MoAchievementItem)).Cast<MoAchievementItem>().First(x => x.pInfo != null && x.pInfo.nID == 3001);
                uint points = Users.UserInfo.Point;
                int packs = Users.inventoryManager.GetItemCount(ItemCode.E_CODE.TREATMENT_PACK);
                row.SendMessage("OnOpenRewardPopup");
                row.pRewardPopup.SendMessage("OnSendReward");
                s.RunUntil(() => achievements.m_mReceiveReward[3001].bGetted == 1, 5, "reward taken");
                Assert.Equal(points + 1000, Users.UserInfo.Point);
                Assert.Equal(packs + 1, s.Server.Accounts.All.First(a => a.ManagerName == "Boss").Items[(int)ItemCode.E_CODE.TREATMENT_PACK]);
                Assert.Empty(s.Errors);
            }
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
                news.Find("panel/listPage").GetComponent<MoTabContent>().MoveCenter();
                s.RunFrames(2);
                var list = news.Find("panel/listPage/listParent");
                long first = Users.NewsInfo.newsList[0].nSerial, second = Users.NewsInfo.newsList[1].nSerial;

                // Open the first (read), delete it from its page; the next one is shown and read.
                list.Find(first.ToString()).SendMessage("OnClick");
                var content = news.Find("panel/contentPage");
                content.GetComponent<MoTabContent>().MoveCenter();
                s.RunFrames(2);
                Assert.Equal(Constant.NEWS_STATE.NEWS_STATE_READ, Users.NewsInfo.newsList[0].eNewsState);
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

                // The next start the same day opens no calendar.
                s.StartClient();
                s.LogIn();
                Assert.Equal(1, s.ServerLog.Count(l => l.Contains("-> IC_DailyLogin (")));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void EventsNoticesAndRosterUpdateArriveOnLogin()
        {
            using (var s = GameSession.InMain())
            {
                // The stand-in's operator starts a login event (500 points once), opens an event
                // team training, posts a notice and a roster update; the next login brings them.
                var now = GameServer.Clock.Now;
                int training = 2;
                s.Server.Events.Add(new GameServer.GameEvent { Srl = 7, Type = TFEvent.TFEventType.TFEvent_Login, Title = "Welcome", Start = now.AddHours(-1), End = now.AddDays(1), Point = 500 });
                s.Server.Events.Add(new GameServer.GameEvent { Srl = 8, Type = TFEvent.TFEventType.TFEvent_OpenClient, Start = now.AddHours(-1), End = now.AddDays(1),
                    Args = new[] { (int)Constant.EventOpenClientScene.TeamTraining, training, 0, 0, 0, 0 } });
                s.Server.Notices.Add(new GameServer.Notice { Srl = 1, Message = "Server check at noon", Start = now.AddMinutes(-5), End = now.AddMinutes(15), ShowMinutes = 10 });
                s.Server.RosterVersion = 1;
                s.Server.RosterChanges.Add((Users.TeamInfo.m_lPlayerList[0].nPlayerID, 5));
                uint points = Users.UserInfo.Point;
                s.StartClient();
                s.LogIn();

                // The event reward popup, the points; the event opens its training.
                s.RunUntil(() => Find<EventRewardPopup>() != null, 5, "event reward popup");
                Assert.Equal(points + 500, Users.UserInfo.Point);
                Assert.True(TFEventManager.UniqueInstance.IsActiveEventOpenClientSceneID(Constant.EventOpenClientScene.TeamTraining, training));
                Assert.False(TFEventManager.UniqueInstance.IsActiveEventOpenClientSceneID(Constant.EventOpenClientScene.Shop, training));

                // The notice, cut into 10-minute slots for the banner.
                var slots = MonoSingleton<BannerNoticeManager>.UniqueInstance.noticeList;
                Assert.Equal(2, slots.Count);
                Assert.Equal(slots[0].endDate, slots[1].startDate);

                // The roster update notice after its wait.
                s.RunUntil(() => GameObject.Find("M_RosterNotice(Clone)") != null, 6, "roster notice");
                s.RunFrames(2);
                Assert.Contains("Level 5", s.Screen());
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void RankingStandingsAndAnotherClubsPlayer()
        {
            using (var s = GameSession.InMain())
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

                // A player of another club, as a best-player row opens it.
                var birch = s.Server.Accounts.All.First(a => a.ManagerName == "Birch");
                var player = birch.Players[0];
                MoFullMaskPopup<MoPlayerInfoPopup>.instance.Show((long)player.Srl, false);
                s.RunUntil(() => s.Requests("CI_PlayerInfoDBRequest") == 1 && s.Screen().Contains("MoPlayerInfoPopup/Pages/Grid/profile/playerName"), 5, "player info");
                var row = TFPermanentData.UniqueInstance.GetPlayerInfo(player.PlayerId).caConstAttr;
                Assert.Contains(row.sLastName, s.Screen());
                Assert.Empty(s.Errors);
            }
        }
    }
}
