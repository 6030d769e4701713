// Stand-in of the game server: news (tfdata/news types, kept with the account), the daily login
// calendar (tfdata/dailyloginreward), and what is pushed on entering the lobby: achievements,
// daily login, events and notices.
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkModule;
using Protocol;

namespace GameServer
{
    public static partial class Social
    {
        // ---- news ----

        /// <summary>
        /// Adds a news item of a tfdata/news type; the online club gets IC_NoticeAddNews and then
        /// asks for the news after its last one.
        /// </summary>
        public static void AddNews(Server server, Account a, Constant.NEWS_TYPE type, params string[] args)
        {
            a.Social.News.Add(new News { Srl = a.Social.NextSrl++, Type = (byte)type, Date = Clock.Now, Params = args.ToList() });
            server.Online(a.Csn)?.Send(EINTERCLIENT.IC_NoticeAddNews);
        }

        /// <summary>The first news of a club: three players of its starting eleven have joined.</summary>
        static void FirstNews(Server server, Account a)
        {
            if (a.Social.News.Count > 0 || a.Social.NextSrl > 1) return;
            // The text's first parameter is the player id (news.txt converts it to the name).
            foreach (var x in a.Players.Where(x => x.Slot >= 0 && x.Slot < (int)global::Position.SUB1).Take(3))
                a.Social.News.Add(new News { Srl = a.Social.NextSrl++, Type = (byte)Constant.NEWS_TYPE.E_NEWS_PLAYER_IN, Date = a.Registered, Params = { x.PlayerId.ToString() } });
        }

        /// <summary>
        /// CI_RequestNewsList(u64 lastSerial, u8 type) → IC_NewsList(type, u32 n, n × NewsData):
        /// REFRESH (0) all the club's news, ADD (1) those after lastSerial.
        /// NewsData: u64 srl, u8 type, u8 read, DateTime, u8 n, n × str.
        /// </summary>
        public static void SendNews(Session s, ulong after, byte type)
        {
            var a = s.Account;
            var list = new List<News>();
            if (a != null)
            {
                FirstNews(s.Server, a);
                list = a.Social.News.Where(n => type != (byte)ENUM_NEWSLIST_REQ_TYPE.ADD || n.Srl > after).ToList();
            }
            s.Send(EINTERCLIENT.IC_NewsList, o =>
            {
                o.Encode1(type);
                o.Encode4((uint)list.Count);
                foreach (var n in list)
                {
                    o.Encode8(n.Srl);
                    o.Encode1(n.Type);
                    o.EncodeBoolean(n.Read);
                    o.EncodeUtc(n.Date);
                    o.Encode1((byte)n.Params.Count);
                    foreach (var x in n.Params) o.EncodeStr(x);
                }
            });
        }

        static List<ulong> Serials(InPacket p)
        {
            uint n = p.Decode4();
            var list = new List<ulong>();
            for (uint i = 0; i < n; i++) list.Add(p.Decode8());
            return list;
        }

        /// <summary>CI_ReadNews(u32 n, n × u64 srl): marks news read. No answer.</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_ReadNews)]
        static void OnReadNews(Session s, InPacket p)
        {
            var read = Serials(p);
            if (s.Account == null) return;
            foreach (var n in s.Account.Social.News.Where(n => read.Contains(n.Srl))) n.Read = true;
            s.Server.Accounts.Save();
        }

        /// <summary>CI_DeleteNews(u32 n, n × u64 srl): deletes news. No answer.</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_DeleteNews)]
        static void OnDeleteNews(Session s, InPacket p)
        {
            var gone = Serials(p);
            if (s.Account == null) return;
            s.Account.Social.News.RemoveAll(n => gone.Contains(n.Srl));
            s.Server.Accounts.Save();
        }

        /// <summary>CI_LastRecvNews(u64 srl): the newest news the club has seen (sent back as the user info's last news serial; the stand-in keeps none). No answer.</summary>
        [Handles(Side.Game, ECLIENTINTER.CI_LastRecvNews)]
        static void OnLastRecvNews(Session s, InPacket p)
        {
            p.Decode8();
        }

        // ---- daily login ----

