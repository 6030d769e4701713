// Stand-in of the game server: the replies to what the client asks on entering the lobby and on
// its timers (news, friends, gifts, trophies, season reward, league info, day change,
// stamina, keep-alive, options, end of tutorial), computed from the account state on the
// server's clock.
using System;
using NetworkModule;
using Protocol;

namespace GameServer
{
    static class Lobby
    {
        /// <summary>CI_RequestNewsList(u64 lastSerial, u8 type) → IC_NewsList(type, u32 n, news) (News.cs).</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_RequestNewsList)]
        static void OnRequestNewsList(Session s, InPacket p)
        {
            ulong last = p.Decode8();
            byte type = p.Decode1();
            Social.SendNews(s, last, type);
        }

        /// <summary>CI_FriendInfoRequest → IC_FriendInfoResult(u32 n, n × FriendInfo) (Social.cs).</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_FriendInfoRequest)]
        static void OnFriendInfoRequest(Session s, InPacket p)
        {
            Social.SendFriends(s);
        }

        /// <summary>CI_RequestItemToFriendList → IC_RequestItemToFriendListResult(u32 n, n × (csn, item)) (Social.cs).</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_RequestItemToFriendList)]
        static void OnRequestItemToFriendList(Session s, InPacket p)
        {
            Social.SendRequests(s);
        }

        /// <summary>CI_InviteFriendListRequest → IC_InviteFriendListResult(sent, received) (Social.cs).</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_InviteFriendListRequest)]
        static void OnInviteFriendListRequest(Session s, InPacket p)
        {
            Social.SendInvites(s);
        }

        /// <summary>
        /// CI_InviteFacebookFriendRequest(u32 n, n×str fbId): the friends who play; none of them
        /// is a club here, so nothing changes and nothing is answered.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_InviteFacebookFriendRequest)]
        static void OnInviteFacebookFriendRequest(Session s, InPacket p)
        {
            uint n = p.Decode4();
            for (uint i = 0; i < n; i++) p.DecodeStr();
        }

        /// <summary>
        /// CI_UpdateGift(u8 checkBuyCash, u8 checkRedeem) → IC_NewUpdateGift(bought, redeemed,
        /// u32 total, u16 n, gifts). Nothing is ever paid or redeemed here, so both flags are 0;
        /// the gift box comes from Social.cs.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_UpdateGift)]
        static void OnUpdateGift(Session s, InPacket p)
        {
            Social.SendGiftBox(s, false, false);
        }

        /// <summary>CI_TrophyList → IC_NewTrophyListResult: the trophies of the club's ended seasons (Seasons.cs).</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_TrophyList)]
        static void OnTrophyList(Session s, InPacket p)
        {
            Seasons.SendTrophies(s);
        }

        /// <summary>CI_SeasonRewardPopupRequest(u32 csn) → IC_SeasonReward: the seasons ended since last asked (League.cs).</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_SeasonRewardPopupRequest)]
        static void OnSeasonRewardPopupRequest(Session s, InPacket p)
        {
            League.SendSeasonReward(s);
        }

        /// <summary>CI_LeagueInfo (the client's PvP-schedule timer) → IC_LeagueInfo, then the club's schedule (League.cs).</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_LeagueInfo)]
        static void OnLeagueInfo(Session s, InPacket p)
        {
            League.SendLeagueInfo(s);
            League.SendSchedule(s);
        }

        /// <summary>
        /// CI_CheckChangedDate (the client's timer, just before its midnight) → IC_CheckChangedDate(1)
        /// once the server's day has changed since the club's last login day: the new day counts as
        /// a login day (the daily login calendar and its popup) and the day's counts start again
        /// (IC_InitializeFPCooltime, team training resets and friendly matches hosted in
        /// IC_UpdateFreeData). Before that, 0: the client asks again 20 s later.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_CheckChangedDate)]
        static void OnCheckChangedDate(Session s, InPacket p)
        {
            var a = s.Account;
            if (a == null || !Social.CountLogin(a, Clock.Now)) { s.Send(EINTERCLIENT.IC_CheckChangedDate, o => o.Encode1(0)); return; }
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_InitializeFPCooltime);
            s.Send(EINTERCLIENT.IC_UpdateFreeData, o => Training.EncodeResetFreeData(o, a));
            s.Send(EINTERCLIENT.IC_UpdateFreeData, o => Friendly.EncodeFreeData(o, a));
            Social.SendDailyLogin(s, a, true);
            s.Send(EINTERCLIENT.IC_CheckChangedDate, o => o.Encode1(1));
        }

