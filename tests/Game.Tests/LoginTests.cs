using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The login flow on the server stand-in, from the Login scene (run inside `unshare -n`).</summary>
    public class LoginTests
    {
        [Fact]
        public void NewGuestCreatesClubThroughTheWizardAndReachesMain()
        {
            using var s = new GameSession();
            s.CreateClub("MyClub", "Boss");

            Assert.Equal("Main", s.Scene);
            Assert.Empty(s.Errors);
            // Main is quiet: every request it sent on entering was answered.
            Assert.DoesNotContain(s.ServerLog, l => l.Contains(" unhandled ") || l.Contains(" failed: "));
            UserInfo user = Singleton<UserManager>.UniqueInstance.UserInfo;
            var account = s.Server.Accounts.ByCsn((uint)user.CSN);
            Assert.True(account.Created);
            Assert.Equal("MyClub", account.ClubName);
            Assert.Equal("Boss", account.ManagerName);
            Assert.True(account.Players.Count >= 18);
            Assert.True(account.Emblem > 0 && account.HomeJersey > 0 && account.AwayJersey > 0 && account.HomeJersey != account.AwayJersey);
            Assert.Equal("MyClub", user.StrTeamName);
            Assert.Equal(account.Players.Count, Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerCount());
        }

        [Fact]
        public void ARefusedManagerNameKeepsCreationOnItsFirstStep()
        {
            using var s = new GameSession();
            s.Send("Login", "OnClickGuestLogin");
            s.RunUntil(() => s.Scene == "CreateUserGuestLogin", 10, "CreateUserGuestLogin");
            s.RunFrames(3);
            // Only the names' step shows.
            Assert.Null(GameObject.Find("2_Panel_SelectPlayer"));
            s.Type("labelClubName", "MyClub");
            s.Type("labelManagerName", "Ada Brook");
            s.Send("Intro", "OnStepSelectAttackerPlayer");
            Assert.Equal(StringTable.Get(31000), s.MessageBox.msgLabel.text);
            s.MessageBox.OnOkClicked();
            s.RunFrames(2);
            Assert.Null(GameObject.Find("2_Panel_SelectPlayer"));
            Assert.NotNull(GameObject.Find("labelManagerName"));
            Assert.Empty(s.Errors);
        }
    
        [Fact]
        public void ExistingClubLogsInAndTheNextStartLogsInByItself()
        {
            using var s = GameSession.InMain("OldClub", "Gaffer");
            uint csn = (uint)Singleton<UserManager>.UniqueInstance.UserInfo.CSN;
            var account = s.Server.Accounts.ByCsn(csn);
            lock (s.Server.Sync)
            {
                account.Money = 12345;
                account.Energy = 7;
                account.Level = 3;
                account.Options[(int)option.E_TYPE.BGM] = 30;
                s.Server.Accounts.Save();
            }

            // The guest button of a device whose club exists: no wizard this time.
            PlayerPrefs.DeleteKey("autoLogin");
            s.StartClient();
            Assert.Equal("Login", s.Scene);
            s.LogIn();
            Assert.Equal(2, PlayerPrefs.GetInt("autoLogin"));

            // The next start logs in from PlayerPrefs by itself.
            s.StartClient();
            s.WaitForMain();
            Assert.Empty(s.Errors);
            Assert.Equal(1, s.Requests("CI_NewChar"));

            UserManager users = Singleton<UserManager>.UniqueInstance;
            Assert.Equal((int)csn, users.UserInfo.CSN);
            Assert.Equal("OldClub", users.UserInfo.StrTeamName);
            Assert.Equal(12345u, users.UserInfo.Point);
            Assert.Equal(account.Players.Count, users.TeamInfo.GetPlayerCount());
            Assert.Equal(30, users.optionManager.GetOptionDB(option.E_TYPE.BGM));
            Assert.Equal(3, users.inventoryManager.GetItemCount(ItemCode.E_CODE.TREATMENT_PACK));
            Assert.NotNull(users.financeInfo.aIncome[0]);

            // The menu shows the club, the bar the money and energy.
            s.Send("btnMenu", "OnClick");
            string screen = s.Screen();
            Assert.Contains("Main/goMain/teamName : \"OldClub\"", screen);
            Assert.Contains("Main/goMain/level : \"3\"", screen);
            Assert.Contains("Main/point : \"" + Util.GetMobileCostLabelStringMK(12345) + "\"", screen);
            Assert.Contains("Main/energy/energy : \"7\"", screen);
        }
    
        [Fact]
        public void MaintenanceShowsItsBoxAndTheOkButtonQuits()
        {
            using var s = new GameSession("--maintenance=10:00 ~ 12:00 UTC");
            s.Send("Login", "OnClickGuestLogin");
            s.RunUntil(() => s.MessageBox != null, 10, "maintenance box");

            Assert.Equal("10:00 ~ 12:00 UTC", Config.maintenancePeriod);
            Assert.Contains("under maintenance", s.MessageBox.msgLabel.text);
            Assert.Contains("10:00 ~ 12:00 UTC", s.Screen());
            s.Send("M_MessageBox(Clone)", "OnOkClicked");
            Assert.True(EngineHost.QuitRequested);
            Assert.Equal(0, s.Requests("CI_AccountLogin"));
            // No frame runs after the quit (the sound manager let go of its sources on quitting).
            Assert.Empty(s.Errors);
        }

        [Fact]
        public void AnOlderVersionIsAskedToUpdateAndMayGoOn()
        {
            using var s = new GameSession("--version-result=2");
            s.Send("Login", "OnClickGuestLogin");
            s.RunUntil(() => s.MessageBox != null, 10, "update prompt");
            Assert.Contains("Would you please update", s.MessageBox.msgLabel.text);

            // "Cancel" goes on with this version: the login carries on to the new club's wizard.
            s.Send("M_MessageBox(Clone)", "OnCancelClicked");
            s.RunUntil(() => s.Scene == "CreateUserGuestLogin", 10, "CreateUserGuestLogin");
            Assert.Empty(s.Errors);
        }

        [Theory]
        [InlineData("2", "OnOkClicked")]
        [InlineData("3", "OnOkClicked")]
        [InlineData("4", "OnCancelClicked")]
        public void UpdatingOpensTheStoreAndGoesBackToLogin(string result, string button)
        {
            using var s = new GameSession("--version-result=" + result);
            s.Send("Login", "OnClickGuestLogin");
            s.RunUntil(() => s.MessageBox != null, 10, "update prompt");
            if (result != "2") Assert.Contains("Please update your client", s.MessageBox.msgLabel.text);

            s.Send("M_MessageBox(Clone)", button);
            s.RunFrames(5);
            Assert.Contains("Application.OpenURL: market://details?id=APP_PACKAGE_ID", s.ClientLog);
            Assert.Equal("Login", s.Scene);
            Assert.Equal(0, s.Requests("CI_CheckNotification"));
            Assert.Equal(0, s.Requests("CI_AccountLogin"));
        }
    
        [Fact]
        public void DayAndStaminaTimersAskedEarlyAreRefusedAndTakenOnTheirRetry()
        {
            // The server's clock 40 s short of the client's next midnight, keep-alive every second.
            double toMidnight = (DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds - 40;
            using var s = GameSession.InMain("TimeClub", "Boss", "--alive-seconds=1", "--clock-offset=" + toMidnight.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // The day's team training resets used up; the players at 50, their stamina step due 20 s after the next login.
            var account = s.Account;
            lock (s.Server.Sync)
            {
                account.ResetDay = s.Server.Now.Date;
                account.ResetsUsed = new[] { 3, 3, 3, 3 };
                foreach (var p in account.Players) p.Stamina = 50;
                account.StaminaUpdated = s.Server.Now.AddHours(-3).AddSeconds(20);
                s.Server.Accounts.Save();
            }
            s.StartClient();
            s.WaitForMain();
            var free = Singleton<UserManager>.UniqueInstance.freeDataManager;
            Assert.Equal("3~3~3~3", free.GetFreeData(FreeData.E_ID.TEAM_TRAINING_RESET_COUNT_PER_DAY).m_sArg4);

            int league = s.Requests("CI_LeagueInfo"), acks = s.Requests("CI_AliveAck");
            // 130 s of game time in 0.1 s frames, at least 2.5 s of wall time for the keep-alive; the server's
            // clock keeps pace with the game's a second behind, so each timer asks a second early.
            EngineHost.RealTime = false;
            EngineHost.FrameStep = 0.1f;
            double offset = GameServer.Clock.Offset;
            float start = Time.realtimeSinceStartup;
            var wall = System.Diagnostics.Stopwatch.StartNew();
            double until = start + 130;
            while (Time.realtimeSinceStartup < until || wall.Elapsed.TotalSeconds < 2.5)
            {
                EngineHost.Step();
                // A timer's ask (both log this line) reaches the server before the clocks move on, as a busy machine may not.
                int asked; lock (s.ClientLog) asked = s.ClientLog.Count(l => l == "[UserManaver::CheckChangedDate]");
                while (s.Requests("CI_CheckChangedDate") + s.Requests("CI_UpdateStamina") < asked) System.Threading.Thread.Sleep(1);
                GameServer.Clock.Offset = offset + (Time.realtimeSinceStartup - start) - wall.Elapsed.TotalSeconds - 1;
                if (Time.realtimeSinceStartup >= until) System.Threading.Thread.Sleep(10);
            }
            EngineHost.RealTime = true;
            s.RunFor(0.5);

            Assert.Equal("Main", s.Scene);
            Assert.Empty(s.Errors);
            Assert.InRange(s.Requests("CI_LeagueInfo") - league, 2, 3);
            Assert.True(s.Requests("CI_AliveAck") - acks >= 2);
            Assert.True(ServerTimer.Now.Date > DateTime.Now.Date || DateTime.Now.Hour == 0);
            // Each timer's early ask is refused and asked again 20 s later, which is taken.
            Assert.Equal(2, s.Requests("CI_CheckChangedDate"));
            Assert.Equal(2, s.Requests("CI_UpdateStamina"));
            // The new day: its login counts (the calendar of day 2 opens) and the resets start again.
            Assert.Equal(2, account.Social.LoginDays);
            Assert.Equal(2, free.GetFreeData(FreeData.E_ID.DAILY_LOGIN_REWARD).m_nArg1);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType(typeof(DailyLoginPopup)));
            Assert.Equal("0~0~0~0", free.GetFreeData(FreeData.E_ID.TEAM_TRAINING_RESET_COUNT_PER_DAY).m_sArg4);
            // A stamina step: 50 + 20 for every player.
            Assert.All(Singleton<UserManager>.UniqueInstance.TeamInfo.m_lPlayerList, p => Assert.Equal(70, p.nStamina));
            Assert.All(account.Players, p => Assert.Equal(70, p.Stamina));
        }
    
        [Fact]
        public void ALostConnectionShowsItsBoxAndLoginLogsInAgain()
        {
            using var s = GameSession.InMain();
            s.Server.Stop();
            s.RunUntil(() => s.MessageBox != null, 10, "connection box");
            Assert.Contains("network connection failure", s.MessageBox.msgLabel.text);

            // The server is back: Login logs in again by itself (the device keeps its auto-login) and reaches Main.
            var again = new GameServer.Server(s.Server.Settings) { Log = s.Server.Log };
            again.Start();
            try
            {
                s.Send("M_MessageBox(Clone)", "OnOkClicked");
                s.RunUntil(() => s.Scene == "Login", 10, "Login");
                s.WaitForMain();
                Assert.Empty(s.Errors);
            }
            finally { again.Stop(); }
        }
    }

    /// <summary>The club-name rules of the creation wizard (Util.CheckInvalidClubName), on the game's data.</summary>
    public class ClubNameRuleTests : EngineTest
    {
        /// <summary>The text of the box a refused name opens; the box is closed again.</summary>
        static string Refusal(string name)
        {
            Assert.False(Util.CheckInvalidClubName(name), "\"" + name + "\" was taken");
            var box = (MoMessageBox)UnityEngine.Object.FindObjectOfType(typeof(MoMessageBox));
            Assert.NotNull(box);
            string text = box.msgLabel.text;
            box.OnOkClicked();
            EngineHost.RunFrames(1);
            return text;
        }

        [Fact]
        public void EmptyBannedAndSpecialCharacterNamesAreRefused()
        {
            Scenes.Register();
            EngineHost.LoadScene("Login");
            EngineHost.RunFrames(3);
            foreach (Action<Action<string>> loader in new Action<Action<string>>[] { Singleton<DlcManager>.UniqueInstance.Initialize,
                Singleton<StringTable>.UniqueInstance.LoadString, Singleton<TFPermanentData>.UniqueInstance.LoadAll })
            {
                string error = null;
                loader(e => error = e ?? "");
                RunUntil(() => error != null, 600, "data");
                Assert.Equal("", error);
            }

            Assert.True(Util.CheckInvalidClubName("MyClub"));
            Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(MoMessageBox)));

            Assert.Equal(StringTable.Get(31004), Refusal(""));
            // Words of tfdata/banlist, anywhere in the name and in any case.
            Assert.Contains("(admin)", Refusal("TheADMINs"));
            Assert.Contains("(idiot)", Refusal("idiot"));
            foreach (char c in Util.sSpecialCharacters)
                Assert.Contains("(" + c + ")", Refusal("Club" + c));
            Assert.Equal(StringTable.Get(31000), Refusal("My Club"));
            Assert.Equal(StringTable.Get(31003), Refusal("AVeryLongClubName"));
        }
    }
}
