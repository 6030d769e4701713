/*
 * Carries one match's settings and both teams' rosters to and from network packets. CMatchSetting
 * packs two flags into one byte ahead of the scores, PVE values and league type. CMatchData holds
 * a home and an away CMatchDataTeam and resolves a manager CSN to a side by comparing it with the
 * home manager. Each team writes its manager fields, squad, auto-sub slots and order, team orders
 * and economy fields, and its DecodeFrom reads them back in exactly that order, with CMatchPlayer
 * and MatchPlayerStatistics nested the same way. Copy constructors build separate squads and
 * arrays, while Update makes a team share the source's auto-sub and order containers.
 */
using System;
using System.Collections.Generic;

namespace F1SimulationEngine
{
	/// <summary>
	/// Match-wide settings; every field is a value type, so the copy constructor yields a fully
	/// independent copy.
	/// </summary>
	[Serializable]
	public class CMatchSetting
	{
		// MatchEngineGroupClear.IsFinal
		public bool IsFinal { get; set; }

		// 오버타임, 승부차기 여부
		public bool NeedConclusion { get; set; }

		public byte HomeGoal { get; set; }
		public byte AwayGoal { get; set; }

		public byte DifficultyForPVE { get; set; }
		public int CoefficientForPVE { get; set; }

		public Constant.LEAGUE_TYPE eLeagueType;

		public CMatchSetting() {}

		public CMatchSetting(CMatchSetting src)
		{
			IsFinal				= src.IsFinal;
			NeedConclusion		= src.NeedConclusion;
			HomeGoal			= src.HomeGoal;
			AwayGoal			= src.AwayGoal;
			DifficultyForPVE	= src.DifficultyForPVE;
			CoefficientForPVE	= src.CoefficientForPVE;
			eLeagueType			= src.eLeagueType;
		}

		public void DecodeFrom(NetworkModule.InPacket iPacket)
		{
			// Bit 0 of the flag byte is IsFinal and bit 1 is NeedConclusion; for example 3 sets
			// both, 2 sets only NeedConclusion, and higher bits are ignored.
			byte flag			= iPacket.Decode1();
			IsFinal				= Convert.ToBoolean(flag & 1);
			NeedConclusion		= Convert.ToBoolean(flag & 2);
			// The rest follows in the order EncodeInto writes it: home goals, away goals,
			// difficulty, a four-byte coefficient, then the league type as one byte.
			HomeGoal			= iPacket.Decode1();
			AwayGoal			= iPacket.Decode1();
			DifficultyForPVE	= iPacket.Decode1();
			CoefficientForPVE	= (int)iPacket.Decode4();
			eLeagueType			= (Constant.LEAGUE_TYPE)iPacket.Decode1();
		}
		
		public void EncodeInto(NetworkModule.OutPacket oPacket)
		{
			// Each bool becomes 0 or 1, so IsFinal false with NeedConclusion true gives 0 | (1 <<
			// 1) = 2.
			byte flag = (byte)(Convert.ToByte(IsFinal) | (Convert.ToByte(NeedConclusion) <<1));
			oPacket.Encode1(flag);
			
			oPacket.Encode1(HomeGoal);
			oPacket.Encode1(AwayGoal);

			oPacket.Encode1(DifficultyForPVE);
			oPacket.Encode4(CoefficientForPVE);
			// The league type is narrowed to one byte, matching the single byte DecodeFrom reads.
			oPacket.Encode1((byte)eLeagueType);
		}
	}

	[Serializable]
	public class CMatchData
	{
		public CMatchDataTeam HomeInfo { get; set; }
		public CMatchDataTeam AwayInfo { get; set; }

		/// <summary>
		/// Both teams start as empty instances because DecodeFrom fills them in place rather than
		/// replacing them.
		/// </summary>
		public CMatchData()
		{
			HomeInfo = new CMatchDataTeam();
			AwayInfo = new CMatchDataTeam();
		}

		/// <summary>
		/// Each side is deep-copied through the CMatchDataTeam copy constructor, so changing the
		/// copy's squads leaves pSrc untouched.
		/// </summary>
		public CMatchData(CMatchData pSrc)
		{
			HomeInfo = new CMatchDataTeam(pSrc.HomeInfo);
			AwayInfo = new CMatchDataTeam(pSrc.AwayInfo);
		}