        /// <summary>Hours of one stamina step, as the client's timer waits them (PacketHandler.RegisterUpdateStamina).</summary>
        public const int StaminaHours = 3;
        /// <summary>Stamina every player gets back a step.</summary>
        public const int StaminaPerStep = 20;

        /// <summary>
        /// The whole stamina steps since the club's stamina time: each player gets StaminaPerStep
        /// back a step (up to 100) and the time moves on by the steps. Returns the steps.
        /// </summary>
        public static int Rest(Account a)
        {
            int steps = (int)((Clock.Now - a.StaminaUpdated).TotalHours / StaminaHours);
            if (steps <= 0) return 0;
            a.StaminaUpdated = a.StaminaUpdated.AddHours(steps * (double)StaminaHours);
            foreach (var x in a.Players) x.Stamina = (byte)Math.Min(100, x.Stamina + (long)steps * StaminaPerStep);
            return steps;
        }

        /// <summary>
        /// CI_UpdateStamina (the client's timer, three hours after the stamina time) → the steps due
        /// (Rest): IC_Update_Team (the players), IC_Update_Manager (the new stamina time), then
        /// IC_UpdateStamina(1), after which the client waits three hours from that time. No step
        /// due yet: IC_UpdateStamina(0), and the client asks again 20 s later.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_UpdateStamina)]
        static void OnUpdateStamina(Session s, InPacket p)
        {
            var a = s.Account;
            if (a == null || Rest(a) == 0) { s.Send(EINTERCLIENT.IC_UpdateStamina, o => o.Encode1(0)); return; }
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_Update_Team, o => LoginFlow.EncodeTeamInfo(o, a, s.Server.Data));
            s.Send(EINTERCLIENT.IC_Update_Manager, o => LoginFlow.EncodeUserInfo(o, a, s.Server.Data));
            s.Send(EINTERCLIENT.IC_UpdateStamina, o => o.Encode1(1));
        }

        /// <summary>CI_AliveAck(u32 code): the answer to IC_AliveReq.</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_AliveAck)]
        [Handles(Side.Login, ECLIENTINTER.CI_AliveAck)]
        static void OnAliveAck(Session s, InPacket p)
        {
            uint code = p.Decode4();
            if (code != s.LastAliveCode)
                s.Server.Log(string.Format("[{0}] alive ack {1}, expected {2}", s.Side, code, s.LastAliveCode));
        }

        /// <summary>CI_UpdateOption(u32 n, n×(u32 type, u32 value)): kept with the account and sent back in IC_DBUser.</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_UpdateOption)]
        static void OnUpdateOption(Session s, InPacket p)
        {
            uint n = p.Decode4();
            for (uint i = 0; i < n; i++)
            {
                int type = (int)p.Decode4();
                int value = (int)p.Decode4();
                if (s.Account != null) s.Account.Options[type] = value;
            }
            s.Server.Accounts.Save();
        }

        /// <summary>CI_EndTutorial(u32 skipped) → the club has finished the tutorial: IC_UpdateFreeData(TUTORIAL_MOBILE, 1).</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_EndTutorial)]
        static void OnEndTutorial(Session s, InPacket p)
        {
            p.Decode4();
            if (s.Account == null) return;
            s.Account.TutorialDone = true;
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_UpdateFreeData, o => LoginFlow.FreeDataEntry(o, FreeData.E_ID.TUTORIAL_MOBILE, 1));
        }
    }
}