        /// <summary>The calendar of tfdata/dailyloginreward: (day, gift type, item id, quantity).</summary>
        static List<(int Day, int Type, int Item, int Count)> DailyRewards(Server server) =>
            Rows(server, "dailyloginreward.txt").Where(c => c.Length >= 5).Select(c => (Int(c[1]), Int(c[2]), Int(c[3]), Int(c[4]))).ToList();

        /// <summary>
        /// The first login of a day counts the next calendar day (after day 28 the calendar starts
        /// again) with its reward not yet taken. Returns whether it was a new day.
        /// </summary>
        public static bool CountLogin(Account a, DateTime today)
        {
            if (a.Social.LastLogin.Date == today.Date) return false;
            a.Social.LastLogin = today.Date;
            a.Social.LoginDays = a.Social.LoginDays % 28 + 1;
            a.Social.LoginRewardTaken = false;
            return true;
        }

        static void EncodeDaily(OutPacket o, Account a)
        {
            o.Encode4((uint)FreeData.E_ID.DAILY_LOGIN_REWARD);
            o.Encode4(a.Social.LoginDays);
            o.Encode4(0);
            o.Encode4(0);
            o.EncodeStr(a.Social.LoginRewardTaken ? "1" : "0");
            o.Encode8((ulong)0);
        }

        /// <summary>
        /// CI_CheckDailyLogin (the calendar was closed): today's reward goes into the gift box
        /// (sender: reward, with its message) once; IC_UpdateFreeData(DAILY_LOGIN_REWARD) marks it taken.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_CheckDailyLogin)]
        static void OnCheckDailyLogin(Session s, InPacket p)
        {
            var a = s.Account;
            if (a == null || a.Social.LoginDays == 0 || a.Social.LoginRewardTaken) return;
            a.Social.LoginRewardTaken = true;
            var r = DailyRewards(s.Server).FirstOrDefault(x => x.Day == a.Social.LoginDays);
            if (r.Day != 0)
            {
                var g = new Gift
                {
                    Srl = a.Social.NextSrl++,
                    Type = (Constant.GIFT_TYPE)r.Type,
                    ItemId = r.Type == (int)Constant.GIFT_TYPE.E_GIFT_TYPE_ITEM ? r.Item : r.Count,
                    SenderType = Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_REWARD,
                    StringId = LoginGiftMessage,
                    Received = Clock.Now,
                    Expire = Clock.Now + GiftLife,
                };
                a.Social.Gifts.Add(g);
                s.Send(EINTERCLIENT.IC_NewUpdateGiftReceived, o => EncodeGift(o, a.Csn, g));
            }
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_UpdateFreeData, o => EncodeDaily(o, a));
        }

        // ---- events and notices ----

        /// <summary>
        /// The events, notices and roster update the operator gives in events.txt of the data
        /// folder, read again each time a club enters the lobby ('~' rows, '|' columns, dates
        /// yyyy-MM-dd HH:mm on the server's clock, UTC; missing columns keep their defaults):
        ///   event|srl|type|start|end|title|message|point|cash|FP|energy|item|count|arg0|arg1
        ///   notice|srl|start|end|minutes a slot|title|message
        ///   roster|version|season string id|player id|level|player id|level...
        /// Without the file the lists stay as they are.
        /// </summary>
        public static void LoadEvents(Server server)
        {
            string path = System.IO.Path.Combine(server.Settings.DataDir, "events.txt");
            if (!System.IO.File.Exists(path)) return;
            server.Events.Clear();
            server.Notices.Clear();
            server.RosterChanges.Clear();
            foreach (var row in System.IO.File.ReadAllText(path).Split('~'))
            {
                var c = row.Trim().Split('|').Select(x => x.Trim()).ToArray();
                Func<int, int> n = i => i < c.Length ? Int(c[i]) : 0;
                Func<int, string> str = i => i < c.Length ? c[i] : "";
                Func<int, DateTime> date = i => DateTime.ParseExact(str(i), "yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture,
                    System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal);
                if (c[0] == "event")
                    server.Events.Add(new GameEvent { Srl = n(1), Type = (TFEvent.TFEventType)n(2), Start = date(3), End = date(4), Title = str(5), Message = str(6),
                        Point = n(7), Cash = n(8), FP = n(9), Energy = n(10), ItemId = n(11), ItemCount = n(12), Args = new[] { n(13), n(14), 0, 0, 0, 0 } });
                else if (c[0] == "notice")
                    server.Notices.Add(new Notice { Srl = n(1), Start = date(2), End = date(3), ShowMinutes = n(4), Title = str(5), Message = str(6) });
                else if (c[0] == "roster")
                {
                    server.RosterVersion = n(1);
                    server.RosterSeasonStringId = n(2);
                    for (int i = 3; i + 1 < c.Length; i += 2) server.RosterChanges.Add((n(i), n(i + 1)));
                }
            }
        }

