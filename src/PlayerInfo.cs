/*
 * Holds one player's state and the rules for changing and pricing it, filled either from a network
 * packet (DecodeFrom, header first and then body), from a match player, or from a catalogue
 * template. The working attribute set caVarAttr is edited by the point-spending methods while
 * caOriginVarAttr keeps the decoded snapshot, and AveragePointUp sends the difference between the
 * two to the server. Position is not stored here but read and written through the owning TeamInfo
 * by serial number, so sorting and team checks depend on pTeamInfo being set. Catalogue lookups
 * through TFPermanentData supply baseline scores, level tables, skill tables and age discounts.
 */
using System;
using UnityEngine;
using F1SimulationEngine;

public class PlayerInfo : IComparable<PlayerInfo>
{
	public enum E_LOCK_TYPE
	{
		NONE,
		MARKET,
		UNCHANGEABLE_IN_MATCH,
		SUB_OUT_IN_MATCH,
	};

	public enum E_UNTRADEABLE_TYPE
	{
		NONE,
		START,
	}

	/// <summary>
	/// Per-competition record; a player carries one per league type, and GetCardState picks among
	/// them.
	/// </summary>
	public struct TFPlayerLeagueStats
	{
		public byte bRYCard;

		public ushort nGoal;
		public ushort nAssist;
		public ushort nAppearances;

		public uint nRedCard;
		public uint nYellowCard;
		public uint nMOM;
		public uint nAverageRating;

		public float fRating;

		public ushort nTotalGoal;
		public ushort nTotalAssist;
		public ushort nTotalAppearances;
		
		public uint nTotalRedCard;
		public uint nTotalYellowCard;
		public uint nTotalMOM;
		public uint nTotalAverageRating;

		/// <summary>
		/// Reads fields in exactly this wire order: the card byte, three 2-byte counts, four 4-byte
		/// values, then the totals in the same 2-byte/4-byte layout. Reordering any read shifts
		/// every later field in the packet.
		/// </summary>
		public void DecodeFrom(NetworkModule.InPacket iPacket)
		{
			bRYCard = iPacket.Decode1();
			 
			nGoal = iPacket.Decode2();
			nAssist = iPacket.Decode2();
			nAppearances = iPacket.Decode2();

			nRedCard = iPacket.Decode4();
			nYellowCard = iPacket.Decode4();
			nMOM = iPacket.Decode4();
			nAverageRating = iPacket.Decode4();

			nTotalGoal = iPacket.Decode2();
			nTotalAssist = iPacket.Decode2();
			nTotalAppearances = iPacket.Decode2();

			nTotalRedCard = iPacket.Decode4();
			nTotalYellowCard = iPacket.Decode4();
			nTotalMOM = iPacket.Decode4();
			nTotalAverageRating = iPacket.Decode4();

			// fRating is not on the wire; it is reset to 6 on every decode.
			fRating = 6f;
		}
	}

	/// <summary>
	/// DecodeBodyFrom does not fill this block; GetCardState reads it for friendly matches.
	/// </summary>
	public TFPlayerLeagueStats leagueStatFriendly;

	public TFPlayerConstAttr caConstAttr;
	/// <summary>
	/// Working copy that ScorePlus raises; caOriginVarAttr is the snapshot it is measured against,
	/// so the two must be separate objects.
	/// </summary>
	public TFPlayerVarAttr   caVarAttr = new TFPlayerVarAttr();
	public TFPlayerVarAttr   caOriginVarAttr = new TFPlayerVarAttr();
	
	public TeamInfo pTeamInfo;
	public int nCSN;
	public long nPlayerSrl;
	public int nPlayerID;
	public long nContractTime;
	
	/// <summary>
	/// All four arrays are indexed by ESCORE_CATEGORY; UpPoint is what ScorePlus spends, and
	/// OriginUpPoint keeps the decoded value.
	/// </summary>
	public int[] Level = new int[(int)Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_MAX];
	public int[] Exp = new int[(int)Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_MAX];
	public int[] OriginUpPoint = new int[(int)Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_MAX];
	public int[] UpPoint = new int[(int)Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_MAX];
	
	public byte  nJerseyNumber; //32(uint8)

	public ushort bCondition;
	public ushort nFatigue;
	public byte   nStamina;
	
	public DateTime stRecoveryDate;

	public ushort nMorale;
	public byte nTendency;
	public byte   nOriginTendency;

	public int nSkillID;
	public uint nSkillExp;
	
	public short nRemainContract;

	public E_LOCK_TYPE ePlayerLock = E_LOCK_TYPE.NONE;

	public TFPlayerLeagueStats leagueStatPvE;
	public TFPlayerLeagueStats leagueStatLeague;
	public TFPlayerLeagueStats leagueStatChamps;
	public TFPlayerLeagueStats leagueStatCup;
	
	public E_UNTRADEABLE_TYPE eUntradeableType = E_UNTRADEABLE_TYPE.NONE;
	public ushort nNumberOfDay;

	public bool IsFriendStarRole{ get; set; }

	/// <summary>
	/// Without a team the getter logs and reports GK, and the setter logs and changes nothing.
	/// PvEOpponentInfo replaces this with a stored value.
	/// </summary>
	public virtual Position Position
	{ 
		get 
		{
			if (pTeamInfo != null)
			{
				return pTeamInfo.GetPositionByPlayerSrl(nPlayerSrl);
			} 
			else
			{
				Debug.LogError("POSITION GET ERROR!!!" );
				return Position.GK;
			}
		} 
		set 
		{
			if (pTeamInfo != null)
			{
				pTeamInfo.SetPositionByPlayerSrl(nPlayerSrl, value);
			}
			else
			{
				Debug.LogError("POSITION SET ERROR!!!" );
			}
		} 
	}
	
