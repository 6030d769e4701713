using System;
using UnityEngine;
using System.Collections.Generic;
using NetworkModule;
using Protocol;
using F1Logger;
using Logger = F1Logger.Logger;

public class TeamInfo
{
	/// <summary>
	/// Owning user. Its nCurrentFormationNum selects the slot in both formation arrays, and nearly
	/// every formation method here reads it.
	/// </summary>
	public UserInfo pUserInfo;
	/**********************/
	/*		   Data	      */
	//포메이션
	public CFormation[] m_aOriginFormation = new CFormation[1];
	/// <summary>
	/// Working copy that the UI edits, paired with the server-confirmed m_aOriginFormation above.
	/// Each array has a single slot, so nCurrentFormationNum has to be 0 for the indexing in this
	/// class to stay in range. Both entries are null until Decodefrom fills them.
	/// </summary>
	public CFormation[] m_aFormation = new CFormation[1];

	/// <summary>
	/// Confirmed orders, with m_aTempOrder as the edited copy. COrder is a struct, so every slot
	/// already exists as a value with kind 0 and level 0. Decoding and sending only touch slots 1
	/// to 6, but IsEqualOrder and SaveMatchOrder also cover slot 0.
	/// </summary>
	public COrder[] m_aOrder = new COrder[7];
	public COrder[] m_aTempOrder = new COrder[7];
	//최근 시즌 베스트	
	public CBestPlayer[] m_BestPlayer = new CBestPlayer[5];

	/**********************/
	/*	   Player & Training Data	      */
	public List<PlayerInfo> m_lPlayerList = new List<PlayerInfo>();
	/// <summary>
	/// Replaced entirely on each full decode or training update, because the decoders clear the
	/// list before refilling it.
	/// </summary>
	public List<TeamTrainingInfo> m_lTeamTrainingList = new List<TeamTrainingInfo>();
	public List<IndividualTrainingInfo> m_lIndividualTrainingList = new List<IndividualTrainingInfo>();
	/// <summary>
	/// Agents and the players they offer. Both lists are replaced together by
	/// DecodefromForAgentFullUpdate.
	/// </summary>
	public List<CAgent> m_lAgentList = new List<CAgent>();
	public List<PlayerInfo> m_lAgentPlayerList = new List<PlayerInfo>();
	/// <summary>
	/// Youth candidates. A youth player is moved into m_lPlayerList by DecodeFromForYouthPlayer.
	/// </summary>
	public List<PlayerInfo> m_lYouthPlayerList = new List<PlayerInfo>();
	/// <summary>
	/// One dictionary per stadium facility type. The decoders fill only the indices the packet
	/// names, and the loops here use 1 to 6. Each dictionary is keyed by facility ID, and because
	/// it is sorted the last entry has the highest ID; the upgrade checks read that last entry as
	/// the current level. A slot stays null until the first full update reaches it.
	/// </summary>
	public SortedDictionary<int, CFacility>[] m_mFacilityStadiumList = new SortedDictionary<int, CFacility>[7];//[시설종류]
	/// <summary>
	/// Same layout as the stadium array, but for sub facilities.
	/// </summary>
	public SortedDictionary<int, CFacility>[] m_mFacilitySubList = new SortedDictionary<int, CFacility>[7];//[시설종류]

	private int nManagerCSN;
	private string strTeamName;
	private int nTeamEmblem;
	/// <summary>
	/// Formation count from the last full decode.
	/// </summary>
	private int nFormationCount = 0;

	public CAchievement m_Achievement = new CAchievement();

	public List<CTrophy> m_TrophyLeague = new List<CTrophy>();
	public List<CTrophy> m_TrophyCup = new List<CTrophy>();
	public List<CTrophy> m_TrophySuper = new List<CTrophy>();

	/// <summary>
	/// ID of the stadium facility whose upgrade timer was still running at the last full update, or
	/// 0. If several are running, the last one decoded wins.
	/// </summary>
	public int CurrentStructedFacilityStadium;
	/// <summary>
	/// Same meaning as the field above, for sub facilities.
	/// </summary>
	public int CurrentStructedFacilitySub;

	/// <summary>
	/// Keyed by each entry's nRoomID. Add throws on a repeated room ID, so the server must send
	/// unique rooms.
	/// </summary>
	public SortedDictionary<int, IndividualEXPTrainingInfo> m_mIndividualEXPTraining = new SortedDictionary<int, IndividualEXPTrainingInfo>();


	public TeamInfo(UserInfo pUser)
	{
		pUserInfo = pUser;
	}

	/// <summary>
	/// Subtracts Time.deltaTime from every facility's upgrade timer and both effect cooldowns.
	/// Because it uses Time.deltaTime it expects one call per frame. Types whose dictionary is
	/// missing or empty are skipped.
	/// </summary>
	public void UpdateCool()
	{
		//시설 업그레이드
		for (int i = 0; i < 7; ++i)
		{
			if (m_mFacilityStadiumList[i] == null || m_mFacilityStadiumList[i].Count <= 0)
			{
				continue;
			}

			foreach (var item in m_mFacilityStadiumList[i])
			{
				// A timer is only decremented while it is positive, so it can end slightly below
				// zero. For example, 0.01 - 0.016 gives -0.006. The rest of the class treats any
				// value at or below zero as finished.
				if (item.Value.m_nUpgradRemainTime > 0) 
				{
					item.Value.m_nUpgradRemainTime -= Time.deltaTime;
				}
				if(item.Value.m_nEffectCooldown > 0)
				{
					item.Value.m_nEffectCooldown -= Time.deltaTime;
				}
				if(item.Value.m_nSpecialEffectCooldown > 0)
				{
					item.Value.m_nSpecialEffectCooldown -= Time.deltaTime;
				}
			}
		}
		//시설 업그레이드
		for (int i = 0; i < 7; ++i)
		{
			if (m_mFacilitySubList[i] == null || m_mFacilitySubList[i].Count <= 0)
			{
				continue;
			}
			
			foreach (var item in m_mFacilitySubList[i])
			{
				if (item.Value.m_nUpgradRemainTime > 0) 
				{
					item.Value.m_nUpgradRemainTime -= Time.deltaTime;
				}
				if(item.Value.m_nEffectCooldown > 0)
				{
					item.Value.m_nEffectCooldown -= Time.deltaTime;
				}
				if(item.Value.m_nSpecialEffectCooldown > 0)
				{
					item.Value.m_nSpecialEffectCooldown -= Time.deltaTime;
				}
			}
		}
	}

	/// <summary>
	/// Looks up each owned team training's table row, with its ID narrowed to ushort. It returns
	/// the training ID of the first row whose kind matches, or 0 when no owned training has that
	/// kind.
	/// </summary>
	public int GetTrainingInfoByType(Constant.TEAM_TRAINING_KIND eType)
	{
		for (int i = 0; i < m_lTeamTrainingList.Count; i++)
		{
			TFTeamTraining pData = Singleton<TFPermanentData>.UniqueInstance.GetTeamTrainingInfo((ushort)m_lTeamTrainingList[i].TrainingID);
			if (pData.nKind == (ushort)eType)
			{
				return m_lTeamTrainingList[i].TrainingID;
			}
		}
		return 0;
	}

	//client총합 커멘드 사용 후 원래 데이터 일치= 변화 없음
	public bool IsEqualTotalData()
	{
		// Checks the formation positions, then the auto-sub slots, then the auto-sub order, then
		// the orders, then the tendencies, and stops at the first mismatch. The formation ID is
		// not compared here; IsEqualFormationID does that separately.
		bool bResult = false;
		//포메이션
		bResult = IsEqualFormationPosition();
		if (bResult == false) return bResult;
		bResult = IsEqualFormationAutosub();
		if (bResult == false) return bResult;
		bResult = IsEqualFormationAutosubOrder();
		if (bResult == false) return bResult;
		//작전
		bResult = IsEqualOrder();
		if (bResult == false) return bResult;
		//개인성향
		bResult = IsEqualTendency();
		if (bResult == false) return bResult;

		return true;
	}

	#region [포메이션]
	public bool IsEqualFormationID()
	{
		// Compares only the formation ID of the current formation slot.
		var nFormationNum = pUserInfo.nCurrentFormationNum;
		if (m_aFormation[nFormationNum].m_nFormationID != m_aOriginFormation[nFormationNum].m_nFormationID)
		{
			return false;
		}

		return true;
	}
	public bool IsEqualFormationPosition()
	{
		// All 18 slots must match in both serial and position. Moving a player to a different slot
		// counts as a change even if the set of players is the same.
		var nFormationNum = pUserInfo.nCurrentFormationNum;
		for (int i = 0; i < 18; ++i)
		{
			if (m_aFormation[nFormationNum].m_anFormationPlayerPos[i] != m_aOriginFormation[nFormationNum].m_anFormationPlayerPos[i] || m_aFormation[nFormationNum].m_anFormationPlayerSrl[i] != m_aOriginFormation[nFormationNum].m_anFormationPlayerSrl[i])
			{
				return false;
			}
		}
		return true;
	}
	public bool IsEqualFormationAutosub()
	{
		// Compares the 11 auto-sub slots by both serial and position.
		var nFormationNum = pUserInfo.nCurrentFormationNum;
		for (int i = 0; i < 11; ++i)
		{
			if (m_aFormation[nFormationNum].m_anAutosubPlayerPos[i] != m_aOriginFormation[nFormationNum].m_anAutosubPlayerPos[i] || m_aFormation[nFormationNum].m_anAutosubPlayerSrl[i] != m_aOriginFormation[nFormationNum].m_anAutosubPlayerSrl[i])
			{
				return false;
			}
		}
		return true;
	}
	public bool IsEqualFormationAutosubOrder()
	{
		// Compares the 10 serials of the auto-sub order.
		var nFormationNum = pUserInfo.nCurrentFormationNum;
		for (int i = 0; i < 10; ++i)
		{
			if (m_aFormation[nFormationNum].m_anAutoSubOrderPlayerSrl[i] != m_aOriginFormation[nFormationNum].m_anAutoSubOrderPlayerSrl[i])
			{
				return false;
			}
		}
		return true;
	}
	#endregion

	#region [작전]
	public bool IsEqualOrder()
	{
		//작전
		for (int i = 0; i < 7; ++i)
		{
			// Compares kind and level across all 7 slots, slot 0 included.
			if (m_aTempOrder[i].m_nLevel != m_aOrder[i].m_nLevel || m_aTempOrder[i].m_nKind != m_aOrder[i].m_nKind)
			{
				return false;
			}
		}
		return true;
	}
	#endregion

	#region [개인 성향]
	//원래 데이터와 일치 = 다른 점이 없음
	public bool IsEqualTendency()
	{
		//개인성향 변경여부
		for (int i = 0; i < m_lPlayerList.Count; ++i)
		{
			// A player counts as changed when nTendency differs from nOriginTendency. An empty
			// squad therefore counts as unchanged.
			if (m_lPlayerList[i].nTendency != m_lPlayerList[i].nOriginTendency)
			{
				return false;
			}
		}
		return true;
	}
	public void RollbackTendency()
	{
		//개인성향 변경여부
		for (int i = 0; i < m_lPlayerList.Count; ++i)
		{
			// Copies each player's original tendency back, so IsEqualTendency returns true
			// afterwards.
			if (m_lPlayerList[i].nTendency != m_lPlayerList[i].nOriginTendency)
			{
				m_lPlayerList[i].nTendency = m_lPlayerList[i].nOriginTendency;
			}
		}
	}
	#endregion

