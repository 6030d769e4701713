/*
 * Picks the team with more goals from a match record, or null when the goals are level.
 */
using UnityEngine;

public static class MatchExtension
{
	public static MatchRecordTeam FindWinner(this MatchRecord _record)
	{
		int winDiff = _record.sHomeTeamRecord.statistics.Goal - _record.sAwayTeamRecord.statistics.Goal;
		return winDiff > 0 ? _record.sHomeTeamRecord : winDiff < 0 ? _record.sAwayTeamRecord : null;
	}
}