	/// <summary>
	/// Set only by the match-player constructor; GetTooltipPosition falls back to it when there is
	/// no team.
	/// </summary>
	Position _tempTooltipPostion;

	public PlayerInfo()
	{
	}

	/// <summary>
	/// Both attribute sets are cloned separately from the match display attributes, so later edits
	/// to caVarAttr leave the snapshot untouched. The contract time is 30 days in seconds
	/// (2,592,000), which GetRemainContractDay turns back into 30.
	/// </summary>
	public PlayerInfo(CMatchPlayer matchPlayer)
	{
		nCSN = matchPlayer.m_nCSN;
		nPlayerID = matchPlayer.m_nPlayerID;
		nPlayerSrl = matchPlayer.m_nPlayerSrl;
		nJerseyNumber = matchPlayer.m_nJerseyNumber;
		
		for (int i = 0; i < (int)Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_MAX; ++i)
		{
			Level[i] = matchPlayer.m_nLevel[i];
			Exp[i] = (int)matchPlayer.m_nExp[i];
		}

		bCondition = matchPlayer.bCondition;
		nFatigue = matchPlayer.nFatigue;
		nStamina = matchPlayer.nStamina;
		nMorale = matchPlayer.nMorale;
		nTendency = matchPlayer.nTendency;
		nOriginTendency = matchPlayer.nTendency;
		nSkillID = matchPlayer.nSkillID;
		nSkillExp = (uint)matchPlayer.nSkillExp;
		
		caVarAttr = matchPlayer.m_caVarAttrDisplay.Clone();
		caOriginVarAttr = matchPlayer.m_caVarAttrDisplay.Clone();
		caConstAttr = matchPlayer.m_pConstAttr;

		stRecoveryDate = ServerTimer.Now.AddDays(matchPlayer.InjuryDays);
		nContractTime = 30 * 24 * 3600;

		_tempTooltipPostion = (Position)matchPlayer.m_nPosition;
	}
	
	/// <summary>
	/// Builds a preview from catalogue data alone: serial 0, no team, zero levels and fixed
	/// condition values. The jersey number is taken from the preferred-position value.
	/// </summary>
	public PlayerInfo(TFPlayer tfPlayer)
	{
		caConstAttr = tfPlayer.caConstAttr;
		caVarAttr = tfPlayer.caVarAttr.Clone();
		caOriginVarAttr = caVarAttr.Clone();
		
		nPlayerSrl = 0;
		nPlayerID =  tfPlayer.caConstAttr.nPlayerID;
		nJerseyNumber = (byte)tfPlayer.caConstAttr.nPreferPosition1;	
		
		for (int i = 0; i < (int)Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_MAX; ++i)
		{
			Level[i] = 0;
			Exp[i] = 0;
		}

		bCondition = 80;
		nFatigue = 4;
		nStamina = 100;
		nMorale = 70;
		nTendency = 0;
		nSkillID = 0;	
		nSkillExp = 0;
		nContractTime = 0;

		ePlayerLock = E_LOCK_TYPE.NONE;
		eUntradeableType = E_UNTRADEABLE_TYPE.NONE;
	}

	/// <summary>
	/// A recovery date already in the past restarts from now; otherwise the days are added on.
	/// Example: recovery due in 2 days plus an injury worth 3 days gives 5 days from now.
	/// </summary>
	public void AddInjuryDays(Injury value)
	{
		if (stRecoveryDate < ServerTimer.Now)
		{
			stRecoveryDate = ServerTimer.Now.AddDays((byte)value);
		}
		else
		{
			stRecoveryDate = stRecoveryDate.AddDays((byte)value);
		}
	}
	
	/// <summary>
	/// Partial days round up: 1.2 days left reports 2, and any date at or before now reports 0.
	/// </summary>
	public short InjuryDays
	{
		get
		{
			TimeSpan temp = stRecoveryDate - ServerTimer.Now;

			if (temp.TotalSeconds <= 0d)
				return 0;

			return (short)Mathf.CeilToInt( (float)temp.TotalDays );
		}
	}

	/// <summary>
	/// Sums, over every attribute index, how far the decoded scores sit above the catalogue
	/// baseline; e.g. scores of 72 and 65 against a baseline of 70 and 60 give 2 + 5 = 7. Returns
	/// -1 when the player ID is not in the catalogue.
	/// </summary>
	public int GetUsedAttributePoint()
	{
		TFPlayer pPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(nPlayerID);
		if (pPlayer == null)
		{
			return -1;
		}
		
		int nUsedPoint= 0;
		for( int i=0 ; i<(int)Constant.PVAIDX.PVA_END ; i++)
		{
			nUsedPoint += (caOriginVarAttr.aScore[i] -  pPlayer.caVarAttr.aScore[i]);
		}
		
		return nUsedPoint;
	}
	
