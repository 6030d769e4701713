// Stand-in of the game server: one client connection (handshake, framing, encryption) and the
// opcode → handler table. Packets are encoded and decoded by the game's own NetworkModule code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using NetworkModule;
using Protocol;

namespace GameServer
{
    public delegate void Handler(Session s, InPacket p);

    /// <summary>
    /// Marks a static method (Session, InPacket) as the handler of a request on one listener. Any
    /// file of this project can add handlers this way; the table is built once by reflection.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class HandlesAttribute : Attribute
    {
        public readonly Side Side;
        public readonly ECLIENTINTER Op;
        public HandlesAttribute(Side side, ECLIENTINTER op) { Side = side; Op = op; }
    }

    public sealed partial class Server
    {
        static Dictionary<(Side, ECLIENTINTER), Handler> table;

        static Dictionary<(Side, ECLIENTINTER), Handler> Table
        {
            get
            {
                if (table != null) return table;
                var t = new Dictionary<(Side, ECLIENTINTER), Handler>();
                foreach (var type in typeof(Server).Assembly.GetTypes())
                    foreach (var m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        foreach (HandlesAttribute h in m.GetCustomAttributes(typeof(HandlesAttribute), false))
                            t.Add((h.Side, h.Op), (Handler)Delegate.CreateDelegate(typeof(Handler), m));
                return table = t;
            }
        }

        /// <summary>Runs the handler of op; an unknown request is logged and not answered.</summary>
        public void Dispatch(Session s, ushort op, InPacket p)
        {
            Handler h;
            var name = (ECLIENTINTER)op;
            if (!Table.TryGetValue((s.Side, name), out h))
            {
                Log(string.Format("[{0}] unhandled {1}", s.Side, name));
                return;
            }
            Log(string.Format("[{0}] <- {1}", s.Side, name));
            lock (Sync)
            {
                try { h(s, p); }
                catch (Exception e) { Log(string.Format("[{0}] {1} failed: {2}", s.Side, name, e)); }
            }
        }
    }

    /// <summary>
    /// One client connection. On accept it sends the 12-byte seq info alone (4 ignored bytes, the
    /// client's send seed, the client's receive seed). A frame either way is u16, u32 N, then N
    /// bytes encrypted with the current seed of that direction: 4 zero bytes, u16 opcode, fields.
    /// Each seed moves one step after each packet.
    /// </summary>
    public sealed class Session
    {
        const int MaxFrame = 1 << 20;
        static readonly Random random = new Random();

        public readonly Server Server;
        public readonly Side Side;
        /// <summary>The club of this connection, once known (login: after CI_AccountLogin; game: after CI_MigrateIn).</summary>
        public Account Account;
        /// <summary>Free per-connection state for the handlers (e.g. the account type of the login).</summary>
        public readonly Dictionary<string, object> Items = new Dictionary<string, object>();

        readonly TcpClient client;
        readonly NetworkStream stream;
        readonly object sendLock = new object();
        uint keyIn;     // the client's send seed
        uint keyOut;    // the client's receive seed
        Timer alive;
        readonly List<Timer> clocks = new List<Timer>();
        int aliveCounter;
        uint aliveCode;
        volatile bool closed;

        public Session(Server server, Side side, TcpClient c)
        {
            Server = server;
            Side = side;
            client = c;
            client.NoDelay = true;
            stream = c.GetStream();
        }

