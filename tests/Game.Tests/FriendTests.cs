using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Friends, gifts and item requests, other managers' profiles, from Main by touches. The
    /// stand-in's own managers (Alder, Birch, Cedar) play in the club's league: Alder invites a new
    /// club; once friends each sends an FP gift and asks for FP; an invite to one is accepted.
    /// </summary>
    public class FriendTests
    {
        static UserManager Users => UserManager.UniqueInstance;

        static T Find<T>() where T : Object => Object.FindObjectOfType(typeof(T)) as T;

        static GameServer.Account Club(GameSession s, string manager) => s.Server.Accounts.All.First(a => a.ManagerName == manager);

        /// <summary>The friend screen's row of that manager in a tab (standby, list, request).</summary>
        static MoFriendListItem Row(MoFriendContentUI tab, int csn) =>
            tab.GetComponentsInChildren<MoFriendListItem>(true).FirstOrDefault(x => x.gameObject.activeInHierarchy && x.FriendCSN == csn);

        /// <summary>From Main to the friend screen, where Alder's invite is taken from the standby tab.</summary>
        static MoFriendUIController FriendsWithAlder(GameSession s)
        {
            int alder = (int)Club(s, "Alder").Csn;
            s.Go("Friend");
            s.RunFrames(20);
            var ui = Find<MoFriendUIController>();
            Row(ui.standbyUI, alder).SendMessage("OnYesClicked");
            s.RunUntil(() => Row(ui.listUI, alder) != null && Row(ui.requestUI, alder) != null, 5, "Alder in the list, his request");
            return ui;
        }

        /// <summary>The ranking screen's league table (the league comes with the client's 60 s schedule timer).</summary>
        static void Standings(GameSession s)
        {
            MatchTests.RefreshSchedule(s);
            s.RunUntil(() => Users.LeagueInfo.m_lNormalUserInfo.Count > 0, 5, "league");
            s.Go("Prize");
            s.Send("menuLeague", "OnClick");
        }

        /// <summary>A club's row of the league table opens its profile.</summary>
        static void Profile(GameSession s, string team)
        {
            Object.FindObjectsOfType(typeof(MoLeagueStandingsItem)).Cast<MoLeagueStandingsItem>().First(r => r.TeamNameLabel.text == team).SendMessage("OnClick");
            s.RunUntil(() => s.Screen().Contains("Overview/labelTeamName : \"" + team + "\""), 5, team + "'s profile");
        }

        /// <summary>The gift popup: a gift (its item object), then OK.</summary>
        static void Choose(GameSession s, string gift)
        {
            if (gift != null) s.Send("M_FriendGiftPopup(Clone)", "OnGiftClicked", GameObject.Find(gift));
            s.Send("M_FriendGiftPopup(Clone)", "OnOkClicked", GameObject.Find("M_FriendGiftPopup(Clone)"));
        }

        [Fact]
        public void FriendsAcceptedInvitedListedAndRemoved()
        {
            using (var s = GameSession.InMain())
            {
                var me = Club(s, "Boss");
                int birch = (int)Club(s, "Birch").Csn;
                FriendsWithAlder(s);
                Assert.Contains(Club(s, "Alder").Csn, me.Social.Friends);

                // Birch stands in the league table; his profile's add friend: the stand-in's manager accepts.
                Standings(s);
                Profile(s, "Birch FC");
                s.Send("bottomButtons", "OnClickAddFriend");
                s.RunUntil(() => me.Social.Friends.Contains((uint)birch), 5, "Birch a friend");

                // The next login lists both, highest level first; Birch's row removes him, his request with him.
                s.StartClient();
                s.LogIn();
                Assert.Equal(new[] { "Birch", "Alder" }, Users.Friends.Select(f => f.StrManagerName));
                s.Go("Friend");
                s.RunFrames(20);
                var ui = Find<MoFriendUIController>();
                Row(ui.listUI, birch).SendMessage("OnBtnRemoveClicked");
                s.RunFrames(2);
                Assert.Contains("Remove Birch from your friends?", s.Screen());
                s.Send("M_MessageBox(Clone)", "OnOkClicked");
                s.RunUntil(() => Row(ui.listUI, birch) == null && Row(ui.requestUI, birch) == null, 5, "Birch removed");
                Assert.False(Users.FindMyFriendList(birch));
                Assert.DoesNotContain((uint)birch, me.Social.Friends);
                Assert.Empty(Club(s, "Birch").Social.Friends);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void GiftFromThePopupAndAnItemAskedForReachTheGiftBoxes()
        {
            using (var s = GameSession.InMain())
            {
                var alder = Club(s, "Alder");
                var ui = FriendsWithAlder(s);

                // His row's gift button, the treatment pack: it goes to his box; FP for giving; his request is answered.
                s.Send("listUI/customDragPanel/itemRoot/itemPrefab(Clone)/_list/btnGift", "OnClick");
                s.RunFrames(2);
                Assert.Contains("Choose a gift for Alder.", s.Screen());
                Choose(s, "friendGifts_0");
                s.RunUntil(() => Users.freeDataManager.GetFreeData(FreeData.E_ID.GIVE_GIFT_COUNT_PER_DAY)?.m_nArg1 == 1, 5, "gift sent");
                Assert.Equal(10u, Users.UserInfo.FriendPoint);
                Assert.Equal(40002, alder.Social.Gifts.Single().ItemId);
                Assert.Empty(Users.ReceiveRequestItem);
                Assert.Equal(1, Users.freeDataManager.GetFreeData(FreeData.E_ID.GIVE_GIFT_COUNT_PER_DAY).m_nArg1);

                // His profile's ask button, the sports drink: the stand-in's manager sends it at once.
                Row(ui.listUI, (int)alder.Csn).SendMessage("OnClickFriendMgrInfoPopup");
                s.RunUntil(() => s.Screen().Contains("Overview/labelManagerName : \"Alder\""), 5, "Alder's profile");
                s.Send("bottomButtons", "OnClickAskFriend");
                Choose(s, "friendGifts_1");
                s.RunUntil(() => Users.GiftBoxManager.lGiftList.Count == 2, 5, "drink in the gift box");
                Assert.Equal(1, Users.freeDataManager.GetFreeData(FreeData.E_ID.SEND_REQUEST_COUNT_PER_DAY).m_nArg1);

                // The gift box by its button: the drink (newest first), taken into the inventory.
                s.Send("btnBack", "OnClick");
                s.Go("Gift");
                Assert.Contains("layout/0/labelMessage : \"Alder sent you a gift.\"", s.Screen());
                int drinks = Users.inventoryManager.GetItemCount(ItemCode.E_CODE.CONDITION_DRINK);
                s.Send("layout/0", "OnReceiveBtnClicked");
                s.Send("receivePopup", "OnReceiveBtnClicked");
                s.RunUntil(() => Users.inventoryManager.GetItemCount(ItemCode.E_CODE.CONDITION_DRINK) == drinks + 10, 5, "drinks taken");
                Assert.Equal(drinks + 10, Club(s, "Boss").Items[(int)ItemCode.E_CODE.CONDITION_DRINK]);
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void GiftsAndRequestsRefusedWithoutAChoiceOnCooldownAndPastTheDaysCount()
        {
            using (var s = GameSession.InMain())
            {
                var me = Club(s, "Boss");
                var alder = Club(s, "Alder");
                var ui = FriendsWithAlder(s);

                // OK with no gift chosen: the popup stays, nothing is sent.
                s.Send("listUI/customDragPanel/itemRoot/itemPrefab(Clone)/_list/btnGift", "OnClick");
                s.RunFrames(2);
                Choose(s, null);
                Assert.Contains("Choose a gift for Alder.", s.Screen());
                Assert.Equal(0, s.Requests("CI_SendGiftToFriend"));
                Choose(s, "friendGifts_0");
                s.RunUntil(() => Users.FindFriend((int)alder.Csn).m_sendGiftCoolDateTime > ServerTimer.Now, 5, "gift sent");

                // During the cooldown the gift button takes no touch; a second gift sent past it and a second ask the same day:
                // the server refuses (the friend's cooldown).
                s.Send("listUI/customDragPanel/itemRoot/itemPrefab(Clone)/_list/btnGift", "OnClick");
                Assert.DoesNotContain("M_FriendGiftPopup(Clone)", s.Screen());
                Row(ui.listUI, (int)alder.Csn).SendMessage("OnBtnGiftClicked");
                s.RunFrames(2);
                Choose(s, "friendGifts_1");
                s.RunUntil(() => s.Requests("CI_SendGiftToFriend") == 2, 5, "second gift");
                s.RunFrames(5);
                Assert.Single(alder.Social.Gifts);
                Assert.Equal(1, GameServer.Social.Today(me, FreeData.E_ID.GIVE_GIFT_COUNT_PER_DAY));
                Assert.Equal(10u, Users.UserInfo.FriendPoint);

                // Past the day's 30 gifts (the server's count): the server refuses, then the client stops at its box.
                Row(ui.listUI, (int)Club(s, "Alder").Csn).SendMessage("OnClickFriendMgrInfoPopup");
                s.RunUntil(() => s.Screen().Contains("Overview/labelManagerName : \"Alder\""), 5, "Alder's profile");
                lock (s.Server.Sync) me.Social.Daily[(int)FreeData.E_ID.SEND_REQUEST_COUNT_PER_DAY] = new[] { 30, GameServer.Clock.Now.Day };
                s.Send("bottomButtons", "OnClickAskFriend");
                Choose(s, "friendGifts_0");
                s.RunUntil(() => Users.freeDataManager.GetFreeData(FreeData.E_ID.SEND_REQUEST_COUNT_PER_DAY)?.m_nArg1 == 30, 5, "count");
                Assert.Single(Users.GiftBoxManager.lGiftList);
                s.Send("bottomButtons", "OnClickAskFriend");
                Assert.Contains("You have asked for 30 items today.", s.Screen());
                Assert.Equal(1, s.Requests("CI_RequestItemToFriend"));

                // A count from another day does not limit today.
                lock (s.Server.Sync) me.Social.Daily[(int)FreeData.E_ID.SEND_REQUEST_COUNT_PER_DAY] = new[] { 30, GameServer.Clock.Now.AddDays(-1).Day };
                Assert.Equal(0, GameServer.Social.Today(me, FreeData.E_ID.SEND_REQUEST_COUNT_PER_DAY));
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void ProfilesOfLeagueClubsTheirSquadsAndAFriendsFriendlyMatch()
        {
            using (var s = GameSession.InMain())
            {
                // Alder's row: his profile, the squad tab loads his squad.
                Standings(s);
                Profile(s, "Alder FC");
                s.Send("tabButtonS_1", "OnClick");
                s.RunUntil(() => Find<MoSquadPlayer>() != null, 5, "Alder's squad");
                s.RunFrames(5);
                var alder = Club(s, "Alder");
                Assert.Equal(alder.Players.Count, Object.FindObjectsOfType(typeof(MoSquadPlayer)).Cast<MoSquadPlayer>().Count(p => p.transform.parent.name == "_PlayerLayout"));
                Assert.DoesNotContain("_PlayerSeparatorS_2", s.Screen());   // no reserve-slot row of the viewer's own

                // A preset team's row: its name and players from the tables.
                s.Send("btnBack", "OnClick");
                var preset = GameServer.League.Presets(s.Server).First(t => t.Id == Club(s, "Boss").League.Clubs.First(c => c.PresetTeam != 0).PresetTeam);
                Profile(s, preset.Name);
                s.Send("tabButtonS_1", "OnClick");
                var first = preset.Players[0].PlayerId;
                string name = TFPermanentData.UniqueInstance.GetPlayerInfo(first).caConstAttr.sLastName;
                s.RunUntil(() => s.Screen().Contains("_CommonSetter/Name : \"" + name + "\""), 5, "the preset team's squad");

                // A friend's profile (from the friend list): its friendly-match button goes to FriendlyMatch.
                s.Send("btnBack", "OnClick");
                var ui = FriendsWithAlder(s);
                Row(ui.listUI, (int)alder.Csn).SendMessage("OnClickFriendMgrInfoPopup");
                s.RunUntil(() => s.Screen().Contains("Overview/labelManagerName : \"Alder\""), 5, "Alder's profile");
                s.Send("goFriendlyMatch", "OnClick");
                s.RunUntil(() => s.Scene == "FriendlyMatch", 10, "FriendlyMatch");
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void AProfilesSquadTabTitlesItsColumns()
        {
            using (var s = GameSession.InMain())
            {
                // Alder's squad tab: its first tab's ten columns, titled as the squad screen's.
                Standings(s);
                Profile(s, "Alder FC");
                s.Send("tabButtonS_1", "OnClick");
                s.RunUntil(() => s.Screen().Contains("playerTable/_HeaderLayout/09/Label"), 5, "Alder's squad");
                var titles = s.Screen().Split('\n').Where(l => l.Contains("playerTable/_HeaderLayout/") && l.Contains("/Label : "));
                Assert.Equal(new[] { "Pos", "No.", "Name", "Role", "Level", "Grade", "Stamina", "Condition", "Status", "Skill" },
                    titles.Select(l => l.Substring(l.IndexOf(" : ") + 3).Trim().Trim('"')));
            }
        }

        [Fact]
        public void AFriendsProfileShowsHisScheduleAndHisPlaceInTheLeague()
        {
            using (var s = GameSession.InMain())
            {
                var alder = Club(s, "Alder");
                var league = Club(s, "Boss").League;
                int me = league.Clubs.FindIndex(c => c.Csn == alder.Csn);
                var ui = FriendsWithAlder(s);
                Row(ui.listUI, (int)alder.Csn).SendMessage("OnClickFriendMgrInfoPopup");
                s.RunUntil(() => s.Screen().Contains("Overview/labelManagerName : \"Alder\""), 5, "Alder's profile");

                // His schedule tab: his first match on its day's page, from the server's league.
                s.Send("tabButtonS_3", "OnClick");
                var first = league.Fixtures.First(f => f.Home == me || f.Away == me);
                string row = "/ScheduleDate" + (league.KickOff(first).Day - 1).ToString("D3") + "/ScheduleTime0/1_LeftInfo/labelTeamName : \"" + league.Clubs[first.Home].Team + "\"";
                s.RunUntil(() => s.Screen().Contains(row), 5, "his first match");

                // His place in the table (the league came after the profile: the next opening shows it).
                s.Send("btnBack", "OnClick");
                Row(ui.listUI, (int)alder.Csn).SendMessage("OnClickFriendMgrInfoPopup");
                int place = GameServer.League.Standings(league, league.Fixtures.Where(f => f.Finished).Select(f => (int)f.Round).DefaultIfEmpty(-1).Max()).IndexOf(me) + 1;
                s.RunUntil(() => s.Screen().Contains("Overview/labelRank : \"" + place + "\""), 5, "his place");
                Assert.Empty(s.Errors);
            }
        }

        [Fact]
        public void InvitesToAPresetTeamOrTheClubItselfAreRefused()
        {
            using (var s = GameSession.InMain())
            {
                // A preset team has no manager: the server keeps no invite and answers none.
                Standings(s);
                Profile(s, Club(s, "Boss").League.Clubs.First(c => c.PresetTeam != 0).Team);
                s.Send("bottomButtons", "OnClickAddFriend");
                s.RunUntil(() => s.Requests("CI_InviteInGameFriendRequest") == 1, 5, "invite sent");
                s.RunFrames(5);
                Assert.Empty(Club(s, "Boss").Social.Invited);
                Assert.Empty(Users.SendInviteFriends);

                // The club's own row: its profile shows no friend buttons, and add friend sends nothing.
                s.Send("btnBack", "OnClick");
                Profile(s, "TestClub");
                s.Send("bottomButtons", "OnClickAddFriend");
                s.RunFrames(5);
                Assert.Equal(1, s.Requests("CI_InviteInGameFriendRequest"));
                Assert.Empty(s.Errors);
            }
        }
    }
}
