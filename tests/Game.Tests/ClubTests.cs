using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The club's own screens on the server stand-in, from Main: finance, facilities, the club,
    /// tutorial; and the content download on its own.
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

        static GameServer.Account Account(GameSession s) => s.Server.Accounts.ByCsn((uint)User.CSN);

        static T Find<T>() where T : Object => Object.FindObjectOfType(typeof(T)) as T;

        [Fact]
        public void FinanceAcceptsASponsorAndSavesTheTicketPriceOnLeaving()
        {
            using (var s = GameSession.InMain())
            {
                Go(s, "Finance");
                uint cash = User.Cash;
                // The TV rights tab, a sponsor of its list, accept: the sign reward of tfdata/finance (10 cash) is paid as its income.
                var finance = Find<MoFinanceUIController>();
                finance.goTabs.transform.GetChild(2).SendMessage("OnClick");
                s.RunFrames(60);
                var controller = finance.sponsorControllers[0];
                controller.SendMessage("OnClickSponsorItem", 1001);
                controller.uiSponsorInfo.SendMessage("OnClickAccept");
                s.RunUntil(() => UserManager.UniqueInstance.financeInfo.GetSponsorId(FinanceSponsorInfo.E_TYPE.TV_RIGHT) == 1001, 5, "sponsor");
                s.RunUntil(() => User.Cash == cash + 10, 5, "sign reward");
                s.RunUntil(() => UserManager.UniqueInstance.financeInfo.aIncome[0].nCashToday == 10, 5, "TV rights income");
                Assert.False(controller.uiSponsorInfo.btnAccept.gameObject.activeSelf);

                // The league's ticket: the price list runs 1..GetMaxTicketPrice(league level 0) = 3; pick 3.
                var ticket = finance.ticketUIs[0];
                ticket.SendMessage("OnPriceBtnClicked");
                Assert.Equal(3, ticket.dropdownList.transform.Find("listGroup/grid").childCount);
                Pick(s, ticket.dropdownList, 2);
                Assert.Equal("3", ticket.labelCurPrice.text);
                Assert.True(ticket.btnOK.gameObject.activeSelf);

                // Leaving: the back button closes the day quest popup that Finance showed; then, with the unsaved price,
                // it asks first; yes saves it (the server echoes the next scene) and goes on.
                Assert.NotNull(Find<MoFinanceUIDayQuestPopup>());
                s.Send("btnBack", "OnClick");
                Assert.Null(Find<MoFinanceUIDayQuestPopup>());
                s.Send("btnBack", "OnClick");
                Assert.Equal("Finance", s.Scene);
                Find<MoMessageBox>().SendMessage("OnOkClicked");
                s.RunUntil(() => s.Scene == "Main", 10, "Main");
                Assert.Equal(3, UserManager.UniqueInstance.financeInfo.GetTicketPrice(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL));
                Assert.Equal(3, Account(s).Club.TicketPrices[0]);

                // The contract runs out: the next visit's check ends it on the server and the sponsor's place is free.
                lock (s.Server.Sync) Account(s).Club.Sponsors[0].End = GameServer.Clock.Now.AddMinutes(-1);
                s.StartClient();
                s.LogIn();
                Go(s, "Finance");
                s.RunUntil(() => s.Requests("CI_CheckFinanceSponsorEnd") == 1 && UserManager.UniqueInstance.financeInfo.GetSponsor(FinanceSponsorInfo.E_TYPE.TV_RIGHT) == null, 5, "contract ended");
                Assert.Empty(Account(s).Club.Sponsors);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void FacilityBuildsTheStadiumSpeedsItUpAndRefusesWhatCannotBePaid()
        {
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-money=30000", "--start-cash=150"))
            {
                Go(s, "Facility");
                var team = UserManager.UniqueInstance.TeamInfo;
                int needed = 0;
                // Level 2 needs level 1 of its kind first (TeamInfo.CheckUpgradeableStadium).
                Assert.False(team.CheckUpgradeableStadium(1012, ref needed));
                Assert.True(team.CheckUpgradeableStadium(1011, ref needed));
                s.Send("Facility", "OnStadiumClick");
                var stadium = Object.FindObjectsOfType<Facility_StructureSetter>().First(x => x.pInfo.m_nID == 1011);
                stadium.SendMessage("OnSendUpgrade");
                s.RunFrames(2);
                Find<MoMessageBox>().SendMessage("OnOkClicked");
                s.RunUntil(() => team.m_mFacilityStadiumList[1].ContainsKey(1011), 5, "stadium building");
                s.RunUntil(() => User.Point == 10000 && User.Cash == 145, 5, "price paid");
                Assert.Equal(0, team.GetEffectValueSumFromFacility(Constant.FACILITY_EFFECT.FACILITY_EFFECT_ADD_SPECTATOR_LIMIT));


                // Speed-up: 2 cash a started hour, a day's build costs 48.
                stadium = Object.FindObjectsOfType<Facility_StructureSetter>().First(x => x.pInfo.m_nID == 1011);
                Assert.True(stadium.buttonSpeedUp.gameObject.activeSelf);
                Assert.Equal(48, stadium.GetAccelCash());
                stadium.SendMessage("OnSendAccell");
                s.RunFrames(2);
                Find<MoMessageBox>().SendMessage("OnOkClicked");
                s.RunUntil(() => User.Cash == 97 && team.m_mFacilityStadiumList[1][1011].m_nUpgradRemainTime <= 0, 5, "built at once");
                Assert.Equal(505, team.GetEffectValueSumFromFacility(Constant.FACILITY_EFFECT.FACILITY_EFFECT_ADD_SPECTATOR_LIMIT));
                Assert.True(team.CheckUpgradeableStadium(1012, ref needed));

                // The seats cost 20000 points and 10000 are left: the game's message offers the shop, nothing is sent.
                s.Send("Facility", "OnSeatClick");
                var seat = Object.FindObjectsOfType<Facility_StructureSetter>().First(x => x.pInfo.m_nID == 1021);
                seat.SendMessage("OnSendUpgrade");
                s.RunFrames(2);
                Assert.Contains(StringTable.UniqueInstance.GetString(91003002), s.Screen());
                Assert.Equal(1, s.Requests("CI_UpgradeFacilityStadium"));

                // Rename the stadium: 50 cash.
                s.Send("Facility", "OnOpenChangeNamePopup");
                s.Send("changeNamePopup", "OnOpenModifyPopup");
                s.Type("labelNameInputed", "Arena");
                s.Send("ModifyPopup", "OnSendModify");
                s.RunUntil(() => User.strFacilityName == "Arena" && User.Cash == 47, 5, "renamed");
                Assert.Empty(s.Errors);
            }
        }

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
        public void TheFitnessCenterGivesItsSpecialItemOnceAWeek()
        {
            using (var s = GameSession.InMain())
            {
                // The club has every support facility at level 1 and the fitness center at 2 (its level 1 gives none).
                lock (s.Server.Sync)
                    foreach (int id in new[] { 2011, 2021, 2022, 2031, 2041, 2051, 2061 })
                        Account(s).Club.Facilities[id] = GameServer.Clock.Now.AddDays(-1);
                s.StartClient();
                s.LogIn();
                Go(s, "Facility");
                s.Send("Facility", "OnFitnessCenterClick");
                // Level 3 needs every support facility at level 2 (TeamInfo.CheckUpgradeableSub).
                int level = 0, needed = 0;
                Assert.False(UserManager.UniqueInstance.TeamInfo.CheckUpgradeableSub(2023, ref level, ref needed));
                Assert.Equal(3, level);
                var special = Find<Facility_MainController>().CenterSetter.SpecialEffectSetter;
                Assert.Equal("1", special.labelItemCount.text);
                Assert.True(special.buttonActive.isEnabled);

                special.SendMessage("OnPressActive");
                s.RunFrames(2);
                Find<MoMessageBox>().SendMessage("OnOkClicked");
                var fitness = UserManager.UniqueInstance.TeamInfo.m_mFacilitySubList[2];
                s.RunUntil(() => fitness.ContainsKey(2022) && fitness[2022].m_nSpecialEffectCooldown > 6 * 86400, 5, "item taken");
                Assert.Equal(3 + 1, Account(s).Items[(int)ItemCode.E_CODE.TREATMENT_PACK]);
                // Taken again within the week: nothing more.
                special.SendMessage("OnSendGetItem");
                s.RunFrames(20);
                Assert.Equal(4, Account(s).Items[(int)ItemCode.E_CODE.TREATMENT_PACK]);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void ClubChangesEmblemNameAndNationalityByTheNameRules()
        {
            using (var s = GameSession.InMain("TestClub", "Boss", "--start-cash=200"))
            {
                Go(s, "Club");
                Assert.Equal(1, s.Requests("CI_RequestClubHistory"));
                var club = Find<MoClubManager>();

                // The emblem slot opens the picker on the owned emblems: the worn one first, then those given at start.
                club.OnMyEquipClicked(Constant.CLUBPOPUP.CLUB_EMBLEM);
                s.RunFrames(2);
                var emblem2 = club.equipController.equipTbl.tbl.GetComponentsInChildren<MoClubEquipItem>().First(x => x.EquipId == 2);
                emblem2.SendMessage("OnClick");
                Assert.True(club.equipController.buttons.saveBtn.gameObject.activeSelf);
                club.equipController.SendMessage("OnSaveBtnClicked");
                s.RunUntil(() => User.TeamEmblem == 2, 5, "emblem 2 worn");
                Assert.Equal(2u, Account(s).Emblem);

                // The name: an empty one and a banned word get the rules' messages and are not sent.
                club.clubInfo.SendMessage("OnChangeClubNamePopup");
                s.RunFrames(2);
                var popup = Find<ChangeClubName>();
                var input = popup.GetComponentInChildren<UIInput>();
                Retype(s, input, "");
                popup.SendMessage("OnSendChangeClubName");
                s.RunFrames(2);
                Assert.Contains(StringTable.UniqueInstance.GetString(31004), Find<MoMessageBox>().msgLabel.text);
                Find<MoMessageBox>().SendMessage("OnOkClicked");
                Retype(s, input, "TheAdmins");
                popup.SendMessage("OnSendChangeClubName");
                s.RunFrames(2);
                Assert.NotNull(Find<MoMessageBox>());
                Find<MoMessageBox>().SendMessage("OnOkClicked");
                Assert.Equal(0, s.Requests("CI_ChangeClubName"));
                Retype(s, input, "Rovers");
                popup.SendMessage("OnSendChangeClubName");
                s.RunUntil(() => User.StrTeamName == "Rovers" && Find<ChangeClubName>() == null, 5, "renamed");
                Assert.Equal(80u, User.Cash);

                // The nationality: pick the second country of the list.
                club.clubInfo.SendMessage("OnChangeNationPopup");
                s.RunFrames(2);
                var nation = Find<MoChangeNationalityPopup>();
                nation.SendMessage("OnClickComboBox");
                s.RunFrames(2);
                Pick(s, nation.GetComponentInChildren<MoDropDownList>(), 1);
                nation.SendMessage("OnSendChangeNationality");
                int before = User.Nationality;
                s.RunUntil(() => User.Nationality != before && Find<MoChangeNationalityPopup>() == null, 5, "nationality");
                Assert.Equal((uint)User.Nationality, Account(s).Country);
                Assert.Empty(s.Errors);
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
                s.RunUntil(() => Account(s).TutorialDone, 5, "server flag");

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
