// Stand-in of the Unity engine's WWW and WWWForm: file:// and loopback http(s) only; any other address ends with an error and sends nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, byte[]>> m_Fields = new List<KeyValuePair<string, byte[]>>();
        readonly List<string> m_FileNames = new List<string>();
        readonly List<string> m_Types = new List<string>();
        readonly string m_Boundary = "----standin" + Guid.NewGuid().ToString("N");
        bool m_Binary;

        public void AddField(string fieldName, string value) => AddField(fieldName, value, Encoding.UTF8);

        public void AddField(string fieldName, string value, Encoding e)
        {
            m_Fields.Add(new KeyValuePair<string, byte[]>(fieldName, e.GetBytes(value ?? "")));
            m_FileNames.Add(null);
            // The part is always labelled utf-8, whatever Encoding e is, unlike Unity, which names
            // e's charset in this type.
            m_Types.Add("text/plain; charset=\"utf-8\"");
        }

        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

        public void AddBinaryData(string fieldName, byte[] contents) => AddBinaryData(fieldName, contents, null, null);
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) => AddBinaryData(fieldName, contents, fileName, null);

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_Binary = true;
            m_Fields.Add(new KeyValuePair<string, byte[]>(fieldName, contents ?? new byte[0]));
            m_FileNames.Add(fileName ?? fieldName + ".dat");
            m_Types.Add(mimeType ?? "application/octet-stream");
        }

        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            ["Content-Type"] = m_Binary ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded"
        };

        public byte[] data
        {
            get
            {
                MemoryStream ms = new MemoryStream();
                if (!m_Binary)
                {
                    for (int i = 0; i < m_Fields.Count; i++)
                    {
                        string part = (i > 0 ? "&" : "") + WWW.EscapeURL(m_Fields[i].Key) + "=" + WWW.EscapeURL(Encoding.UTF8.GetString(m_Fields[i].Value));
                        byte[] b = Encoding.UTF8.GetBytes(part);
                        ms.Write(b, 0, b.Length);
                    }
                    return ms.ToArray();
                }
                for (int i = 0; i < m_Fields.Count; i++)
                {
                    string head = "--" + m_Boundary + "\r\nContent-Type: " + m_Types[i] + "\r\nContent-disposition: form-data; name=\"" + m_Fields[i].Key + "\""
                                  + (m_FileNames[i] != null ? "; filename=\"" + m_FileNames[i] + "\"" : "") + "\r\n\r\n";
                    byte[] h = Encoding.UTF8.GetBytes(head);
                    ms.Write(h, 0, h.Length);
                    ms.Write(m_Fields[i].Value, 0, m_Fields[i].Value.Length);
                    ms.Write(new byte[] { 13, 10 }, 0, 2);
                }
                byte[] end = Encoding.UTF8.GetBytes("--" + m_Boundary + "--\r\n");
                ms.Write(end, 0, end.Length);
                return ms.ToArray();
            }
        }
    }

    public sealed class WWW : IDisposable
    {
        static readonly HttpClient s_Http = new HttpClient(new HttpClientHandler { UseProxy = false, AllowAutoRedirect = false }) { Timeout = TimeSpan.FromSeconds(60) };

        readonly string m_Url;
        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        volatile bool m_Done;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
        Texture2D m_Texture;

        public WWW(string url) : this(url, (byte[])null, null) { }

        public WWW(string url, WWWForm form) : this(url, form?.data, form?.headers) { }

        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Url = url;
            Start(postData, headers);
        }

        void Start(byte[] postData, Dictionary<string, string> headers)
        {
            if (!Uri.TryCreate(m_Url, UriKind.Absolute, out Uri uri))
            {
                Finish(null, "<url> malformed");
                return;
            }
            if (uri.IsFile)
            {
                // "file:///" + an absolute path ("file:////tmp/a") names that path, as the engine reads it, not a share.
                string local = uri.IsUnc && Path.DirectorySeparatorChar == '/' ? "/" + uri.LocalPath.Replace('\\', '/').TrimStart('/') : uri.LocalPath;
                try
                {
                    Finish(File.ReadAllBytes(local), null);
                }
                catch (Exception e)
                {
                    Finish(null, "Couldn't open file " + local + ": " + e.Message);
                }
                return;
            }
            if ((uri.Scheme != "http" && uri.Scheme != "https") || !IsLoopback(uri))
            {
                Finish(null, "Couldn't resolve host name: no network in this stand-in (" + uri.Host + ")");
                return;
            }
            HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri);
            if (postData != null)
            {
                req.Content = new ByteArrayContent(postData);
                req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            if (headers != null)
                foreach (var kv in headers)
                {
                    if (req.Content != null && kv.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                    {
                        req.Content.Headers.Remove(kv.Key);
                        req.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                    }
                    else req.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                }
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage res = await s_Http.SendAsync(req, m_Cancel.Token))
                    {
                        byte[] body = await res.Content.ReadAsByteArrayAsync();
                        Dictionary<string, string> h = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        h["STATUS"] = "HTTP/1.1 " + (int)res.StatusCode + " " + res.ReasonPhrase;
                        foreach (var kv in res.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
                        foreach (var kv in res.Content.Headers) h[kv.Key.ToUpperInvariant()] = string.Join(", ", kv.Value);
                        m_ResponseHeaders = h;
                        Finish(body, res.IsSuccessStatusCode ? null : (int)res.StatusCode + " " + res.ReasonPhrase);
                    }
                }
                catch (Exception e)
                {
                    Finish(null, m_Cancel.IsCancellationRequested ? "aborted" : "Failed to connect: " + e.Message);
                }
            });
        }

        static bool IsLoopback(Uri uri)
        {
            if (uri.IsLoopback) return true;
            string host = uri.Host.Trim('[', ']');
            return host == "localhost" || (IPAddress.TryParse(host, out IPAddress ip) && IPAddress.IsLoopback(ip));
        }

        void Finish(byte[] bytes, string error)
        {
            m_Bytes = bytes ?? new byte[0];
            m_Error = error;
            m_Done = true;
        }

        public string url => m_Url;
        public bool isDone => m_Done;
        /// <summary>
        /// Only 0 or 1 here, for download and upload alike, unlike Unity, which reports fractions
        /// while a request runs.
        /// </summary>
        public float progress => m_Done ? 1f : 0f;
        public float uploadProgress => m_Done ? 1f : 0f;
        public int bytesDownloaded => m_Done ? m_Bytes.Length : 0;
        public string error => m_Done ? m_Error : null;
        public byte[] bytes => m_Done ? m_Bytes : new byte[0];
        public int size => bytes.Length;
        public Dictionary<string, string> responseHeaders => m_ResponseHeaders;

        public string text
        {
            get
            {
                if (!m_Done) return "";
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }

        /// A blank texture of the image's size (nothing is drawn).
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null)
                {
                    m_Texture = new Texture2D(8, 8) { name = Path.GetFileName(m_Url ?? "") };
                    m_Texture.LoadImage(bytes);
                }
                return m_Texture;
            }
        }

        public Texture2D textureNonReadable => texture;

        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (tex != null && !tex.LoadImage(bytes)) tex.Resize(8, 8);
        }

        public AudioClip audioClip => GetAudioClip(true);
        /// <summary>
        /// Gives an empty clip named after the URL's file, with threeD ignored and nothing decoded
        /// from the bytes, unlike Unity, which builds the clip from the downloaded audio.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD) => new AudioClip { name = Path.GetFileName(m_Url ?? "") };
        public AudioClip GetAudioClip(bool threeD, bool stream) => GetAudioClip(threeD);

        public void Dispose()
        {
            if (!m_Done) m_Cancel.Cancel();
        }

        public static string EscapeURL(string s) => s == null ? null : WebUtility.UrlEncode(s);
        public static string UnEscapeURL(string s) => s == null ? null : WebUtility.UrlDecode(s);
    }
}
