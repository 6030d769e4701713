// Stand-in of the game server: the login flow (maintenance check, account login or club creation,
// the move to the game server) and IC_DBUser, the whole state of a club as the client decodes it.
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkModule;
using Protocol;

namespace GameServer
{
    static class LoginFlow
    {
        static readonly Random random = new Random();

        // ---- maintenance connection (port 6255) ----

        /// <summary>CI_Version: u8 platform, u16 major, u16 minor. Answered only on the maintenance connection.</summary>
        [Handles(Side.Maintenance, ECLIENTINTER.CI_Version)]
        static void OnVersion(Session s, InPacket p)
        {
            byte platform = p.Decode1();
            ushort major = p.Decode2(), minor = p.Decode2();
            s.Server.Log(string.Format("[Maintenance] client version {0}.{1} platform {2}", major, minor, platform));
            byte result = s.Server.Settings.VersionResult;
            s.Send(EINTERCLIENT.IC_VersionCheck, o => o.Encode1(result));
        }

        /// <summary>The login and game connections also open with CI_Version; it is not answered there.</summary>
        [Handles(Side.Login, ECLIENTINTER.CI_Version)]
        [Handles(Side.Game, ECLIENTINTER.CI_Version)]
        static void OnVersionAgain(Session s, InPacket p)
        {
        }

        /// <summary>CI_CheckNotification(str email or id) → IC_ServerInfo("loginIp|dlcUri"), then IC_Notification(maintenance period).</summary>
        [Handles(Side.Maintenance, ECLIENTINTER.CI_CheckNotification)]
        static void OnCheckNotification(Session s, InPacket p)
        {
            p.DecodeStr();
            var set = s.Server.Settings;
            s.Send(EINTERCLIENT.IC_ServerInfo, o => o.EncodeStr(set.LoginIp + "|" + set.DlcUri));
            s.Send(EINTERCLIENT.IC_Notification, o => o.EncodeStr(set.Maintenance ?? ""));
        }

        // ---- login connection (config port) ----

        /// <summary>
        /// CI_AccountLogin: u8 accountType, str id, str id, str token, str fbId, str fbName,
        /// str pictureUrl, str email, str locale, str platform, str pushDeviceId, str uuid.
        /// A known club: IC_AccountLogin(0, id, csn) and IC_MigrateOut. Otherwise
        /// IC_AccountLogin(UserNotExist, type, csn, shop list) and wait for CI_NewChar.
        /// </summary>
        [Handles(Side.Login, ECLIENTINTER.CI_AccountLogin)]
        static void OnAccountLogin(Session s, InPacket p)
        {
            byte accountType = p.Decode1();
            string id = p.DecodeStr();
            p.DecodeStr();
            p.DecodeStr();                      // token
            p.DecodeStr();                      // facebook id
            string fbName = p.DecodeStr();
            s.Items["fbName"] = fbName;

            var store = s.Server.Accounts;
            var account = store.ById(id) ?? store.Add(id, accountType);
            s.Account = account;
            if (!account.Created)
            {
                s.Send(EINTERCLIENT.IC_AccountLogin, o =>
                {
                    o.Encode1((byte)ERRORCODE.RC_UserNotExist);
                    o.Encode1(accountType);
                    o.Encode4(account.Csn);
                    Shop.Encode(o, s.Server.Data);
                });
                return;
            }
            s.Send(EINTERCLIENT.IC_AccountLogin, o =>
            {
                o.Encode1((byte)ERRORCODE.RC_Success);
                o.EncodeStr(account.Id);
                o.Encode4(account.Csn);
            });
            MigrateOut(s, account);
        }