	//loader -> skill
	public void RollbackFormationID()
	{
		// Restores only the formation ID and leaves the slots and auto-sub data as they are.
		m_aFormation[pUserInfo.nCurrentFormationNum].m_nFormationID = m_aOriginFormation[pUserInfo.nCurrentFormationNum].m_nFormationID;
	}

	public PlayerInfo GetPlayerBySrl(long nSrl)
	{
		// Linear scan that returns the first player whose serial matches, or null when none does.
		for (int i = 0; i < m_lPlayerList.Count; i++)
		{
			if (m_lPlayerList[i].nPlayerSrl == nSrl)
			{
				return m_lPlayerList[i];
			}
		}
		return null;
	}

	public Position GetPositionByPlayerSrl(long nSrl)
	{
		// Resolution order: an unknown serial logs an error and gives RES. A player who has a
		// formation slot gets that slot's stored position cast to Position. A player with no slot
		// gets FR if marked as a friend star (or friend star role), and RES otherwise.
		PlayerInfo pInfo = GetPlayerBySrl(nSrl);
		if (pInfo == null)
		{
			Debug.LogError(" invalid PlayerSrl ");
			return Position.RES;
		}

		// Reads the current formation slot, so a player who appears only in the other arrays
		// (auto-sub) still falls through to FR or RES.
		int nPos = m_aFormation[pUserInfo.nCurrentFormationNum].GetPlayerPosBySrl(nSrl);
		if (nPos != -1)
		{
			return (Position)nPos;
		}

		if (pInfo.IsFriendStar || pInfo.IsFriendStarRole)
		{
			return Position.FR;
		}

		return Position.RES;
	}

	public void SetPositionByPlayerSrl(long nPlayerSrl, Position position)
	{
		// Checks that the player exists in the squad, then writes to formation slot 0 whatever
		// nCurrentFormationNum is. See SetPlayerPosBySrl for how out-of-range positions are
		// handled.
		PlayerInfo pInfo = GetPlayerBySrl(nPlayerSrl);
		if (pInfo == null)
		{
			Debug.LogError(" invalid PlayerSrl ");
			return;
		}

		m_aFormation[0].SetPlayerPosBySrl(nPlayerSrl, position);
	}

	public void RemovePlayerBySrl(long playerSrl)
	{
		// Scans the squad and removes an entry whose serial matches. The formation arrays are not
		// touched, so a removed player's serial can stay in a slot.
		for (int i = 0; i < m_lPlayerList.Count; i++)
		{
			if (m_lPlayerList[i].nPlayerSrl == playerSrl)
			{
				m_lPlayerList.RemoveAt(i);
			}
		}
	}
    //------------------------------------------------------------------------------------------
	//
	public class CFormation
	{
		/// <summary>
		/// Owning team, used to turn serials into PlayerInfo for the swap checks.
		/// </summary>
		TeamInfo Outer;

		/// <summary>
		/// Formation slot number as sent on the wire.
		/// </summary>
		public byte m_nUserFormationNum;
		public int m_nFormationID = 0;
		//데이타들
		public long[] m_anFormationPlayerSrl = null;
		public uint[] m_anFormationPlayerPos = null;
		//11명 + 교체순서
		public long[] m_anAutosubPlayerSrl = null;
		public uint[] m_anAutosubPlayerPos = null;
		public long[] m_anAutoSubOrderPlayerSrl = null;
		/// <summary>
		/// Init runs here so that the arrays exist before Decodefrom or Clone write into them by
		/// index.
		/// </summary>
		public CFormation(TeamInfo pOuter)
		{
			Outer = pOuter;
			Init();
		}
		public void Init()
		{
			// Allocates fresh arrays, which drops any reference the UI may still hold to the old
			// ones. The loops after the allocations restate the zero values C# already gives new
			// arrays.
			m_nUserFormationNum = 0;
			m_nFormationID = 0;
			m_anFormationPlayerSrl = new long[18];
			m_anFormationPlayerPos = new uint[18];
			m_anAutosubPlayerSrl = new long[11];
			m_anAutosubPlayerPos = new uint[11];
			m_anAutoSubOrderPlayerSrl = new long[10];

			for(int i=0;i<18;++i)
			{
				m_anFormationPlayerSrl[i] = 0;
				m_anFormationPlayerPos[i] = 0;
			}
			for(int i = 0; i < 11; ++i)
			{
				m_anAutosubPlayerSrl[i] = 0;
				m_anAutosubPlayerPos[i] = 0;
			}
			for(int i = 0; i < 10; ++i)
			{
				m_anAutoSubOrderPlayerSrl[i] = 0;
			}
		}

		//교체
		public bool MovePlayer(long nFromSrl, uint nToPos)
		{
			// Moves a player in the formation to position nToPos. It fails when the player has no
			// slot or when the current position is 24 or higher, which the code treats as the
			// reserve range. The auto-sub entry that held the old position is retargeted first,
			// then the formation slot, and only a found formation slot gives true.
			int nCurrentFromSrlPos = GetPlayerPosBySrl(nFromSrl);
			if (nCurrentFromSrlPos == -1)
			{
				return false;
			}
			else if (nCurrentFromSrlPos >= 24) //예비멤버
			{
				return false;
			}
			else
			{
				//AutoSub
				for(int i = 0;i < 11; ++i)
				{
					// Auto-sub entries are matched by position rather than serial, so the entry
					// follows the position the player leaves. Only the first such entry is
					// updated.
					if(m_anAutosubPlayerPos[i]== nCurrentFromSrlPos)
					{
						m_anAutosubPlayerPos[i] = nToPos;
						break;
					}
				}

				//Formation
				for (int i = 0; i < 18; ++i)
				{
					if(m_anFormationPlayerSrl[i] == nFromSrl)
					{
						m_anFormationPlayerPos[i] = nToPos;
						return true;
					}
				}
			}

			return false;
		}
		//스왑
		public bool SwapPlayerCheck(long nFromSrl, long nToSrl)
		{
			// Validates a swap without changing anything. When neither serial is in the formation
			// there is nothing to check, so it returns true. Both serials are then resolved
			// through the owning team.
			int nCurrentFromSrlPos = GetPlayerPosBySrl(nFromSrl);
			int nCurrentToSrlPos = GetPlayerPosBySrl(nToSrl);
			if (nCurrentFromSrlPos == -1 && nCurrentToSrlPos == -1)
			{                
				return true;
			}
			PlayerInfo player = Outer.GetPlayerBySrl(nFromSrl);
			PlayerInfo toPlayer = Outer.GetPlayerBySrl(nToSrl);
            // The first entry of the auto-sub order may not be swapped with a player who has no
            // formation slot, in either direction. Message 260001 is shown and the swap is
            // refused.
            if (this.m_anAutoSubOrderPlayerSrl[0] == player.nPlayerSrl && nCurrentToSrlPos == -1)
            {
                Util.AddMessageBox(260001, MessageBox.TYPE.OK, null, null, null);
                return false;
            }
            else if (this.m_anAutoSubOrderPlayerSrl[0] == toPlayer.nPlayerSrl && nCurrentFromSrlPos == -1)
            {
                Util.AddMessageBox(260001, MessageBox.TYPE.OK, null, null, null);
                return false;
            }
			//출전목록 <-> 시장 불가
			if (player.IsFirstTeam() && toPlayer.ePlayerLock == PlayerInfo.E_LOCK_TYPE.MARKET
				|| toPlayer.IsFirstTeam() && player.ePlayerLock == PlayerInfo.E_LOCK_TYPE.MARKET)
			{
				// Reached when one player is in the first team and the other is locked for the
				// market, in either order. The swap is refused with a message.
				Util.AddMessageBox(ErrorCode.E_TYPE.MARKET_CANT_SWTICH_BEST11);
				return false;
			}

			// When exactly one side is outside the formation, bringing that player in fails if
			// another slot already holds a player with the same player ID. Swapping two cards that
			// share an ID is allowed, because the count for that ID stays the same.
			// CheckAlreadyInPlayer shows its own message on failure.
			if ( nCurrentFromSrlPos == -1 )
			{	// 첫번째 선수가 예비멤버라면
				if (player.nPlayerID != toPlayer.nPlayerID && CheckAlreadyInPlayer(player.nPlayerID) == true)
				{
					return false;
				}
				return true;
			}

			if ( nCurrentToSrlPos == -1 )
			{	// 두번째 선수가 예비멤버라면
				if (toPlayer.nPlayerID != player.nPlayerID && CheckAlreadyInPlayer(toPlayer.nPlayerID) == true)
				{
					return false;
				}
				return true;
			}
			
			// Both players are already in the formation, so the swap only exchanges places and is
			// allowed.
			return true;
		}

		public bool SwapPlayer(long nFromSrl, long nToSrl)
		{
			// Applies a swap. It repeats the duplicate-ID checks, but not the auto-sub-order or
			// market checks of SwapPlayerCheck, so those only hold if the check runs first.
			int nCurrentFromSrlPos = GetPlayerPosBySrl(nFromSrl);
			int nCurrentToSrlPos = GetPlayerPosBySrl(nToSrl);
			if (nCurrentFromSrlPos == -1 && nCurrentToSrlPos == -1)
			{
				return true;
			}

			PlayerInfo player = Outer.GetPlayerBySrl(nFromSrl);
			PlayerInfo toPlayer = Outer.GetPlayerBySrl(nToSrl);
			if ( nCurrentFromSrlPos == -1 )
			{	// 첫번째 선수가 예비멤버라면
				if (player.nPlayerID != toPlayer.nPlayerID && CheckAlreadyInPlayer(player.nPlayerID) == true)
				{
					return false;
				}
			}
			else if ( nCurrentToSrlPos == -1 )
			{	// 두번째 선수가 예비멤버라면
				if (toPlayer.nPlayerID != player.nPlayerID && CheckAlreadyInPlayer(toPlayer.nPlayerID) == true)
				{
					return false;
				}
			}
			//ReadyPosition이 0 이면 성향 초기화
			if (toPlayer.Position == Position.POS_START || player.Position == Position.POS_START)
			{
				// If either player's Position reads as POS_START, both tendencies are reset to 0.
				// This makes IsEqualTendency report a change for any player whose original was not
				// 0.
				toPlayer.nTendency = 0;
				player.nTendency = 0;
			}
			//Formation
			for (int i = 0; i < 18; ++i)
			{
				// Each array is swapped by exchanging serials. The else-if keeps a slot from
				// flipping twice. Example: slots [A, B, 0] with from A and to B become [B, A, 0].
				// If B is absent, A is simply replaced by B. Positions stay in their slots, so
				// each player takes over the other's position.
				if (m_anFormationPlayerSrl[i] == nFromSrl)
				{
					m_anFormationPlayerSrl[i] = nToSrl;
				}
				else if (m_anFormationPlayerSrl[i] == nToSrl)
				{
					m_anFormationPlayerSrl[i] = nFromSrl;
				}
			}
			//AutoSubFormation
			for (int i = 0; i < 11; ++i)
			{
				if (m_anAutosubPlayerSrl[i] == nFromSrl)
				{
					m_anAutosubPlayerSrl[i] = nToSrl;
				}
				else if (m_anAutosubPlayerSrl[i] == nToSrl)
				{
					m_anAutosubPlayerSrl[i] = nFromSrl;
				}
			}
			//AutoSubOrder
			for (int i = 0; i < 10; ++i)
			{
				if (m_anAutoSubOrderPlayerSrl[i] == nFromSrl)
				{
					m_anAutoSubOrderPlayerSrl[i] = nToSrl;
				}
				else if (m_anAutoSubOrderPlayerSrl[i] == nToSrl)
				{
					m_anAutoSubOrderPlayerSrl[i] = nFromSrl;
				}
			}

			return true;
		}

