using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The start: the first scene through the example's scene table up to the login screen; from Main, every
    /// screen by the player's touches.
    /// </summary>
    public class StartTests : EngineTest
    {
        [Fact]
        public void IntroSceneLoadsLoginAndLoginStartShowsTheVersion()
        {
            string errors = "";
            Application.RegisterLogCallback((text, trace, type) =>
            {
                if (type == LogType.Exception) errors += text + "\n";
            });
            Scenes.Register();
            EngineHost.LoadScene(Scenes.First);
            Assert.Equal(Scenes.First, Application.loadedLevelName);

            RunUntil(() => Application.loadedLevelName == "Login", 600, "Login scene");
            EngineHost.RunFrames(5);

            Assert.Equal("", errors);
            Assert.Contains("\"" + Config.strVersion + "\"", Program.ShowScreen());
            Assert.NotNull(Object.FindObjectOfType(typeof(DailyLoginManager)));
        }

        [Fact]
        public void EveryScreenIsReachedByTouchesFromMainAndItsBackButtonReturns()
        {
            using (var s = GameSession.InMain())
            {
                // A gift in the box (the next start brings it), so that the gift box opens its screen.
                var me = s.Server.Accounts.ByCsn((uint)UserManager.UniqueInstance.UserInfo.CSN);
                lock (s.Server.Sync)
                    me.Social.Gifts.Add(new GameServer.Gift { Srl = me.Social.NextSrl++, Type = Constant.GIFT_TYPE.E_GIFT_TYPE_FP, ItemId = 10,
                        SenderType = Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_REWARD, Received = GameServer.Clock.Now, Expire = GameServer.Clock.Now.AddDays(1) });
                s.StartClient();
                s.LogIn();

                void Back(string scene)
                {
                    Assert.Equal(scene, s.Scene);
                    s.Send("btnBack", "OnClick");
                    s.WaitForMain();
                }
                // The menu's buttons (the tour's and the gift box too).
                foreach (string scene in new[] { "TeamManage", "Training", "Trade", "Shop", "Finance", "Facility", "Club", "Friend", "Gift", "News", "Achievement", "Prize", "Tour" })
                {
                    s.Go(scene);
                    s.RunFrames(10);
                    Back(scene);
                }
                // The league widget's cards, once the league is in (the schedule timer's): the league's opens the
                // ranking, the tour's the tour.
                MatchTests.RefreshSchedule(s);
                s.Send("LeagueCard0", "OnClick");
                s.RunUntil(() => s.Scene == "Prize", 10, "Prize");
                Back("Prize");
                s.Send("LeagueCard3", "OnClick");
                s.RunUntil(() => s.Scene == "Tour", 10, "Tour");
                Back("Tour");
                // The schedule's button opens the full schedule, and its friendly match button the friendly match.
                s.Send("btnSchedule", "OnClick");
                s.RunUntil(() => s.Scene == "PvP", 10, "PvP");
                s.Send("buttonFriendlyMatch", "OnClick");
                s.RunUntil(() => s.Scene == "FriendlyMatch", 10, "FriendlyMatch");
                Back("FriendlyMatch");
                s.Send("btnSchedule", "OnClick");
                s.RunUntil(() => s.Scene == "PvP", 10, "PvP");
                Back("PvP");
                Assert.Empty(s.Errors);
            }
        }
    }
}
