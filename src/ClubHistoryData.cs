/*
 * Holds one club's result in one league for one season, read from a network packet, and orders
 * records for the history list.
 */
using UnityEngine;
using NetworkModule;

public class ClubHistoryData : System.IComparable<ClubHistoryData>
{
	public int  nCSN;
	public ushort  nSeasonYear;
	public ushort  nSeasonMonth;
	public ushort  nLeagueLevel;
	public Constant.LEAGUE_TYPE eLeagueType;
	public ushort  nLeagueWin;
	public ushort  nLeagueDraw;
	public ushort  nLeagueLose;
	public ushort  nLeagueGF;
	public ushort  nLeagueGA;
	public ushort  nLeagueRank;
	public byte   nTopGoalScorerInMyTeam;
	public byte   nTopAssistInMyTeam;
	public byte   nTopRatingInMyTeam;
	public int   nReward;
	public ushort  nStatus;
	public int	nRankStringID;

	
	/// <summary>
	/// Fields are read in this fixed order and with these read widths, so the order must match what
	/// the sender writes; swapping two reads shifts every later field.
	/// </summary>
	public void DecodeFrom(InPacket iPacket)
	{
		nCSN = (int)iPacket.Decode4();
		nSeasonYear = iPacket.Decode2();
		nSeasonMonth = iPacket.Decode2();
		nLeagueLevel = iPacket.Decode2();
		eLeagueType = (Constant.LEAGUE_TYPE)iPacket.Decode2();
		nLeagueWin = iPacket.Decode2();
		nLeagueDraw = iPacket.Decode2();
		nLeagueLose = iPacket.Decode2();
		nLeagueGF = iPacket.Decode2();
		nLeagueGA = iPacket.Decode2();
		nLeagueRank = iPacket.Decode2();
		nTopGoalScorerInMyTeam = iPacket.Decode1();
		nTopAssistInMyTeam = iPacket.Decode1();
		nTopRatingInMyTeam = iPacket.Decode1();
		nReward = (int)iPacket.Decode4();
		nStatus = iPacket.Decode2();
		nRankStringID =	(int)iPacket.Decode4();
	}
	
	#region IComparable interface
	
	/// <summary>
	/// Sorts by season year descending, then month descending, then league type ascending, e.g.
	/// within one year month 11 comes before month 3. Records with equal year, month and type
	/// compare as equal.
	/// </summary>
	public 	int CompareTo(ClubHistoryData other)
	{
		int nCompareResult = 0;
		
		nCompareResult = nSeasonYear.CompareTo(other.nSeasonYear);
		
		// Negating the ascending result puts later seasons first.
		if( nCompareResult != 0)
			return nCompareResult * -1;
		
		nCompareResult = nSeasonMonth.CompareTo(other.nSeasonMonth);
		
		if(	nCompareResult != 0)
			return nCompareResult * -1;
		
		nCompareResult = eLeagueType.CompareTo(other.eLeagueType);
		
		return nCompareResult;
	}
	
	#endregion
}