		/// <summary>
		/// Any CSN other than the home manager's, including one that belongs to neither team,
		/// yields the away squad.
		/// </summary>
		public Dictionary<long, CMatchPlayer> GetSquad(int nManagerCSN)
		{
			if (IsHomeTeam(nManagerCSN) == true)
			{
				return HomeInfo.squad;
			}

			return AwayInfo.squad;
		}

		public Dictionary<long, CMatchPlayer> GetOpponentSquad(int nManagerCSN)
		{
			if (IsHomeTeam(nManagerCSN) == true)
			{
				return AwayInfo.squad;
			}

			return HomeInfo.squad;
		}

		// NOTE - InGamePlayerSubstitute보다 상황 체크 로직이 부실할 필요 X(한가지 액션이기 때문)
		public CMatchPlayer GetPlayer(int nUserCSN, long nPlayerSrl)
		{
			// Only the squad of the side resolved from nUserCSN is searched, so a serial from the
			// opposing squad returns null.
			if (IsHomeTeam(nUserCSN) == true)
			{
				if (HomeInfo.squad.ContainsKey(nPlayerSrl) == true)
				{
					return HomeInfo.squad[nPlayerSrl];
				}
			}
			else
			{
				if (AwayInfo.squad.ContainsKey(nPlayerSrl) == true)
				{
					return AwayInfo.squad[nPlayerSrl];
				}
			}

			return null;
		}

		public bool IsPlayerNormalState(int nUserCSN, long nPlayerSrl)
		{
			// False for an unknown player; otherwise true only when m_state is 0, which is
			// State.Normal.
			CMatchPlayer pPlayer = GetPlayer(nUserCSN, nPlayerSrl);
			if (pPlayer == null)
			{
				return false;
			}

			return pPlayer.m_state == 0;
		}

		public bool IsHomeTeam(int nManagerCSN)
		{
			// Only the home manager is checked, so false does not show that the CSN is the away
			// manager.
			return (HomeInfo.nManagerCSN == nManagerCSN);
		}

		public void SetTeamInfo(CMatchDataTeam home, CMatchDataTeam away)
		{
			// Stores the given instances as they are; later changes to home or away show through
			// this match.
			HomeInfo = home;
			AwayInfo = away;
		}

		public CMatchDataTeam GetTeamInfo(int nManagerCSN)
		{
			// Unlike IsHomeTeam, a CSN matching neither side returns null; if both sides share the
			// CSN, home is returned.
			if (HomeInfo.nManagerCSN == nManagerCSN)
			{
				return HomeInfo;
			}
			else if (AwayInfo.nManagerCSN == nManagerCSN)
			{
				return AwayInfo;
			}

			return null;
		}

		public void DecodeFrom(NetworkModule.InPacket iPacket)
		{
			// Home is read before away, the same order EncodeInto writes them.
			HomeInfo.DecodeFrom(iPacket);
			AwayInfo.DecodeFrom(iPacket);
		}

		public void EncodeInto(NetworkModule.OutPacket oPacket)
		{
			HomeInfo.EncodeInto(oPacket);
			AwayInfo.EncodeInto(oPacket);
		}
	}

	[Serializable]
	public class CMatchDataTeam : BaseManagerInfo
	{
		public int							nManagerCSN;
		public bool							isInSoul;
		public int							nManagerLevel;
		public int							nLeagueLevel;
		public string						strManagerPicture;
		public int							nformation;
		/// <summary>
		/// Keyed by each player's m_nPlayerSrl, which DecodeFrom uses as the key.
		/// </summary>
		public Dictionary<long, CMatchPlayer> squad;
		/// <summary>
		/// The codec writes and reads exactly 10 entries, so this array must hold at least that
		/// many.
		/// </summary>
		public long[]						AutoSubOrderPlayerSrl;
		/// <summary>
		/// Maps an auto-sub slot byte to a player serial; encoded as a count followed by slot and
		/// serial pairs.
		/// </summary>
		public Dictionary<byte, long>		AutoSubSlotPlayer;
		public byte[]						TeamOrder;
		public byte							nSubstitutionCard;
		public FinanceTicketPrice			ticketPrice = new FinanceTicketPrice();
		public int							nFanBaseCount;
		public int							nFanTotalCount;
		public int							nMaxSpectator;
		public int							nAddFacilitySpectatorPercent;
		public byte							btPVPManagerExpBonusPercent;
		public byte							btPVPIncomeBonusPercent;
		public DateTime						stStaminaUpdateTime = DateTime.MinValue;

