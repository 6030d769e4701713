/*
 * Holds three league rank values, each NO_RECORD until DecodeFrom overwrites all three with
 * consecutive 4-byte integers from a packet.
 */
using UnityEngine;

public class LeagueRankLastSeason 
{
	public int[] aRank = new int[3];

	public LeagueRankLastSeason()
	{
		for ( int i = 0; i < aRank.Length; i++ )
		{
			aRank[i] = (int) Constant.LEAGUE_RANK_STATE.NO_RECORD;
		}
	}

	public void DecodeFrom( NetworkModule.InPacket iPacket )
	{
		for ( int i = 0; i < aRank.Length; i++ )
		{
			aRank[i] = (int) iPacket.Decode4();
		}
	}
}
