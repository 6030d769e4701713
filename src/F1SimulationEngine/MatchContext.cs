/*
 * Holds the shared state of a match in progress: the players currently involved, a position, and
 * card, injury, stamina and playing-time maps keyed by player serial, plus the score and shootout
 * counters. The copy constructor makes an independent copy of the players and maps. The
 * eligibility checks read the card and injury maps to decide who can play or come on. EncodeInto
 * and DecodeFrom write and read a fixed field order, so both must change together. Fields they
 * skip (stamina values, shootout counters and lists, and the event-state slots) keep whatever the
 * receiving object already held.
 */
using System;
using System.Collections.Generic;

namespace F1SimulationEngine {
    [Serializable]
    public partial class MatchContext {
        /// <summary>
        /// The card and injury maps are keyed by m_nPlayerSrl, which is how HasRedCard and
        /// IsReasonablePlayer look them up.
        /// </summary>
        public Dictionary<long, Card> mYellowCardMap;
        public Dictionary<long, Card> mRedCardMap;
        public Dictionary<long, Injury> mInjuryMap;
        public Dictionary<long, short> mStaminaMap;
        public Dictionary<long, float> mStaminaValueMap;
        public Dictionary<long, short> mPlayingTimeMap;

        /// <summary>
        /// Starts with empty maps and lists, zero score and shootout counters, and a zero position;
        /// playerA, playerB and OppoPlayer stay null until set.
        /// </summary>
        public MatchContext() {
            Pos = Vector2.zero;

            mYellowCardMap = new Dictionary<long, Card>();
            mRedCardMap = new Dictionary<long, Card>();
            mInjuryMap = new Dictionary<long, Injury>();
            mStaminaMap = new Dictionary<long, short>();
            mStaminaValueMap = new Dictionary<long, float>();
            mPlayingTimeMap = new Dictionary<long, short>();

            ShootoutHomePlayerList = new List<long>();
            ShootoutAwayPlayerList  = new List<long>();

            HomeShootoutRound = 0;
            AwayShootoutRound = 0;
            HomeShootoutGoal = 0;
            AwayShootoutGoal = 0;

			HomeGoal = 0;
			AwayGoal = 0;
        }
        
        /// <summary>
        /// playerB and OppoPlayer may be null and are then left null; the players that exist are
        /// copied with the CMatchPlayer copy constructor.
        /// </summary>
        public MatchContext(MatchContext _context) {
            nKickoffCSN = _context.nKickoffCSN;
			playerA = new CMatchPlayer(_context.playerA);

			if (_context.playerB == null) {
				playerB = null;
			}
			else {
				playerB = new CMatchPlayer(_context.playerB);
			}

            if (_context.OppoPlayer == null) {
				OppoPlayer = null;
			}
			else {
				OppoPlayer = new CMatchPlayer(_context.OppoPlayer);
			}
            Pos = new Vector2(_context.Pos);
            RYCard = _context.RYCard;
            bInjury = _context.bInjury;

            // Each map is rebuilt entry by entry, so adding or removing entries on the copy does
            // not affect the source context.
            mYellowCardMap = new Dictionary<long, Card>();
            foreach (KeyValuePair<long, Card> item in _context.mYellowCardMap) {
                mYellowCardMap.Add(item.Key, item.Value);
            }

            mRedCardMap = new Dictionary<long, Card>();
            foreach (KeyValuePair<long, Card> item in _context.mRedCardMap) {
                mRedCardMap.Add(item.Key, item.Value);
            }

            mInjuryMap = new Dictionary<long, Injury>();
            foreach (KeyValuePair<long, Injury> item in _context.mInjuryMap) {
                mInjuryMap.Add(item.Key, item.Value);
            }

            mStaminaMap = new Dictionary<long, short>();
            foreach (KeyValuePair<long, short> item in _context.mStaminaMap) {
                mStaminaMap.Add(item.Key, item.Value);
            }

            mStaminaValueMap = new Dictionary<long, float>();
            foreach (KeyValuePair<long, float> item in _context.mStaminaValueMap) {
                mStaminaValueMap.Add(item.Key, item.Value);
            }

            mPlayingTimeMap = new Dictionary<long, short>();
            foreach (KeyValuePair<long, short> item in _context.mPlayingTimeMap) {
                mPlayingTimeMap.Add(item.Key, item.Value);
            }
            
            // The shootout player lists start empty on the copy; only the shootout round and goal
            // counters carry over.
            ShootoutHomePlayerList = new List<long>();
            ShootoutAwayPlayerList = new List<long>();

			HomeGoal = _context.HomeGoal;
			AwayGoal = _context.AwayGoal;

            HomeShootoutRound = _context.HomeShootoutRound;
            AwayShootoutRound = _context.AwayShootoutRound;
            HomeShootoutGoal = _context.HomeShootoutGoal;
            AwayShootoutGoal = _context.AwayShootoutGoal;
        }