		/// <summary>
		/// These array sizes match the fixed 10 and 7 entry counts that EncodeInto and DecodeFrom
		/// loop over.
		/// </summary>
		public CMatchDataTeam()
		{
			squad				= new Dictionary<long, CMatchPlayer>();
			AutoSubOrderPlayerSrl = new long[10];
			AutoSubSlotPlayer = new Dictionary<byte, long>();
			TeamOrder = new byte[7];
		}

		public CMatchDataTeam(CMatchDataTeam pSrc)
		{
			// BaseManagerInfo
			nManagerCSN				= pSrc.nManagerCSN;
			StrManagerName			= pSrc.StrManagerName;
			strManagerPicture		= pSrc.strManagerPicture;

			Nationality				= pSrc.Nationality;
			nManagerLevel			= pSrc.nManagerLevel;
			nLeagueLevel			= pSrc.nLeagueLevel;
			StrTeamName				= pSrc.StrTeamName;
			TeamEmblem				= pSrc.TeamEmblem;
			nHomeJersey				= pSrc.nHomeJersey;
			nAwayJersey				= pSrc.nAwayJersey;
			TeamStatForDisplay		= pSrc.TeamStatForDisplay; // for Display
			nformation				= pSrc.nformation;			
			// A fresh dictionary with each player cloned, so edits to this team's players do not
			// reach pSrc.
			squad					= new Dictionary<long, CMatchPlayer>();

			// 선수 단위 복제
			foreach (KeyValuePair<long, CMatchPlayer> iTeam in pSrc.squad) 
			{
				squad.Add (iTeam.Key, new CMatchPlayer (iTeam.Value));
			}

			// Array Clone gives a new array with the same long values, so source and copy can
			// change independently.
			AutoSubOrderPlayerSrl	= pSrc.AutoSubOrderPlayerSrl.Clone() as long[];
			AutoSubSlotPlayer		= new Dictionary<byte, long>();

			foreach (KeyValuePair<byte, long> iTeam in pSrc.AutoSubSlotPlayer) 
			{
				AutoSubSlotPlayer.Add (iTeam.Key, iTeam.Value);
			}


			TeamOrder				= pSrc.TeamOrder.Clone() as byte[];
			nSubstitutionCard		= pSrc.nSubstitutionCard;
			nFanBaseCount			= pSrc.nFanBaseCount;
			nFanTotalCount			= pSrc.nFanTotalCount;
			nMaxSpectator			= pSrc.nMaxSpectator;
			nAddFacilitySpectatorPercent = pSrc.nAddFacilitySpectatorPercent;
			ticketPrice				= pSrc.ticketPrice;
			btPVPManagerExpBonusPercent = pSrc.btPVPManagerExpBonusPercent;
			btPVPIncomeBonusPercent	= pSrc.btPVPIncomeBonusPercent;
			stStaminaUpdateTime		= pSrc.stStaminaUpdateTime;
			isInSoul				= pSrc.isInSoul;
		}

		/// <summary>
		/// Merges only the formation and, for players already in this squad, their position,
		/// tendency and state; players present only in pSrc are not added, and players missing from
		/// pSrc keep their values.
		/// </summary>
		public void Update(CMatchDataTeam pSrc)
		{
			nformation = pSrc.nformation;

			foreach(KeyValuePair<long, CMatchPlayer> iTeam in squad)
			{
				CMatchPlayer	pTarget = iTeam.Value;

				CMatchPlayer pSrc2;
				// Only the player objects change, not the dictionary, so updating them inside the
				// foreach is allowed.
				if (pSrc.squad.TryGetValue(iTeam.Key, out pSrc2) == true)
				{
					pTarget.m_nPosition = pSrc2.m_nPosition;
					pTarget.nTendency = pSrc2.nTendency;

					pTarget.m_state = pSrc2.m_state;
				}
			}

			// These take pSrc's array and dictionary references, so both teams share them
			// afterwards and a later change on either side shows in both.
			AutoSubOrderPlayerSrl	= pSrc.AutoSubOrderPlayerSrl;
			AutoSubSlotPlayer		= pSrc.AutoSubSlotPlayer;

			TeamOrder				= pSrc.TeamOrder;
			nSubstitutionCard		= pSrc.nSubstitutionCard;
		}