		static bool IsFirstTeam(Position _pos)
		{
			// True for positions from 0 up to but not including RES.
			return 0 <= _pos && _pos < Position.RES;
		}

		bool CheckAlreadyInPlayer(int nPlayerID)
		{
			// Skips empty slots and resolves every other slot through the owning team. On the
			// first slot whose player ID matches, it shows message 260002 before returning true,
			// so calling it has a visible side effect.
			for (int i = 0; i < 18; ++i)
			{
				if ( m_anFormationPlayerSrl[i] == 0)
				{
					continue;
				}

				PlayerInfo playerInfo = Outer.GetPlayerBySrl(m_anFormationPlayerSrl[i]);
				if (nPlayerID == playerInfo.nPlayerID)
				{
					Util.AddMessageBox(260002, MessageBox.TYPE.OK, null, null, null);
					return true;
				}
			}

			return false;
		}

		public int GetFirstTeamPlayerCount()
		{
			// Counts non-empty slots, giving a result from 0 to 18 regardless of the positions
			// stored in them.
			int nFirstTeamPlayerCount = 0;
			for ( int i = 0; i < 18; ++i)
			{
				if (m_anFormationPlayerSrl[i] == 0)
				{
					continue;
				}

				nFirstTeamPlayerCount++;
			}

			return nFirstTeamPlayerCount;
		}

		public int GetPlayerPosBySrl(long nPlayerSrl)
		{
			// Returns the stored position of the first slot holding the serial, or -1 when no slot
			// does. Passing 0 matches the first empty slot and returns that slot's leftover
			// position.
			for (int i = 0; i < 18; ++i)
			{
				if (m_anFormationPlayerSrl[i] == nPlayerSrl)
				{
					return (int)m_anFormationPlayerPos[i];
				}
			}

			return -1;
		}

		public void SetPlayerPosBySrl(long nSrl, Position position)
		{
			// Three cases. An existing slot with a valid position is given that position. An
			// existing slot with a position at or above POS_COUNT is emptied, clearing both its
			// serial and its position. A player without a slot takes the first empty slot if the
			// position is valid. For example, sending a placed player to POS_COUNT removes that
			// player from the formation.
			for (int i = 0; i < 18; ++i)
			{
				if (m_anFormationPlayerSrl[i] == nSrl)
				{
					if (position < Position.POS_COUNT)
					{
						m_anFormationPlayerPos[i] = (uint)position;
					}
					else
					{
						m_anFormationPlayerPos[i] = 0;
						m_anFormationPlayerSrl[i] = 0;
					}
					
					return;
				}
			}

			// A player without a slot and an out-of-range position leaves the formation unchanged.
			if (position >= Position.POS_COUNT)
			{
				return;
			}

			//포지션에 선수가 없다면
			for (int i = 0; i < 18; ++i)
			{
				// If all 18 slots are filled, the player is not placed and nothing reports it.
				if (m_anFormationPlayerSrl[i] == 0)
				{
					m_anFormationPlayerPos[i] = (uint)position;
					m_anFormationPlayerSrl[i] = nSrl;
					break;
				}
			}
		}

		//응답 디코딩
		public void Decodefrom(InPacket iPacket)
		{
			// Wire order: slot number (1 byte), formation ID (4 bytes), slot count (4 bytes), then
			// that many serial/position pairs, then 11 auto-sub pairs, then 10 order serials.
			// EncodeInto writes the same layout.
			m_nUserFormationNum = iPacket.Decode1();
			m_nFormationID = (int)iPacket.Decode4();

			// The count comes from the packet. A count above 18 throws IndexOutOfRangeException,
			// and slots past a smaller count keep their previous values.
			int nCount = (int)iPacket.Decode4();
			for (int i = 0; i < nCount; ++i)
			{
				m_anFormationPlayerSrl[i] = (long)iPacket.Decode8();
				m_anFormationPlayerPos[i] = iPacket.Decode4();
			}

			// The auto-sub and order blocks have no count prefix, so their lengths are fixed at 11
			// and 10.
			for (int i = 0; i < 11; ++i)
			{
				m_anAutosubPlayerSrl[i] = (long)iPacket.Decode8();
				m_anAutosubPlayerPos[i] = iPacket.Decode4();
			}

			for (int i = 0; i < 10; ++i)
			{
				m_anAutoSubOrderPlayerSrl[i] = (long)iPacket.Decode8();
			}
		}

		//요청 인코딩
		public void EncodeInto(OutPacket oPacket)
		{
			// Mirror of Decodefrom, except that it always declares 18 slots and writes every one
			// of them, empty slots included.
			oPacket.Encode1(m_nUserFormationNum);
			oPacket.Encode4(m_nFormationID);
			oPacket.Encode4(18);
			for (int i = 0; i < 18; ++i)
			{
				oPacket.Encode8(m_anFormationPlayerSrl[i]);
				oPacket.Encode4(m_anFormationPlayerPos[i]);
			}

			for (int i = 0; i < 11; ++i)
			{
				oPacket.Encode8(m_anAutosubPlayerSrl[i]);
				oPacket.Encode4(m_anAutosubPlayerPos[i]);
			}
			for (int i = 0; i < 10; ++i)
			{
				oPacket.Encode8(m_anAutoSubOrderPlayerSrl[i]);
			}
		}

		public CFormation Clone()
		{
			// Deep copy of all arrays. The owning team reference is shared, so the clone still
			// resolves players against the same squad. Rollback and the decoders rely on this to
			// keep the working copy and the original independent.
			CFormation clone = new CFormation(Outer);
			clone.m_nUserFormationNum = m_nUserFormationNum;
			clone.m_nFormationID = m_nFormationID;

			for (int i = 0; i < 18; ++i)
			{
				clone.m_anFormationPlayerSrl[i] = m_anFormationPlayerSrl[i];
				clone.m_anFormationPlayerPos[i] = m_anFormationPlayerPos[i];
			}
			for (int i = 0; i < 11; ++i)
			{
				clone.m_anAutosubPlayerSrl[i] = m_anAutosubPlayerSrl[i];
				clone.m_anAutosubPlayerPos[i] = m_anAutosubPlayerPos[i];
			}

			for (int i = 0; i < 10; ++i)
			{
				clone.m_anAutoSubOrderPlayerSrl[i] = m_anAutoSubOrderPlayerSrl[i];
			}
			return clone;
		}
	}
	//작전
	public struct COrder
	{
		/// <summary>
		/// COrder is a value type, so assigning an array element copies it, while calling a method
		/// on an array element changes the element in place.
		/// </summary>
		public byte m_nKind;
		public byte m_nLevel;
		/// <summary>
		/// Sets both fields to 1.
		/// </summary>
		public void Init()
		{
			m_nKind = 1;
			m_nLevel = 1;
		}
		public void DecodeFrom(InPacket iPacket)
		{
			// A single 4-byte value packs kind times ten plus level. For example, 37 gives kind 3
			// and level 7, so level is always 0 to 9.
			uint nOrder = iPacket.Decode4();

			m_nKind = (byte)(nOrder / 10);
			m_nLevel = (byte)(nOrder % 10);
		}

		public COrder Clone()
		{
			// Field-by-field copy. For a struct this gives the same result as plain assignment.
			COrder clone = new COrder(); ;
			clone.m_nLevel = m_nLevel;
			clone.m_nKind = m_nKind;
			return clone;
		}
	}
	/*Clan Best11*/
	public class CBestPlayerData
	{
		/// <summary>
		/// One ranking entry from the best-player packet. The field meanings follow the decode
		/// order in CBestPlayer.Decodefrom.
		/// </summary>
		public int nCSN;
		public long nPlayerSrl;
		public int nPlayerID;
		public uint nCount;
		public uint nAppearence;
		public string strTeamName;
		public uint nTeamEmblem;
	}

	public class CBestPlayer
	{
		/// <summary>
		/// Set by Decodefrom before any field is read, so it is true even if decoding stops
		/// partway.
		/// </summary>
		public bool bReceiveData = false;

		/// <summary>
		/// Three top-5 rankings. The entries are null until Decodefrom allocates them.
		/// </summary>
		public CBestPlayerData[] m_aScorePlayer = new CBestPlayerData[5];
		public CBestPlayerData[] m_aAssistsPlayer = new CBestPlayerData[5];
		public CBestPlayerData[] m_aRatingAveragePlayer = new CBestPlayerData[5];
		public CBestPlayer()
		{
		}
		public void Decodefrom(InPacket iPacket)
		{
			// Each entry is read in this order: CSN, player serial, player ID, count, appearances,
			// emblem and team name. The three rankings follow one another: score, then assists,
			// then rating.
			bReceiveData = true;

			//득점왕
			for (int i = 0; i < 5; i++)
			{
				m_aScorePlayer[i] = new CBestPlayerData();
				//제고id
				m_aScorePlayer[i].nCSN = (int)iPacket.Decode4();
				//선수srl
				m_aScorePlayer[i].nPlayerSrl = (long)iPacket.Decode8();
				//선수id
				m_aScorePlayer[i].nPlayerID = (int)iPacket.Decode4();
				//점수
				m_aScorePlayer[i].nCount = iPacket.Decode4();
				//출장수
				m_aScorePlayer[i].nAppearence = iPacket.Decode4();
				//팀마크
				m_aScorePlayer[i].nTeamEmblem = iPacket.Decode4();
				//팀명
				m_aScorePlayer[i].strTeamName = iPacket.DecodeStr();
			}

			//도움왕
			for (int i = 0; i < 5; i++)
			{
				m_aAssistsPlayer[i] = new CBestPlayerData();
				//제고id
				m_aAssistsPlayer[i].nCSN = (int)iPacket.Decode4();
				//선수srl
				m_aAssistsPlayer[i].nPlayerSrl = (long)iPacket.Decode8();
				//선수id
				m_aAssistsPlayer[i].nPlayerID = (int)iPacket.Decode4();
				//점수
				m_aAssistsPlayer[i].nCount = iPacket.Decode4();
				//출장수
				m_aAssistsPlayer[i].nAppearence = iPacket.Decode4();
				//팀마크
				m_aAssistsPlayer[i].nTeamEmblem = iPacket.Decode4();
				//팀명
				m_aAssistsPlayer[i].strTeamName = iPacket.DecodeStr();
			}

			//MVP
			for (int i = 0; i < 5; i++)
			{
				m_aRatingAveragePlayer[i] = new CBestPlayerData();
				//제고id
				m_aRatingAveragePlayer[i].nCSN = (int)iPacket.Decode4();
				//선수srl
				m_aRatingAveragePlayer[i].nPlayerSrl = (long)iPacket.Decode8();
				//선수id
				m_aRatingAveragePlayer[i].nPlayerID = (int)iPacket.Decode4();
				//점수
				m_aRatingAveragePlayer[i].nCount = iPacket.Decode4();
				//출장수
				m_aRatingAveragePlayer[i].nAppearence = iPacket.Decode4();
				//팀마크
				m_aRatingAveragePlayer[i].nTeamEmblem = iPacket.Decode4();
				//팀명
				m_aRatingAveragePlayer[i].strTeamName = iPacket.DecodeStr();
			}
		}

