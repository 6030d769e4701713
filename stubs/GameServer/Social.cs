// Stand-in of the game server: friends, gifts and item requests, other managers' profiles and
// bots, another club's player, achievements; the social state of an account and the events,
// notices and roster update the stand-in runs. The other managers are a few clubs the stand-in
// keeps itself (not played by anyone); they invite a new club, accept invites, and send a gift
// and ask for an item as a friend would.
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkModule;
using Protocol;

namespace GameServer
{
    /// <summary>One gift in a gift box (GiftData).</summary>
    public sealed class Gift
    {
        public ulong Srl;
        public uint SenderCsn;
        public Constant.GIFT_TYPE Type;
        public int ItemId;
        public Constant.GIFT_SENDER_TYPE SenderType;
        public int StringId;
        public string SenderName = "", Message = "";
        public DateTime Received, Expire;
    }

    /// <summary>One news item (NewsData): type of tfdata/news, read flag, date, text parameters.</summary>
    public sealed class News
    {
        public ulong Srl;
        public byte Type;
        public bool Read;
        public DateTime Date;
        public List<string> Params = new List<string>();
    }

    /// <summary>The social part of an account's state.</summary>
    public sealed class SocialState
    {
        public List<uint> Friends = new List<uint>();
        /// <summary>Managers this club has invited and who have not answered yet.</summary>
        public List<uint> Invited = new List<uint>();
        /// <summary>Friend CSN → end of the cooldown of sending a gift to them / asking them for an item.</summary>
        public Dictionary<uint, DateTime> GiftCool = new Dictionary<uint, DateTime>();
        public Dictionary<uint, DateTime> RequestCool = new Dictionary<uint, DateTime>();
        /// <summary>Items friends asked this club for: friend CSN → item id (one per friend).</summary>
        public Dictionary<uint, int> Requests = new Dictionary<uint, int>();
        public List<Gift> Gifts = new List<Gift>();
        public List<News> News = new List<News>();
        public ulong NextSrl = 1;
        /// <summary>Daily counts (FreeData ids 6, 13, 14): id → (count, day of month).</summary>
        public Dictionary<int, int[]> Daily = new Dictionary<int, int[]>();
        /// <summary>True once the stand-in's managers have met this club.</summary>
        public bool Met;
        /// <summary>Achievements: type → steps done, and the progress last sent to the club; reward id (type*100+step) → taken.</summary>
        public Dictionary<int, int> Steps = new Dictionary<int, int>(), Told = new Dictionary<int, int>();
        public Dictionary<int, bool> Rewards = new Dictionary<int, bool>();
        /// <summary>Totals the achievements count: gifts sent, items asked for.</summary>
        public int GiftsSent, RequestsSent;
        /// <summary>What play has counted, by achievement type: matches played and won, goals, hat tricks, trainings, tour wins.</summary>
        public Dictionary<int, int> Counts = new Dictionary<int, int>();
        /// <summary>The roster update version last shown to the club.</summary>
        public int RosterVersion;
        /// <summary>Login events: event serial → rewards taken (in all, today), the day of the last.</summary>
        public Dictionary<int, int[]> EventRewards = new Dictionary<int, int[]>();
        /// <summary>Daily login: days counted (1..28 in the calendar), the last day counted (local date), whether today's reward is taken.</summary>
        public int LoginDays;
        public DateTime LastLogin;
        public bool LoginRewardTaken;
    }

    /// <summary>An event the stand-in runs (TFEvent), with the reward of a login event (TFEventReward).</summary>
    public sealed class GameEvent
    {
        public int Srl;
        public TFEvent.TFEventType Type;
        public string Title = "", Message = "", GiftMessage = "", Url = "", ArgStr = "";
        public int CountInPeriod = 1, CountPerDay = 1, LevelMin, LevelMax = 999;
        public DateTime Start, End;
        /// <summary>arg0..arg5; an open-client event: arg0 the scene (EventOpenClientScene), arg1 the id it opens.</summary>
        public int[] Args = new int[6];
        public int ItemId, ItemCount, Cash, Point, FP, Energy;
    }

    /// <summary>An admin notice (TFNotice): the banner shows it in slots of ShowMinutes between Start and End.</summary>
    public sealed class Notice
    {
        public int Srl;
        public string Title = "", Message = "";
        public byte Type;
        public DateTime Start, End;
        public int ShowMinutes = 10;
    }

    public sealed partial class Server
    {
        /// <summary>The events and notices the stand-in runs (set by its operator; sent on entering the lobby).</summary>
        public readonly List<GameEvent> Events = new List<GameEvent>();
        public readonly List<Notice> Notices = new List<Notice>();
        /// <summary>A roster update (players' levels changed in the tables): its version, the season's string id, the players.</summary>
        public int RosterVersion;
        public int RosterSeasonStringId;
        public readonly List<(int PlayerId, int Level)> RosterChanges = new List<(int, int)>();

        /// <summary>The game connection of a club, when it is online.</summary>
        public Session Online(uint csn)
        {
            lock (sessions)
                return sessions.FirstOrDefault(s => s.Side == Side.Game && s.Account != null && s.Account.Csn == csn);
        }
    }

    public static partial class Social
    {
        public const int GiftsPerDay = 30, FpGiftsPerDay = 10, RequestsPerDay = 30;
        /// <summary>FP a gift earns its sender (the first FpGiftsPerDay of a day) and an FP gift its receiver.</summary>
        public const uint FpPerGift = 10;
        public const int FpGiftItem = 130001;
        /// <summary>The gift box's message of a friend's gift ({0} the sender), of an FP gift ({1} the FP) and of the daily login reward.</summary>
        public const int GiftMessage = 170032, FpGiftMessage = 170033, LoginGiftMessage = 310006;
        public static readonly TimeSpan GiftCooldown = TimeSpan.FromHours(24), RequestCooldown = TimeSpan.FromHours(24), GiftLife = TimeSpan.FromDays(7);
        /// <summary>Ids of the stand-in's own managers.</summary>
        public const string OtherPrefix = "standin-manager-";
        static readonly string[] otherNames = { "Alder", "Birch", "Cedar" };

