using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The game on the server stand-in, in-process: a server on the fixed loopback ports with a data
    /// folder of its own and the test output's Resources, the example's scene table, PlayerPrefs in a
    /// folder of their own (a device: its own guest id), frames in real time. Run inside `unshare -n`.
    /// new GameSession() stops at the login screen; GameSession.InMain() also makes a guest club and
    /// waits on Main.
    /// </summary>
    public sealed class GameSession : IDisposable
    {
        public readonly GameServer.Server Server;
        public readonly string DataFolder, PrefsFolder;
        /// <summary>Every line the client logged, and the server's, in order.</summary>
        public readonly List<string> ClientLog = new List<string>(), ServerLog = new List<string>();
        DateTime lastServerLine = DateTime.UtcNow;

        /// <summary>Starts the server (serverArgs: its --name=value settings; new clubs skip the tutorial unless told) and the client at Login.</summary>
        public GameSession(params string[] serverArgs)
        {
            string root = Path.Combine(Path.GetTempPath(), "game-session-" + Guid.NewGuid().ToString("N"));
            DataFolder = Path.Combine(root, "data");
            PrefsFolder = Path.Combine(root, "prefs");
            Directory.CreateDirectory(DataFolder);
            Directory.CreateDirectory(PrefsFolder);
            var args = new List<string> { "--tutorial-done=true", "--data=" + DataFolder, "--resources=" + Path.Combine(AppContext.BaseDirectory, "Resources") };
            args.AddRange(serverArgs);
            Server = new GameServer.Server(GameServer.Settings.Parse(args.ToArray()));
            Server.Log = line => { lock (ServerLog) { ServerLog.Add(line); lastServerLine = DateTime.UtcNow; } };
            Server.Start();
            StartClient();
        }

        /// <summary>A session whose new guest club (made through the creation wizard) is on Main.</summary>
        public static GameSession InMain(string club = "TestClub", string manager = "Boss", params string[] serverArgs)
        {
            var s = new GameSession(serverArgs);
            try { s.CreateClub(club, manager); }
            catch { s.Dispose(); throw; }
            return s;
        }

        /// <summary>
        /// The server's clock setting that puts it at this time of today (UTC): a test that plays a schedule
        /// sets it, so that what it touches is the same at any hour it runs.
        /// </summary>
        public static string ClockAt(int hour, int minute = 0) =>
            "--clock-offset=" + (DateTime.UtcNow.Date.AddHours(hour).AddMinutes(minute) - DateTime.UtcNow).TotalSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>A fresh engine on the same PlayerPrefs and server (the next start of the app), at Login.</summary>
        public void StartClient()
        {
            EngineHost.Reset();
            SingletonManager.UniqueInstance.Reset();
            EngineHost.PersistentFolder = PrefsFolder;
            EngineHost.RealTime = true;
            EngineHost.FrameStep = 0.01f;
            EngineHost.Log = line => { lock (ClientLog) ClientLog.Add(line); };
            Scenes.Register();
            EngineHost.LoadScene("Login");
            RunFrames(3);
        }

        public string Scene => Application.loadedLevelName;

        /// <summary>Exceptions the client logged.</summary>
        public List<string> Errors { get { lock (ClientLog) return ClientLog.Where(l => l.StartsWith("Exception:")).ToList(); } }

        /// <summary>How many times the server received this request (e.g. "CI_LeagueInfo").</summary>
        public int Requests(string name)
        {
            lock (ServerLog) return ServerLog.Count(l => l.EndsWith("<- " + name));
        }

        /// <summary>The club the client is logged in as, on the server stand-in.</summary>
        public GameServer.Account Account => Server.Accounts.ByCsn((uint)UserManager.UniqueInstance.UserInfo.CSN);

        /// <summary>The message box on screen, if any (its buttons: Send("M_MessageBox(Clone)", "OnOkClicked" / "OnCancelClicked")).</summary>
        public MoMessageBox MessageBox => (MoMessageBox)UnityEngine.Object.FindObjectOfType(typeof(MoMessageBox));

        /// <summary>The example's `screen`: the text of each active label and sprite, by path.</summary>
        public string Screen() => Program.ShowScreen();

        public void RunFrames(int n) => EngineHost.RunFrames(n);

        /// <summary>Runs frames for this many seconds of game (and wall) time.</summary>
        public void RunFor(double seconds) => EngineHost.RunFrames((int)Math.Ceiling(seconds / EngineHost.FrameStep));

        /// <summary>
        /// The client's next seconds of game time at full speed, its frames not held to the wall clock (a player
        /// who waits that long; the server's clock runs on as the machine's): its timers fire, the PvP schedule's
        /// first minute among them.
        /// </summary>
        public void Wait(double seconds)
        {
            EngineHost.RealTime = false;
            try { RunFor(seconds); }
            finally { EngineHost.RealTime = true; }
        }

        /// <summary>Runs frames until done() holds; fails after that many seconds.</summary>
        public void RunUntil(Func<bool> done, double seconds = 10, string what = "condition")
        {
            bool ok = EngineHost.RunUntil(done, (int)Math.Ceiling(seconds / EngineHost.FrameStep));
            Assert.True(ok, what + " not reached in " + seconds + " s; scene " + Scene + "\n" + Screen() + "\n" + string.Join("\n", Errors));
        }

        /// <summary>
        /// Sends a message to the named active object, as a button would (fails if there is none); as the example's
        /// send, none to one whose collider is disabled (a disabled button), which logs why.
        /// </summary>
        public void Send(string objectName, string method, object arg = null)
        {
            GameObject go = Program.Find(objectName);
            Assert.True(go != null, "no active object named " + objectName + " in " + Scene);
            if (Program.TakesNoTouch(go))
                EngineHost.Log(objectName + " takes no touch: its collider is disabled");
            else if (arg == null) go.SendMessage(method, SendMessageOptions.DontRequireReceiver);
            else go.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
            RunFrames(2);
        }

        // The main menu's button for each screen (named as tfdata/tutorial names them; the tour's, the gift box).
        static readonly Dictionary<string, string> menuButtons = new Dictionary<string, string>
        {
            ["Club"] = "btn_club", ["TeamManage"] = "btn_squad", ["Training"] = "btn_training", ["Tour"] = "btn_tour", ["Trade"] = "btn_trade",
            ["Shop"] = "btn_shop", ["Finance"] = "btn_finance", ["Facility"] = "btn_facility", ["Friend"] = "btn_friend", ["News"] = "btn_news",
            ["Achievement"] = "btn_achievement", ["Prize"] = "btn_prize", ["Main"] = "btn_main", ["Gift"] = "btn_gift",
        };

        /// <summary>From a screen with the main bar, as a player goes: the menu button, the menu's button for the scene, until it is loaded.</summary>
        public void Go(string scene)
        {
            Send("btnMenu", "OnClick");
            Send(menuButtons[scene], "OnClick");
            RunUntil(() => Scene == scene, 10, scene);
        }

        /// <summary>Types into the UIInput on the named object and submits it.</summary>
        public void Type(string objectName, string text)
        {
            Send(objectName, "OnInput", text);
            Send(objectName, "OnInput", "\n");
        }

        /// <summary>Main loaded and every request it sent answered (the server quiet for half a second).</summary>
        public void WaitForMain(double seconds = 10)
        {
            RunUntil(() => Scene == "Main", seconds, "Main");
            RunUntil(() => { lock (ServerLog) return (DateTime.UtcNow - lastServerLine).TotalSeconds > 0.5; }, seconds, "quiet server");
        }

        /// <summary>From Login: the guest button, then the creation wizard (names, three star players, first emblem, two kits), to Main.</summary>
        public void CreateClub(string club, string manager)
        {
            Send("Login", "OnClickGuestLogin");
            RunUntil(() => Scene == "CreateUserGuestLogin", 10, "CreateUserGuestLogin");
            RunFrames(3);
            Type("labelClubName", club);
            Type("labelManagerName", manager);
            Send("Intro", "OnStepSelectAttackerPlayer");
            for (int i = 0; i < 3; i++) Send("2_Panel_SelectPlayer", "OnChoiceOK");
            Send("Intro", "OnStepEmblem");
            Send("Intro", "OnStepJersey");
            Send("1SelectJerseyItem", "OnClick");
            Send("4_Panel_SelectJersey", "OnSelectAwayJersey");
            Send("2SelectJerseyItem", "OnClick");
            Send("4_Panel_SelectJersey", "OnChoice");
            WaitForMain();
        }

        /// <summary>From Login: the guest button of a device whose club exists, to Main.</summary>
        public void LogIn()
        {
            Send("Login", "OnClickGuestLogin");
            WaitForMain();
        }

        public void Dispose()
        {
            EngineHost.Reset();
            SingletonManager.UniqueInstance.Reset();
            EngineHost.RealTime = false;
            EngineHost.FrameStep = 1f / 30f;
            EngineHost.Log = Console.WriteLine;
            Server.Stop();
            try { Directory.Delete(Path.GetDirectoryName(DataFolder), true); } catch (IOException) { }
        }
    }
}