		// NOTE - Route::MatchSimulate.cs
		public override void EncodeInto(NetworkModule.OutPacket oPacket)
		{
			// This sequence is the wire layout for a team; DecodeFrom reads the same fields in the
			// same order.
			oPacket.Encode4(nManagerCSN);
			oPacket.EncodeStr(StrManagerName);
			oPacket.EncodeStr(strManagerPicture);
			
			oPacket.Encode4(Nationality);
			oPacket.Encode4(nManagerLevel);
			oPacket.Encode4(nLeagueLevel);
			oPacket.EncodeStr(StrTeamName);
			oPacket.Encode4(TeamEmblem);
			oPacket.Encode4(nHomeJersey);
			oPacket.Encode4(nAwayJersey);
			oPacket.Encode4(TeamStatForDisplay);
			oPacket.Encode4(nformation);

			// The squad count goes out as a single byte, followed by each player's own encoding.
			oPacket.Encode1((byte)squad.Count);
			foreach (KeyValuePair<long, CMatchPlayer> tKV in squad)
			{
				tKV.Value.EncodeInto(oPacket);
			}

			int maxAutoSubCnt = 10;
			// Auto-sub pairs come first as a one-byte count of slot and serial entries, then the
			// fixed 10 order serials.
			oPacket.Encode1((byte)AutoSubSlotPlayer.Count);
			foreach (KeyValuePair<byte, long> tKV in AutoSubSlotPlayer)
			{
				oPacket.Encode1(tKV.Key);
				oPacket.Encode8(tKV.Value);
			}

			// Indexes 0 to 9, so an AutoSubOrderPlayerSrl shorter than 10 throws here.
			for (int i = 0; i < maxAutoSubCnt; ++i)
			{
				oPacket.Encode8(AutoSubOrderPlayerSrl[i]);
			}
			
			int maxTeamOrderIndex = 7;
			for (int i = 0; i < maxTeamOrderIndex; ++i)
			{
				oPacket.Encode1(TeamOrder[i]);
			}

			oPacket.Encode1(nSubstitutionCard);
			oPacket.Encode4(nFanBaseCount);
			oPacket.Encode4(nFanTotalCount);
			oPacket.Encode4(nMaxSpectator);
			oPacket.Encode4(nAddFacilitySpectatorPercent);
			ticketPrice.EncodeInto(oPacket);
			oPacket.Encode1(btPVPManagerExpBonusPercent);
			oPacket.Encode1(btPVPIncomeBonusPercent);
			oPacket.EncodeDateTime(stStaminaUpdateTime);
			// isInSoul goes out as a 0 or 1 byte.
			oPacket.Encode1(Convert.ToByte(isInSoul));
		}

