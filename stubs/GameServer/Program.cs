// Stand-in of the game server: settings, the three TCP listeners (maintenance, login, game) and the
// HTTP listener, all on 127.0.0.1. Run: dotnet run --project stubs/GameServer -- [--name=value ...]
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace GameServer
{
    /// <summary>
    /// Settings come from the command line (--name=value or --name value) or the environment
    /// (GAMESERVER_NAME, dashes as underscores); the command line wins.
    /// </summary>
    public sealed class Settings
    {
        public int MaintenancePort = 6255;          // fixed in the client (NetworkManager.ConnectMaintenance)
        public int LoginPort = 6215;                // the config's serverPort
        public int GamePort = 6216;                 // named in IC_MigrateOut
        public int HttpPort = 6280;                 // the config URLs
        public string LoginIp = "127.0.0.1";        // sent in IC_ServerInfo
        public string GameIp = "127.0.0.1";         // sent in IC_MigrateOut
        public string DlcUri = "[RESOURCES]";       // sent in IC_ServerInfo
        public string DataDir = System.IO.Path.Combine(AppContext.BaseDirectory, "server-data");
        public string ResourcesDir = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
        public byte VersionResult = 1;              // IC_VersionCheck: 1 no change, 2 "please update", 3/4 forced update
        public string Maintenance = "";             // IC_Notification: maintenance period, "" = open
        public int AliveSeconds = 30;               // IC_AliveReq period
        public double ClockOffset = 0;              // seconds the server's clock (Clock) runs ahead of the machine's UTC now
        public bool TutorialDone = false;           // new clubs start with the tutorial finished
        public uint StartMoney = 10000;
        public uint StartCash = 0;
        public uint StartLeagueLevel = 1;
        public int ScoutListSeconds = 86400;        // how long a scouted list is on offer
        public uint StartEnergy = 10;
        public int SquadSize = 18;
        public string Notice = "There is no notice.";
        public int MatchSeconds = 240;              // a match from kick-off to full time (Match.cs)
        public int LeagueStartSeconds = 0;          // a new league's first round kicks off this long after it is made (League.cs; < 0: before)
        public int EnergySeconds = 600;             // one step of the energy recharge (Club.cs)
        public string Coupons = "WELCOME=cash:50";  // the coupons the redeem page takes: CODE=kind:amount,... (kind: cash, point, energy, fp)

        public static Settings Parse(string[] args)
        {
            var given = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < args.Length; i++)
            {
                if (!args[i].StartsWith("--")) continue;
                string a = args[i].Substring(2);
                int eq = a.IndexOf('=');
                if (eq >= 0) given[a.Substring(0, eq)] = a.Substring(eq + 1);
                else if (i + 1 < args.Length && !args[i + 1].StartsWith("--")) given[a] = args[++i];
                else given[a] = "true";
            }
            Func<string, string> get = name =>
            {
                string v;
                if (given.TryGetValue(name, out v)) return v;
                return Environment.GetEnvironmentVariable("GAMESERVER_" + name.ToUpperInvariant().Replace('-', '_'));
            };
            var s = new Settings();
            string x;
            if ((x = get("maintenance-port")) != null) s.MaintenancePort = int.Parse(x);
            if ((x = get("login-port")) != null) s.LoginPort = int.Parse(x);
            if ((x = get("game-port")) != null) s.GamePort = int.Parse(x);
            if ((x = get("http-port")) != null) s.HttpPort = int.Parse(x);
            if ((x = get("login-ip")) != null) s.LoginIp = x;
            if ((x = get("game-ip")) != null) s.GameIp = x;
            if ((x = get("dlc-uri")) != null) s.DlcUri = x;
            if ((x = get("data")) != null) s.DataDir = x;
            if ((x = get("resources")) != null) s.ResourcesDir = x;
            if ((x = get("version-result")) != null) s.VersionResult = byte.Parse(x);
            if ((x = get("maintenance")) != null) s.Maintenance = x;
            if ((x = get("alive-seconds")) != null) s.AliveSeconds = int.Parse(x);
            if ((x = get("clock-offset")) != null) s.ClockOffset = double.Parse(x, System.Globalization.CultureInfo.InvariantCulture);
            if ((x = get("tutorial-done")) != null) s.TutorialDone = bool.Parse(x);
            if ((x = get("start-money")) != null) s.StartMoney = uint.Parse(x);
            if ((x = get("start-cash")) != null) s.StartCash = uint.Parse(x);
            if ((x = get("start-league-level")) != null) s.StartLeagueLevel = uint.Parse(x);
            if ((x = get("scout-list-seconds")) != null) s.ScoutListSeconds = int.Parse(x);
            if ((x = get("start-energy")) != null) s.StartEnergy = uint.Parse(x);
            if ((x = get("squad-size")) != null) s.SquadSize = int.Parse(x);
            if ((x = get("notice")) != null) s.Notice = x;
            if ((x = get("match-seconds")) != null) s.MatchSeconds = int.Parse(x);
            if ((x = get("league-start-seconds")) != null) s.LeagueStartSeconds = int.Parse(x);
            if ((x = get("energy-seconds")) != null) s.EnergySeconds = int.Parse(x);
            if ((x = get("coupons")) != null) s.Coupons = x;
            return s;
        }
    }

    /// <summary>The server's one clock (UTC) for all its dates and timers: the machine's, Settings.ClockOffset seconds ahead.</summary>
    public static class Clock
    {
        public static double Offset;
        public static DateTime Now => DateTime.UtcNow.AddSeconds(Offset);
    }

    /// <summary>Which listener a connection came in on; each has its own handler table.</summary>
    public enum Side { Maintenance, Login, Game }

    public sealed partial class Server
    {
        public readonly Settings Settings;
        public readonly AccountStore Accounts;
        public readonly GameData Data;
        /// <summary>Handlers run one at a time under this lock, so the state needs no other locking.</summary>
        public readonly object Sync = new object();
        public Action<string> Log = Console.WriteLine;
        /// <summary>The server's clock (UTC), Settings.ClockOffset ahead of the machine's.</summary>
        public DateTime Now => Clock.Now;

        readonly List<TcpListener> listeners = new List<TcpListener>();
        readonly List<Session> sessions = new List<Session>();
        readonly CancellationTokenSource stop = new CancellationTokenSource();
        Http http;

        /// <summary>The ports actually bound (a setting of 0 picks a free one).</summary>
        public int MaintenancePort { get; private set; }
        public int LoginPort { get; private set; }
        public int GamePort { get; private set; }
        public int HttpPort => http.Port;

        public Server(Settings settings)
        {
            Settings = settings;
            Clock.Offset = settings.ClockOffset;
            Club.EnergyRechargeSeconds = Math.Max(1, settings.EnergySeconds);
            Data = new GameData(settings.ResourcesDir, s => Log(s));
            Accounts = new AccountStore(settings.DataDir);
        }

        public void Start()
        {
            MaintenancePort = Listen(Side.Maintenance, Settings.MaintenancePort);
            LoginPort = Listen(Side.Login, Settings.LoginPort);
            GamePort = Listen(Side.Game, Settings.GamePort);
            http = new Http(this, Settings.HttpPort);
            http.Start();
            Log(string.Format("[server] maintenance 127.0.0.1:{0}, login 127.0.0.1:{1}, game 127.0.0.1:{2}, http 127.0.0.1:{3}, data {4}",
                MaintenancePort, LoginPort, GamePort, HttpPort, Settings.DataDir));
        }

        int Listen(Side side, int port)
        {
            var l = new TcpListener(IPAddress.Loopback, port);
            l.Start();
            listeners.Add(l);
            _ = AcceptLoop(l, side);
            return ((IPEndPoint)l.LocalEndpoint).Port;
        }

        async Task AcceptLoop(TcpListener l, Side side)
        {
            while (!stop.IsCancellationRequested)
            {
                TcpClient c;
                try { c = await l.AcceptTcpClientAsync(stop.Token); }
                catch (Exception) { return; }
                var s = new Session(this, side, c);
                lock (sessions) sessions.Add(s);
                _ = Task.Run(async () =>
                {
                    await s.RunAsync();
                    lock (sessions) sessions.Remove(s);
                });
            }
        }

        public void Stop()
        {
            stop.Cancel();
            foreach (var l in listeners) l.Stop();
            lock (sessions) foreach (var s in sessions.ToArray()) s.Abort();
            http?.Stop();
        }

        public static int Main(string[] args)
        {
            var server = new Server(Settings.Parse(args));
            server.Start();
            var done = new ManualResetEventSlim();
            Console.CancelKeyPress += (o, e) => { e.Cancel = true; done.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (o, e) => done.Set();
            done.Wait();
            server.Stop();
            return 0;
        }
    }
}