        /// <summary>
        /// CI_NewChar: str clubName, u32 uniform, u32 emblem, u32 homeJersey, u32 awayJersey,
        /// u8 n, n×u32 playerId, str managerName, u32 country → IC_NewChar(rc), then IC_MigrateOut.
        /// </summary>
        [Handles(Side.Login, ECLIENTINTER.CI_NewChar)]
        static void OnNewChar(Session s, InPacket p)
        {
            var account = s.Account;
            string clubName = p.DecodeStr().Trim();
            uint uniform = p.Decode4(), emblem = p.Decode4(), home = p.Decode4(), away = p.Decode4();
            int n = p.Decode1();
            var picked = new List<int>();
            for (int i = 0; i < n; i++) picked.Add((int)p.Decode4());
            string managerName = p.DecodeStr().Trim();
            uint country = p.Decode4();

            ERRORCODE rc = ERRORCODE.RC_Success;
            if (account == null || account.Created) rc = ERRORCODE.RC_InvalidClient;
            else if (clubName.Length == 0) rc = ERRORCODE.RC_InvalidClubName;
            else if (s.Server.Accounts.All.Any(a => a.Created && string.Equals(a.ClubName, clubName, StringComparison.OrdinalIgnoreCase))) rc = ERRORCODE.RC_DupNick;
            else if (s.Server.Data.Players.Count == 0) rc = ERRORCODE.RC_DBError;
            if (rc != ERRORCODE.RC_Success)
            {
                s.Send(EINTERCLIENT.IC_NewChar, o => o.Encode1((byte)rc));
                return;
            }

            var set = s.Server.Settings;
            if (managerName.Length == 0)
            {
                object fbName;
                managerName = s.Items.TryGetValue("fbName", out fbName) && (string)fbName != "0" && ((string)fbName).Length > 0 ? (string)fbName : clubName;
            }
            account.ClubName = clubName;
            account.ManagerName = managerName;
            account.Uniform = uniform;
            account.Emblem = emblem;
            account.HomeJersey = home;
            account.AwayJersey = away;
            account.Country = country;
            account.Money = set.StartMoney;
            account.Cash = set.StartCash;
            account.LeagueLevel = set.StartLeagueLevel;
            account.Energy = set.StartEnergy;
            account.Level = 1;
            account.Registered = Clock.Now;
            account.StaminaUpdated = s.Server.Now;
            account.TutorialDone = set.TutorialDone;
            account.BuildSquad(s.Server.Data, picked, set.SquadSize);
            account.GiveStartItems(s.Server.Data);
            MatchRoom.StartTour(s.Server, account);
            account.Created = true;
            s.Server.Accounts.Save();

            s.Send(EINTERCLIENT.IC_NewChar, o => o.Encode1((byte)ERRORCODE.RC_Success));
            MigrateOut(s, account);
        }

        /// <summary>IC_MigrateOut: u8 rc, str gameIp, u16 port, u32 CSN, u32 sessionKey (never 0).</summary>
        static void MigrateOut(Session s, Account account)
        {
            uint key;
            lock (random) do key = (uint)random.Next(1, int.MaxValue); while (key == 0);
            account.SessionKey = key;
            var server = s.Server;
            s.Send(EINTERCLIENT.IC_MigrateOut, o =>
            {
                o.Encode1((byte)ERRORCODE.RC_Success);
                o.EncodeStr(server.Settings.GameIp);
                o.Encode2((ushort)server.GamePort);
                o.Encode4(account.Csn);
                o.Encode4(key);
            });
        }

        // ---- game connection ----