        /// <summary>
        /// A substitute qualifies when it is not in the Injury state, is placed at or after
        /// SUB_BEGIN, and has no injury days left; the card and injury maps are not consulted here.
        /// </summary>
        public bool IsReasonableSubPlayer(CMatchPlayer pPlayer) {
            if (pPlayer.m_state == (byte)CMatchPlayer.State.Injury)
                return false;
            if (pPlayer.m_nPosition < (byte)Position.SUB_BEGIN)
                return false;
            if (pPlayer.InjuryDays > 0)
                return false;

            return true;
        }

        /// <summary>
        /// A starting player qualifies when it is not in the Injury state, is placed before
        /// SUB_BEGIN, is not sent off per HasRedCard, and is absent from mInjuryMap with no injury
        /// days. Any one failure returns false.
        /// </summary>
        public bool IsReasonablePlayer(CMatchPlayer pPlayer) {
            if (pPlayer.m_state == (byte)CMatchPlayer.State.Injury)
                return false;
            if (pPlayer.m_nPosition >= (byte)Position.SUB_BEGIN)
                return false;
            if (HasRedCard(pPlayer))
                return false;
            if (mInjuryMap.ContainsKey(pPlayer.m_nPlayerSrl) || pPlayer.InjuryDays > 0)
                return false;

            return true;
        }

        /// <summary>
        /// A player counts as sent off with RED in the red map or YELLOW2 in the yellow map; a
        /// single YELLOW entry returns false. ContainsKey guards each indexer, so a player with no
        /// entry never throws.
        /// </summary>
        public bool HasRedCard(CMatchPlayer pPlayer) {
            if (mRedCardMap.ContainsKey(pPlayer.m_nPlayerSrl) && mRedCardMap[pPlayer.m_nPlayerSrl] == Card.RED)
                return true;

            if (mYellowCardMap.ContainsKey(pPlayer.m_nPlayerSrl) && mYellowCardMap[pPlayer.m_nPlayerSrl] == Card.YELLOW2)
                return true;

            return false;
        }

        #region Network Interface
        /// <summary>
        /// Layout: a 4-byte kickoff CSN and playerA come first. playerB and OppoPlayer each follow
        /// as a 1-byte presence flag (0 absent, 1 present) and then the player. Pos, RYCard and
        /// bInjury come after them.
        /// </summary>
        public void EncodeInto(NetworkModule.OutPacket oPacket) {
            oPacket.Encode4(nKickoffCSN);
            playerA.EncodeInto(oPacket);
            if (playerB == null) {
                oPacket.Encode1(0);
            }
            else {
                oPacket.Encode1(1);
                playerB.EncodeInto(oPacket);
            }

            if (OppoPlayer == null) {
                oPacket.Encode1(0);
            }
            else {
                oPacket.Encode1(1);
                OppoPlayer.EncodeInto(oPacket);
            }
            Pos.EncodeInto(oPacket);
            oPacket.Encode1(RYCard);
            oPacket.Encode1(bInjury);

            // Each map is written as a 2-byte count, then per entry an 8-byte key and the value: 1
            // byte for cards and injuries, 2 bytes for stamina and playing time. mStaminaValueMap
            // is not sent. The count is cast to short, so a map can carry at most 32767 entries.
            oPacket.Encode2((short)mYellowCardMap.Count);
            foreach (KeyValuePair<long, Card> item in mYellowCardMap) {
                oPacket.Encode8(item.Key);
                oPacket.Encode1((byte)item.Value);
            }
            oPacket.Encode2((short)mRedCardMap.Count);
            foreach (KeyValuePair<long, Card> item in mRedCardMap) {
                oPacket.Encode8(item.Key);
                oPacket.Encode1((byte)item.Value);
            }
            oPacket.Encode2((short)mInjuryMap.Count);
            foreach (KeyValuePair<long, Injury> item in mInjuryMap) {
                oPacket.Encode8(item.Key);
                oPacket.Encode1((byte)item.Value);
            }
            oPacket.Encode2((short)mStaminaMap.Count);
            foreach (KeyValuePair<long, short> item in mStaminaMap) {
                oPacket.Encode8(item.Key);
                oPacket.Encode2(item.Value);
            }
            oPacket.Encode2((short)mPlayingTimeMap.Count);
            foreach (KeyValuePair<long, short> item in mPlayingTimeMap) {
                oPacket.Encode8(item.Key);
                oPacket.Encode2(item.Value);
            }
            // The score closes the packet, one byte per side.
            oPacket.Encode1(HomeGoal);
            oPacket.Encode1(AwayGoal);
        }

