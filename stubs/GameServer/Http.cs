// Stand-in of the game server: the web side on http://127.0.0.1:<http-port>/ that the config URLs
// name: event tracking, crash reports, the notice page, the coupon page (redeem), web payments and
// purchase verification. Nothing is ever paid: verification always answers "not verified".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
    public sealed class Http
    {
        readonly Server server;
        readonly HttpListener listener = new HttpListener();
        int sessionNo;

        public int Port { get; }

        public Http(Server server, int port)
        {
            this.server = server;
            if (port == 0)
            {
                var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
        }

        public void Start()
        {
            listener.Start();
            _ = Task.Run(Loop);
        }

        public void Stop()
        {
            try { listener.Close(); } catch (Exception) { }
        }

        async Task Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                try { Answer(ctx); }
                catch (Exception e) { server.Log("[http] " + e.Message); }
                finally { try { ctx.Response.Close(); } catch (Exception) { } }
            }
        }

        void Answer(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            string path = req.Url.AbsolutePath.ToLowerInvariant();
            var form = Form(req);
            string method;
            form.TryGetValue("method", out method);
            server.Log(string.Format("[http] {0} {1} {2}", req.HttpMethod, req.Url.PathAndQuery, method ?? ""));

            if (form.ContainsKey("signature") || form.ContainsKey("jsondata") || path.Contains("verify"))
            {
                // FFMobileInterface.OnVerify takes only returncode "0" as paid.
                Reply(ctx, "application/json", "{\"returncode\":\"1\",\"returnmessage\":\"The purchase could not be verified.\"}");
            }
            else if (method == "sp_tracking_insert_tracking" || path.Contains("track"))
            {
                // EventTrackingManager.OnVerify: code 1 with the session number as the message.
                string no;
                if (!form.TryGetValue("sessionno", out no) || string.IsNullOrEmpty(no))
                    no = System.Threading.Interlocked.Increment(ref sessionNo).ToString();
                Reply(ctx, "application/json", "{\"returncode\":1,\"returnmessage\":\"" + no + "\"}");
            }
            else if (method == "sp_check_first_topup_by_usn" || path.Contains("topup"))
            {
                // Only "1" offers the first top-up.
                Reply(ctx, "application/json", "{\"returncode\":\"0\",\"returnmessage\":\"No first top-up offer.\"}");
            }
            else if (form.ContainsKey("error_message") || path.Contains("crash"))
            {
                string report;
                form.TryGetValue("error_message", out report);
                server.Log("[http] crash report:\n" + report);
                Reply(ctx, "text/plain", "OK");
            }
            else if (path.Contains("notice"))
            {
                Reply(ctx, "text/html", Page("Notice", WebUtility.HtmlEncode(server.Settings.Notice)));
            }
            else if (path.Contains("redeem") || path.Contains("coupon"))
            {
                // The coupon page and its form of one field: a coupon sent in is redeemed for the club of csn.
                string csn, coupon, answer = "Type your coupon.";
                uint n;
                if (form.TryGetValue("coupon", out coupon))
                    lock (server.Sync) answer = Club.Redeem(server, form.TryGetValue("csn", out csn) && uint.TryParse(csn, out n) ? server.Accounts.ByCsn(n) : null, coupon);
                Reply(ctx, "text/html", Page("Coupon", WebUtility.HtmlEncode(answer) + "</p><form method=\"post\"><input name=\"coupon\"></form><p>"));
            }
            else if (path.Contains("pay") || path.Contains("charg"))
            {
                Reply(ctx, "text/html", Page("Payment", "Payment is not available."));
            }
            else
            {
                ctx.Response.StatusCode = 404;
                Reply(ctx, "text/plain", "Not found");
            }
        }

        static string Page(string title, string body)
        {
            return "<html><head><title>" + title + "</title></head><body><p>" + body + "</p></body></html>";
        }

        static void Reply(HttpListenerContext ctx, string type, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            ctx.Response.ContentType = type + "; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>The query and the posted fields (url-encoded or multipart form data).</summary>
        static Dictionary<string, string> Form(HttpListenerRequest req)
        {
            var f = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            AddPairs(f, req.Url.Query.TrimStart('?'));
            if (!req.HasEntityBody) return f;
            string body;
            using (var r = new StreamReader(req.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
            string type = req.ContentType ?? "";
            int b = type.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (type.StartsWith("multipart/", StringComparison.OrdinalIgnoreCase) && b >= 0)
            {
                string boundary = "--" + type.Substring(b + 9).Trim('"');
                foreach (var part in body.Split(new[] { boundary }, StringSplitOptions.None))
                {
                    int head = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                    int n = part.IndexOf("name=\"", StringComparison.Ordinal);
                    if (head < 0 || n < 0 || n > head) continue;
                    string name = part.Substring(n + 6, part.IndexOf('"', n + 6) - n - 6);
                    string value = part.Substring(head + 4);
                    if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
                    f[name] = value;
                }
            }
            else AddPairs(f, body);
            return f;
        }

        static void AddPairs(Dictionary<string, string> f, string s)
        {
            foreach (var pair in s.Split('&'))
            {
                if (pair.Length == 0) continue;
                int eq = pair.IndexOf('=');
                string k = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                f[k] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
        }
    }
}
