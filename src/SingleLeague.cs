/*
 * Represents one scheduled match with its two teams, slots, state, start time, goals and PK goals,
 * and judges results and playing status from them.
 */
using System;
using NetworkModule;

public class SingleLeague : IComparable<SingleLeague>
{
	public enum E_RESULT
	{
		WIN,
		LOSE,
		DRAW,
	}

	// 내부 사용
	public uint nLeagueID;				// 각 League ID
	public byte nRound;					// 라운드
	public byte nMatchSlot;				// 슬롯 번호
	public MATCHSTATE eMatchState;		// 경기 상태
	public DateTime stMatchTime;		// 매치 시간
	public SimpleUserInfo homeUser;		// 홈팀
	public SimpleUserInfo awayUser;		// 원정팀
	
	// 툴 연동
	public byte nHomeSlot;
	public byte nAwaySlot;
	public byte nHomeGoal;
	public byte nHomePKGoal;
	public byte nAwayGoal;
	public byte nAwayPKGoal;
	public Constant.LEAGUE_TYPE nLeagueType;
	
	public SingleLeague()
	{
		
	}
	
	// League ID 를 포함한 전체 초기화
	public void CopyFrom(SingleLeague source)
	{
		nLeagueID = source.nLeagueID;
		nRound = source.nRound;
		nMatchSlot = source.nMatchSlot;
		eMatchState = source.eMatchState;
		stMatchTime = source.stMatchTime;
		// The user objects are shared, not copied, so later changes to a SimpleUserInfo show
		// through both matches.
		homeUser = source.homeUser;
		awayUser = source.awayUser;
		
		nHomeSlot = source.nHomeSlot;
		nAwaySlot = source.nAwaySlot;
		nHomeGoal = source.nHomeGoal;
		nHomePKGoal = source.nHomePKGoal;
		nAwayGoal = source.nAwayGoal;
		nAwayPKGoal = source.nAwayPKGoal;
		nLeagueType = source.nLeagueType;
	}

	// IComparable 인터페이스 구현
	public int CompareTo(SingleLeague other)
	{
		// Sorting a list of matches with this orders them by match time, earliest first.
		return this.stMatchTime.CompareTo(other.stMatchTime);
	}
	
	public bool IsPlaying()
	{
		DateTime stMatchFinishTime = stMatchTime;
		
		// A match counts as playing from its start time through 300 seconds later, with both ends
		// included; one starting at 20:00:00 is playing until 20:05:00.
		if (stMatchTime <= ServerTimer.Now && ServerTimer.Now <= stMatchFinishTime.AddSeconds(300.0))
			return true;
		
		return false;
	}
	
	public override string ToString()
	{
		return string.Format("[SingleLeague] nLeagueID[{0}] stMatchTime[{1}]", nLeagueID, stMatchTime);
	}

	public E_RESULT GetResult(bool _fHome)
	{
		E_RESULT eResult = E_RESULT.LOSE;
		// A draw needs both goals and PK goals equal. Otherwise the chosen side wins with more
		// goals, or with equal goals and more PK goals, so 1 (4) against 1 (3) is a home win and
		// an away loss.
		if (nHomeGoal == nAwayGoal && nHomePKGoal == nAwayPKGoal)
		{
			eResult = E_RESULT.DRAW;
		}
		else if (_fHome == true)
		{
			if (nAwayGoal < nHomeGoal || (nAwayGoal == nHomeGoal && nAwayPKGoal < nHomePKGoal))
				eResult = E_RESULT.WIN;
		}
		else
		{
			if (nHomeGoal < nAwayGoal || (nHomeGoal == nAwayGoal && nHomePKGoal < nAwayPKGoal))
				eResult = E_RESULT.WIN;
		}
		
		return eResult;		
	}
	
	// 보낸 순서대로 읽기
	public void DecodeFrom(InPacket iPacket)
	{
		// Only the round, slots, state and goals are read; league ID, match time, users and league
		// type keep the values they already held.
		nRound = iPacket.Decode1();
		nMatchSlot = iPacket.Decode1();
		nHomeSlot = iPacket.Decode1();
		nAwaySlot = iPacket.Decode1();
		
		eMatchState = (MATCHSTATE)iPacket.Decode1();
		nHomeGoal = iPacket.Decode1();
		nHomePKGoal = iPacket.Decode1();
		nAwayGoal = iPacket.Decode1();
		nAwayPKGoal = iPacket.Decode1();		
	}
}