		public override void DecodeFrom(NetworkModule.InPacket iPacket)
		{
			nManagerCSN				= (int)iPacket.Decode4();
			StrManagerName			= iPacket.DecodeStr();
			strManagerPicture		= iPacket.DecodeStr();

			Nationality				= (int)iPacket.Decode4();
			nManagerLevel			= (int)iPacket.Decode4();
			nLeagueLevel			= (int)iPacket.Decode4();
			StrTeamName				= iPacket.DecodeStr();
			TeamEmblem				= (int)iPacket.Decode4();
			nHomeJersey				= (int)iPacket.Decode4();
			nAwayJersey				= (int)iPacket.Decode4();
			TeamStatForDisplay		= iPacket.Decode4();
			nformation				= (int)iPacket.Decode4();

			byte nSquadSize			= iPacket.Decode1();
			// The squad is cleared and rebuilt from the packet; Dictionary.Add throws if two
			// decoded players share a serial, and an entry with player ID 0 carries no further
			// fields and keeps serial 0.
			squad.Clear();
			for (byte i = 0 ; i < nSquadSize ; ++i)
			{
				var pPlayer			= new CMatchPlayer();
				pPlayer.DecodeFrom(iPacket);
				squad.Add(pPlayer.m_nPlayerSrl, pPlayer);
			}

			byte nAutoSubSlotPlayerSize = iPacket.Decode1();
			// Cleared and refilled; a repeated slot byte in the packet makes Add throw.
			AutoSubSlotPlayer.Clear();

			for (int i = 0 ; i < nAutoSubSlotPlayerSize ; ++i)
			{
				byte slot = iPacket.Decode1();
				long playerSrl = (long)iPacket.Decode8();
				AutoSubSlotPlayer.Add(slot, playerSrl);
			}

			int maxAutoSubCnt = 10;
			// Written into the existing arrays in place, so they must already hold 10 and 7
			// entries, as the default constructor provides.
			for (int i = 0 ; i < maxAutoSubCnt ; ++i)
			{
				AutoSubOrderPlayerSrl[i] = (long)iPacket.Decode8();
			}

			int maxTeamOrderIndex = 7;
			for (int i = 0 ; i < maxTeamOrderIndex; ++i)
			{
				TeamOrder[i] = iPacket.Decode1();
			}

			nSubstitutionCard		= iPacket.Decode1();
			nFanBaseCount			= (int)iPacket.Decode4();
			nFanTotalCount			= (int)iPacket.Decode4();
			nMaxSpectator			= (int)iPacket.Decode4();
			nAddFacilitySpectatorPercent = (int)iPacket.Decode4();
			ticketPrice.DecodeFrom(iPacket);
			btPVPManagerExpBonusPercent = iPacket.Decode1();
			btPVPIncomeBonusPercent	= iPacket.Decode1();
			stStaminaUpdateTime		= iPacket.DecodeDateTime(true);
			isInSoul				= Convert.ToBoolean(iPacket.Decode1());
		}
	}
	
	/// <summary>
	/// Per-player match statistics; as a struct it is copied on assignment, and it takes ten bytes
	/// on the wire: a two-byte playing time, then eight single-byte counts.
	/// </summary>
	[Serializable]
	public struct MatchPlayerStatistics
	{
		public short						nPlayingTime;
		public byte							nGoal;
		public byte							nAssist;
		public byte							nSave;
		public byte							nIntercept;
		public byte							nShoot;
		public byte							nPass;
		public byte							bRedCard;
		public byte							bYellowCard;

		public void EncordInto(NetworkModule.OutPacket oPacket)
		{
			oPacket.Encode2(nPlayingTime);
			oPacket.Encode1(nGoal);
			oPacket.Encode1(nAssist);
			oPacket.Encode1(nSave);
			oPacket.Encode1(nIntercept);
			oPacket.Encode1(nShoot);
			oPacket.Encode1(nPass);
			oPacket.Encode1(bRedCard);
			oPacket.Encode1(bYellowCard);
		}

		public void DecordFrom(NetworkModule.InPacket iPacket)
		{
			nPlayingTime = (short)iPacket.Decode2();
			nGoal = iPacket.Decode1();
			nAssist = iPacket.Decode1();
			nSave = iPacket.Decode1();
			nIntercept = iPacket.Decode1();
			nShoot = iPacket.Decode1();
			nPass = iPacket.Decode1();
			bRedCard = iPacket.Decode1();
			bYellowCard = iPacket.Decode1();
		}
	}

	/// <summary>
	/// Players sort by m_nPosition in ascending order through CompareTo; for example, positions 3
	/// and 7 put the 3 first.
	/// </summary>
	[Serializable]
	public class CMatchPlayer : IComparable<CMatchPlayer>
	{
		/// <summary>
		/// m_state holds these values as a short; 0 is the normal state that IsPlayerNormalState
		/// checks for.
		/// </summary>
		public enum State : int
		{
			Normal = 0,
			Pending_In,
			Pending_Out,
			Prev_RedCard,
			Injury,
		}

		public int					m_nCSN;
		public int					m_nPlayerID;
		public long					m_nPlayerSrl;
		public byte					m_bBorrow;
		public short				m_state;
		public byte					m_nJerseyNumber;
		public short				m_nPosition;