        // ---- the stand-in's managers and bots ----

        /// <summary>The stand-in's own managers, made on first use with a squad from the tables.</summary>
        public static List<Account> Others(Server server)
        {
            var list = new List<Account>();
            for (int i = 0; i < otherNames.Length; i++)
            {
                string id = OtherPrefix + (i + 1);
                var a = server.Accounts.ById(id);
                if (a == null)
                {
                    a = server.Accounts.Add(id, 2);
                    a.Created = true;
                    a.TutorialDone = true;
                    a.ClubName = otherNames[i] + " FC";
                    a.ManagerName = otherNames[i];
                    a.Level = (uint)(3 + i * 2);
                    a.Emblem = a.HomeJersey = a.AwayJersey = 1;
                    a.Registered = Clock.Now;
                    a.StaminaUpdated = Clock.Now;
                    a.BuildSquad(server.Data, new int[0], server.Settings.SquadSize);
                    // Each marks a star of his own to lend (his second best-scored player, the third, ...).
                    a.StarPlayerSrl = a.Players.OrderByDescending(p => server.Data.Players[p.PlayerId].ScoreSum).Skip(1 + i).First().Srl;
                    server.Accounts.Save();
                }
                list.Add(a);
            }
            return list;
        }

        public static bool IsOther(Account a) => a.Id != null && a.Id.StartsWith(OtherPrefix);

        /// <summary>
        /// A bot (negative CSN): a club the stand-in makes up from the tables on each request, the
        /// same for the same CSN.
        /// </summary>
        public static Account Bot(Server server, int csn)
        {
            var a = new Account { Id = "bot" + (-csn), Csn = (uint)csn, Created = true, ClubName = "Bot " + (-csn), ManagerName = "Bot " + (-csn), Level = 1, Registered = Clock.Now, StaminaUpdated = Clock.Now };
            a.BuildSquad(server.Data, new int[0], server.Settings.SquadSize);
            return a;
        }

        /// <summary>
        /// A preset team of the leagues (its CSN is its preset id) as a club: its name, country and
        /// players from the tables, made up on each request like a bot; null for no such team.
        /// </summary>
        public static Account PresetClub(Server server, uint csn)
        {
            var t = League.Presets(server).FirstOrDefault(p => p.Id == csn);
            if (t == null) return null;
            var a = new Account { Id = "preset" + csn, Csn = csn, Created = true, ClubName = t.Name, ManagerName = t.Name, Country = t.Country, Level = 1, Registered = Clock.Now, StaminaUpdated = Clock.Now };
            a.BuildSquad(server.Data, t.Players.Select(x => x.PlayerId), server.Settings.SquadSize);
            return a;
        }

        /// <summary>
        /// The first time a club asks for its friends, the stand-in's first manager invites it.
        /// Once friends, each stand-in manager sends a gift and asks for an item (once).
        /// </summary>
        static void Meet(Server server, Account me)
        {
            if (me.Social.Met || IsOther(me)) return;
            me.Social.Met = true;
            var first = Others(server)[0];
            if (!first.Social.Invited.Contains(me.Csn) && !me.Social.Friends.Contains(first.Csn))
                first.Social.Invited.Add(me.Csn);
            server.Accounts.Save();
        }

        static void OthersAct(Server server, Account me, Account other)
        {
            if (!IsOther(other)) return;
            AddGift(server, me, other, FpGiftItem);
            if (!me.Social.Requests.ContainsKey(other.Csn))
            {
                me.Social.Requests[other.Csn] = FpGiftItem;
                var s = server.Online(me.Csn);
                if (s != null) s.Send(EINTERCLIENT.IC_BroadcastToRequestItemToFriend, o => { o.Encode4(other.Csn); o.Encode4(FpGiftItem); });
            }
        }

        // ---- encoders ----

        /// <summary>FriendInfo.DecodeFrom, as `me` sees `f`.</summary>
        static void EncodeFriend(OutPacket o, Server server, Account me, Account f)
        {
            var now = Clock.Now;
            o.Encode4(f.Csn);
            o.EncodeStr(f.ManagerName);
            o.EncodeStr("0");                                       // Facebook id: none
            o.EncodeStr("");                                        // photo
            o.Encode1((byte)Constant.INVITE_FRIEND_TYPE.INVITE_FRIEND_TYPE_IN_GAME);
            o.Encode4(f.Level);
            o.Encode4(f.LeagueLevel);
            o.EncodeStr(f.ClubName);
            o.Encode4(f.Emblem);
            o.Encode4(f.HomeJersey);
            o.Encode4(f.AwayJersey);
            o.Encode4(f.TeamStat(server.Data));
            o.Encode4(f.LeagueId);                                  // normal, champions, cup league
            o.Encode4(0);
            o.Encode4(0);
            EncodeStarPlayer(o, server, f);
            o.Encode4(f.Country);
            o.EncodeStr("");                                        // recent friendly matches
            o.Encode4(0);                                           // wins, losses
            o.Encode4(0);
            o.Encode8(Left(me.Social.GiftCool, f.Csn, now));
            o.Encode8(Left(me.Social.RequestCool, f.Csn, now));
            o.Encode1(0);                                           // lent a player
            o.Encode8(Left(f.Social.GiftCool, me.Csn, now));
            o.Encode8((ulong)0);                                    // PvE friend player, friendly match cooldowns
            o.Encode8((ulong)0);
        }

        static ulong Left(Dictionary<uint, DateTime> cool, uint csn, DateTime now)
        {
            DateTime end;
            if (!cool.TryGetValue(csn, out end) || end <= now) return 0;
            return (ulong)(end - now).TotalSeconds;
        }