	/// <summary>
	/// True only when the working score is above the snapshot; a lowered score returns false.
	/// </summary>
	public bool IsAttributeDiff( int _nValue)
	{
		if( caVarAttr.aScore[_nValue] > caOriginVarAttr.aScore[_nValue])
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The no-argument checks compare the working set with the snapshot in one category's index
	/// range; the overloads instead report any inequality between the snapshot and the given set.
	/// </summary>
	public bool IsAttackScoreDif()
	{
		for( int i = (int)Constant.PVAIDX.PVA_PASS ; i <= (int)Constant.PVAIDX.PVA_POWER ; ++i)
		{
			if( caVarAttr.aScore[i] > caOriginVarAttr.aScore[i])
				return true;
		}
		return false;
	}
	
	public bool IsAttackScoreDif(TFPlayerVarAttr pVar)
	{
		for( int i = (int)Constant.PVAIDX.PVA_PASS ; i <= (int)Constant.PVAIDX.PVA_POWER ; ++i)
		{
			if( caOriginVarAttr.aScore[i] != pVar.aScore[i])
				return true;	
		}
		return false;
	}
	
	public bool IsDefenseScoreDif()
	{
		for( int i = (int)Constant.PVAIDX.PVA_TACKLE ; i <= (int)Constant.PVAIDX.PVA_MARK ; ++i)
		{
			if( caVarAttr.aScore[i] > caOriginVarAttr.aScore[i])
				return true;
		}
		return false;
	}
	
	public bool IsDefenseScoreDif(TFPlayerVarAttr pVar)
	{
		for( int i = (int)Constant.PVAIDX.PVA_TACKLE ; i <= (int)Constant.PVAIDX.PVA_MARK ; ++i)
		{
			if( caOriginVarAttr.aScore[i] != pVar.aScore[i])
				return true;
		}
		return false;
	}
	
	public bool IsPMScoreDif()
	{
		for( int i = (int)Constant.PVAIDX.PVA_FITNESS ; i <= (int)Constant.PVAIDX.PVA_POSITIOING ; ++i)
		{
			if( caVarAttr.aScore[i] > caOriginVarAttr.aScore[i])
				return true;
		}
		return false;
	}
	
	public bool IsPMScoreDif(TFPlayerVarAttr pVar)
	{
		for( int i = (int)Constant.PVAIDX.PVA_FITNESS ; i <= (int)Constant.PVAIDX.PVA_POSITIOING ; ++i)
		{
			if( caOriginVarAttr.aScore[i] != pVar.aScore[i])
				return true;
		}
		return false;
	}

	#region sort
	
	/// <summary>
	/// Orders by the Position enum value, and only when both players are RES by serial number. Each
	/// Position read goes through the team lookup.
	/// </summary>
	public int CompareTo(PlayerInfo other)
	{
		int position = (int)(this.Position);
		int otherPosition = (int)(other.Position);
		int compareValue = 0;
		
		if (this.Position == Position.RES && other.Position == Position.RES)
		{
			compareValue = nPlayerSrl.CompareTo(other.nPlayerSrl);
		}
		else
		{
			compareValue= position.CompareTo(otherPosition);
		}
		
		return compareValue;
	}
	
	/// <summary>
	/// Preferred position first, then player ID, so players with the same preferred position keep a
	/// stable order.
	/// </summary>
	public static int SortByPreferPosition(PlayerInfo a, PlayerInfo b)
	{
		int positionA = a.caConstAttr.nPreferPosition1;
		int positionB = b.caConstAttr.nPreferPosition1;

		if ( positionA == positionB)
		{
			return a.nPlayerID.CompareTo(b.nPlayerID);
		}
		else
		{
			int compareValue = positionA.CompareTo(positionB);
			return compareValue;
		}
	}
	
	/// <summary>
	/// Sum of the per-category levels; e.g. levels 5, 3 and 4 give 12.
	/// </summary>
	public long GetPlayerLevel()
	{
		long result = 0;
		
		for (int i = 0; i < (int)Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_MAX; ++i)
		{
			result += Level[i];
		}
		
		return result;
	}

	#endregion

	/// <summary>
	/// Compares (height - 100) * 0.9, truncated, with weight within a band of 10. Example: height
	/// 180 gives 72; weight 85 (72 &lt; 75) picks the first string, weight 60 (72 &gt; 70) the
	/// second, and weight 70 the third.
	/// </summary>
	public string GetBodyTypeString()
	{
		//thin, lean, average, big, heavy
		int height =(int)((caConstAttr.nHeight - 100) * 0.9f);

		if (height < caConstAttr.nWeight - 10)
		{
			int stringid = 200044;
			return Singleton<StringTable>.UniqueInstance.GetString(stringid);
		}
		else if (height > caConstAttr.nWeight + 10)
		{
			int stringid = 200045;
			return Singleton<StringTable>.UniqueInstance.GetString(stringid);
		}
		else
		{
			int stringid = 200046;
			return Singleton<StringTable>.UniqueInstance.GetString(stringid);
		}
	}
	
	public int GetPlayerId(){		
		return caConstAttr.nPlayerID;
	}
	
	public Foot GetFoot(){		
		return caConstAttr.nPreferredFoot;
	}
	
	public int GetAge(){		
		return caConstAttr.Age;
	}
	
	public int GetHeight(){		
		return caConstAttr.nHeight;
	}
	
	public int GetWeight(){		
		return caConstAttr.nWeight;
	}
	
	public int GetNationality(){		
		return caConstAttr.nNationality;
	}
	
	/// <summary>
	/// The loop starts at PVA_BEGIN and runs up to PVA_POWER, and stops at the first index that
	/// could take a point.
	/// </summary>
	public bool IsAttackPlusAble()
	{
		for( Constant.PVAIDX _idx = Constant.PVAIDX.PVA_BEGIN; _idx <= Constant.PVAIDX.PVA_POWER;  _idx++)
		{
			if(IsScorePlusAble( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_ATTACK, _idx) == true)
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Categories without a case, such as ESCORE_CATEGORY_MAX, return false.
	/// </summary>
	public bool IsScorePlusAble(Constant.ESCORE_CATEGORY _level)
	{
		switch(_level)
		{
		case Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_ATTACK:
			return this.IsAttackPlusAble();
		case Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE:
			return IsDefensePlusAble();
		case Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_PM:
			return IsPMPlusAble();
		}
		
		return false;
	}
	
	/// <summary>
	/// Same cost test as ScorePlus without spending anything. The cost tier comes from how far the
	/// working score has risen above the catalogue baseline b: the thresholds are (100 - b)/3 and
	/// twice that, truncated. Example: b = 70 gives thresholds 10 and 20; a gain of 9 makes the
	/// next point cost 1, a gain of 10 makes it cost 2, and a gain of 20 makes it cost 3.
	/// </summary>
	public bool IsScorePlusAble(Constant.ESCORE_CATEGORY _level, Constant.PVAIDX _idx)
	{
		if( UpPoint[(int)_level] ==0 )
			return false;
		
		if( this.caVarAttr.GetScore(_idx) >= 100)
			return false;
		
		TFPlayer pPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo( this.nPlayerID);
		
		byte nOneStarValue = (byte)((100 - pPlayer.caVarAttr.GetScore(_idx))/3.0f);
		byte nTwoStarValue = (byte)((100 - pPlayer.caVarAttr.GetScore(_idx))/3.0f*2.0f);
		byte nCurrentStar = (byte)(this.caVarAttr.GetScore(_idx) - pPlayer.caVarAttr.GetScore(_idx));
		
		if( nCurrentStar+1 > nTwoStarValue)
		{
			if( UpPoint[(int)_level] < 3)
				return false;
		}
		else if( nCurrentStar+1 > nOneStarValue && UpPoint[(int)_level] < 2)
			return false;
		
		return true;
	}

	/// <summary>
	/// Charges 1, 2 or 3 points from the category's UpPoint by the tiers described for
	/// IsScorePlusAble, then raises the working score by one. It returns false with nothing changed
	/// when the points run short or the score is already 100.
	/// </summary>
	public bool ScorePlus( Constant.ESCORE_CATEGORY _level, Constant.PVAIDX _idx)
	{
		if( UpPoint[(int)_level] ==0 )
			return false;
		
		if( this.caVarAttr.GetScore(_idx) >= 100)
			return false;
		
		TFPlayer pPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo( this.nPlayerID);
		
		byte nOneStarValue = (byte)((100 - pPlayer.caVarAttr.GetScore(_idx))/3.0f);
		byte nTwoStarValue = (byte)((100 - pPlayer.caVarAttr.GetScore(_idx))/3.0f*2.0f);
		byte nCurrentStar = (byte)(this.caVarAttr.GetScore(_idx) - pPlayer.caVarAttr.GetScore(_idx));

		if( nCurrentStar+1 > nTwoStarValue)
		{
			if( UpPoint[(int)_level] < 3)
				return false;
			else 
				UpPoint[(int)_level] -= 3;
		}
		else if( nCurrentStar+1 > nOneStarValue)
		{
			if( UpPoint[(int)_level] < 2)
				return false;
			else
				UpPoint[(int)_level] -= 2;
		}
		else
			UpPoint[(int)_level] = UpPoint[(int)_level] -1;
		
		// Only the working set grows; the snapshot stays put, so AveragePointUp can later send the
		// difference.
		this.caVarAttr.aScore[(int)_idx] += 1;

		return true;
	}

	/// <summary>
	/// Repeatedly gives a point to the lowest score in the range, taking the first index on ties
	/// because the test is strict. It stops as soon as that lowest score cannot take a point, even
	/// if other indices still could; ScoreAverage's follow-up pass spends what is left. If every
	/// score is 100 or more, _minIdx stays at _startIdx and ScorePlus fails at once.
	/// </summary>
	public void ScoreRecursiveAverage( Constant.ESCORE_CATEGORY _level, Constant.PVAIDX _startIdx, Constant.PVAIDX _endIdx)
	{
		while(true)
		{
			Constant.PVAIDX _minIdx = _startIdx;
			short _minScore = 100;

			for( Constant.PVAIDX _scanIdx = _startIdx; _scanIdx <= _endIdx ; _scanIdx++)
			{
				if( _minScore > this.caVarAttr.GetScore(_scanIdx))
				{
					_minScore = this.caVarAttr.GetScore(_scanIdx);
					_minIdx = _scanIdx;
				}

			}

			if( ScorePlus(_level, _minIdx ) == false)
				break;
		}
	}

	public bool IsDefensePlusAble()
	{
		for( Constant.PVAIDX _idx = Constant.PVAIDX.PVA_TACKLE ; _idx <= Constant.PVAIDX.PVA_MARK;  _idx++)
		{
			if(IsScorePlusAble( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE, _idx) == true)
			{
				return true;
			}
		}
		
		return false;
	}

	public bool IsPMPlusAble()
	{
		for( Constant.PVAIDX _idx = Constant.PVAIDX.PVA_FITNESS ; _idx <= Constant.PVAIDX.PVA_POSITIOING;  _idx++)
		{
			if(IsScorePlusAble( Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_PM, _idx) == true)
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Spends every category's points, then reports each raised attribute to the server.
	/// </summary>
	public void AveragePointUp()
	{		
		for( Constant.ESCORE_CATEGORY _level = Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_ATTACK; _level < Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_MAX ; _level++)
			ScoreAverage( _level);

		// Counts raised attributes and goes into the packet as one byte, before the entries.
		byte nTotal = 0;

		ushort[] nUpStatus = new ushort[(int)Constant.PVAIDX.PVA_END];
		for( Constant.PVAIDX _idx = Constant.PVAIDX.PVA_BEGIN; _idx < Constant.PVAIDX.PVA_END; _idx++)
		{
			if( caVarAttr.GetScore(_idx) > caOriginVarAttr.GetScore(_idx))
			{
				nTotal ++;
				nUpStatus[(int)_idx] = (ushort)(caVarAttr.GetScore(_idx) - caOriginVarAttr.GetScore(_idx));
			}
		}

		// Packet layout: the serial, then the count, then for each raised index its 4-byte index
		// and 1-byte gain.
		NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_AddStatPoint);
		packet.Encode8(nPlayerSrl);
		packet.Encode1(nTotal);
		// Only nonzero gains are written, so the number of entries matches nTotal.
		for (byte i = 0; i < (int)Constant.PVAIDX.PVA_END; ++i)
		{
			if (nUpStatus[i] != 0)
			{
				packet.Encode4(i);
				packet.Encode1((byte)nUpStatus[i]);
			}
		}
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet , Protocol.EINTERCLIENT.NUM_IC);

	}

	/// <summary>
	/// Spends one category's remaining points evenly over its six attributes, category*6 to
	/// category*6+5: the lowest first, then a point to each in turn.
	/// </summary>
	public void ScoreAverage( Constant.ESCORE_CATEGORY _level)
	{
		ScoreRecursiveAverage( _level, (Constant.PVAIDX)((int)_level*6), (Constant.PVAIDX)((int)_level*6+5));

		// The loop ends only after a pass in which no ScorePlus succeeds. Each success costs at
		// least one point, so it finishes once UpPoint runs out or every attribute is blocked.
		bool bTemp = true;
		
		do
		{
			bTemp = true;
			for( Constant.PVAIDX _idx = (Constant.PVAIDX)((int)_level*6) ; _idx <= (Constant.PVAIDX)((int)_level*6+5);  _idx++)
			{
				if(ScorePlus( _level, _idx))
				{
					bTemp = false;
				}
			}
		}while(bTemp == false);
	}

	internal int CompareAttack( PlayerInfo x )
	{
		return Level[2].CompareTo(x.Level[2]);
	}

	/// <summary>
	/// Both checks read Position through the team lookup, so without a team they test the GK
	/// fallback.
	/// </summary>
	public bool IsFirstTeam()
	{
		return this.Position < Position.RES;
	}

	public bool IsBestTeam()
	{
		return Position < Position.STARTING_END;
	}

	public int GetStatSum()
	{
		return caVarAttr.GetStatSum();
	}

	/// <summary>
	/// Price = ((months*100)^2/125 + (statSum/20)^3/125) times the type's integer value divided by
	/// 30. Example: 45 days gives 2 months and 320; a stat sum of 1200 gives 60^3/125 = 1728; the
	/// total is 2048 per multiplier unit. Without an age row, that base is returned with both
	/// percents left at 0.
	/// </summary>
	public int GetContractPrice(Constant.CONTRACT_TYPE nType, out int oOriginPrice, out int oAgePercent, out int oTypePercent)
	{
		oOriginPrice = 0;
		oAgePercent = 0;
		oTypePercent = 0;

		// Partial months round up: 45 days gives 2. Zero days gives 0 and is then raised to 1.
		int nMonth = nNumberOfDay / 30;
		if (nNumberOfDay % 30 > 0)
			++nMonth;

		//계약주수(개월은 일수/30)^2
		if( nMonth == 0)
			++nMonth;

		int stage1 = nMonth * 100;
		stage1 *= stage1;
		stage1 /= 125;

		//능력종합^3
		int stage2 = GetStatSum() / 20;
		stage2 = (stage2 * stage2 * stage2) / 125;

		TFReduceContract pInfo = Singleton<TFPermanentData>.UniqueInstance.GetReduceContract(caConstAttr.Age);

		// oOriginPrice is the undiscounted value after the same times-4 scaling applied to the
		// discounted result.
		int nPrice = (stage1 + stage2) * ((int)nType / 30);
		oOriginPrice = nPrice * 4;
		if (pInfo == null)
		{
			return nPrice;
		}

		oAgePercent = pInfo.nPercent;

		float percentTypeRate = 0;
		if (nType == Constant.CONTRACT_TYPE.CONTRACT_TYPE_60) // -10
		{
			percentTypeRate = -10;
		}
		else if (nType == Constant.CONTRACT_TYPE.CONTRACT_TYPE_90) // -20
		{
			percentTypeRate = -20;
		}

		oTypePercent = (int)percentTypeRate * -1;

		// The age percent and the type rate (-10 for 60, -20 for 90, otherwise 0) add up. Example:
		// price 2048, age percent 0 and type 60 give 20.48 * -10 = -204 after truncation, so the
		// result is (2048 - 204) * 4 = 7376.
		int nReduce = (int)(nPrice/100f * (pInfo.nPercent+percentTypeRate));

		return (nPrice + nReduce) * 4;
	}

	/// <summary>
	/// Cost is (148 - grade/100)^3 / 15500 in integer math; e.g. grade 5000 gives 98^3 / 15500 =
	/// 60.
	/// </summary>
	public int GetScoutCash()
	{
		TFPlayer pInfo = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(nPlayerID);
		int nGrade = (int)(pInfo.caConstAttr.nGrade/100);
		int nTemp = 148 - nGrade;
		int nPrice = ((nTemp * nTemp * nTemp) / 15500);
		
		return nPrice;
	}

	/// <summary>
	/// Builds a fresh catalogue preview, so it has no team or serial. Does nothing if the ID is
	/// unknown or no controller exists after the popup is created.
	/// </summary>
	public static void ShowInformation(GameObject from, int playerID)
	{
		TFPlayer pInfo = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(playerID);
		if (pInfo == null)
		{
			return;
		}

		Util.CreatePlayerInfoPopup();
		
		PlayerInformationController main = UnityEngine.Object.FindObjectOfType(typeof(PlayerInformationController)) as PlayerInformationController;
		
		if (main)
		{
			PlayerInfo info = new PlayerInfo(pInfo);
			main.UpdateUI(info, true, true, true, true);
			main.objectFrom = from;
		}
	}
	/// <summary>
	/// 선수 정보 보여주기.
	/// </summary>
	/// <param name="pInfo">선수 정보.</param>
	public static void ShowInformation(PlayerInfo pInfo)
	{
		if (pInfo == null)
		{
			return;
		}
		
		Util.CreatePlayerInfoPopup();

		PlayerInformationController main = UnityEngine.Object.FindObjectOfType(typeof(PlayerInformationController)) as PlayerInformationController;
		
		if (main)
		{
			if (pInfo.nCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN && Application.loadedLevelName != "Match")
			{
				main.UpdateUI(pInfo, true, true, true, false);
			}
			else
			{
				main.UpdateUI(pInfo, true, true, true, true);
			}
			main.objectFrom = null;
		}
	}

	/// <summary>
	/// 플레이어가 다음 경기 ( 리그 매칭 ) 타입에 경고, 퇴장을 받았는지 체크 
	/// </summary>
	/// <param name="_leagueType">'다음 경기 리그 타입'</param>
	/// <param name="_checkAllType">true : 다음 경기 타입에 해당하는 값이 없으면 리그,컵,챔스 체크. flase : 다음 경기 타입으로만 체크</param>
	/// <returns></returns>
	public byte GetNextMatchRYCard( out Constant.LEAGUE_TYPE _leagueType, bool _checkAllType )
	{
		byte state = 0;
		_leagueType = Singleton<UserManager>.UniqueInstance.PvpInfo.GetNextMatchLeagueType();

		state = GetCardState(_leagueType);

		if( state == 0 && _checkAllType)
		{
			// Walks the enum values from NORMAL to CHAMPIONS in order and reports the first
			// nonzero card state together with its type.
			for( Constant.LEAGUE_TYPE _checkType = Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL ; _checkType <= Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS ; ++_checkType)
			{
				state = GetCardState(_checkType);
				if( state > 0)
				{
					_leagueType = _checkType;
					break;
				}
			}
		}
		return state;
	}

	/// <summary>
	/// League types without a case return 0, meaning no card.
	/// </summary>
	public byte GetCardState( Constant.LEAGUE_TYPE eType )
	{
		switch (eType)
		{
		case Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL: return leagueStatLeague.bRYCard;
		case Constant.LEAGUE_TYPE.LEAGUETYPE_CUP: return leagueStatCup.bRYCard;
		case Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS: return leagueStatChamps.bRYCard;
		case Constant.LEAGUE_TYPE.LEAGUE_TYPE_PVE : return leagueStatPvE.bRYCard;
		case Constant.LEAGUE_TYPE.LEAGUETYPE_FRIEND: return leagueStatFriendly.bRYCard;
		}

		return 0;
	}

	/// <summary>
	/// A second yellow counts the same as a straight red.
	/// </summary>
	public bool HasRedCard( Constant.LEAGUE_TYPE eType)
	{
		byte card = GetCardState(eType);
		
		return (card == (byte)Constant.CARD_TYPE.CARD_TYPE_YELLOW2 || card == (byte)Constant.CARD_TYPE.CARD_TYPE_RED);
	}

	/// <summary>
	/// Maps an attribute index to its category by range; indices past PVA_POSITIOING give
	/// ESCORE_CATEGORY_MAX.
	/// </summary>
	private Constant.ESCORE_CATEGORY GetLevelTypeByScoreType(Constant.PVAIDX _idx)
	{
		if( _idx <= Constant.PVAIDX.PVA_POWER)
		{
			return Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_ATTACK;
		}
		if( _idx <= Constant.PVAIDX.PVA_MARK)
		{
			return Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE;
		}
		if( _idx <= Constant.PVAIDX.PVA_POSITIOING)
		{
			return Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_PM;
		}
		
		return Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_MAX;
	}
	
	/// <summary>
	/// The float percent is truncated; e.g. 49.9 becomes 49.
	/// </summary>
	public int GetExpPercent(Constant.ESCORE_CATEGORY _eCategory)
	{
		int index = (int)_eCategory;
		return (int)GetExpPercent(_eCategory, Level[index], Exp[index]);
	}
	
	/// <summary>
	/// Progress between the current and next level rows: (exp - this)/(next - this)*100, floored at
	/// 0. Example: rows 1000 and 1500 with exp 1250 give 50. Reports 100 when either row is
	/// missing.
	/// </summary>
	public static float GetExpPercent(Constant.ESCORE_CATEGORY _eCategory, int _nLevel, int _nExp)
	{
		int nIndex = (int)_eCategory;
		TFPlayerLevel pThisLevelInfo = Singleton<TFPermanentData>.UniqueInstance.GetPlayerLevelInfo( (ushort)( _nLevel ) );
		TFPlayerLevel pNextLevelInfo = Singleton<TFPermanentData>.UniqueInstance.GetPlayerLevelInfo( (ushort)( _nLevel + 1 ) );
		
		if (pThisLevelInfo == null || pNextLevelInfo == null)
		{
			return 100.0f;
		}
		
		float rateExp = _nExp - pThisLevelInfo.aExp[nIndex];
		float divExp = pNextLevelInfo.aExp[nIndex] - pThisLevelInfo.aExp[nIndex];
		
		return Mathf.Max( 0, (rateExp / divExp)*100);
	}

	public int GetSkillExpPercent()
	{
		return (int)GetSkillExpPercent(nSkillID, (int)nSkillExp);
	}

	/// <summary>
	/// Level rows are keyed by skill ID, and the next row is ID + 1; a missing next row reports
	/// 100.
	/// </summary>
	public static float GetSkillExpPercent(int _nSkillId, int _nExp)
	{
		TFSkillLevel pThisLevelInfo = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo( _nSkillId );
		TFSkillLevel pNextLevelInfo = Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo( _nSkillId + 1);
		
		if (pNextLevelInfo == null)
		{
			return 100.0f;
		}
		
		float rateExp = _nExp - pThisLevelInfo.nExp;
		float divExp = pNextLevelInfo.nExp - pThisLevelInfo.nExp;
		
		return Mathf.Max( 0, (rateExp / divExp)*100);
	}
	
	/// <summary>
	/// At the top level there is no next row, so the current row's threshold is shown instead. The
	/// exp value is wrapped in colour tags.
	/// </summary>
	public string GetExpToString(Constant.ESCORE_CATEGORY _eCategory)
	{
		TFPlayerLevel pNextLevelInfo = Singleton<TFPermanentData>.UniqueInstance.GetPlayerLevelInfo( (ushort)( Level[(int)_eCategory] + 1 ) );
		if (pNextLevelInfo == null)
		{
			pNextLevelInfo = Singleton<TFPermanentData>.UniqueInstance.GetPlayerLevelInfo( (ushort)( Level[(int)_eCategory] ) );
		}

		return string.Format( "[ffff00]{0}[-] / {1} ({2}%)", Exp[(int)_eCategory], pNextLevelInfo.aExp[(int)_eCategory], GetExpPercent( _eCategory ) );
	}

	public string GetFullName()
	{
		return string.Format("{0} {1}", caConstAttr.sFirstName, caConstAttr.sLastName);
	}

	/// <summary>
	/// Grade 2000 or lower counts as best; an unknown player returns false.
	/// </summary>
	public bool IsScoutBestPlayer()
	{
		TFPlayer pInfo = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(nPlayerID);
		if (pInfo != null)
		{
			if (pInfo.caConstAttr.nGrade <= 2000)
			{
				return true;
			}			
		}		
		
		return false;
	}

	public Position GetPreferPosition()
	{
		return (Position)caConstAttr.nPreferPosition1;
	}

	/// <summary>
	/// Seconds turn into days, rounding up: 90,000 seconds is 1 day with 3,600 left over, giving 2.
	/// </summary>
	public int GetRemainContractDay()
	{
		int nDay = (int)nContractTime / 86400;
		if( nContractTime % 86400 > 0)
		{
			nDay++;
		}

		return nDay;
	}
	
	/// <summary>
	/// Only starting positions can be wrong, and only when the catalogue gives a nonzero penalty
	/// for the preferred position versus the current one.
	/// </summary>
	public bool IsWrongPosition
	{
		get
		{
			Position currentPosition = this.Position;
			return (currentPosition < Position.STARTING_END) && (Singleton<TFPermanentData>.UniqueInstance.GetRolePenaltyLevel(GetPreferPosition(), this.Position) != TFRolePenaltyLevel._0);
		}
	}

	public Position GetTooltipPosition()
	{
		if (pTeamInfo != null)
		{
			return this.Position;
		} 
		else
		{
			return _tempTooltipPostion;
		}
	}
	
	#region helper properties...
	
	public bool IsFriendStar { get; set; }
	
	#endregion

	/// <summary>
	/// The header must be read before the body; the static header reader lets callers read the CSN
	/// and serial on their own and then call DecodeBodyFrom.
	/// </summary>
	public void DecodeFrom(NetworkModule.InPacket iPacket)
	{
		DecodeHeaderFrom(iPacket, out nCSN, out nPlayerSrl);
		DecodeBodyFrom(iPacket);
	}

	public static void DecodeHeaderFrom(NetworkModule.InPacket iPacket, 
	                                    out int csn, out long playerSerial)
	{
		csn = (int)iPacket.Decode4();
		playerSerial = (long)iPacket.Decode8();
	}

	/// <summary>
	/// Field order must match the sender exactly. If the player ID is not in the catalogue, a
	/// warning is logged, caConstAttr keeps its previous value, and the attributes are decoded
	/// without a baseline.
	/// </summary>
	public void DecodeBodyFrom(NetworkModule.InPacket iPacket)
	{
		nPlayerID = (int)iPacket.Decode4();
		
		TFPlayer pPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(nPlayerID);
		if (pPlayer != null)
		{
			caConstAttr = pPlayer.caConstAttr;
		}
		else
		{
			F1Logger.Logger.LogWarning("tfplayer null [" + nPlayerID + "]");
		}

		nJerseyNumber = iPacket.Decode1();
		// A 2-byte field is read and discarded only to keep the following reads aligned.
		iPacket.Decode2();
		for( int i=0; i < (int)Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_MAX; ++i )
		{
			Level[i] = iPacket.Decode2();
		}				
		for( int i=0; i < (int)Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_MAX; ++i )
		{
			Exp[i] = (int)iPacket.Decode4();
		}
		
		bCondition = iPacket.Decode1();
		nFatigue = iPacket.Decode2();
		nStamina = iPacket.Decode1();
		stRecoveryDate = iPacket.DecodeDateTime( true );

		nMorale = iPacket.Decode2();
		nTendency = iPacket.Decode1();
		nOriginTendency = nTendency;
		
		// UpPoint
		for (int i = 0; i < (int)Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_MAX; ++i )
		{
			// OriginUpPoint keeps the decoded value while UpPoint is spent by ScorePlus.
			UpPoint[i] = iPacket.Decode2();
			OriginUpPoint[i] = UpPoint[i];
		}
		
		// Skill
		nSkillID = (int)iPacket.Decode4();
		nSkillExp = iPacket.Decode4();
		
		// Var Attr
		if (pPlayer != null)
		{
			caOriginVarAttr.DecodeFrom(iPacket, pPlayer);	
		}
		else
		{
			caOriginVarAttr.DecodeFrom(iPacket);
		}
		
		// The working set is cloned from the fresh snapshot, so any earlier point spending is
		// thrown away.
		caVarAttr = caOriginVarAttr.Clone();
		
		// The four stat blocks arrive in this order: PvE, league, champions, cup.
		leagueStatPvE.DecodeFrom(iPacket);
		leagueStatLeague.DecodeFrom(iPacket);
		leagueStatChamps.DecodeFrom(iPacket);		
		leagueStatCup.DecodeFrom(iPacket);
		IsFriendStar = Convert.ToBoolean(iPacket.Decode1());
		
		nContractTime = (long)iPacket.Decode8();
		ePlayerLock = (E_LOCK_TYPE)iPacket.Decode4();
		eUntradeableType = (E_UNTRADEABLE_TYPE)iPacket.Decode4();
		nNumberOfDay = iPacket.Decode2();
		// A trailing date is read and discarded to finish consuming this player's record.
		iPacket.DecodeDateTime(true);
	}
}

/// <summary>
/// Compact star-player summary decoded from a packet; the catalogue and skill rows are looked up by
/// ID each time they are read.
/// </summary>
public class StarPlayerInfo
{
	public long			m_nPlayerSrl;
	public int			m_nPlayerId;
	public int[]		m_nLevel = new int[(int)Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_MAX];
	public int			m_nStats;
	public short		m_nPosition;
	
	public uint			m_nSkillID;
	public uint			m_nSkillExp;
	public short		m_nAtkSum;
	public short		m_nDefSum;
	public short		m_nPMSum;

	public StarPlayerInfo() {}

	/// <summary>
	/// Wire order: serial, ID, three 2-byte levels in category order, stats, position, skill ID and
	/// exp, then three 2-byte sums.
	/// </summary>
	public void DecodeFrom(NetworkModule.InPacket iPacket)
	{
		m_nPlayerSrl = (long)iPacket.Decode8();
		m_nPlayerId = (int)iPacket.Decode4();
		m_nLevel[(int)Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_ATTACK] = (int)iPacket.Decode2();
		m_nLevel[(int)Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_DEFENSE] = (int)iPacket.Decode2();
		m_nLevel[(int)Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_PM] = (int)iPacket.Decode2();
		m_nStats = (int)iPacket.Decode4();
		m_nPosition = (short)iPacket.Decode2();
		m_nSkillID = iPacket.Decode4();
		m_nSkillExp = iPacket.Decode4();
		m_nAtkSum = (short)iPacket.Decode2();
		m_nDefSum = (short)iPacket.Decode2();
		m_nPMSum = (short)iPacket.Decode2();
	}

	/// <summary>
	/// A new lookup runs on every access; elsewhere in this file callers of GetPlayerInfo check its
	/// result for null.
	/// </summary>
	public TFPlayer tfPlayer
	{
		get
		{
			return Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(m_nPlayerId);
		}
	}
	
	public TFSkillLevel skillLevelInfo
	{
		get
		{
			return Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo((int)m_nSkillID);
		}
	}
}

/// <summary>
/// Stores its position directly, so Position, CompareTo and the team checks work without a
/// TeamInfo.
/// </summary>
public class PvEOpponentInfo : PlayerInfo
{
	#region POSITION OVERLOAD

    public PvEOpponentInfo() { }
	public override Position Position { get; set; }

	#endregion

}

public static class PlayerInfoExtenstion
{
	/// <summary>
	/// Looks up the skill level row keyed by nSkillID, the same key GetSkillExpPercent uses for the
	/// current row.
	/// </summary>
	public static TFSkillLevel SkillLevelInfo(this PlayerInfo playerInfo)
	{
		return Singleton<TFPermanentData>.UniqueInstance.GetSkillLevelInfo(playerInfo.nSkillID);
	}
}
