using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The manager's energy and level, and the players' stamina, on the server's clock: energy
    /// coming back on Main, a stage that wants its energy, the rules of a full bar and of time
    /// away, level-ups shown once.
    /// </summary>
    public class EnergyTests
    {
        static UserInfo User => UserManager.UniqueInstance.UserInfo;

        /// <summary>Ctrl+/ and a line typed into the GM console.</summary>
        internal static void Gm(GameSession s, string line)
        {
            EngineHost.PressKey(KeyCode.LeftControl);
            EngineHost.PressKey(KeyCode.Slash);
            s.RunFrames(2);
            s.Type("message", line);
        }

        [Fact]
        public void EnergyComesBackOnTheServersClockAndALevelUpShowsOnMain()
        {
            using (var s = GameSession.InMain("TestClub", "Boss", "--energy-seconds=2"))
            {
                // A new club's 10 of level 1's 31: Main counts down to the next step, which the server sends.
                Assert.Contains("Main/energy/energy : \"10\"", s.Screen());
                Assert.Matches("Main/energy/energyRecoveryTime : \"00:0[0-2]\"", s.Screen());
                s.RunUntil(() => User.Energy == 11, 5, "a step back");
                Assert.Equal(11u, s.Account.Energy);
                Assert.Contains("Main/energy/energy : \"11\"", s.Screen());

                // 100 manager exp: level 2, whose 32 energy fill the bar; Main shows the level-up and tells the server.
                Gm(s, "exp 100");
                s.RunUntil(() => s.Requests("CI_UpdateManagerLevelFreeData") == 1, 5, "level-up shown");
                Assert.Contains("MoManagerLevelUpPopupUI/labelLevel : \"2\"", s.Screen());
                Assert.Contains("Main/energy/energyRecoveryTime : \"Full\"", s.Screen());
                Assert.Equal((2u, 32u, 2u), (s.Account.Level, s.Account.Energy, s.Account.Club.LevelShown));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void AStageWantsItsEnergyAndIsPlayedOnceItIsBack()
        {
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-energy=2", "--energy-seconds=2", "--match-seconds=30"))
            {
                const string flag = "00~Asia & Oceania I/CheckTourFlagPrefab(Clone)";
                s.Go("Tour");
                s.RunUntil(() => GameObject.Find(flag) != null, 5, "continents");
                s.Send(flag, "OnClick");
                s.RunUntil(() => GameObject.Find("001~Thailand") != null, 5, "countries");
                s.Send("001~Thailand/entranceListener", "OnClick");
                s.RunUntil(() => GameObject.Find("00~Riverport") != null, 5, "cities");
                s.RunFrames(10);

                // Riverport costs 5: refused with fewer.
                s.Send("00~Riverport/entranceListener", "OnClick");
                Assert.Contains("Not enough energy for this stage.", s.MessageBox.msgLabel.text);
                s.Send("M_MessageBox(Clone)", "OnCancelClicked");
                Assert.Equal(0, s.Requests("CI_EnterRoom"));

                // A step every 2 s: once 5 are back the stage is played, and they are spent.
                s.RunUntil(() => User.Energy >= 5, 10, "5 energy back");
                s.Send("00~Riverport/entranceListener", "OnClick");
                s.RunUntil(() => s.Scene == "Match" && s.Requests("CI_EnterRoom") == 1, 10, "stage played");
                Assert.InRange(s.Account.Energy, 0u, 1u);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void AFullBarIsNotCountedAndTimeAwayComesBackAtLogin()
        {
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-energy=31"))
            {
                // Full (level 1 holds 31): nothing counts.
                Assert.Contains("Main/energy/energyRecoveryTime : \"Full\"", s.Screen());
                Assert.Equal(DateTime.MinValue, s.Account.Club.EnergyUpdated);

                // Spent from full: the count starts then, a whole step (600 s) to go.
                lock (s.Server.Sync) s.Account.Energy = 20;
                s.RunUntil(() => User.Energy == 20, 5, "the spend counted");
                Assert.InRange((User.EnergyRemainDateTime - ServerTimer.Now).TotalSeconds, 595, 600);

                // Away for three steps and a half: the three come back at the next login, the half goes on.
                lock (s.Server.Sync) { s.Account.Club.EnergyUpdated = GameServer.Clock.Now.AddSeconds(-3.5 * 600); s.Server.Accounts.Save(); }
                s.StartClient();
                s.LogIn();
                Assert.Equal(23u, User.Energy);
                Assert.InRange((User.EnergyRemainDateTime - ServerTimer.Now).TotalSeconds, 280, 300);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void ALevelGainedWhileAwayShowsAtTheNextLoginOnce()
        {
            using (var s = GameSession.InMain())
            {
                // Exp that the server paid while the club was away (a match of its league): level 3.
                lock (s.Server.Sync) { s.Account.Exp = 500; s.Account.Level = 3; s.Server.Accounts.Save(); }
                s.StartClient();
                s.LogIn();
                s.RunUntil(() => s.Requests("CI_UpdateManagerLevelFreeData") == 1, 5, "level-ups shown");
                // One popup a level, level 2's on top.
                Assert.Contains("MoManagerLevelUpPopupUI/labelLevel : \"2\"", s.Screen());
                Assert.Equal(3u, s.Account.Club.LevelShown);

                // The next start has nothing new to show.
                s.StartClient();
                s.LogIn();
                s.RunFrames(30);
                Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(MoManagerLevelUpPopupUI)));
                Assert.Equal(1, s.Requests("CI_UpdateManagerLevelFreeData"));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void StaminaStepsMissedWhileAwayComeBackAtLogin()
        {
            using (var s = GameSession.InMain())
            {
                // Ten hours away at 50: three steps of 20, up to 100; the hour over counts on to the next step.
                lock (s.Server.Sync)
                {
                    foreach (var p in s.Account.Players) p.Stamina = 50;
                    s.Account.StaminaUpdated = GameServer.Clock.Now.AddHours(-10);
                    s.Server.Accounts.Save();
                }
                s.StartClient();
                s.LogIn();
                Assert.All(UserManager.UniqueInstance.TeamInfo.m_lPlayerList, p => Assert.Equal(100, p.nStamina));
                Assert.InRange((GameServer.Clock.Now - s.Account.StaminaUpdated).TotalMinutes, 59, 61);
                Assert.Equal(0, s.Requests("CI_UpdateStamina"));
                Assert.Empty(s.Errors);
            }
        }
    }
}