		public bool CheckData()
		{
			// Returns false if any of the 15 entries has player ID 0. It requires Decodefrom to
			// have run, since the arrays hold null until then.
			for (int i = 0; i < 5; i++)
			{
				if (m_aScorePlayer[i].nPlayerID == 0)
				{
					return false;
				}
			}
			for (int i = 0; i < 5; i++)
			{
				if (m_aAssistsPlayer[i].nPlayerID == 0)
				{
					return false;
				}
			}
			for (int i = 0; i < 5; i++)
			{
				if (m_aRatingAveragePlayer[i].nPlayerID == 0)
				{
					return false;
				}
			}

			return true;
		}
	}


    //------------------------------------------------------------------------------------------
    // 여기서부터는 팀 응답
    //------------------------------------------------------------------------------------------
    //
    public void DecodefromSavePlayerTendency(InPacket iPacket)
	{
		// Reply to SaveTendency. It writes each returned value into both nTendency and
		// nOriginTendency, so the player no longer counts as changed. Serials that are not in the
		// squad are ignored.
		int nCount = (int)iPacket.Decode4();
		for (int num = 0; num < nCount; ++num)
		{
			long nPlayerSrl = (long)iPacket.Decode8();
			byte nTendency = iPacket.Decode1();

			for ( int i = 0; i < m_lPlayerList.Count; ++i)
			{
				if (m_lPlayerList[i].nPlayerSrl == nPlayerSrl)
				{
					m_lPlayerList[i].nTendency = nTendency;
					m_lPlayerList[i].nOriginTendency = nTendency;
					break;
				}
			}
		}
	}

	public bool DecodefromUpdatePlayer(long _nPlayerSrl, InPacket iPacket)
	{
		// Returns true only when the player is new and added to the squad. For a known player it
		// keeps a clone of the original variable attributes before decoding over them, compares
		// the new values against that clone for the attack, defense and PM scores, and refreshes
		// the player panel if it is open on the same player.
		PlayerInfo pInfo = GetPlayerBySrl(_nPlayerSrl);
		if (pInfo != null)
		{
			F1SimulationEngine.TFPlayerVarAttr kOriginVarAttr = pInfo.caOriginVarAttr.Clone();
			pInfo.DecodeFrom(iPacket);

			bool bNewAttackScore = pInfo.IsAttackScoreDif(kOriginVarAttr);
			bool bNewDefenceScore = pInfo.IsDefenseScoreDif(kOriginVarAttr);
			bool bNewPMScore = pInfo.IsPMScoreDif(kOriginVarAttr);

			// Searches the scene for the panel on every call. The refresh is skipped when the
			// panel is missing, inactive or showing someone else.
			PlayerInformationController playerInfo = UnityEngine.Object.FindObjectOfType(typeof(PlayerInformationController)) as PlayerInformationController;
			if (playerInfo != null && playerInfo.gameObject.activeSelf && playerInfo.pInfo.nPlayerSrl == pInfo.nPlayerSrl)
			{
				playerInfo.PregressEffect = true;
				playerInfo.UpdateUI(pInfo, bNewAttackScore, bNewDefenceScore, bNewPMScore, false);
			}
		}
		else
		{
			pInfo = new PlayerInfo();
			pInfo.DecodeFrom(iPacket);
			pInfo.pTeamInfo = this;

			m_lPlayerList.Add(pInfo);
			return true;
		}

		return false;
	}

	public void DecodefromUpdateTeamTraining(InPacket iPacket)
	{
		// Clears and refills the list. The count is one byte, so at most 255 entries arrive.
		m_lTeamTrainingList.Clear();

		int nCount = iPacket.Decode1();
		for (int i = 0; i < nCount; i++)
		{
			TeamTrainingInfo pTTInfo = new TeamTrainingInfo();
			pTTInfo.DecodeFrom(iPacket);
			m_lTeamTrainingList.Add(pTTInfo);
		}
	}
	public void DecodefromUpdateIndividualTraining(InPacket iPacket)
	{
		// Same clear-and-refill pattern as team training, with a one-byte count.
		m_lIndividualTrainingList.Clear();

		var nCount = iPacket.Decode1();
		for (int i = 0; i < nCount; i++)
		{
			var pITInfo = new IndividualTrainingInfo();
			pITInfo.DecodeFrom(iPacket);
			m_lIndividualTrainingList.Add(pITInfo);
		}
	}
	public void DecodeFromUpdateIndividualEXPTraining(InPacket iPacket)
	{
		// Entries are keyed by room ID, so a repeated room in one packet throws ArgumentException.
		this.m_mIndividualEXPTraining.Clear();

		byte nCount = iPacket.Decode1();
		for (int i = 0; i < nCount; i++)
		{
			IndividualEXPTrainingInfo individualEXPTraining = new IndividualEXPTrainingInfo();
			individualEXPTraining.DecodeFrom(iPacket);
			this.m_mIndividualEXPTraining.Add(individualEXPTraining.nRoomID, individualEXPTraining);
		}
	}

	public void DecodefromUpdateFormation(InPacket iPacket)
	{
		// Decodes into the working copy and then clones it into the original, so both match
		// afterwards and the IsEqual* checks pass.
		byte nUserFormationNum = pUserInfo.nCurrentFormationNum;

		m_aFormation[nUserFormationNum].Decodefrom(iPacket);
		m_aOriginFormation[nUserFormationNum] = m_aFormation[nUserFormationNum].Clone();
	}
	//Client AutoSub 총합 필요 그래서 Origin 값을 넣어줌
	public void DecodefromUpdateAutosub(InPacket iPacket)
	{
		// The formation index comes from the packet, not from nCurrentFormationNum. Each value is
		// written into the original first and then copied into the working copy, so the auto-sub
		// comparisons match again afterwards.
		int nFormationIndex = iPacket.Decode1();
		for (int i = 0; i < 11; ++i)
		{
			m_aOriginFormation[nFormationIndex].m_anAutosubPlayerSrl[i] = (long)iPacket.Decode8();
			m_aOriginFormation[nFormationIndex].m_anAutosubPlayerPos[i] = iPacket.Decode4();
			//복사 
			m_aFormation[nFormationIndex].m_anAutosubPlayerSrl[i] = m_aOriginFormation[nFormationIndex].m_anAutosubPlayerSrl[i];
			m_aFormation[nFormationIndex].m_anAutosubPlayerPos[i] = m_aOriginFormation[nFormationIndex].m_anAutosubPlayerPos[i];
		}
		
		for (int i = 0; i < 10; ++i)
		{
			m_aOriginFormation[nFormationIndex].m_anAutoSubOrderPlayerSrl[i] = (long)iPacket.Decode8();
			//복사 
			m_aFormation[nFormationIndex].m_anAutoSubOrderPlayerSrl[i] = m_aOriginFormation[nFormationIndex].m_anAutoSubOrderPlayerSrl[i];
		}
	}
	public void DecodefromUpdateOrder(InPacket iPacket)
	{
		// Only slots 1 to 6 are read. Each temp order becomes a copy of the confirmed one, which
		// discards any unsaved edit.
		for (int i = 1; i < 7; ++i)
		{
			m_aOrder[i].DecodeFrom(iPacket);
			m_aTempOrder[i] = m_aOrder[i].Clone();
		}
	}

	//클랜을 통한 영입
	public void DecodefromForAgentFullUpdate(InPacket iPacket)
	{
		// Both agent lists are emptied first. The packet then carries a one-byte count of agents
		// followed by their entries, and a second one-byte count of offered players followed by
		// theirs.
		m_lAgentList.Clear();
		m_lAgentPlayerList.Clear();

		int nCount = iPacket.Decode1();
		for (int i = 0; i < nCount; ++i)
		{
			CAgent pAgent = new CAgent();
			pAgent.DecodeFrom(iPacket);

			m_lAgentList.Add(pAgent);
		}

		nCount = iPacket.Decode1();
		for (int i = 0; i < nCount; ++i)
		{
			PlayerInfo pInfo = new PlayerInfo();
			pInfo.pTeamInfo = this;
			pInfo.DecodeFrom(iPacket);

			m_lAgentPlayerList.Add(pInfo);
		}
	}

	//스카우팅을 통한 영입
	public PlayerInfo DecodefromForScoutPlayer(InPacket iPacket)
	{
		// The 8-byte serial identifies the scouted player, and the first matching offer is dropped
		// from the agent player list. A new PlayerInfo is decoded, given the constant attributes
		// from the static table when the player ID is found there, added to the squad and
		// returned.
		long nScoutSrl = (long)iPacket.Decode8();
		for (int i = 0; i < m_lAgentPlayerList.Count; ++i)
		{
			if (m_lAgentPlayerList[i].nPlayerSrl == nScoutSrl)
			{
				m_lAgentPlayerList.RemoveAt(i);
				break;
			}
		}

		PlayerInfo pInfo = new PlayerInfo();
		pInfo.pTeamInfo = this;
		pInfo.DecodeFrom(iPacket);
		var tfPlayer    = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(pInfo.nPlayerID);
		if (tfPlayer != null)
		{
			pInfo.caConstAttr = tfPlayer.caConstAttr;
		}

		m_lPlayerList.Add(pInfo);

		return pInfo;
	}

	public void DecodeFromForYouthPlayerFullUpdate(InPacket iPacket)
	{
		// Replaces the youth list with a one-byte count followed by that many player entries.
		m_lYouthPlayerList.Clear();

		int nCount = iPacket.Decode1();
		for (int i = 0; i < nCount; ++i)
		{
			PlayerInfo pInfo = new PlayerInfo();
			pInfo.pTeamInfo = this;
			pInfo.DecodeFrom(iPacket);

			m_lYouthPlayerList.Add(pInfo);
		}
	}

	public void DecodeFromForYouthPlayer(InPacket iPacket)
	{
		// A 4-byte value is read and compared against each youth entry's nPlayerID. The first
		// match is dropped, and the player decoded next is appended to the squad.
		long nSrl = iPacket.Decode4();
		for (int i = 0; i < m_lYouthPlayerList.Count; ++i)
		{
			if (m_lYouthPlayerList[i].nPlayerID == nSrl)
			{
				m_lYouthPlayerList.RemoveAt(i);
				break;
			}
		}

		PlayerInfo pInfo = new PlayerInfo();
		pInfo.pTeamInfo = this;
		pInfo.DecodeFrom(iPacket);

		m_lPlayerList.Add(pInfo);
	}