        /// <summary>StarPlayerInfo.DecodeFrom: the star player, or the best-scored player of the squad.</summary>
        static void EncodeStarPlayer(OutPacket o, Server server, Account a)
        {
            var p = a.Players.FirstOrDefault(x => x.Srl == a.StarPlayerSrl)
                ?? a.Players.OrderByDescending(x => server.Data.Players.TryGetValue(x.PlayerId, out var r) ? r.ScoreSum : 0).FirstOrDefault();
            GameData.PlayerRow row = null;
            if (p != null) server.Data.Players.TryGetValue(p.PlayerId, out row);
            o.Encode8(p != null ? p.Srl : 0);
            o.Encode4(p != null ? p.PlayerId : 0);
            for (int i = 0; i < 3; i++) o.Encode2(p != null ? p.Level[i] : (ushort)0);
            o.Encode4(row != null ? (uint)row.ScoreSum : 0);
            o.Encode2((ushort)(row != null ? row.Prefer1 : 0));
            o.Encode4(p != null ? p.SkillId : 0);
            o.Encode4(p != null ? p.SkillExp : 0);
            var attr = new F1SimulationEngine.TFPlayerVarAttr();
            for (int i = 0; p != null && row != null && i < 18; i++) attr.aScore[i] = (short)(row.Score[i] + p.Attr[i]);
            o.Encode2((ushort)attr.GetOffenseStatSum());
            o.Encode2((ushort)attr.GetDefenseStatSum());
            o.Encode2((ushort)attr.GetPMStatSum());
        }

        /// <summary>CFriendInviteInfo.DecodeFrom.</summary>
        static void EncodeInvite(OutPacket o, Account a)
        {
            o.Encode4(a.Csn);
            o.Encode4(a.Level);
            o.EncodeStr(a.ManagerName);
            o.EncodeStr("0");
            o.EncodeStr("");
            o.EncodeStr(a.ClubName);
        }

        /// <summary>GiftData.DecodeFrom.</summary>
        static void EncodeGift(OutPacket o, uint receiver, Gift g)
        {
            o.Encode8(g.Srl);
            o.Encode4(receiver);
            o.Encode4(g.SenderCsn);
            o.Encode4((uint)g.Type);
            o.Encode4(g.ItemId);
            o.Encode1((byte)g.SenderType);
            o.Encode4(-g.StringId);
            o.EncodeStr(g.SenderName);
            o.EncodeStr(g.Message);
            o.EncodeUtc(g.Received);
            o.EncodeUtc(g.Expire);
        }

        static void EncodeFree(OutPacket o, FreeData.E_ID id, int count, int day)
        {
            o.Encode4((uint)id);
            o.Encode4(count);
            o.Encode4(day);
            o.Encode4(0);
            o.EncodeStr("");
            o.Encode8((ulong)0);
        }

        /// <summary>Today's count of a daily limit (0 when last counted on another day).</summary>
        public static int Today(Account a, FreeData.E_ID id)
        {
            int[] v;
            return a.Social.Daily.TryGetValue((int)id, out v) && v[1] == Clock.Now.Day ? v[0] : 0;
        }

        static void Count(Session s, Account a, FreeData.E_ID id)
        {
            int n = Today(a, id) + 1;
            a.Social.Daily[(int)id] = new[] { n, Clock.Now.Day };
            s.Send(EINTERCLIENT.IC_UpdateFreeData, o => EncodeFree(o, id, n, Clock.Now.Day));
        }

        /// <summary>Resends a daily count unchanged (closes the gift popup and frees the input after a refusal).</summary>
        static void SendCount(Session s, Account a, FreeData.E_ID id)
        {
            s.Send(EINTERCLIENT.IC_UpdateFreeData, o => EncodeFree(o, id, Today(a, id), Clock.Now.Day));
        }

        static Account Club(Server server, uint csn)
        {
            var a = server.Accounts.ByCsn(csn);
            return a != null && a.Created ? a : null;
        }

        static void Money(Session s, Account a)
        {
            s.Send(EINTERCLIENT.IC_UpdateMoney, o => { o.Encode4(a.Cash); o.Encode4(a.Money); o.Encode4(a.FriendPoint); });
        }

        // ---- friends ----

        /// <summary>IC_FriendInfoResult: u32 n, n × FriendInfo (the answer to CI_FriendInfoRequest).</summary>
        public static void SendFriends(Session s)
        {
            var me = s.Account;
            if (me == null) { s.Send(EINTERCLIENT.IC_FriendInfoResult, o => o.Encode4(0)); return; }
            Meet(s.Server, me);
            var friends = me.Social.Friends.Select(c => Club(s.Server, c)).Where(f => f != null).ToList();
            s.Send(EINTERCLIENT.IC_FriendInfoResult, o =>
            {
                o.Encode4((uint)friends.Count);
                foreach (var f in friends) EncodeFriend(o, s.Server, me, f);
            });
        }

        /// <summary>IC_InviteFriendListResult: invites sent (n × CFriendInviteInfo), then invites received.</summary>
        public static void SendInvites(Session s)
        {
            var me = s.Account;
            if (me == null) { s.Send(EINTERCLIENT.IC_InviteFriendListResult, o => { o.Encode4(0); o.Encode4(0); }); return; }
            Meet(s.Server, me);
            var sent = me.Social.Invited.Select(c => Club(s.Server, c)).Where(f => f != null).ToList();
            var received = s.Server.Accounts.All.Where(a => a.Created && a.Social.Invited.Contains(me.Csn)).ToList();
            s.Send(EINTERCLIENT.IC_InviteFriendListResult, o =>
            {
                o.Encode4((uint)sent.Count);
                foreach (var a in sent) EncodeInvite(o, a);
                o.Encode4((uint)received.Count);
                foreach (var a in received) EncodeInvite(o, a);
            });
        }