        /// <summary>
        /// IC_EventList: u32 n × TFEvent (srl, type, title, message, gift message, url, count in
        /// period, count a day, level min, max, start, end, arg string, 6 args), u32 n ×
        /// TFEventReward (srl, item, count, cash, point, FP, energy, 5 × (type, item, count, 0)).
        /// </summary>
        public static void SendEvents(Session s)
        {
            var events = s.Server.Events.Where(e => e.End > Clock.Now).ToList();
            s.Send(EINTERCLIENT.IC_EventList, o =>
            {
                o.Encode4((uint)events.Count);
                foreach (var e in events)
                {
                    o.Encode4(e.Srl);
                    o.Encode4((uint)e.Type);
                    o.EncodeStr(e.Title);
                    o.EncodeStr(e.Message);
                    o.EncodeStr(e.GiftMessage);
                    o.EncodeStr(e.Url);
                    o.Encode4(e.CountInPeriod);
                    o.Encode4(e.CountPerDay);
                    o.Encode4(e.LevelMin);
                    o.Encode4(e.LevelMax);
                    o.EncodeUtc(e.Start);
                    o.EncodeUtc(e.End);
                    o.EncodeStr(e.ArgStr);
                    for (int i = 0; i < 6; i++) o.Encode4(e.Args[i]);
                }
                var rewarded = events.Where(e => e.Type == TFEvent.TFEventType.TFEvent_Login).ToList();
                o.Encode4((uint)rewarded.Count);
                foreach (var e in rewarded)
                {
                    o.Encode4(e.Srl);
                    o.Encode4(e.ItemId);
                    o.Encode4(e.ItemCount);
                    o.Encode4(e.Cash);
                    o.Encode4(e.Point);
                    o.Encode4(e.FP);
                    o.Encode4(e.Energy);
                    for (int i = 0; i < TFEventReward.RandomRewardCnt; i++) { o.Encode4(0); o.Encode4(0); o.Encode4(0); o.Encode4(0); }
                }
            });
        }

        /// <summary>
        /// A login event running now, for the club's level, within its counts (in the period, a
        /// day) gives its reward on entering the lobby: IC_EventReward(srl, u8 gift type, u32 item,
        /// u32 count, u8 random 0) and IC_UpdateMoney.
        /// </summary>
        static void LoginEventRewards(Session s, Account a)
        {
            var now = Clock.Now;
            foreach (var e in s.Server.Events.Where(e => e.Type == TFEvent.TFEventType.TFEvent_Login && e.Start <= now && now < e.End
                && a.Level >= e.LevelMin && a.Level <= e.LevelMax))
            {
                int[] got;
                if (!a.Social.EventRewards.TryGetValue(e.Srl, out got)) got = new int[3];
                if (got[2] != Clock.Now.Day) { got[1] = 0; got[2] = Clock.Now.Day; }
                if (got[0] >= e.CountInPeriod || got[1] >= e.CountPerDay) continue;
                got[0]++;
                got[1]++;
                a.Social.EventRewards[e.Srl] = got;
                a.Cash += (uint)e.Cash;
                a.Money += (uint)e.Point;
                a.FriendPoint += (uint)e.FP;
                a.Energy += (uint)e.Energy;
                if (e.ItemId != 0) AddItem(s, a, e.ItemId, e.ItemCount);
                var (type, item, count) = e.ItemId != 0 ? (Constant.GIFT_TYPE.E_GIFT_TYPE_ITEM, e.ItemId, e.ItemCount)
                    : e.Cash != 0 ? (Constant.GIFT_TYPE.E_GIFT_TYPE_CASH, 0, e.Cash)
                    : e.FP != 0 ? (Constant.GIFT_TYPE.E_GIFT_TYPE_FP, 0, e.FP)
                    : e.Energy != 0 ? (Constant.GIFT_TYPE.E_GIFT_TYPE_ENERGY, 0, e.Energy)
                    : (Constant.GIFT_TYPE.E_GIFT_TYPE_POINT, 0, e.Point);
                s.Send(EINTERCLIENT.IC_EventReward, o => { o.Encode4(e.Srl); o.Encode1((byte)type); o.Encode4(item); o.Encode4(count); o.Encode1(0); });
                Money(s, a);
            }
        }