	//스타디움 파트
	public void DecodefromForFacilityStadiumFullUpdate(InPacket iPacket)
	{
		// Reset once for all blocks: after the loop it holds the last upgrading facility's ID, 0 if none.
		CurrentStructedFacilityStadium = 0;
		// Runs six blocks. Each block starts with a type index read from the packet rather than
		// from i, so the blocks may come in any order. The dictionary for that type is created on
		// first use and cleared, then filled with facilities that have their static table row
		// attached. A repeated facility ID in one block throws.
		for (int i = 1; i < 7; i++)
		{
			byte nIndex = iPacket.Decode1();
			Logger.Log(string.Format("[TeamInfo::DecodefromForFacilityStadiumFullUpdate] bIndex[{0}]", nIndex));

			if(m_mFacilityStadiumList[nIndex] == null)
			{
				m_mFacilityStadiumList[nIndex] = new SortedDictionary<int, CFacility>();
			}
			m_mFacilityStadiumList[nIndex].Clear();
			int nCount = iPacket.Decode1();
			for(int j=0; j<nCount; j++)
			{
				CFacility pInfo = new CFacility();
				pInfo.DecodeFrom(iPacket);

                if (pInfo.m_nUpgradRemainTime > 0)
                {
                    CurrentStructedFacilityStadium = pInfo.m_nID;
                }

				pInfo.m_pData = Singleton<TFPermanentData>.UniqueInstance.GetFacilityStadiumInfo(pInfo.m_nID);
				m_mFacilityStadiumList[nIndex].Add(pInfo.m_nID, pInfo);
			}
		}
	}

	public void DecodefromForFacilitySubFullUpdate(InPacket iPacket)
	{
		// Reset once for all blocks. After the loop it holds the ID of the last sub facility
		// decoded with a running timer, or 0 if there is none.
		CurrentStructedFacilitySub = 0;
		for (int i = 1; i < 7; i++)
		{
			// The type index comes from the packet, as in the stadium decoder, and the dictionary
			// is created on first use and then cleared.
			byte nIndex = iPacket.Decode1();
			Logger.Log(string.Format("[TeamInfo::DecodefromForFacilitySubFullUpdate] bIndex[{0}]", nIndex));
			
			if(m_mFacilitySubList[nIndex] == null)
			{
				m_mFacilitySubList[nIndex] = new SortedDictionary<int, CFacility>();
			}
			m_mFacilitySubList[nIndex].Clear();
			int nCount = iPacket.Decode1();
			for (int j = 0; j < nCount; j++)
			{
				CFacility pInfo = new CFacility();
				pInfo.DecodeFrom(iPacket);

                if (pInfo.m_nUpgradRemainTime > 0)
                {
                    CurrentStructedFacilitySub = pInfo.m_nID;
                }

				// The static row is taken from the sub-facility table. The upgrade checks below
				// read its level, limits and effects through m_pData.
				pInfo.m_pData = Singleton<TFPermanentData>.UniqueInstance.GetFacilitySubInfo(pInfo.m_nID);
				m_mFacilitySubList[nIndex].Add(pInfo.m_nID, pInfo);
			}
		}
	}	
	
	public static int SortBySeason (CTrophy a, CTrophy b)
	{
		// Orders newest first: by year descending, then by season ID descending. Trophies equal on
		// both compare as 0, and List.Sort may leave them in any order.
		int nResult = 0;
		
		nResult = b.nYear.CompareTo(a.nYear);
		if(nResult != 0)
		{
			return nResult;
		}
		nResult = b.nSeasonID.CompareTo(a.nSeasonID);
		if(nResult != 0)
		{
			return nResult;
		}
		
		return nResult;
	}

	public void DecodefromForTrophy(InPacket iPacket)
	{
		// Three blocks in the order league, cup, super. Each has a 4-byte count and is sorted
		// newest first once decoded.
		m_TrophyLeague.Clear();
		int nCountLeague = (int)iPacket.Decode4();
		for (int i = 0; i < nCountLeague; ++i)
		{
			CTrophy info = new CTrophy();
			info.DecodeFrom(iPacket);

			m_TrophyLeague.Add(info);
		}

		m_TrophyLeague.Sort(SortBySeason);
		
		m_TrophyCup.Clear();
		int nCountCup = (int)iPacket.Decode4();
		for (int i = 0; i < nCountCup; ++i)
		{
			CTrophy info = new CTrophy();
			info.DecodeFrom(iPacket);

			m_TrophyCup.Add(info);
		}

		m_TrophyCup.Sort(SortBySeason);
		
		m_TrophySuper.Clear();
		int nCountSuper = (int)iPacket.Decode4();
		for(int i=0; i<nCountSuper; ++i)
		{
			CTrophy info = new CTrophy();
			info.DecodeFrom(iPacket);

			m_TrophySuper.Add(info);
		}

		m_TrophySuper.Sort(SortBySeason);
	}

	//시설은 모두 업그레이드 불가능 조건
	public bool CheckUpgradeableStadium(int nID, ref int nCheckFacilityID)
	{
		// Returns true when the target stadium facility is the next level for its type and its
		// prerequisite, if any, is owned. nCheckFacilityID receives the prerequisite ID only when
		// the target has one, and it is set before that check runs.
		TFFacility pData = Singleton<TFPermanentData>.UniqueInstance.GetFacilityStadiumInfo(nID);
		if (pData == null)
		{
			return false;
		}

		int nPreviewLevel = 0; //현재 시설 레벨
		var kStadiumDic = m_mFacilityStadiumList[(int)pData.nStadiumType]; // 종류에 맞는 시설
		// When nothing of this type is owned, only a level-1 target can pass, and the current
		// level stays 0.
		if(kStadiumDic == null || kStadiumDic.Count == 0)
		{
			if(pData.bFacilityLevel != 1)
			{
				return false;
			}
		}

		var kIndex = 0;
		// Fails if the target ID is already owned. Otherwise the last entry, which has the highest
		// ID, gives the current level, minus one while that entry is still upgrading. Example:
		// level 3 finished gives 3, so only a level-4 target passes. Level 3 still upgrading gives
		// 2, so a level-4 target fails.
		foreach(var kValue in kStadiumDic)
		{
			if(pData.nID == kValue.Value.m_pData.nID)
			{
				return false;
			}
			else if(kIndex == kStadiumDic.Count - 1)
			{
				nPreviewLevel = kValue.Value.m_pData.bFacilityLevel;
				if(kValue.Value.m_nUpgradRemainTime > 0)
				{
					nPreviewLevel--;
				}
				break;
			}
			kIndex ++;
		}

		// The prerequisite only has to be present in its type's dictionary. An entry whose upgrade
		// is still running counts as present.
		if(pData.nLimitFacilityID != 0)
		{
			nCheckFacilityID = pData.nLimitFacilityID;
			//필요건물을 찾아서
			TFFacility pLimitData = Singleton<TFPermanentData>.UniqueInstance.GetFacilityStadiumInfo(pData.nLimitFacilityID);
			if(pLimitData == null)
			{
				return false;
			}
			var kLimitDic = m_mFacilityStadiumList[(int)pLimitData.nStadiumType];
			//필요건이 없다면
			if(kLimitDic == null || !kLimitDic.ContainsKey(pData.nLimitFacilityID))
			{
				return false;
			}
		}

		// The target must be exactly one level above the current level.
		if(nPreviewLevel + 1 != pData.bFacilityLevel)
		{
			return false;
		}

		return true;
	}

	public bool CheckUpgradeableSub(int nID, ref int nCheckLevel, ref int nCheckOverAllLevel)
	{
		// Same level walk as the stadium check, plus an overall-level rule. nCheckLevel receives
		// the required level. On failure, nCheckOverAllLevel receives a facility ID to point the
		// player at. It is set to 0 when the overall rule passes, and left unchanged otherwise.
		TFFacility pData = Singleton<TFPermanentData>.UniqueInstance.GetFacilitySubInfo(nID);
		if (pData == null)
		{
			return false;
		}

		int nPreviewLevel = 0; //현재 시설 레벨
		var kSubDic = m_mFacilitySubList[(int)pData.nSubType]; // 종류에 맞는 시설
		if(kSubDic == null || kSubDic.Count == 0)
		{
			if(pData.bFacilityLevel != 1)
			{
				// Rounds the ID down to its hundred and adds 1, giving the first ID of that block.
				// Example: 305 / 100 * 100 + 1 = 301.
				nCheckOverAllLevel = nID / 100 * 100 + 1;
				return false;
			}
		}
		
		var kIndex = 0;
		foreach(var kValue in kSubDic)
		{
			if(pData.nID == kValue.Value.m_pData.nID)
			{
				return false;
			}
			else if(kIndex == kSubDic.Count - 1)
			{
				nPreviewLevel = kValue.Value.m_pData.bFacilityLevel;
				if(kValue.Value.m_nUpgradRemainTime > 0)
				{
					nPreviewLevel--;
				}
				break;
			}
			kIndex ++;
		}

		nCheckLevel = nPreviewLevel + 1;
		// Every sub type from 1 to 6 must be owned, and its last entry's level must be at least
		// nLimitOverAllNeed. An unowned type reports the first ID of that type from the static
		// table. A type that is too low reports the ID of its last entry.
		if(pData.nLimitOverAllNeed > 0)
		{
			nCheckOverAllLevel = 0;
			for(int i = 1; i < 7; ++i)
			{
				int nIndex = 0;
				if(m_mFacilitySubList[i] == null || m_mFacilitySubList[i].Count == 0)
				{
					var list = Singleton<TFPermanentData>.UniqueInstance.GetFacilitySubListByType((Constant.FACILITY_SUB_TYPE)i);
					nCheckOverAllLevel = list[0].nID;
					return false;
				}
				foreach(var kValue in m_mFacilitySubList[i])
				{
					if(nIndex == m_mFacilitySubList[i].Count - 1)
					{
						if(kValue.Value.m_pData.bFacilityLevel < pData.nLimitOverAllNeed)
						{
							nCheckOverAllLevel = kValue.Value.m_nID;
							return false;
						}
						break;
					}
					nIndex ++;
				}
			}
		}
		
		if (nPreviewLevel + 1 != pData.bFacilityLevel)
		{
			// Uses the same rounding as above to point at the first ID of the target's block.
			nCheckOverAllLevel = pData.nID / 100 * 100 + 1;
			return false;
		}

		return true;
	}

	public bool CheckOverAllLevel(int nID, ref int nCheckOverAllLevel)
	{
		// Same level walk as CheckUpgradeableSub, but it does not reject a target that is already
		// owned, and nCheckOverAllLevel receives the required overall level instead of an ID. On
		// success it also receives nLimitOverAllNeed.
		TFFacility pData = Singleton<TFPermanentData>.UniqueInstance.GetFacilitySubInfo(nID);
		if (pData == null)
		{
			return false;
		}

		int nPreviewLevel = 0; //현재 시설 레벨
		var kSubDic = m_mFacilitySubList[(int)pData.nSubType]; // 종류에 맞는 시설
		if(kSubDic == null || kSubDic.Count == 0)
		{
			if(pData.bFacilityLevel != 1)
			{
				nCheckOverAllLevel = pData.nLimitOverAllNeed;
				return false;
			}
		}
		
		var kIndex = 0;
		foreach(var kValue in kSubDic)
		{
			if(kIndex == kSubDic.Count - 1)
			{
				nPreviewLevel = kValue.Value.m_pData.bFacilityLevel;
				if(kValue.Value.m_nUpgradRemainTime > 0)
				{
					nPreviewLevel--;
				}
				break;
			}
			kIndex ++;
		}

		// i is reused as the target's own type index. If that type is still unowned here, which
		// happens only for a level-1 target, the check passes with 0.
		int i = (int)pData.nSubType;
		{
			if(m_mFacilitySubList[i] == null || m_mFacilitySubList[i].Count == 0)
			{
				nCheckOverAllLevel = 0;
				return true;
			}
		}

		if(pData.nLimitOverAllNeed > 0)
		{
			// Unlike CheckUpgradeableSub, unowned types are skipped here. Only owned types whose
			// last entry is below nLimitOverAllNeed fail the check.
			for(i = 1; i < 7; ++i)
			{
				int nIndex = 0;
				if(m_mFacilitySubList[i] == null || m_mFacilitySubList[i].Count == 0)
				{
					continue;
				}
				foreach(var kValue in m_mFacilitySubList[i])
				{
					if(nIndex == m_mFacilitySubList[i].Count - 1)
					{
						if(kValue.Value.m_pData.bFacilityLevel < pData.nLimitOverAllNeed)
						{
							nCheckOverAllLevel = pData.nLimitOverAllNeed;
							return false;
						}
						break;
					}
					nIndex ++;
				}
			}
		}
		
		if (nPreviewLevel + 1 != pData.bFacilityLevel)
		{
			nCheckOverAllLevel = pData.nLimitOverAllNeed;
			return false;
		}

		nCheckOverAllLevel = pData.nLimitOverAllNeed;

		return true;
	}