        /// <summary>IC_RequestItemToFriendListResult: n × (u32 friend CSN, u32 item id).</summary>
        public static void SendRequests(Session s)
        {
            var me = s.Account;
            var list = me != null ? me.Social.Requests.Where(kv => me.Social.Friends.Contains(kv.Key)).ToList() : new List<KeyValuePair<uint, int>>();
            s.Send(EINTERCLIENT.IC_RequestItemToFriendListResult, o =>
            {
                o.Encode4((uint)list.Count);
                foreach (var kv in list) { o.Encode4(kv.Key); o.Encode4(kv.Value); }
            });
        }

        /// <summary>
        /// CI_InviteInGameFriendRequest(u32 csn) → IC_InviteInGameFriendResult(the invited
        /// manager). Inviting a manager who has invited this club makes them friends at once. The
        /// invited club, when online, gets IC_BroadcastToInviteInGameFriend; the stand-in's own
        /// managers accept at once.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_InviteInGameFriendRequest)]
        static void OnInvite(Session s, InPacket p)
        {
            var me = s.Account;
            var other = Club(s.Server, p.Decode4());
            if (me == null || other == null || other == me || me.Social.Friends.Contains(other.Csn) || me.Social.Invited.Contains(other.Csn))
                return;
            if (other.Social.Invited.Contains(me.Csn))
            {
                MakeFriends(s.Server, other, me, true);
                return;
            }
            me.Social.Invited.Add(other.Csn);
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_InviteInGameFriendResult, o => EncodeInvite(o, other));
            var os = s.Server.Online(other.Csn);
            if (os != null) os.Send(EINTERCLIENT.IC_BroadcastToInviteInGameFriend, o => EncodeInvite(o, me));
            if (IsOther(other)) MakeFriends(s.Server, me, other, true);
        }

        /// <summary>CI_AcceptInGameFriendRequest(u32 csn, u8 accept): answers an invite of that manager.</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_AcceptInGameFriendRequest)]
        static void OnAccept(Session s, InPacket p)
        {
            var me = s.Account;
            var inviter = Club(s.Server, p.Decode4());
            bool accept = p.Decode1() != 0;
            if (me == null || inviter == null || !inviter.Social.Invited.Contains(me.Csn)) return;
            MakeFriends(s.Server, inviter, me, accept);
        }

        /// <summary>
        /// Closes the invite of `inviter` to `invited`; when accepted they become friends. Each
        /// online side gets IC_BroadcastInvitedFriend(u8 accepted, FriendInfo of the other).
        /// </summary>
        static void MakeFriends(Server server, Account inviter, Account invited, bool accept)
        {
            inviter.Social.Invited.Remove(invited.Csn);
            invited.Social.Invited.Remove(inviter.Csn);
            if (accept)
            {
                if (!inviter.Social.Friends.Contains(invited.Csn)) inviter.Social.Friends.Add(invited.Csn);
                if (!invited.Social.Friends.Contains(inviter.Csn)) invited.Social.Friends.Add(inviter.Csn);
            }
            foreach (var (a, b) in new[] { (inviter, invited), (invited, inviter) })
            {
                var s = server.Online(a.Csn);
                if (s != null) s.Send(EINTERCLIENT.IC_BroadcastInvitedFriend, o => { o.Encode1((byte)(accept ? 1 : 0)); EncodeFriend(o, server, a, b); });
            }
            if (accept)
            {
                OthersAct(server, invited, inviter);
                OthersAct(server, inviter, invited);
                Achieve(server, inviter);
                Achieve(server, invited);
            }
            server.Accounts.Save();
        }

