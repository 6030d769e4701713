/*
 * Names match results, both by home or away side and from one's own side.
 */
namespace MatchReward
{
	public enum Outcome
	{
		HOMEWIN,
		AWAYWIN,
		DRAW,
		MYOUTCOME_WIN,
		MYOUTCOME_LOSE,
		MYOUTCOME_DRAW,
	}
}