        /// <summary>
        /// CI_MigrateIn: u32 CSN, u32 sessionKey, u8 accountType, then maybe a saved request
        /// (opcode + fields) to run after login. → IC_CharacterLogin(0, now UTC, bias 0),
        /// IC_LanguageInfoList, IC_DBUser, IC_EnterLobby.
        /// </summary>
        [Handles(Side.Game, ECLIENTINTER.CI_MigrateIn)]
        static void OnMigrateIn(Session s, InPacket p)
        {
            uint csn = p.Decode4();
            uint key = p.Decode4();
            p.Decode1();
            var account = s.Server.Accounts.ByCsn(csn);
            if (account == null || !account.Created || account.SessionKey == 0 || account.SessionKey != key)
            {
                s.Send(EINTERCLIENT.IC_CharacterLogin, o => o.Encode1((byte)ERRORCODE.RC_InvalidClient));
                return;
            }
            s.Account = account;
            // The energy and stamina that came back while away.
            Club.Recharge(s.Server, account);
            Lobby.Rest(account);
            s.Server.Accounts.Save();
            s.Send(EINTERCLIENT.IC_CharacterLogin, o =>
            {
                o.Encode1((byte)ERRORCODE.RC_Success);
                o.EncodeUtc(s.Server.Now);
                o.Encode4(0);
            });
            // The languages before IC_DBUser: its options apply the saved language only if it is on.
            Club.SendLanguages(s);
            s.Send(EINTERCLIENT.IC_DBUser, o => DbUser(o, account, s.Server.Data));
            s.Send(EINTERCLIENT.IC_TFSetting, Training.EncodeSettings);
            s.Send(EINTERCLIENT.IC_FeatureList, Training.EncodeFeatures);
            Training.SendRooms(s);
            s.Send(EINTERCLIENT.IC_EnterLobby);
            Social.EnterLobby(s);
            s.StartKeepAlive(s.Server.Settings.AliveSeconds);
            Club.StartEnergyClock(s);

            if (p.BytesAvalable >= 2)
                s.Server.Dispatch(s, p.Decode2(), p);
        }

        // ---- IC_DBUser ----

        /// <summary>The body of IC_DBUser, in the order of PacketHandler.OnDBUser's decoders.</summary>
        public static void DbUser(OutPacket o, Account a, GameData data)
        {
            EncodeUserInfo(o, a, data);
            EncodeTeamInfo(o, a, data);
            EncodeFreeData(o, a, data);
            Club.EncodeFinance(o, a);
            Shop.Encode(o, data, a);
            // Gift box (read and dropped here): total, u16 count.
            o.Encode4(0);
            o.Encode2((ushort)0);
            o.Encode4((uint)a.Options.Count);
            foreach (var kv in a.Options) { o.Encode4(kv.Key); o.Encode4(kv.Value); }
            o.Encode4((uint)a.Items.Count);
            foreach (var kv in a.Items) { o.Encode4(kv.Key); o.Encode4(kv.Value); }
            // Last season's rank in the three leagues: none.
            for (int i = 0; i < 3; i++) o.Encode4((int)Constant.LEAGUE_RANK_STATE.NO_RECORD);
        }

        /// <summary>UserInfo.Decodefrom; also the body of IC_Update_Manager.</summary>
        public static void EncodeUserInfo(OutPacket o, Account a, GameData data)
        {
            o.Encode4(a.Csn);
            o.EncodeStr(a.Id);
            o.Encode4(a.Country);
            o.Encode4(a.Emblem);
            o.Encode4(a.HomeJersey);
            o.Encode4(a.AwayJersey);
            o.EncodeStr(a.ClubName);
            o.Encode4(a.TeamStat(data));
            o.Encode1(0);                       // current formation slot (only one)
            o.Encode8(a.StarPlayerSrl);
            o.EncodeStr(a.ManagerName);
            o.Encode4(a.Level);
            o.Encode4(a.FriendPoint);
            o.Encode4(a.Energy);
            o.Encode4(a.Money);
            o.Encode4(a.Exp);
            o.Encode4(a.Cash);
            o.Encode8((ulong)Club.EnergyCooldown(data, a));   // energy cooldown seconds
            o.EncodeUtc(a.StaminaUpdated);
            for (int i = 0; i < 6; i++) o.Encode2((ushort)0);
            o.Encode4(a.LeagueId);              // league ids: normal, then four others
            for (int i = 1; i < 5; i++) o.Encode4(0);
            o.Encode4(a.LeagueLevel);
            o.Encode4((uint)a.TourClears.Count);  // tour: continent, the stage it plays now
            foreach (var kv in a.TourClears) { o.Encode4(kv.Key); o.Encode4(kv.Value); }
            o.Encode4((uint)a.Treasures.Count);   // treasures: id, opened
            foreach (var kv in a.Treasures) { o.Encode4(kv.Key); o.Encode1(kv.Value); }
            o.Encode2((ushort)0);               // tour country
            o.Encode8((ulong)0);                // last news serial
            o.Encode4(0);                       // fan base
            o.Encode4(0);                       // fan total
            o.Encode4(0);                       // max spectators
            o.Encode4(0);                       // facility spectator %
            o.Encode1(0);                       // pvp manager exp bonus %
            o.Encode1(0);                       // pvp income bonus %
            o.Encode4(0);                       // free youth player ids
            o.Encode4(0);
            o.Encode8((ulong)0);                // youth refresh seconds
            o.EncodeUtc(a.Registered);
            o.EncodeStr(a.Club.FacilityName);
            o.EncodeStr("");                    // latest time
        }