	public void Decodefrom(InPacket iPacket)
	{
		// More than one formation logs an error but decoding continues.
		nFormationCount = iPacket.Decode1();
		Debug.Log("Formation count = " + nFormationCount);
		if (nFormationCount > 1)
		{
			Util.Error("[TeamInfo::Decodefrom]", string.Format("Formation count[{0}] error", nFormationCount));
		}

		for (int index = 0; index < nFormationCount; ++index)
		{
			// Each formation is decoded into the original and cloned into the working copy, so a
			// fresh load starts with no unsaved edits.
			m_aOriginFormation[index] = new CFormation(this);
			m_aOriginFormation[index].Decodefrom(iPacket);
			m_aFormation[index] = m_aOriginFormation[index].Clone();
		}

		for (int i = 1; i < 7; ++i)
		{
			// Orders 1 to 6, with the temp copies reset to match them.
			m_aOrder[i].DecodeFrom(iPacket);
			m_aTempOrder[i] = m_aOrder[i].Clone();
		}
	
		// These lists are cleared before their sections are read. The agent, facility and youth
		// decoders clear their own data.
		m_lPlayerList.Clear();
		m_lTeamTrainingList.Clear();
		m_lIndividualTrainingList.Clear();
		m_lYouthPlayerList.Clear();

		{
			int nCount = iPacket.Decode1();
			Debug.Log("playercount received = " + nCount);
			// More than 68 players logs an error, but every player is still decoded so that the
			// packet stays aligned for the sections that follow.
			if (nCount > 68)
			{
				Util.Error("[TeamInfo::Decodefrom]", string.Format("Formation playerCount[{0}] error", nCount));
			}

			for (int idx = 0; idx < nCount; ++idx)
			{
				PlayerInfo pInfo = new PlayerInfo();
				pInfo.pTeamInfo = this;
				pInfo.DecodeFrom(iPacket);

				m_lPlayerList.Add(pInfo);
			}
		}
		
		
		{
			int nCount = iPacket.Decode1();
			for (int idx = 0; idx < nCount; ++idx)
			{
				TeamTrainingInfo pInfo = new TeamTrainingInfo();
				pInfo.DecodeFrom(iPacket);

				m_lTeamTrainingList.Add(pInfo);
			}
		}

		{
			int nCount = iPacket.Decode1();
			for (int idx = 0; idx < nCount; ++idx)
			{
				IndividualTrainingInfo pInfo = new IndividualTrainingInfo();
				pInfo.DecodeFrom(iPacket);

				m_lIndividualTrainingList.Add(pInfo);
			}
		}

		// Five best-player records, each read in full by CBestPlayer.Decodefrom.
		for (int i = 0; i < 5; i++)
		{
			m_BestPlayer[i] = new CBestPlayer();
			m_BestPlayer[i].Decodefrom(iPacket);
		}

		// The remaining sections are read in this fixed order. Any change must match the server's
		// packet layout, or every later field is misread.
		DecodefromForAgentFullUpdate(iPacket);

		DecodefromForFacilityStadiumFullUpdate(iPacket);
		DecodefromForFacilitySubFullUpdate(iPacket);

		DecodeFromForYouthPlayerFullUpdate(iPacket);

		m_Achievement.DecodeFromTeamInfoPacket(iPacket);
	}
	//포메이션 검증 Fix 수정
	public bool CheckFormationAndFix()
	{
		// Counts slots whose position lies in the range from POS_START up to, but not including,
		// SUB1. If that count is not exactly 11, it rewrites all 18 positions and the first 11
		// auto-sub positions to a fixed layout and keeps every serial. It returns true when
		// nothing was rewritten and false when it was.
		bool bIsFix = false;
		int nFirstTeamCount = 0;

		for (int i = 0; i < m_aFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos.Length; i++)
		{
			if ((Position)(m_aFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[i]) >= Position.POS_START && (Position)(m_aFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[i]) < Position.SUB1)
			{   //메인라인업에 들어갈수 있는 포지션의 갯수
				nFirstTeamCount++;
			}
		}

		// Example: 10 starters and 8 substitutes give a count of 10, so every slot is reassigned.
		// The first 11 slots in array order become starters, whatever positions their players held
		// before.
		if (nFirstTeamCount != 11)
		{ //포지션에 배치된 선수 수가 11명이 아니면 강제 배치시킨다.
			bIsFix = false;

			m_aFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[0] = (uint)Position.GK;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[1] = (uint)Position.RB;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[2] = (uint)Position.CB1;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[3] = (uint)Position.CB2;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[4] = (uint)Position.LB;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[5] = (uint)Position.DM;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[6] = (uint)Position.CM;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[7] = (uint)Position.AM;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[8] = (uint)Position.LW;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[9] = (uint)Position.ST1;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[10] = (uint)Position.RW;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[11] = (uint)Position.SUB1;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[12] = (uint)Position.SUB2;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[13] = (uint)Position.SUB3;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[14] = (uint)Position.SUB4;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[15] = (uint)Position.SUB5;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[16] = (uint)Position.SUB6;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[17] = (uint)Position.SUB7;

			m_aFormation[pUserInfo.nCurrentFormationNum].m_anAutosubPlayerPos[0] = (uint)Position.GK;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anAutosubPlayerPos[1] = (uint)Position.RB;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anAutosubPlayerPos[2] = (uint)Position.CB1;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anAutosubPlayerPos[3] = (uint)Position.CB2;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anAutosubPlayerPos[4] = (uint)Position.LB;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anAutosubPlayerPos[5] = (uint)Position.DM;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anAutosubPlayerPos[6] = (uint)Position.CM;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anAutosubPlayerPos[7] = (uint)Position.AM;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anAutosubPlayerPos[8] = (uint)Position.LW;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anAutosubPlayerPos[9] = (uint)Position.ST1;
			m_aFormation[pUserInfo.nCurrentFormationNum].m_anAutosubPlayerPos[10] = (uint)Position.RW;            
		}
		else
		{
			bIsFix = true;
		}
		return bIsFix;
	}

	public void CommitFormation()
	{
        // The check runs first so that a rewritten layout is what gets encoded and sent. The
        // original copy is not changed here.
        bool bResult = CheckFormationAndFix();

		OutPacket oPacket = new OutPacket(ECLIENTINTER.CI_SaveFormationPosition);
		m_aFormation[pUserInfo.nCurrentFormationNum].EncodeInto(oPacket);

		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, EINTERCLIENT.NUM_IC);

