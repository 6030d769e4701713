/*
 * Holds one season's result record decoded from a packet.
 */
using UnityEngine;
using NetworkModule;

public class CTrophy
{
	public short nYear;					//!< 년
	public short nSeasonID;				//!< 시즌
	public byte bRanking;				//!< 랭킹
	public short nGoalF;					//!< 득점
	public short nGoalA;					//!< 실점
	public short nPoint;					//!< 승점
	public byte nTopGoalScorerInMyTeam;	//!< 득점왕
	public byte nTopAssistInMyTeam;      //!< 도움왕
	public byte nTopRatingInMyTeam;		//!< 평점왕
	public short nLeagueLevel;			//!< 리그 레벨
	
	public void DecodeFrom(InPacket iPacket)
	{
		nYear					= (short)iPacket.Decode2();
		nSeasonID				= (short)iPacket.Decode2();
		nGoalF					= (short)iPacket.Decode2();
		nGoalA					= (short)iPacket.Decode2();
		nPoint					= (short)iPacket.Decode2();
		// The ranking is read after the goal and point fields, not in declaration order; reads
		// must follow the packet's order, so moving a line shifts every later field.
		bRanking				= iPacket.Decode1();
		nTopGoalScorerInMyTeam	= iPacket.Decode1();
		nTopAssistInMyTeam 		= iPacket.Decode1();
		nTopRatingInMyTeam		= iPacket.Decode1();
		nLeagueLevel			= (short)iPacket.Decode2();
	}
}