        /// <summary>TeamInfo.Decodefrom.</summary>
        public static void EncodeTeamInfo(OutPacket o, Account a, GameData data)
        {
            o.Encode1(1);                       // one formation
            o.Encode1(0);
            o.Encode4(a.FormationId);
            var inFormation = a.Players.Where(x => x.Slot >= 0).OrderBy(x => x.Slot).Take(18).ToList();   // in place order
            o.Encode4((uint)inFormation.Count);
            foreach (var x in inFormation) { o.Encode8(x.Srl); o.Encode4(x.Slot); }
            for (int i = 0; i < 11; i++) { o.Encode8(a.AutosubSrl[i]); o.Encode4(a.AutosubPos[i]); }     // autosub
            for (int i = 0; i < 10; i++) o.Encode8(a.AutosubOrder[i]);                                   // autosub order
            foreach (var order in a.Orders) o.Encode4(order);
            o.Encode1((byte)a.Players.Count);
            foreach (var x in a.Players) EncodePlayer(o, a, x);
            Training.EncodeCooldowns(o, a.TeamTrainingCool);
            Training.EncodeCooldowns(o, a.IndividualTrainingCool);
            League.EncodeBestPlayers(o, a);
            Scouting.EncodeAgents(o, a);        // agents, scouted players
            Club.EncodeFacilities(o, data, a, true);
            Club.EncodeFacilities(o, data, a, false);
            Scouting.EncodeYouth(o, a, data);   // youth players
            for (int i = 0; i < 62; i++) { o.Encode1(0); o.Encode4(0); }   // achievements
            o.Encode4(0);                       // achievement rewards
        }

        /// <summary>PlayerInfo.DecodeFrom.</summary>
        public static void EncodePlayer(OutPacket o, Account a, Player x)
        {
            o.Encode4(a.Csn);
            o.Encode8(x.Srl);
            o.Encode4(x.PlayerId);
            o.Encode1(x.Jersey);
            o.Encode2((ushort)0);
            for (int i = 0; i < 3; i++) o.Encode2(x.Level[i]);
            for (int i = 0; i < 3; i++) o.Encode4(x.Exp[i]);
            o.Encode1(x.Condition);
            o.Encode2(x.Fatigue);
            o.Encode1(x.Stamina);
            o.EncodeUtc(x.Recovery);
            o.Encode2(x.Morale);
            o.Encode1(x.Tendency);
            for (int i = 0; i < 3; i++) o.Encode2(x.UpPoint[i]);
            o.Encode4(x.SkillId);
            o.Encode4(x.SkillExp);
            for (int i = 0; i < 18; i++) o.Encode2(x.Attr[i]);
            for (int k = 0; k < 4; k++)         // league stats: PvE, league, champions, cup; this season's, then with the seasons before
            {
                var season = League.SeasonTally(a.League, k, a.Csn, x.Srl);
                o.Encode1(0);
                foreach (var t in new[] { season, season.Plus(x.Career[k]) })
                {
                    o.Encode2((ushort)t.Goals); o.Encode2((ushort)t.Assists); o.Encode2((ushort)t.Apps);
                    o.Encode4(t.Red); o.Encode4(t.Yellow); o.Encode4(t.Mom); o.Encode4(t.Rating);
                }
            }
            o.Encode1(0);                       // friend star
            long left = (long)(x.ContractEnd - Clock.Now).TotalSeconds;
            o.Encode8(left > 0 ? left : 0);
            o.Encode4(x.Lock);
            o.Encode4(x.Untradeable);
            o.Encode2(x.ContractDays);
            o.EncodeUtc(DateTime.MinValue);
        }