        public async Task RunAsync()
        {
            try
            {
                var seeds = new byte[8];
                lock (random) random.NextBytes(seeds);
                keyIn = BitConverter.ToUInt32(seeds, 0);
                keyOut = BitConverter.ToUInt32(seeds, 4);
                var seq = new byte[12];
                BitConverter.GetBytes((uint)0).CopyTo(seq, 0);
                BitConverter.GetBytes(keyIn).CopyTo(seq, 4);
                BitConverter.GetBytes(keyOut).CopyTo(seq, 8);
                lock (sendLock) stream.Write(seq, 0, seq.Length);

                var head = new byte[Preparer.HEADERSIZE];
                while (!closed)
                {
                    if (!await ReadExact(head, 0, head.Length)) break;
                    int n = BitConverter.ToInt32(head, 2);
                    if (n < 6 || n > MaxFrame) { Server.Log(string.Format("[{0}] bad frame length {1}", Side, n)); break; }
                    var frame = new byte[Preparer.HEADERSIZE + n];
                    head.CopyTo(frame, 0);
                    if (!await ReadExact(frame, Preparer.HEADERSIZE, n)) break;

                    var p = new InPacket(frame);
                    p.unPack(keyIn);
                    EncDec.CrtRand(ref keyIn);
                    p.Decode4();
                    ushort op = p.Decode2();
                    Server.Dispatch(this, op, p);
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            catch (SocketException) { }
            finally { Close(); }
        }

        async Task<bool> ReadExact(byte[] buf, int offset, int count)
        {
            while (count > 0)
            {
                int r = await stream.ReadAsync(buf, offset, count);
                if (r == 0) return false;
                offset += r;
                count -= r;
            }
            return true;
        }

        /// <summary>Sends one packet: the opcode, then what body writes, encrypted by OutPacket.Pack.</summary>
        public void Send(EINTERCLIENT op, Action<OutPacket> body = null)
        {
            if (closed) return;
            var p = new OutPacket((ECLIENTINTER)(ushort)op);
            if (body != null) body(p);
            var chunks = new List<byte[]>();
            try
            {
                lock (sendLock)
                {
                    p.Pack(chunks, (ushort)EPACKET_VERSION.PACKET_VER, keyOut);
                    EncDec.CrtRand(ref keyOut);
                    foreach (var c in chunks) stream.Write(c, 0, c.Length);
                }
                Server.Log(string.Format("[{0}] -> {1} ({2} bytes)", Side, op, p.Offset - 2));
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException)
            {
                Close();
            }
        }

        /// <summary>Sends IC_AliveReq(code) every period; the client answers CI_AliveAck(code).</summary>
        public void StartKeepAlive(int seconds)
        {
            if (seconds <= 0 || alive != null) return;
            alive = new Timer(_ =>
            {
                uint code = (uint)Interlocked.Increment(ref aliveCounter);
                aliveCode = code;
                Send(EINTERCLIENT.IC_AliveReq, o => o.Encode4(code));
            }, null, seconds * 1000, seconds * 1000);
        }
        public uint LastAliveCode => aliveCode;

        /// <summary>Runs tick under the server's lock every period until the connection closes.</summary>
        public void Every(int milliseconds, Action tick)
        {
            var t = new Timer(_ =>
            {
                if (closed) return;
                lock (Server.Sync)
                {
                    try { tick(); }
                    catch (Exception e) { Server.Log(string.Format("[{0}] clock failed: {1}", Side, e)); }
                }
            }, null, milliseconds, milliseconds);
            lock (clocks) clocks.Add(t);
        }

        void StopClocks()
        {
            alive?.Dispose();
            lock (clocks) foreach (var t in clocks) t.Dispose();
        }

        /// <summary>Drops the connection at once: the client sees it reset, as a lost connection looks.</summary>
        public void Abort()
        {
            if (closed) return;
            closed = true;
            StopClocks();
            try { client.Client.Close(0); } catch (Exception) { }
        }

        public void Close()
        {
            if (closed) return;
            closed = true;
            StopClocks();
            try { client.Close(); } catch (Exception) { }
        }
    }

    public static class PacketExtensions
    {
        /// <summary>
        /// A date as the server sends it: UTC, 8×u16 year, month, dayOfWeek, day, hour, minute,
        /// second, millisecond; DateTime.MinValue goes as year 0 ("not set").
        /// </summary>
        public static void EncodeUtc(this OutPacket p, DateTime utc)
        {
            if (utc == DateTime.MinValue)
            {
                for (int i = 0; i < 8; i++) p.Encode2((ushort)0);
                return;
            }
            p.Encode2((ushort)utc.Year);
            p.Encode2((ushort)utc.Month);
            p.Encode2((ushort)utc.DayOfWeek);
            p.Encode2((ushort)utc.Day);
            p.Encode2((ushort)utc.Hour);
            p.Encode2((ushort)utc.Minute);
            p.Encode2((ushort)utc.Second);
            p.Encode2((ushort)utc.Millisecond);
        }
    }
}