		public byte					bCondition;

		/// <summary>
		/// Three-entry level and experience arrays; the codec and the copy constructor each handle
		/// exactly three.
		/// </summary>
		public ushort[]				m_nLevel = new ushort[3];
		public uint[]				m_nExp = new uint[3];

		/// <summary>
		/// Of the four attribute sets, only Origin and Display are encoded; the other two stay in
		/// memory and are cloned by the copy constructor.
		/// </summary>
		public TFPlayerVarAttr		m_caVarAttrOrigin = new TFPlayerVarAttr();
		public TFPlayerVarAttr		m_caVarAttrAppliedTactics = new TFPlayerVarAttr();
		public TFPlayerVarAttr		m_caVarAttr = new TFPlayerVarAttr();
		public TFPlayerVarAttr		m_caVarAttrDisplay = new TFPlayerVarAttr();

		public ushort				nFatigue;
		public byte					nStamina;
		public ushort				InjuryDays;
		public ushort				nMorale;
		public byte					nTendency;
		public int					nSkillID;
		public TFSkillLevel			sSkill;
		public int					nSkillExp;
		/// <summary>
		/// Set through Evaluation, which clamps to 10 to 100, though DecodeFrom writes the raw byte
		/// directly.
		/// </summary>
		private byte				m_Evaluation;
		public byte					bMoM;

		public MatchPlayerStatistics statistics;
		public TFPlayerConstAttr	m_pConstAttr;

		

		/// <summary>
		/// Defaults are evaluation 60, no skill, not borrowed, and the normal state.
		/// </summary>
		public CMatchPlayer()
		{
			m_Evaluation	= 60;
			// 디폴트는 스킬없음
			sSkill			= null;
			m_bBorrow		= 0;
			m_state			= (byte)State.Normal;
		}

		// 복제 생성자
		public CMatchPlayer(CMatchPlayer pPlayer)
		{
			// A null source leaves every field at its declaration default; m_Evaluation is 0 here
			// because this constructor does not run the default constructor's body.
			if (pPlayer == null)
				return;

			m_nCSN					= pPlayer.m_nCSN;
			m_nPlayerID				= pPlayer.m_nPlayerID;
			m_nPlayerSrl			= pPlayer.m_nPlayerSrl;
			// The borrow flag is reset to 0 instead of copied.
			m_bBorrow				= 0;
			m_nJerseyNumber			= pPlayer.m_nJerseyNumber;
			m_nPosition				= pPlayer.m_nPosition;
			
			for (int iCount = 0 ; iCount < 3 ; ++iCount)
			{
				m_nLevel[iCount]	= pPlayer.m_nLevel[iCount];
				m_nExp[iCount]		= pPlayer.m_nExp[iCount];
			}

			bCondition				= pPlayer.bCondition;
			nFatigue				= pPlayer.nFatigue;
			nStamina				= pPlayer.nStamina;
			InjuryDays				= pPlayer.InjuryDays;
			nMorale					= pPlayer.nMorale;
			nTendency				= pPlayer.nTendency;
			nSkillID				= pPlayer.nSkillID;

			// The skill is deep-copied only when nSkillID is non-zero; otherwise the skill and
			// skill experience are cleared.
			if (nSkillID != 0)
			{
				sSkill	= new TFSkillLevel(pPlayer.sSkill);
				nSkillExp = pPlayer.nSkillExp;
			}
			else
			{
				sSkill = null;
				nSkillExp = 0;
			}
			
			bMoM = pPlayer.bMoM;

			statistics = pPlayer.statistics;
			
			m_caVarAttr				= pPlayer.m_caVarAttr.Clone();
			m_caVarAttrOrigin		= pPlayer.m_caVarAttrOrigin.Clone();
			m_caVarAttrDisplay		= pPlayer.m_caVarAttrDisplay.Clone();
			m_caVarAttrAppliedTactics = pPlayer.m_caVarAttrAppliedTactics.Clone();
			m_pConstAttr			= pPlayer.m_pConstAttr;
			m_Evaluation			= pPlayer.m_Evaluation;
			m_state = pPlayer.m_state;
		}
		
		public int CompareTo(CMatchPlayer other)
		{
			return m_nPosition.CompareTo(other.m_nPosition);
		}