        /// <summary>FreeDataManager: u32 n × (u32 id, u32 a1, u32 a2, u32 a3, str a4, u64 a5).</summary>
        static void EncodeFreeData(OutPacket o, Account a, GameData data)
        {
            var list = new List<(FreeData.E_ID, uint)> { (FreeData.E_ID.LAST_PLAY_MANAGER_LEVEL, a.Club.LevelShown) };
            if (a.TutorialDone) list.Add((FreeData.E_ID.TUTORIAL_MOBILE, 1));
            var club = Club.FreeDataEntries(a, data);
            o.Encode4((uint)(list.Count + club.Count + 2));
            foreach (var (id, a1) in list) FreeDataEntry(o, id, a1);
            foreach (var (id, a4) in club) Club.FreeDataEntry(o, id, 0, a4);
            Training.EncodeResetFreeData(o, a);
            Friendly.EncodeFreeData(o, a);
        }

        public static void FreeDataEntry(OutPacket o, FreeData.E_ID id, uint a1)
        {
            o.Encode4((uint)id);
            o.Encode4(a1);
            o.Encode4(0);
            o.Encode4(0);
            o.EncodeStr("");
            o.Encode8((ulong)0);
        }
    }

    /// <summary>
    /// The shop catalogue as ShopManager.DecodeFrom reads it. It holds the jerseys and emblems
    /// given at start (tfdata/startpack), free, for a new club to pick from; the item code is the
    /// ItemCode block the id falls in (10001 a jersey, 20001 an emblem), the jersey/emblem id the
    /// rest (10001 → 1).
    /// </summary>
    static class Shop
    {
        public static void Encode(OutPacket o, GameData data, Account account = null)
        {
            var items = new List<(int id, ItemCode.E_CODE code, ItemInfo.E_CATEGORY_TYPE cat)>();
            foreach (var (id, count) in data.StartItems)
            {
                var code = GameData.CodeOf(id);
                if (items.Any(x => x.id == id)) continue;
                if (code == ItemCode.E_CODE.JERSEY) items.Add((id, code, ItemInfo.E_CATEGORY_TYPE.JERSEY));
                else if (code == ItemCode.E_CODE.EMBLEM) items.Add((id, code, ItemInfo.E_CATEGORY_TYPE.EMBLEM));
            }
            o.Encode4((uint)(items.Count + ShopCatalogue.Items.Count));
            int priority = 0;
            foreach (var it in items)
            {
                o.Encode4(it.id);
                o.Encode4((uint)it.code);
                // ItemInfo.DecodeFrom
                o.Encode4(it.id);
                o.Encode4((uint)it.code);
                o.Encode4(priority++);
                o.Encode4(it.id);                                   // name string id (the item's, sent negated)
                o.Encode4((uint)ItemInfo.E_SALE_TYPE.NORMAL);
                o.Encode4((uint)it.cat);
                o.Encode4((uint)ItemInfo.E_PRICE_TYPE.POINT);
                o.Encode4(0);                                       // price
                o.Encode4(0);                                       // discount %
                o.Encode4(1);                                       // count
                o.Encode4((uint)ItemInfo.E_COUNT_TYPE.UNIT);
                o.Encode4(0);                                       // short desc string id
                o.Encode4(0);                                       // long desc string id
                o.EncodeStr((it.id % 10000).ToString());            // icon: the jersey / emblem id
                o.Encode4(it.id % 10000);                           // jersey / emblem id
                o.EncodeUtc(DateTime.MinValue);                     // sale start
                o.EncodeUtc(DateTime.MinValue);                     // sale end
                o.EncodeBoolean(false);                             // gift
                o.EncodeBoolean(false);
                o.EncodeBoolean(false);                             // on sale in the shop list
                o.EncodeStr("");                                    // store sale ids
                o.EncodeStr("");
                for (int i = 0; i < (int)ItemInfo.E_REAL_MONEY_TYPE.NUM; i++) o.EncodeFloat(0f);
                o.EncodeBoolean(false);                             // limited
                o.EncodeBoolean(false);                             // package
            }
            ShopCatalogue.EncodeItems(o, account);
        }
    }
}
