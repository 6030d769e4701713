using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The club's own screens on the server stand-in, from Main: the club and the tutorial; and the
    /// content download on its own.
    /// </summary>
    public class ClubTests
    {
        static UserInfo User => UserManager.UniqueInstance.UserInfo;

        /// <summary>The main menu's button for a scene.</summary>
        static void Go(GameSession s, string scene)
        {
            s.Go(scene);
            s.RunFrames(20);
        }

        static T Find<T>() where T : Object => Object.FindObjectOfType(typeof(T)) as T;

        /// <summary>Types over what the input shows (backspacing it first, as a player would) and submits.</summary>
        static void Retype(GameSession s, UIInput input, string text)
        {
            input.SendMessage("OnInput", new string('\b', input.text.Length) + text);
            input.SendMessage("OnInput", "\n");
            s.RunFrames(2);
        }

        /// <summary>Picks row n of an open drop-down list (the list springs to it at the scene's strength).</summary>
        static void Pick(GameSession s, MoDropDownList list, int n)
        {
            list.transform.Find("listGroup/grid/" + n).SendMessage("OnClick");
            s.RunFrames(30);
        }

        [Fact]
        public void ClubChangesEmblemNameAndNationalityByTheNameRules()
        {
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-cash=200"))
            {
                Go(s, "Club");
                Assert.Equal(1, s.Requests("CI_RequestClubHistory"));

                // The emblem slot opens the picker on the owned emblems: the worn one first, then those given at start.
                s.Send("myEmblem", "OnClick");
                s.Send("001", "OnClick");
                Assert.Single(s.Screen().Split('\n'), l => l.Contains("\"Equipped\""));   // the pick's row, no more the worn one's
                Assert.True(Find<MoClubManager>().equipController.buttons.saveBtn.gameObject.activeSelf);
                s.Send("equipController", "OnSaveBtnClicked");
                s.RunUntil(() => User.TeamEmblem == 2, 5, "emblem 2 worn");
                Assert.Equal(2u, s.Account.Emblem);

                // The name: an empty one and a banned word get the rules' messages and are not sent.
                s.Send("clubInfo", "OnChangeClubNamePopup");
                var input = Find<ChangeClubName>().GetComponentInChildren<UIInput>();
                Retype(s, input, "");
                s.Send("ClubNamePopup(Clone)", "OnSendChangeClubName");
                Assert.Contains(StringTable.UniqueInstance.GetString(31004), Find<MoMessageBox>().msgLabel.text);
                s.Send("M_MessageBox(Clone)", "OnOkClicked");
                Retype(s, input, "TheAdmins");
                s.Send("ClubNamePopup(Clone)", "OnSendChangeClubName");
                Assert.NotNull(Find<MoMessageBox>());
                s.Send("M_MessageBox(Clone)", "OnOkClicked");
                Assert.Equal(0, s.Requests("CI_ChangeClubName"));
                Retype(s, input, "Rovers");
                s.Send("ClubNamePopup(Clone)", "OnSendChangeClubName");
                s.RunUntil(() => User.StrTeamName == "Rovers" && Find<ChangeClubName>() == null, 5, "renamed");
                Assert.Equal(80u, User.Cash);

                // The nationality: it opens on the first country other than the club's own (Thailand), United Kingdom;
                // its list leaves out the club's own; its second row is France.
                s.Send("clubInfo", "OnChangeNationPopup");
                Assert.Contains("labelSelectNational : \"United Kingdom\"", s.Screen());
                s.Send("NationalityPopup(Clone)", "OnClickComboBox");
                s.Send("listGroup/grid/1", "OnClick");
                s.RunFrames(30);
                s.Send("NationalityPopup(Clone)", "OnSendChangeNationality");
                s.RunUntil(() => s.Account.Country == 18 && Find<MoChangeNationalityPopup>() == null, 5, "nationality");
                Assert.Contains("clubInfo/labelClubNation : \"France\"", s.Screen());

                // Main's full schedule draws the club by its new name, the worn emblem's number (emblem2_ss) and France's flag (18) in each of its competitions.
                Go(s, "Main");
                MatchTests.RefreshSchedule(s);
                s.Send("btnSchedule", "OnClick");
                s.RunUntil(() => Object.FindObjectsOfType(typeof(ScheduleUserInfo)).Cast<ScheduleUserInfo>().Any(u => u.nScheduleCSN == User.CSN), 10, "the schedule");
                Assert.All(Object.FindObjectsOfType(typeof(ScheduleUserInfo)).Cast<ScheduleUserInfo>().Where(u => u.nScheduleCSN == User.CSN), u => Assert.Equal(("emblem2_ss", "Rovers", 18), (u.spriteLogo.spriteName, u.labelTeamName.text, u.texFlag.id)));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void ThePickersNameTheEmblemsAndKitsGivenAtStart()
        {
            using (var s = GameSession.InMain())
            {
                // Each picker names the worn one and its rows by their shop items' names.
                Go(s, "Club");
                s.Send("myEmblem", "OnClick");
                Assert.Contains("nowEquip/name : \"Shield Crest\"", s.Screen());
                Assert.Contains("tbl/001/equipName : \"Star Crest\"", s.Screen());
                s.Send("btnBack", "OnClick");
                s.Send("myHome", "OnClick");
                Assert.Contains("nowEquip/name : \"Classic Kit\"", s.Screen());
                Assert.Contains("tbl/002/equipName : \"Halved Kit\"", s.Screen());
            }
        }

        [Fact]
        public void ANewClubRunsTheTutorialStepsAndNeverAgainOnceEnded()
        {
            using (var s = GameSession.InMain("TestClub", "Boss", "--tutorial-done=false"))
            {
                s.RunUntil(() => Find<MoTutorialUI>() != null, 5, "tutorial");
                var tutorial = Find<MoTutorialUI>();
                tutorial.SendMessage("OnClickMenuButton");
                var data = Find<MoTutorialUIData>();
                // Steps 0..12 of tfdata/tutorial (by the mobile index), then the end.
                for (int step = 1; step <= TutorialManager.LAST_INDEX; step++)
                {
                    tutorial.SendMessage("OnClickNextButton");
                    Assert.Equal(step, MonoSingleton<TutorialManager>.UniqueInstance.nStep);
                }
                Assert.Equal(0, s.Requests("CI_EndTutorial"));
                tutorial.SendMessage("OnClickNextButton");
                s.RunUntil(() => s.Requests("CI_EndTutorial") == 1 && Find<MoTutorialUI>() == null, 5, "tutorial ended");
                s.RunUntil(() => s.Account.TutorialDone, 5, "server flag");

                // The next start: the free-data flag from the server skips it.
                s.StartClient();
                s.LogIn();
                s.RunFrames(10);
                Assert.Null(Find<MoTutorialUI>());
                Assert.Empty(s.Errors);
            }
        }
    }

    /// <summary>The content download on its own (no server): the game's DlcManager in resources mode and from a loopback URL.</summary>
    public class ClubContentDownloadTests : EngineTest
    {
        /// <summary>A loopback HTTP server of a few files, by path; it notes the paths asked for.</summary>
        sealed class Files : System.IDisposable
        {
            readonly System.Net.HttpListener listener = new System.Net.HttpListener();
            public readonly System.Collections.Generic.Dictionary<string, byte[]> ByPath = new System.Collections.Generic.Dictionary<string, byte[]>();
            public readonly System.Collections.Concurrent.ConcurrentQueue<string> Asked = new System.Collections.Concurrent.ConcurrentQueue<string>();
            public readonly int Port;

            public Files()
            {
                var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
                probe.Start();
                Port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
                listener.Start();
                System.Threading.Tasks.Task.Run(Serve);
            }

            async System.Threading.Tasks.Task Serve()
            {
                while (listener.IsListening)
                {
                    System.Net.HttpListenerContext ctx;
                    try { ctx = await listener.GetContextAsync(); } catch { return; }
                    string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
                    Asked.Enqueue(ctx.Request.Url.PathAndQuery);
                    byte[] body;
                    lock (ByPath) ByPath.TryGetValue(path, out body);
                    ctx.Response.StatusCode = body != null ? 200 : 404;
                    if (body != null) await ctx.Response.OutputStream.WriteAsync(body, 0, body.Length);
                    ctx.Response.Close();
                }
            }

            public void Put(string path, string text) { lock (ByPath) ByPath[path] = System.Text.Encoding.UTF8.GetBytes(text); }

            public void Dispose() { listener.Stop(); listener.Close(); }
        }

        /// <summary>Frames until done, with wall time for the loopback downloads (fails after 10 s).</summary>
        static void Wait(System.Func<bool> done, string what)
        {
            var end = System.DateTime.UtcNow.AddSeconds(10);
            while (!done())
            {
                Assert.True(System.DateTime.UtcNow < end, what + " not reached in 10 s");
                EngineHost.Step();
                System.Threading.Thread.Sleep(2);
            }
        }

        static string Initialize()
        {
            string result = null;
            Singleton<DlcManager>.UniqueInstance.Initialize(error => { if (!string.IsNullOrEmpty(error) || result == null) result = error; });
            Wait(() => result != null && (result != "" || Singleton<DlcManager>.UniqueInstance.IsInitialized), "header");
            return result;
        }

        static IDlcRequest Get(string uri)
        {
            IDlcRequest done = null;
            Singleton<DlcManager>.UniqueInstance.Request(uri, r => done = r);
            Wait(() => done != null, uri);
            return done;
        }

        static string Verify()
        {
            string result = null;
            Singleton<DlcManager>.UniqueInstance.Verify(error => result = error);
            Wait(() => result != null, "verification");
            return result;
        }

        [Fact]
        public void ResourcesModeReadsTheBuiltInFilesAndSkipsVerification()
        {
            Config.dlcUri = "[RESOURCES]";
            Config.dlcLocation = "";
            Assert.Equal("", Initialize());
            Assert.Equal(Config.DlcMode.Resources, Config.dlcMode);
            Assert.StartsWith("index|", Get("tfdata/tutorial.txt").text);
            Assert.Equal("", Verify());
        }

        /// <summary>
        /// Remote mode: the header's versions (file entry, else folder entry, XOR major) name the cache files
        /// "uri__ver__{high 32 bits}ext"; a cached file is read from the cache; verification/mobile's CRC list
        /// must match (CRC-32 of "123456789" is CBF43926), else the game's download error.
        /// </summary>
        [Fact]
        public void RemoteModeCachesByTheHeaderVersionsAndChecksTheCrcs()
        {
            using (var files = new Files())
            {
                string cacheRoot = Application.temporaryCachePath + "/dlc";
                if (System.IO.Directory.Exists(cacheRoot)) System.IO.Directory.Delete(cacheRoot, true);
                try
                {
                    files.Put("dlc/header.txt", "{\"MajorVer\":0,\"VersionTable\":[{\"Path\":\"tfdata/a.txt\",\"Version\":\"0000000500000000\"},{\"Path\":\"tfdata/*\",\"Version\":\"0000000700000000\"}],\"TimeStamp\":\"T1\"}");
                    files.Put("dlc/tfdata/a.txt", "123456789");
                    files.Put("dlc/tfdata/b.txt", "123456789");
                    files.Put("dlc/verification/mobile.txt", "{\"Files\":[\"tfdata/a.txt\",\"tfdata/b.txt\"],\"Crc\":{\"Params\":[3988292384,4294967295],\"List\":[3421780262,3421780262]}}");
                    Config.dlcUri = "http://127.0.0.1:" + files.Port + "/dlc/#file#?v=#version#";
                    Config.dlcLocation = "";
                    Assert.Equal("", Initialize());
                    Assert.Equal(Config.DlcMode.Remote, Config.dlcMode);
                    Assert.Equal("T1", Singleton<DlcManager>.UniqueInstance.timeStamp);

                    Assert.Equal("123456789", Get("tfdata/a.txt").text);
                    string cache = cacheRoot + "/tfdata/";
                    Assert.True(System.IO.File.Exists(cache + "a.txt__ver__5.txt"));
                    Assert.Equal("", Verify());
                    Assert.True(System.IO.File.Exists(cache + "b.txt__ver__7.txt"));
                    // a.txt came from the cache the second time: the server saw it once.
                    Assert.Equal(1, files.Asked.Count(x => x.StartsWith("/dlc/tfdata/a.txt")));

                    // On a fresh cache, a file whose bytes do not match its CRC fails again when downloaded anew: the game's message.
                    System.IO.Directory.Delete(cacheRoot, true);
                    files.Put("dlc/tfdata/b.txt", "12345678X");
                    string error = Verify();
                    Assert.StartsWith("There is a problem during download game files.", error);
                    Assert.Contains("tfdata/b.txt", error);
                }
                finally
                {
                    Config.dlcUri = "[RESOURCES]";
                }
            }
        }
    }
}