		public byte Evaluation
		{
			get
			{
				return m_Evaluation;
			}
			set
			{
				// Values below 10 become 10 and values above 100 become 100; for example 5 is
				// stored as 10, 120 as 100, and 75 as 75.
				byte Mark = value;
				if (10 > value)
				{
					Mark = 10;
				}
				else if (100 < value)
				{
					Mark = 100;
				}

				m_Evaluation = Mark;
			}
		}

		public void DecodeFrom(NetworkModule.InPacket iPacket)
		{
			m_nPlayerID = (int)iPacket.Decode4();
			// A player ID of 0 marks an empty entry; no other fields follow, and the rest of this
			// player keeps its current values.
			if(m_nPlayerID == 0)
			{
				return;
			}

			m_nCSN = (int)iPacket.Decode4();
			m_nPlayerSrl = (long)iPacket.Decode8();
			m_bBorrow = iPacket.Decode1();
			m_nJerseyNumber = iPacket.Decode1();
			m_nPosition = (short)iPacket.Decode2();

			for (int i = 0 ; i < 3 ; ++i)
			{
				m_nLevel[i] = iPacket.Decode2();
			}

			for (int i = 0 ; i < 3 ; ++i)
			{
				m_nExp[i] = iPacket.Decode4();
			}

			bCondition = iPacket.Decode1();
			nFatigue = iPacket.Decode2();
			nStamina = iPacket.Decode1();
			InjuryDays = iPacket.Decode2();
			nMorale = iPacket.Decode2();
			nTendency = iPacket.Decode1();
			// The evaluation byte is stored directly, skipping the Evaluation setter's clamp.
			m_Evaluation = iPacket.Decode1();
			bMoM = iPacket.Decode1();

			statistics.DecordFrom(iPacket);

			nSkillID = (int)iPacket.Decode4();
			// The skill block is present only for a non-zero skill ID; when the ID is zero, sSkill
			// and nSkillExp keep whatever they held.
			if (nSkillID != 0)
			{
				sSkill = new TFSkillLevel();
				sSkill.DecodeFrom(iPacket);
				nSkillExp = (int)iPacket.Decode4();
			}

			m_caVarAttrOrigin.DecodeFrom(iPacket);
			m_caVarAttrDisplay.DecodeFrom(iPacket);

			// The player ID is set on the constant attributes before they read their own fields.
			m_pConstAttr.nPlayerID = m_nPlayerID;
			m_pConstAttr.DecodeFrom(iPacket);
			m_state = (short)iPacket.Decode2();
		}

		public void EncodeInto(NetworkModule.OutPacket oPacket)
		{
			oPacket.Encode4(m_nPlayerID);
			if (m_nPlayerID == 0)
			{
				return;
			}

			oPacket.Encode4(m_nCSN);
			oPacket.Encode8(m_nPlayerSrl);
			oPacket.Encode1(m_bBorrow);
			oPacket.Encode1(m_nJerseyNumber);
			oPacket.Encode2(m_nPosition);

			for (int i = 0 ; i < 3 ; ++i)
			{
				oPacket.Encode2(m_nLevel[i]);
			}

			for (int i = 0; i < 3; ++i)
			{
				oPacket.Encode4(m_nExp[i]);
			}

			oPacket.Encode1(bCondition);
			oPacket.Encode2(nFatigue);
			oPacket.Encode1(nStamina);
			oPacket.Encode2(InjuryDays);
			oPacket.Encode2(nMorale);
			oPacket.Encode1(nTendency);
			oPacket.Encode1(m_Evaluation);
			oPacket.Encode1(bMoM);
			statistics.EncordInto(oPacket);
			
			oPacket.Encode4(nSkillID);
			// A non-zero skill ID requires sSkill to be set, since its encoding is written here.
			if (nSkillID != 0)
			{
				sSkill.EncodeInto(oPacket);
				oPacket.Encode4(nSkillExp);
			}

			m_caVarAttrOrigin.EncodeInto(oPacket);
			m_caVarAttrDisplay.EncodeInto(oPacket);

			m_pConstAttr.EncodeInto(oPacket);
			oPacket.Encode2(m_state);
		}
	}
}