        /// <summary>IC_NoticeList: u32 n × TFNotice (srl, title, u8 type, message, start, end, u32 minutes a slot).</summary>
        public static void SendNotices(Session s)
        {
            var notices = s.Server.Notices.Where(n => n.End > Clock.Now).ToList();
            s.Send(EINTERCLIENT.IC_NoticeList, o =>
            {
                o.Encode4((uint)notices.Count);
                foreach (var n in notices)
                {
                    o.Encode4(n.Srl);
                    o.EncodeStr(n.Title);
                    o.Encode1(n.Type);
                    o.EncodeStr(n.Message);
                    o.EncodeUtc(n.Start);
                    o.EncodeUtc(n.End);
                    o.Encode4(n.ShowMinutes);
                }
            });
        }

        // ---- entering the lobby ----

        /// <summary>
        /// After IC_EnterLobby: the day's counts (FreeData), the achievements, the events and
        /// notices with the login events' rewards, a roster update not yet shown, and on the first login of a day the daily login calendar (IC_DailyLoginRewardList, the FreeData,
        /// IC_DailyLogin, which opens the popup).
        /// </summary>
        public static void EnterLobby(Session s)
        {
            var a = s.Account;
            if (a == null) return;
            LoadEvents(s.Server);
            foreach (var id in new[] { FreeData.E_ID.GIVE_GIFT_COUNT_PER_DAY, FreeData.E_ID.GET_FP_COUNT_BY_SENDING_GIFT_PER_DAY, FreeData.E_ID.SEND_REQUEST_COUNT_PER_DAY })
                if (Today(a, id) > 0) SendCount(s, a, id);
            bool newDay = CountLogin(a, Clock.Now);
            SendAchievements(s);
            SendEvents(s);
            SendNotices(s);
            LoginEventRewards(s, a);
            if (s.Server.RosterVersion > a.Social.RosterVersion && s.Server.RosterChanges.Count > 0)
            {
                // IC_RosterVersionChanged: u32 season string id, u32 n × (u32 player id, u32 level).
                a.Social.RosterVersion = s.Server.RosterVersion;
                s.Send(EINTERCLIENT.IC_RosterVersionChanged, o =>
                {
                    o.Encode4(s.Server.RosterSeasonStringId);
                    o.Encode4((uint)s.Server.RosterChanges.Count);
                    foreach (var (id, level) in s.Server.RosterChanges) { o.Encode4(id); o.Encode4(level); }
                });
            }
            s.Server.Accounts.Save();
            SendDailyLogin(s, a, newDay);
        }

        /// <summary>The daily login calendar (IC_DailyLoginRewardList, the FreeData), and on a new day or with the day's reward not taken IC_DailyLogin, which opens it.</summary>
        public static void SendDailyLogin(Session s, Account a, bool newDay)
        {
            if (a.Social.LoginDays == 0) return;
            var rewards = DailyRewards(s.Server);
            var now = Clock.Now;
            s.Send(EINTERCLIENT.IC_DailyLoginRewardList, o =>
            {
                o.Encode4((uint)rewards.Count);
                foreach (var r in rewards)
                {
                    o.Encode2((ushort)now.Year);
                    o.Encode2((ushort)now.Month);
                    o.Encode2((ushort)r.Day);
                    o.Encode4(r.Type);
                    o.Encode4(r.Item);
                    o.Encode4(r.Count);
                }
            });
            s.Send(EINTERCLIENT.IC_UpdateFreeData, o => EncodeDaily(o, a));
            if (newDay || !a.Social.LoginRewardTaken) s.Send(EINTERCLIENT.IC_DailyLogin);
        }
    }
}