        /// <summary>
        /// CI_RemoveInGameFriendRequest(u32 csn) → IC_BroadcastToRemoveInGameFriend(csn) to this
        /// club, IC_BroadcastRemoveFriend(this CSN) to the other when online. Requests between
        /// them go too (IC_RemoveRequestItemResult to the side that had one).
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_RemoveInGameFriendRequest)]
        static void OnRemove(Session s, InPacket p)
        {
            var me = s.Account;
            uint csn = p.Decode4();
            if (me == null || !me.Social.Friends.Contains(csn)) return;
            me.Social.Friends.Remove(csn);
            bool asked = me.Social.Requests.Remove(csn), otherAsked = false;
            var other = s.Server.Accounts.ByCsn(csn);
            if (other != null)
            {
                other.Social.Friends.Remove(me.Csn);
                otherAsked = other.Social.Requests.Remove(me.Csn);
            }
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_BroadcastToRemoveInGameFriend, o => o.Encode4(csn));
            if (asked) s.Send(EINTERCLIENT.IC_RemoveRequestItemResult, o => o.Encode4(csn));
            var os = s.Server.Online(csn);
            if (os != null) os.Send(EINTERCLIENT.IC_BroadcastRemoveFriend, o => o.Encode4(me.Csn));
            if (os != null && otherAsked) os.Send(EINTERCLIENT.IC_RemoveRequestItemResult, o => o.Encode4(me.Csn));
        }

        // ---- gifts and item requests ----

        /// <summary>Puts a gift from `from` into `to`'s box; `to`, when online, gets IC_NewUpdateGiftReceived.</summary>
        static void AddGift(Server server, Account to, Account from, int itemId)
        {
            var g = new Gift
            {
                Srl = to.Social.NextSrl++,
                SenderCsn = from.Csn,
                Type = itemId == FpGiftItem ? Constant.GIFT_TYPE.E_GIFT_TYPE_FP : Constant.GIFT_TYPE.E_GIFT_TYPE_ITEM,
                // An FP gift carries its amount where an item gift carries the item id.
                ItemId = itemId == FpGiftItem ? (int)FpPerGift : itemId,
                SenderType = Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_FRIENDS,
                StringId = itemId == FpGiftItem ? FpGiftMessage : GiftMessage,
                SenderName = from.ManagerName,
                Received = Clock.Now,
                Expire = Clock.Now + GiftLife,
            };
            to.Social.Gifts.Add(g);
            var s = server.Online(to.Csn);
            if (s != null) s.Send(EINTERCLIENT.IC_NewUpdateGiftReceived, o => EncodeGift(o, to.Csn, g));
        }

        /// <summary>
        /// A gift or request to a friend may go: a friend, an item, within the day's count and off
        /// that friend's cooldown. Otherwise the day's count is sent again (it frees the client's input).
        /// </summary>
        static bool MayAsk(Session s, Account me, Account friend, int itemId, FreeData.E_ID counter, int perDay, Dictionary<uint, DateTime> cooldowns, DateTime now)
        {
            DateTime cool;
            if (friend != null && me.Social.Friends.Contains(friend.Csn) && itemId != 0 && Today(me, counter) < perDay
                && !(cooldowns.TryGetValue(friend.Csn, out cool) && cool > now)) return true;
            SendCount(s, me, counter);
            return false;
        }

        /// <summary>
        /// CI_SendGiftToFriend(u32 csn, u32 itemId, u8, u32, str). A friend off cooldown, within
        /// today's 30 gifts: the gift goes to the friend's box, the cooldown starts, the first 10
        /// gifts of a day earn FP, and an item the friend asked for is no longer asked. Answers
        /// IC_UpdateFreeData (the day's gift count; also after a refusal, which frees the input),
        /// IC_UpdateFriendInfo, IC_UpdateMoney.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_SendGiftToFriend)]
        static void OnSendGift(Session s, InPacket p)
        {
            var me = s.Account;
            uint csn = p.Decode4();
            int itemId = (int)p.Decode4();
            if (me == null) return;
            var friend = Club(s.Server, csn);
            var now = Clock.Now;
            if (!MayAsk(s, me, friend, itemId, FreeData.E_ID.GIVE_GIFT_COUNT_PER_DAY, GiftsPerDay, me.Social.GiftCool, now)) return;
            AddGift(s.Server, friend, me, itemId);
            me.Social.GiftCool[csn] = now + GiftCooldown;
            if (friend.Social.Requests.Remove(me.Csn))
                s.Server.Online(friend.Csn)?.Send(EINTERCLIENT.IC_RemoveRequestItemResult, o => o.Encode4(me.Csn));
            if (me.Social.Requests.Remove(csn))
                s.Send(EINTERCLIENT.IC_RemoveRequestItemResult, o => o.Encode4(csn));
            if (Today(me, FreeData.E_ID.GET_FP_COUNT_BY_SENDING_GIFT_PER_DAY) < FpGiftsPerDay)
            {
                Count(s, me, FreeData.E_ID.GET_FP_COUNT_BY_SENDING_GIFT_PER_DAY);
                me.FriendPoint += FpPerGift;
                Money(s, me);
            }
            Count(s, me, FreeData.E_ID.GIVE_GIFT_COUNT_PER_DAY);
            me.Social.GiftsSent++;
            Achieve(s.Server, me);
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_UpdateFriendInfo, o => EncodeFriend(o, s.Server, me, friend));
            s.Server.Online(friend.Csn)?.Send(EINTERCLIENT.IC_UpdateFriendInfo, o => EncodeFriend(o, s.Server, friend, me));
        }

        /// <summary>
        /// CI_RequestItemToFriend(u32 csn, u32 itemId): asks a friend for an item (within 30 a day,
        /// off cooldown). Answers IC_UpdateFreeData and IC_UpdateFriendInfo; the friend, when
        /// online, gets IC_BroadcastToRequestItemToFriend. The stand-in's managers send it at once.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_RequestItemToFriend)]
        static void OnRequestItem(Session s, InPacket p)
        {
            var me = s.Account;
            uint csn = p.Decode4();
            int itemId = (int)p.Decode4();
            if (me == null) return;
            var friend = Club(s.Server, csn);
            var now = Clock.Now;
            if (!MayAsk(s, me, friend, itemId, FreeData.E_ID.SEND_REQUEST_COUNT_PER_DAY, RequestsPerDay, me.Social.RequestCool, now)) return;
            me.Social.RequestCool[csn] = now + RequestCooldown;
            Count(s, me, FreeData.E_ID.SEND_REQUEST_COUNT_PER_DAY);
            me.Social.RequestsSent++;
            Achieve(s.Server, me);
            if (IsOther(friend))
                AddGift(s.Server, me, friend, itemId);
            else if (!friend.Social.Requests.ContainsKey(me.Csn))
            {
                friend.Social.Requests[me.Csn] = itemId;
                s.Server.Online(csn)?.Send(EINTERCLIENT.IC_BroadcastToRequestItemToFriend, o => { o.Encode4(me.Csn); o.Encode4(itemId); });
            }
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_UpdateFriendInfo, o => EncodeFriend(o, s.Server, me, friend));
        }

        /// <summary>CI_RemoveRequestItem(u32 csn): turns down a friend's request → IC_RemoveRequestItemResult(csn).</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_RemoveRequestItem)]
        static void OnRemoveRequest(Session s, InPacket p)
        {
            uint csn = p.Decode4();
            if (s.Account == null || !s.Account.Social.Requests.Remove(csn)) return;
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_RemoveRequestItemResult, o => o.Encode4(csn));
        }

        /// <summary>IC_NewUpdateGift(bought, redeemed, u32 total, u16 n, n × GiftData): the gift box without the expired gifts.</summary>
        public static void SendGiftBox(Session s, bool bought, bool redeemed)
        {
            var me = s.Account;
            s.Send(EINTERCLIENT.IC_NewUpdateGift, o =>
            {
                o.EncodeBoolean(bought);
                o.EncodeBoolean(redeemed);
                if (me != null) EncodeGiftBox(o, me);
                else { o.Encode4(0); o.Encode2((ushort)0); }
            });
        }

        /// <summary>GiftBoxManager.DecodeFrom (u32 total, u16 n, n × GiftData): the gift box without the expired gifts.</summary>
        public static void EncodeGiftBox(OutPacket o, Account me)
        {
            me.Social.Gifts.RemoveAll(g => g.Expire <= Clock.Now);
            o.Encode4((uint)me.Social.Gifts.Count);
            o.Encode2((ushort)me.Social.Gifts.Count);
            foreach (var g in me.Social.Gifts) EncodeGift(o, me.Csn, g);
        }

        /// <summary>
        /// CI_ProvideGift(u64 giftSrl, ...) → IC_ProvideGift(u32 itemId, u32 type, u32 result,
        /// u64 srl[, item: cash, point, then the item's own total]): takes a gift out of the box.
        /// Point, cash, FP and energy gifts (their amount in the item id) go to the club, an item
        /// (as many as the catalogue's item holds) into the inventory.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_ProvideGift)]
        static void OnProvideGift(Session s, InPacket p)
        {
            var me = s.Account;
            ulong srl = p.Decode8();
            var g = me?.Social.Gifts.FirstOrDefault(x => x.Srl == srl && x.Expire > Clock.Now);
            if (g == null)
            {
                s.Send(EINTERCLIENT.IC_ProvideGift, o => { o.Encode4(0); o.Encode4((uint)Constant.GIFT_TYPE.E_GIFT_TYPE_FP); o.Encode4((uint)ErrorCode.E_TYPE.ITEM_NO_INFO); o.Encode8(srl); });
                return;
            }
            me.Social.Gifts.Remove(g);
            uint total = 0;
            switch (g.Type)
            {
                case Constant.GIFT_TYPE.E_GIFT_TYPE_ITEM: total = (uint)AddItem(s, me, g.ItemId, ShopCatalogue.Find(g.ItemId)?.Count ?? 1); break;
                case Constant.GIFT_TYPE.E_GIFT_TYPE_POINT: me.Money += (uint)g.ItemId; break;
                case Constant.GIFT_TYPE.E_GIFT_TYPE_CASH: me.Cash += (uint)g.ItemId; break;
                case Constant.GIFT_TYPE.E_GIFT_TYPE_FP: me.FriendPoint += (uint)g.ItemId; break;
                case Constant.GIFT_TYPE.E_GIFT_TYPE_ENERGY: me.Energy += (uint)g.ItemId; break;
            }
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_ProvideGift, o =>
            {
                o.Encode4(g.ItemId);
                o.Encode4((uint)g.Type);
                o.Encode4((uint)ErrorCode.E_TYPE.ITEM_ERROR_CODE_BEGIN);
                o.Encode8(g.Srl);
                if (g.Type == Constant.GIFT_TYPE.E_GIFT_TYPE_ITEM)
                {
                    o.Encode4(me.Cash);
                    o.Encode4(me.Money);
                    o.Encode4(total);
                }
            });
            Money(s, me);
        }

        // ---- other managers ----

        /// <summary>
        /// CI_ManagerInfoDBRequest(u32 csn) → IC_NewOtherInfo: u8 1 + UserInfo, u8 1 + TeamInfo,
        /// u8 1 + CumulativeRecord (64 × u32), u8 1 + trophies (3 × u32 n=0) of a club or a preset
        /// team of the leagues; u8 0 for an unknown club.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_ManagerInfoDBRequest)]
        static void OnManagerInfo(Session s, InPacket p)
        {
            uint csn = p.Decode4();
            var a = Club(s.Server, csn) ?? PresetClub(s.Server, csn);
            s.Send(EINTERCLIENT.IC_NewOtherInfo, o =>
            {
                if (a == null) { o.Encode1(0); return; }
                o.Encode1(1);
                LoginFlow.EncodeUserInfo(o, a, s.Server.Data);
                o.Encode1(1);
                LoginFlow.EncodeTeamInfo(o, a, s.Server.Data);
                o.Encode1(1);
                for (int i = 0; i < 64; i++) o.Encode4(0);
                o.Encode1(1);
                for (int i = 0; i < 3; i++) o.Encode4(0);
            });
        }

        /// <summary>CI_RequestBotInfo(u32 negative csn) → IC_BotInfo: u8 1 + UserInfo, u8 1 + TeamInfo.</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_RequestBotInfo)]
        static void OnBotInfo(Session s, InPacket p)
        {
            int csn = (int)p.Decode4();
            s.Send(EINTERCLIENT.IC_BotInfo, o =>
            {
                if (csn >= 0) { o.Encode1(0); return; }
                var bot = Bot(s.Server, csn);
                o.Encode1(1);
                LoginFlow.EncodeUserInfo(o, bot, s.Server.Data);
                o.Encode1(1);
                LoginFlow.EncodeTeamInfo(o, bot, s.Server.Data);
            });
        }

        /// <summary>
        /// CI_FriendLeagueInfo(u32 csn, u32 leagueId, u8 type, u8) → IC_OtherLeagueInfo of the league,
        /// cup or champions league that club plays in (the one asked for, else the asker's, else any
        /// club's that holds it), or u16 100 + type when it plays none of that type.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_FriendLeagueInfo)]
        static void OnFriendLeagueInfo(Session s, InPacket p)
        {
            uint csn = p.Decode4();
            uint id = p.Decode4();
            byte type = p.Decode1();
            var leagues = s.Server.Accounts.All.Select(a => a.League).Where(l => l != null).OrderByDescending(l => l == s.Account?.League).ToList();
            if (type == (byte)Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)
            {
                var l = leagues.Where(x => x.Clubs.Any(c => c.Csn == csn)).OrderByDescending(x => x.Id == id).FirstOrDefault();
                if (l != null) { s.Send(EINTERCLIENT.IC_OtherLeagueInfo, o => League.EncodeOther(o, l, csn)); return; }
            }
            else
            {
                Func<LeagueState, CupState> of = x => type == (byte)Constant.LEAGUE_TYPE.LEAGUETYPE_CUP ? x.Cup : x.Champions;
                var c = leagues.Where(x => of(x)?.Season == x.Season).Select(of)
                    .Where(x => x.Clubs.Count >= 8 && x.Clubs.Any(k => k.Csn == csn)).OrderByDescending(x => x.Id == id).FirstOrDefault();
                if (c != null) { s.Send(EINTERCLIENT.IC_OtherLeagueInfo, o => Cup.EncodeOther(o, c, csn)); return; }
            }
            ushort none = type == (byte)Constant.LEAGUE_TYPE.LEAGUETYPE_CUP ? (ushort)Constant.LEAGUE_TYPE.LEAGUETYPE_NO_CUP
                : type == (byte)Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS ? (ushort)Constant.LEAGUE_TYPE.LEAGUETYPE_NO_CHAMPS
                : (ushort)Constant.LEAGUE_TYPE.LEAGUETYPE_NO_LEAGUE;
            s.Send(EINTERCLIENT.IC_OtherLeagueInfo, o => o.Encode2(none));
        }

        // ---- achievements ----

        /// <summary>A row of tfdata/achievement: id (type*100 + step), type, step, count to reach, rewards.</summary>
        public sealed class AchievementRow
        {
            public int Id, Type, Step, Count, Point, Cash, Exp;
            public int[] Items = new int[2], ItemCounts = new int[2];
        }

        static List<AchievementRow> achievements;

        public static List<AchievementRow> Achievements(Server server)
        {
            if (achievements != null) return achievements;
            var list = new List<AchievementRow>();
            foreach (var c in Rows(server, "achievement.txt"))
            {
                // id|name|icon|category|explain|condition|type|step|count|sign|item0|count0|item1|count1|point|cash|exp
                if (c.Length < 17) continue;
                list.Add(new AchievementRow
                {
                    Id = Int(c[0]), Type = Int(c[6]), Step = Int(c[7]), Count = Int(c[8]),
                    Items = new[] { Int(c[10]), Int(c[12]) }, ItemCounts = new[] { Int(c[11]), Int(c[13]) },
                    Point = Int(c[14]), Cash = Int(c[15]), Exp = Int(c[16]),
                });
            }
            return achievements = list;
        }

        /// <summary>The rows of a tfdata table ('~' rows, '|' columns).</summary>
        static IEnumerable<string[]> Rows(Server server, string file)
        {
            string path = System.IO.Path.Combine(server.Settings.ResourcesDir, "tfdata", file);
            if (!System.IO.File.Exists(path)) yield break;
            var rows = System.IO.File.ReadAllText(path).Split('~');
            for (int i = 0; i < rows.Length - 1; i++)
            {
                var row = rows[i].Trim('\r', '\n', ' ', '\t', '\uFEFF');
                if (row.Length > 0) yield return row.Split('|');
            }
        }

        static int Int(string v)
        {
            int n;
            return int.TryParse(v.Trim(), out n) ? n : 0;
        }

        /// <summary>What the club has reached in an achievement type, from its state or what play has counted (Counts).</summary>
        public static int Progress(Account a, Constant.E_ACHIEVEMENT_TYPE type)
        {
            switch (type)
            {
                case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_ADDED_FRIEND: return a.Social.Friends.Count;
                case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_GIFT_PRESENT_TO_FRIEND: return a.Social.GiftsSent;
                case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_REQUEST_PRESENT_FROM_FRIEND: return a.Social.RequestsSent;
                case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_MANAGER_LEVEL: return (int)a.Level;
                case Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_ATTENDENCE: return a.Social.LoginDays;
                default: int n; return a.Social.Counts.TryGetValue((int)type, out n) ? n : 0;
            }
        }

        /// <summary>Counts what play did (type, how many) and moves the achievements on.</summary>
        public static void Count(Server server, Account a, params (Constant.E_ACHIEVEMENT_TYPE Type, int N)[] done)
        {
            foreach (var (type, n) in done)
            {
                int had;
                a.Social.Counts.TryGetValue((int)type, out had);
                a.Social.Counts[(int)type] = had + n;
            }
            Achieve(server, a);
            server.Accounts.Save();
        }

        /// <summary>A match the club played out (a league match once, a tour stage): played, won, its goals, its players' hat tricks, a tour win.</summary>
        public static void CountMatch(Server server, Account a, MatchPlan plan, bool home, bool tour)
        {
            int mine = home ? plan.HomeGoal : plan.AwayGoal, theirs = home ? plan.AwayGoal : plan.HomeGoal;
            var record = MatchEngine.Record(plan, 0, 0, 0);
            int hatTricks = (home ? record.sHomeTeamRecord : record.sAwayTeamRecord).mRecordPlayer.Values.Count(p => p.nGoal >= 3);
            Count(server, a, (Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_TOTAL_MATCH_COUNT, 1), (Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_TOTAL_WIN_COUNT, mine > theirs ? 1 : 0),
                (Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_GOAL_FOR_COUNT, mine), (Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_HAT_TRICK_COUNT, hatTricks),
                (Constant.E_ACHIEVEMENT_TYPE.E_ACHIEVEMENT_TYPE_PVE_WIN_COUNT, tour && mine > theirs ? 1 : 0));
        }

        /// <summary>
        /// Moves each achievement type through the steps its progress has reached: a step done
        /// (type*100 + step) opens its reward. The online club gets IC_UpdateAchievementReward(1,
        /// id, 0) for each step done and IC_UpdateAchievement_201412 (type, step, value) for each
        /// type whose step or progress has changed since it was last told.
        /// </summary>
        public static void Achieve(Server server, Account a)
        {
            var s = server.Online(a.Csn);
            foreach (var type in Achievements(server).Select(r => r.Type).Distinct())
            {
                int step, told, value = Progress(a, (Constant.E_ACHIEVEMENT_TYPE)type);
                a.Social.Steps.TryGetValue(type, out step);
                a.Social.Told.TryGetValue(type, out told);
                int before = step;
                AchievementRow next;
                while ((next = Achievements(server).FirstOrDefault(r => r.Id == type * 100 + step + 1)) != null && value >= next.Count)
                {
                    step++;
                    a.Social.Rewards[next.Id] = false;
                    if (s != null) s.Send(EINTERCLIENT.IC_UpdateAchievementReward, o => { o.Encode4(1); o.Encode4(next.Id); o.Encode1(0); });
                }
                a.Social.Steps[type] = step;
                if (s != null && (step != before || value != told))
                {
                    a.Social.Told[type] = value;
                    s.Send(EINTERCLIENT.IC_UpdateAchievement_201412, o => { o.Encode4(type); o.Encode1((byte)step); o.Encode4(value); });
                }
            }
        }

        /// <summary>IC_AchievementList: u32 n × (u32 type, u8 step, u32 value), u32 n × (u32 reward id, u8 taken).</summary>
        public static void SendAchievements(Session s)
        {
            var a = s.Account;
            if (a == null) return;
            Achieve(s.Server, a);
            var types = Achievements(s.Server).Select(r => r.Type).Distinct().ToList();
            s.Send(EINTERCLIENT.IC_AchievementList, o =>
            {
                o.Encode4((uint)types.Count);
                foreach (var t in types)
                {
                    int step;
                    a.Social.Steps.TryGetValue(t, out step);
                    o.Encode4(t);
                    o.Encode1((byte)step);
                    o.Encode4(Progress(a, (Constant.E_ACHIEVEMENT_TYPE)t));
                }
                o.Encode4((uint)a.Social.Rewards.Count);
                foreach (var kv in a.Social.Rewards) { o.Encode4(kv.Key); o.Encode1((byte)(kv.Value ? 1 : 0)); }
            });
        }

        /// <summary>
        /// CI_RewardAchievement(u32 reward id): takes an open reward once. The items go into the
        /// inventory (IC_GetAchievementRewardItem(item, success, cash, point, count) each), the
        /// point, cash and manager exp to the club (IC_UpdateMoney, IC_Update_Manager), then
        /// IC_UpdateAchievementReward(0, id, 1). A reward not open or already taken is answered
        /// with IC_UpdateAchievementReward(0, id, taken) alone, which ends the client's wait.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_RewardAchievement)]
        static void OnRewardAchievement(Session s, InPacket p)
        {
            var a = s.Account;
            int id = (int)p.Decode4();
            if (a == null) return;
            bool taken;
            var row = Achievements(s.Server).FirstOrDefault(r => r.Id == id);
            if (row == null || !a.Social.Rewards.TryGetValue(id, out taken) || taken)
            {
                bool got = a.Social.Rewards.TryGetValue(id, out taken) && taken;
                s.Send(EINTERCLIENT.IC_UpdateAchievementReward, o => { o.Encode4(0); o.Encode4(id); o.Encode1((byte)(got ? 1 : 0)); });
                return;
            }
            a.Social.Rewards[id] = true;
            a.Money += (uint)row.Point;
            a.Cash += (uint)row.Cash;
            global::GameServer.Club.GainExp(s.Server, a, (uint)row.Exp);
            for (int i = 0; i < row.Items.Length; i++)
            {
                if (row.Items[i] == 0 || row.ItemCounts[i] <= 0) continue;
                int itemId = row.Items[i];
                int total = AddItem(s, a, itemId, row.ItemCounts[i]);
                s.Send(EINTERCLIENT.IC_GetAchievementRewardItem, o =>
                {
                    o.Encode4(itemId);
                    o.Encode4((uint)ErrorCode.E_TYPE.ITEM_ERROR_CODE_BEGIN);
                    o.Encode4(a.Cash);
                    o.Encode4(a.Money);
                    o.Encode4(total);
                });
            }
            s.Server.Accounts.Save();
            Money(s, a);
            s.Send(EINTERCLIENT.IC_Update_Manager, o => LoginFlow.EncodeUserInfo(o, a, s.Server.Data));
            s.Send(EINTERCLIENT.IC_UpdateAchievementReward, o => { o.Encode4(0); o.Encode4(id); o.Encode1(1); });
        }

        /// <summary>Adds items to the inventory by their item code and tells of it in the news; returns the new count.</summary>
        static int AddItem(Session s, Account a, int itemId, int count)
        {
            int code = (int)GameData.CodeOf(itemId), have;
            a.Items.TryGetValue(code, out have);
            a.Items[code] = have + count;
            AddNews(s.Server, a, Constant.NEWS_TYPE.E_NEWS_FITNESS_ITEM, count.ToString());
            return have + count;
        }

        // ---- another club's player (best players, ranking) ----

        /// <summary>CI_PlayerInfoDBRequest(u64 srl) → IC_OtherPlayerInfo(u64 srl, u8 found, PlayerInfo) from any club, a preset one's too.</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_PlayerInfoDBRequest)]
        static void OnPlayerInfo(Session s, InPacket p)
        {
            ulong srl = p.Decode8();
            Account owner = null;
            Player player = null;
            foreach (var a in s.Server.Accounts.All)
            {
                player = a.Players.FirstOrDefault(x => x.Srl == srl);
                if (player != null) { owner = a; break; }
            }
            // A preset club's player: the club's CSN (its preset id) tops his serial, as MatchEngine.TeamOf numbers its side.
            var preset = player == null ? League.Presets(s.Server).FirstOrDefault(t => t.Id == (int)(srl >> 24)) : null;
            if (preset != null && MatchEngine.TeamOf(s.Server, preset, (uint)preset.Id, 0).squad.TryGetValue((long)srl, out var m))
            {
                owner = new Account { Csn = (uint)preset.Id };
                player = new Player { Srl = srl, PlayerId = m.m_nPlayerID, Jersey = m.m_nJerseyNumber, Level = new ushort[] { 1, 1, 1 }, Fatigue = 0 };
            }
            s.Send(EINTERCLIENT.IC_OtherPlayerInfo, o =>
            {
                o.Encode8(srl);
                o.Encode1((byte)(player != null ? 1 : 0));
                if (player != null) LoginFlow.EncodePlayer(o, owner, player);
            });
        }
    }
}