		if (!bResult)
		{
            // Shown only when the layout was rewritten, after the packet has gone out.
            Util.AddMessageBox(260009, MessageBox.TYPE.OK, null, null, null);
		}
	}

	public void SaveTendency()
	{
		// Collects only players whose tendency differs from the original. The packet carries a
		// 4-byte count followed by serial and tendency pairs, and it is sent even when the count
		// is 0.
		List<TEMP_GET_TENDENCY> infoList = new List<TEMP_GET_TENDENCY>();

		for (int i = 0; i < m_lPlayerList.Count; ++i)
		{
			if (m_lPlayerList[i].nTendency != m_lPlayerList[i].nOriginTendency)
			{
				TEMP_GET_TENDENCY info = new TEMP_GET_TENDENCY();
				info.nSrl = m_lPlayerList[i].nPlayerSrl;
				info.nTendency = m_lPlayerList[i].nTendency;
				infoList.Add(info);
			}
		}

		OutPacket oPacket = new OutPacket(ECLIENTINTER.CI_SavePlayerTendency);
		oPacket.Encode4(infoList.Count);

		for (int i = 0; i < infoList.Count; ++i)
		{
			oPacket.Encode8(infoList[i].nSrl);
			oPacket.Encode1(infoList[i].nTendency);
		}

		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, EINTERCLIENT.NUM_IC);
	}

	public class TEMP_GET_TENDENCY
	{
		/// <summary>
		/// One pending tendency change waiting to be encoded.
		/// </summary>
		public long nSrl;
		public byte nTendency;
	}

	public void SaveMatchFormation()
	{
		// Copies the working formation ID and all 18 slots into the original on the client alone;
		// no packet is sent. Auto-sub data is left for SaveMatchAutoSub.
		m_aOriginFormation[pUserInfo.nCurrentFormationNum].m_nFormationID = m_aFormation[pUserInfo.nCurrentFormationNum].m_nFormationID;
		for (int i = 0; i < 18; i++)
		{
			m_aOriginFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerSrl[i] = m_aFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerSrl[i];
			m_aOriginFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[i] = m_aFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[i];
		}
	}

	public void SaveMatchAutoSub()
	{
		// Copies the 11 auto-sub pairs and the 10 order serials from the working copy into the
		// original.
		for (int i = 0; i < 11; i++)
		{
			m_aOriginFormation[pUserInfo.nCurrentFormationNum].m_anAutosubPlayerSrl[i] = m_aFormation[pUserInfo.nCurrentFormationNum].m_anAutosubPlayerSrl[i];
			m_aOriginFormation[pUserInfo.nCurrentFormationNum].m_anAutosubPlayerPos[i] = m_aFormation[pUserInfo.nCurrentFormationNum].m_anAutosubPlayerPos[i];
		}
		for (int i = 0; i < 10; i++)
		{
			m_aOriginFormation[pUserInfo.nCurrentFormationNum].m_anAutoSubOrderPlayerSrl[i] = m_aFormation[pUserInfo.nCurrentFormationNum].m_anAutoSubOrderPlayerSrl[i];
		}
	}
	//경기 전 포진만 불러오기
	public void SaveMatchOrder()
	{
		// Copies all 7 temp orders into the confirmed orders, slot 0 included.
		for (int i = 0; i < 7; ++i)
		{
			m_aOrder[i].m_nKind = m_aTempOrder[i].m_nKind;
			m_aOrder[i].m_nLevel = m_aTempOrder[i].m_nLevel;
		}
	}

	public void SaveMatchTendency()
	{
		// Marks every current tendency as original, so IsEqualTendency returns true afterwards.
		for (int i = 0; i < m_lPlayerList.Count; ++i)
		{
			//개인성향 변경여부
			m_lPlayerList[i].nOriginTendency = m_lPlayerList[i].nTendency;
		}
	}

	public void SaveOrder(Action _postAction)
	{
		// Registers the callback in the packet handler's slot before sending. SetPostAction throws
		// if that slot is still set from an earlier call.
		SetPostAction(ref Singleton<PacketHandler>.UniqueInstance.OnUpdateOrderAction, _postAction);
		SaveOrder();
	}

	public void SaveOrder()
	{
		// Sends only the levels of slots 1 to 6. Kinds are not included in the packet.
		OutPacket oPacket = new OutPacket(ECLIENTINTER.CI_SaveFormationOrder);

		for (int i = 1; i < 7; ++i)
		{
			oPacket.Encode1(m_aTempOrder[i].m_nLevel);
		}

		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, EINTERCLIENT.NUM_IC);
	}

	public void CommitFormation(Action _postAction)
	{
		// Same callback pattern as SaveOrder, using the formation result slot.
		SetPostAction(ref Singleton<PacketHandler>.UniqueInstance.OnUpdateFormationAction, _postAction);
		CommitFormation();
	}

	public void SaveTendency(Action _postAction)
	{
		// Same callback pattern, using the tendency result slot.
		SetPostAction(ref Singleton<PacketHandler>.UniqueInstance.OnSavePlayerTendencyResultAction, _postAction);
		SaveTendency();
	}

	public void AddFriendStar(PlayerInfo pInfo)
	{
		// Remembers the last friend star already in the squad, and adds the new one.
		PlayerInfo friendStarInfo = null;
		for (int i = 0; i < m_lPlayerList.Count; ++i)
		{
			if (m_lPlayerList[i].IsFriendStar == true)
			{
				friendStarInfo = m_lPlayerList[i];
			}
		}

		m_lPlayerList.Add(pInfo);

		if (friendStarInfo != null)
		{
			// If the old friend star held a position below FR, it is moved to FR and the newcomer
			// takes its place, then the formation is sent. The old entry is removed whether or not
			// it was placed.
			Position reservePos = friendStarInfo.Position;
			if (reservePos < Position.FR)
			{
				friendStarInfo.Position = Position.FR;
				pInfo.Position = reservePos;
				CommitFormation();
			}
			m_lPlayerList.Remove(friendStarInfo);
		}
	}
	//총점 상위 목록
	public int GetTopPlayerScore()
	{
		// Highest GetStatSum among players for which IsBestTeam holds, or 0 when there are none.
		int nTopScore = 0;
		for (int i = 0; i < m_lPlayerList.Count; i++)
		{
			if (m_lPlayerList[i].IsBestTeam())
			{
				if (nTopScore < m_lPlayerList[i].GetStatSum())
				{
					nTopScore = m_lPlayerList[i].GetStatSum();
				}
			}
		}
		return nTopScore;
	}

	//상위 점수
	public int GetTeamScore()
	{
		// Sum of GetStatSum over the same players.
		int nTeamScore = 0;
		for (int i = 0; i < m_lPlayerList.Count; i++)
		{
			if (m_lPlayerList[i].IsBestTeam())
			{
				nTeamScore += m_lPlayerList[i].GetStatSum();
			}
		}
		return nTeamScore;
	}

	public int GetEffectValueSumFromFacility(Constant.FACILITY_EFFECT eEffect)
	{
		// For each facility type, only the finished facility with the highest ID counts. Its main
		// effect and both special effects are added when they match. For example, a finished level
		// 2 (+5) with level 3 still upgrading contributes 5. Both facility arrays must have been
		// filled for types 1 to 6, because Count is read without a null check.
		int Result = 0;

		for (int i = 1; i < 7; i++)
		{
			if (m_mFacilityStadiumList[i].Count > 0)
			{
				CFacility pLastCompleteFacility = null;
				foreach (var item in m_mFacilityStadiumList[i])
				{
					CFacility pFacility = item.Value;
					if (pFacility.m_nUpgradRemainTime <= 0)
					{
						if (pLastCompleteFacility == null)
						{
							pLastCompleteFacility = pFacility;
						}
						else if (pFacility.m_nID > pLastCompleteFacility.m_nID)
						{
							pLastCompleteFacility = pFacility;
						}
					}
				}
				
				if(pLastCompleteFacility != null && pLastCompleteFacility.m_pData != null)
				{
					if (pLastCompleteFacility.m_pData.nEffectID == eEffect)
					{
						Result += pLastCompleteFacility.m_pData.nEffectValue;
					}

					for (int j = 0; j < 2; ++j)
					{
						if (pLastCompleteFacility.m_pData.nSpecialEffectID[j] == eEffect)
						{
							Result += pLastCompleteFacility.m_pData.nSpecialEffectValue[j];
						}
					}
				}
			}
		}

		// Applies the same rule to the sub facilities, adding to the same total.
		for (int i = 1; i < 7; i++)
		{
			if (m_mFacilitySubList[i].Count > 0)
			{
				CFacility pLastCompleteFacility = null;
				foreach (var item in m_mFacilitySubList[i])
				{
					CFacility pFacility = item.Value;
					if (pFacility.m_nUpgradRemainTime <= 0)
					{
						if (pLastCompleteFacility == null)
						{
							pLastCompleteFacility = pFacility;
						}
						else if (pFacility.m_nID > pLastCompleteFacility.m_nID)
						{
							pLastCompleteFacility = pFacility;
						}
					}
				}
				
				if(pLastCompleteFacility != null && pLastCompleteFacility.m_pData != null)
				{
					if (pLastCompleteFacility.m_pData.nEffectID == eEffect)
					{
						Result += pLastCompleteFacility.m_pData.nEffectValue;
					}

					for (int j = 0; j < 2; ++j)
					{
						if (pLastCompleteFacility.m_pData.nSpecialEffectID[j] == eEffect)
						{
							Result += pLastCompleteFacility.m_pData.nSpecialEffectValue[j];
						}
					}
				}
			}
		}

		return Result;
	}

	public bool IsConstructFacility(int _nId)
	{
		// ID 0 counts as no requirement, so it is true. Otherwise the facility must be owned and
		// finished. A facility that is missing or still upgrading gives false.
		if (_nId == 0)
		{
			return true;
		}

		for (int i = 1; i < 7; i++)
		{
			foreach (var item in m_mFacilityStadiumList[i])
			{
				CFacility pFacility = item.Value;
				if (pFacility.m_nID == _nId)
				{
					return pFacility.m_nUpgradRemainTime <= 0;
				}
			}
		}

		for (int i = 1; i < 7; i++)
		{
			foreach (var item in m_mFacilitySubList[i])
			{
				CFacility pFacility = item.Value;
				if (pFacility.m_nID == _nId)
				{
					return pFacility.m_nUpgradRemainTime <= 0;
				}
			}
		}

		return false;
	}

	public int[] GetConstructingFacilityList()
	{
		// Collects the IDs of every facility whose timer is running, stadium ones first and sub
		// ones after. Missing type slots are logged and skipped.
		List<int> buildFacilityList = new List<int>();
		for (int i = 1; i < 7; i++)
		{
			if (m_mFacilityStadiumList[i] != null)
			{
				if (m_mFacilityStadiumList[i].Count > 0)
				{
					foreach (var item in m_mFacilityStadiumList[i])
					{
						CFacility pFacility = item.Value;
						if (pFacility.m_nUpgradRemainTime > 0)
						{
							buildFacilityList.Add(pFacility.m_nID);
						}
					}
				}
			}
			else
			{
				Logger.LogWarning(string.Format("[TeamInfo::GetConstructingFacilityList] m_mFacilityStadiumList[{0}] is null.", i));
			}
		}

		for (int i = 1; i < 7; i++)
		{
			if (m_mFacilitySubList[i] != null)
			{
				if (m_mFacilitySubList[i].Count > 0)
				{
					foreach (var item in m_mFacilitySubList[i])
					{
						CFacility pFacility = item.Value;
						if (pFacility.m_nUpgradRemainTime > 0)
						{
							buildFacilityList.Add(pFacility.m_nID);
						}
					}
				}
			}
			else
			{
				Logger.LogWarning(string.Format("[TeamInfo::GetConstructingFacilityList] m_mFacilitySubList[{0}] is null.", i));
			}
		}

		return buildFacilityList.ToArray();
	}

	public int GetConstructingFacilityCount()
	{
		return GetConstructingFacilityList().Length;
	}

	public bool HasConstructingFacility()
	{
		return this.GetConstructingFacilityList().Length > 0;
	}

	public int GetCurFacilityCount(Constant.FACILITY_TYPE _eType)
	{
		// Any value other than stadium selects the sub facilities. It counts every owned entry
		// across the whole array, index 0 included.
		SortedDictionary<int, CFacility>[] pFacilityList = null;
		if (_eType == Constant.FACILITY_TYPE.FACILITY_TYPE_STADIUM)
		{
			pFacilityList = m_mFacilityStadiumList;
		}
		else
		{
			pFacilityList = m_mFacilitySubList;
		}
		
		int nCount = 0;
		for (int i = 0; i < pFacilityList.Length; i++)
		{
			if (pFacilityList[i] != null)
			{
				nCount += pFacilityList[i].Count;
			}
		}

		return nCount;
	}
	public bool IsAllFaciltyConstruct()
	{
		// Checks each category from stadium up to enum value 2. It returns false as soon as one
		// category's owned count differs from the table's total.
		for (Constant.FACILITY_TYPE i = Constant.FACILITY_TYPE.FACILITY_TYPE_STADIUM; (int)i <= 2; i++)
		{
			if (this.GetCurFacilityCount(i) != Singleton<TFPermanentData>.UniqueInstance.GetAllFacilityCount(i))
			{
				return false;
			}

		}

		return true;
	}

	public int GetAllFaciltyConstructCnt()
	{
		var nCount = 0;
		// Counts categories that are either incomplete or have a facility still upgrading. Each
		// category adds at most 1.
		for (Constant.FACILITY_TYPE i = Constant.FACILITY_TYPE.FACILITY_TYPE_STADIUM; (int)i <= 2; i++)
		{
			if (this.GetCurFacilityCount(i) != Singleton<TFPermanentData>.UniqueInstance.GetAllFacilityCount(i))
			{
				nCount ++;
				continue;
			}

			if(this.IsBuildingFacilityType(i))
			{
				nCount ++;
			}
		}
		return nCount;
	}
	
	public bool IsBuildingFacilityType(Constant.FACILITY_TYPE eType)
	{
		// Both branches scan types 1 to 6 and stop at the first running timer. The dictionaries
		// must exist, because foreach on a null slot throws.
		SortedDictionary<int, CFacility>[] pFacilityList = null;
		var nCount = 0;
		if (eType == Constant.FACILITY_TYPE.FACILITY_TYPE_STADIUM)
		{
			pFacilityList = m_mFacilityStadiumList;
			nCount = 7;
		}
		else
		{
			pFacilityList = m_mFacilitySubList;
			nCount = 7;
		}

		for (int i = 1; i < nCount; i++)
		{
			foreach(var item in pFacilityList[i])
			{
				if(item.Value != null)
				{
					if(item.Value.m_nUpgradRemainTime > 0)
					{
						return true;
					}
				}
			}
		}

		return false;
	}

	public int GetCurPlayerSlotCount()
	{
		// Squad capacity is 28 plus the number of PLAYER_SLOT items owned.
		return 28 +
			Singleton<UserManager>.UniqueInstance.inventoryManager.GetItemCount(ItemCode.E_CODE.PLAYER_SLOT);
	}
	
	public int GetCurReserveSlotCount()
	{
		// Reserve capacity is 10 plus the same item count.
		return 10 +
			Singleton<UserManager>.UniqueInstance.inventoryManager.GetItemCount(ItemCode.E_CODE.PLAYER_SLOT);
	}

	public bool HasEnoughPlayerSlot()
	{
		// True while the squad is smaller than the capacity above.
		return this.GetPlayerCount() < this.GetCurPlayerSlotCount();
	}

	public bool CanExtendPlayerSlot()
	{
		// Extending is allowed while the reserve count after one more purchase stays at or below
		// 50.
		return this.GetNextReserveSlotCount() <= 50;
	}

	public int GetNextReserveSlotCount()
	{
		// Adds the nCount of shop item 100001 to the current reserve capacity.
		ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(100001);
		return this.GetCurReserveSlotCount() + itemInfo.nCount;
	}

	public int GetPlayerCount()
	{
		return this.m_lPlayerList.Count;
	}

	public bool IsValidJerseyNumber(int _nJerseyNumber)
	{
		// Rejects numbers outside Util.IsInside with bounds 1 and 99, then rejects any number
		// another squad player already wears.
		if (Util.IsInside(_nJerseyNumber, 1, 99) == false)
		{
			return false;
		}

		for (int i = 0; i < this.m_lPlayerList.Count; i++)
		{
			if (this.m_lPlayerList[i].nJerseyNumber == _nJerseyNumber)
			{
				return false;
			}
		}

		return true;
	}

	public bool HasAchievementNotRewarded()
	{
		// True when some reward entry is still unclaimed (bGetted 0), skipping entries missing
		// from the table and entries whose type is disabled.
		foreach(var item in m_Achievement.m_mReceiveReward)
		{
			CAchievementReward pData = item.Value;
			
			TFAchievement kAchievementInfo = Singleton<TFPermanentData>.UniqueInstance.GetAchievementInfo(pData.nID);
			if(kAchievementInfo == null)
			{
				continue;
			}
			else if(Util.IsDisabledAchievement(kAchievementInfo.eType))
			{
				continue;
			}

			if(pData.bGetted == 0)
			{
				return true;
			}
		}

		return false;
	}

	public bool HasUsableTrainig()
	{
		// True only when both the team and the individual training checks find a usable training.
		return this.HasUsableTeamTraining() && this.HasUsableIndividualTraining();
	}

	private bool HasUsableTeamTraining()
	{
		// Checks kinds from ATTACK up to enum value 4 and skips kinds whose owned entry is on
		// cooldown. A kind counts as usable when some table row of that kind has its required
		// facility finished (0 meaning none) and a manager level requirement the user meets.
		for (var eTrainigKind = Constant.TEAM_TRAINING_KIND.TEAM_TRAINING_KIND_ATTACK;
			(int)eTrainigKind < 5;
			eTrainigKind++)
		{
			var pTrainingInfo = this.m_lTeamTrainingList.Find(item => item.GetKind() == eTrainigKind);
			if(pTrainingInfo != null && pTrainingInfo.GetCooldownTS().Ticks > 0)
			{
				continue;
			}
			var trainingTable = Singleton<TFPermanentData>.UniqueInstance.GetTeamTrainingMap();
            foreach (var training in trainingTable)
            {
                var value = training.Value;
                if(value.nKind == (int)eTrainigKind &&
                   this.IsConstructFacility((int)value.nLimitStruction) &&
                   value.nLimitManagerLevel <= this.pUserInfo.ManagerLevel)
                {
                    return true;
                }
            }
		}

		return false;
	}

	private bool HasUsableIndividualTraining()
	{
		// Same rule as the team check, over the individual kinds from COACH up to enum value 3.
		for (var eTrainigKind = Constant.INDIVIDUAL_TRAINING_KIND.INDIVIDUAL_TRAINING_KIND_COACH;
			(int)eTrainigKind < 4;
			eTrainigKind++)
		{
			var pTrainingInfo = this.m_lIndividualTrainingList.Find(item => item.GetKind() == eTrainigKind);
			if(pTrainingInfo != null && pTrainingInfo.GetCooldownTS().Ticks > 0)
			{
				continue;
			}
			var trainingTable = Singleton<TFPermanentData>.UniqueInstance.GetIndividualTrainingMap();
            foreach (var training in trainingTable)
            {
                var value = training.Value;
                if(value.nKind == (int)eTrainigKind &&
                   this.IsConstructFacility((int)value.nLimitStruction) &&
                   value.nLimitManagerLevel <= this.pUserInfo.ManagerLevel)
                {
                    return true;
                }
            }
		}

		return false;
	}

	public bool HasUsableAgent()
	{
		// Agents on cooldown are skipped. A FREE_ONLY agent counts only while its event scene is
		// active, and any other agent makes the result true at once.
		var agentTable = Singleton<TFPermanentData>.UniqueInstance.GetAgentMap();
		foreach (var agent in agentTable)
		{
			var tfAgent = agent.Value;
			var my = this.m_lAgentList.Find(item => item.m_nAgentID == tfAgent.nID);
			if(my != null && my.m_cooldownDateTime > ServerTimer.Now)
			{
				continue;
			}

			if(tfAgent.bEnable == (byte)TFAgent.E_ENABLE.FREE_ONLY)
			{
				if(Singleton<TFEventManager>.UniqueInstance.IsActiveEventOpenClientSceneID(Constant.EventOpenClientScene.Agent, tfAgent.nID))
				{
					return true;
				}
			}
			else
			{
				return true;
			}
		}
		return false;
	}

	public bool ExistLevelUpPlayer()
	{
		// True as soon as any player can raise a score in any of the first three categories.
		for (int i = 0; i < m_lPlayerList.Count; i++)
		{
			for (Constant.ESCORE_CATEGORY j = Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_ATTACK; (int)j < 3; j++)
			{
				if (m_lPlayerList[i].IsScorePlusAble(j))
				{
					return true;
				}
			}
		}

		return false;
	}

	public bool IsShowExcalmationMark()
	{
		// Injury, red card, stamina and condition checks cover positions below SUB1. The contract
		// check extends up to FR, and the wrong-position check covers the whole squad.
		return ExistInjuryPlayer(Position.SUB1) || ExistRedCardPlayer(Position.SUB1) ||
			ExistZeroStaminaPlayer(Position.SUB1) || ExistZeroConditionPlayer(Position.SUB1) ||
			ExistExpiredPlayer(Position.FR) || ExistWrongPositionPlayer();
	}

	public bool ExistInjuryPlayer(Position endPosition)
	{
		// Only SUB1, FR and RES_END are expected bounds. Any other value logs an error, but the
		// search still runs with it.
		if (endPosition != Position.SUB1 &&
			endPosition != Position.FR &&
			endPosition != Position.RES_END)
		{
			Util.Error("ExistInjuryPlayer", string.Format("endPosition[{0}] error.", endPosition));
		}

		// Matches players placed below the bound who have injury days left.
		var injuryPlayer = this.m_lPlayerList.Find(item => (item.Position < endPosition) && (item.InjuryDays > 0));
		return injuryPlayer != null;
	}

	public bool ExistRedCardPlayer(Position endPosition)
	{
		if (endPosition != Position.SUB1 &&
			endPosition != Position.FR &&
			endPosition != Position.RES_END)
		{
			Util.Error("ExistRedCardPlayer", string.Format("endPosition[{0}] error.", endPosition));
		}

		var eLeagueType = Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL;
		// The league type output is discarded. A value above 1 from GetNextMatchRYCard counts as a
		// red card.
		var redCardPlayer = this.m_lPlayerList.Find(item => (item.Position < endPosition) && item.GetNextMatchRYCard(out eLeagueType, true) > 1);
		return redCardPlayer != null;
	}

	public bool ExistExpiredPlayer(Position endPosition)
	{
		if (endPosition != Position.SUB1 &&
			endPosition != Position.FR &&
			endPosition != Position.RES_END)
		{
			Util.Error("ExistExpiredPlayer", string.Format("endPosition[{0}] error.", endPosition));
		}

		// A contract with zero or fewer days left counts as expired.
		var expiredPlayer = this.m_lPlayerList.Find(item => (item.Position < endPosition) && (item.GetRemainContractDay() <= 0));
		return expiredPlayer != null;
	}

	public bool ExistZeroStaminaPlayer(Position endPosition)
	{
		if (endPosition != Position.SUB1 &&
			endPosition != Position.FR &&
			endPosition != Position.RES_END)
		{
			Util.Error("ExistZeroStaminaPlayer", string.Format("endPosition[{0}] error.", endPosition));
		}

		// Any stamina at or below zero matches.
		var zeroStaminaPlayer = this.m_lPlayerList.Find(item => (item.Position < endPosition) && (item.nStamina <= 0));
		return zeroStaminaPlayer != null;
	}

	public bool ExistZeroConditionPlayer(Position endPosition)
	{
		if (endPosition != Position.SUB1 &&
			endPosition != Position.FR &&
			endPosition != Position.RES_END)
		{
			Util.Error("ExistZeroConditionPlayer", string.Format("endPosition[{0}] error.", endPosition));
		}

		// Condition below 20 counts here as the zero-condition case.
		var zeroConditionPlayer = this.m_lPlayerList.Find(item => (item.Position < endPosition) && (item.bCondition < 20));
		return zeroConditionPlayer != null;
	}


	public bool ExistWrongPositionPlayer()
	{
		// Unlike the checks above, this one ignores position and scans the whole squad.
		return this.m_lPlayerList.Exists(player => player.IsWrongPosition);
	}

	public TeamTrainingInfo GetTeamTrainingInfo(int _nTrainingId)
	{
		// Returns null when the squad owns no training with that ID.
		return this.m_lTeamTrainingList.Find(item => item.TrainingID == _nTrainingId);
	}

	public int GetMaxSpectator()
	{
		// A base of 100 plus the summed max-spectator effect of the facilities.
		return 100 + this.GetEffectValueSumFromFacility(Constant.FACILITY_EFFECT.FACILITY_EFFECT_MAX_SPECTATOR);
	}
	//완료보고Action
	private static void SetPostAction(ref Action _lvalue, Action _rvalue)
	{
		// The callback slot must be empty. A second registration before the slot is cleared throws
		// instead of replacing the earlier callback.
		if (_lvalue != null)
		{
			throw new InvalidOperationException("PosAction must be set once!!");
		}
		_lvalue = _rvalue;
	}

	public void Rollback()
	{
		// The auto-sub results are taken before anything is restored. A single clone of the
		// original fixes the positions, auto-sub slots and order all at once, so a second clone is
		// skipped. A change that touches only the formation ID is not detected here.
		bool bEqualAutosub = IsEqualFormationAutosub();
		bool bEqualAutosubOrder = IsEqualFormationAutosubOrder();
		bool bFormationRestored = false;

		if (!IsEqualFormationPosition())
		{
			m_aFormation[pUserInfo.nCurrentFormationNum] = m_aOriginFormation[pUserInfo.nCurrentFormationNum].Clone();
			bFormationRestored = true;
		}

		if (!bEqualAutosub || !bEqualAutosubOrder)
		{
			if (!bFormationRestored)
			{
				m_aFormation[pUserInfo.nCurrentFormationNum] = m_aOriginFormation[pUserInfo.nCurrentFormationNum].Clone();
			}
		}

		if (!IsEqualOrder())
		{
			// Only slots 1 to 6 are reset. Slot 0 is left as it is.
			for (int i = 1; i < 7; ++i)
			{
				m_aTempOrder[i] = m_aOrder[i].Clone();
			}
		}

		if (!IsEqualTendency())
		{
			RollbackTendency();
		}
	}
}