        /// <summary>
        /// Reads exactly the order EncodeInto writes; any mismatch shifts every later field. Every
        /// decoded field is replaced by new objects, so earlier players and maps are dropped.
        /// </summary>
        public void DecodeFrom(NetworkModule.InPacket iPacket) {
            nKickoffCSN = (int)iPacket.Decode4();
            playerA = new CMatchPlayer();
            playerA.DecodeFrom(iPacket);
            byte bExist = iPacket.Decode1();
            // Any nonzero flag counts as present, not just 1.
            if (bExist == 0) {
                playerB = null;
            }
            else {
                playerB = new CMatchPlayer();
                playerB.DecodeFrom(iPacket);
            }

            bExist = iPacket.Decode1();
            if (bExist == 0) {
                OppoPlayer = null;
            }
            else {
                OppoPlayer = new CMatchPlayer();
                OppoPlayer.DecodeFrom(iPacket);
            }

            Pos = new Vector2();
            Pos.DecodeFrom(iPacket);
            RYCard = iPacket.Decode1();
            bInjury = iPacket.Decode1();
            mYellowCardMap = new Dictionary<long, Card>();
            // Dictionary.Add throws on a repeated key, so a packet listing the same player twice
            // in one map fails to decode.
            int nCount = iPacket.Decode2();
            for (int i = 0; i < nCount; i++) {
                long nKey = (long)iPacket.Decode8();
                Card bValue = (Card)iPacket.Decode1();
                mYellowCardMap.Add(nKey, bValue);
            }
            mRedCardMap = new Dictionary<long, Card>();
            nCount = iPacket.Decode2();
            for (int i = 0; i < nCount; i++) {
                long nKey = (long)iPacket.Decode8();
                Card bValue = (Card)iPacket.Decode1();
                mRedCardMap.Add(nKey, bValue);
            }
            mInjuryMap = new Dictionary<long, Injury>();
            nCount = iPacket.Decode2();
            for (int i = 0; i < nCount; i++) {
                long nKey = (long)iPacket.Decode8();
                Injury bValue = (Injury)iPacket.Decode1();
                mInjuryMap.Add(nKey, bValue);
            }
            mStaminaMap = new Dictionary<long, short>();
            nCount = iPacket.Decode2();
            for (int i = 0; i < nCount; i++) {
                long nKey = (long)iPacket.Decode8();
                short nValue = (short)iPacket.Decode2();
                mStaminaMap.Add(nKey, nValue);
            }
            mPlayingTimeMap = new Dictionary<long, short>();
            nCount = iPacket.Decode2();
            for (int j = 0; j < nCount; j++) {
                long nKey = (long)iPacket.Decode8();
                short nValue = (short)iPacket.Decode2();
                mPlayingTimeMap.Add(nKey, nValue);
            }

            HomeGoal = iPacket.Decode1();
            AwayGoal = iPacket.Decode1();
        }
        #endregion

        public Vector2 Pos { get; set; }
        public int nKickoffCSN { get; set; }
        public CMatchPlayer playerA { get; set; }
        public CMatchPlayer playerB { get; set; }
        public CMatchPlayer OppoPlayer { get; set; }
        public byte RYCard { get; set; }
        public byte bInjury { get; set; }
        public byte HomeGoal { get; set; }
        public byte AwayGoal { get; set; }

        /// <summary>
        /// Shootout rounds and goals are bytes, like the match score, so each counter tops out at
        /// 255.
        /// </summary>
        public byte HomeShootoutRound { get; set; }
        public byte AwayShootoutRound { get; set; }
        public byte HomeShootoutGoal { get; set; }
        public byte AwayShootoutGoal { get; set; }
        public List<long> ShootoutHomePlayerList { get; set; }
        public List<long> ShootoutAwayPlayerList { get; set; }
    }
}
