/*
 * Sets up the knockout panel. It picks the background by league type, works out the two round
 * numbers of the current tie from the last round played, and passes them to the home and away
 * score rows.
 */
using UnityEngine;

public class LeagueWidget_UI_ItemTournament : MonoBehaviour
{
	[SerializeField]
	private UISprite spriteBg;
	[SerializeField]
	private UISprite spriteLeagueType;

	[SerializeField]
	private UISprite spriteScoreBg;

	[SerializeField]
	private LeagueWidget_UI_ItemTournamentScore homeScore;

	[SerializeField]
	private LeagueWidget_UI_ItemTournamentScore awayScore;



	public void SetData( Constant.LEAGUE_TYPE _eType )
	{
		F1Logger.Logger.Log(string.Format("[LeagueWidget_UI_ItemTournament::SetData] name[{0}]", this.gameObject.name));

		string[] sprites = new string[]
		{
			"league bg",
			"cup bg",
			"super league bg",
			"tour bg"
		};

		spriteBg.spriteName = sprites[(int)_eType];

		int nCurRound = Singleton<UserManager>.UniqueInstance.LeagueInfo.GetLastRound( _eType, false);

		// Both round numbers stay 0 for any league type other than cup and champions, because
		// neither branch below runs for them.
		int nRound1 = 0;
		int nRound2 = 0;
			
		if( _eType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
		{
			// The last round is mapped to a stage, and GetRoundByType fills in the two round
			// numbers of that stage's tie.
			Constant.CUP_MATCH_TYPE eRoundType = LeagueCupMatchController.GetRoundTypeByRound( (ushort)nCurRound);

			LeagueCupMatchController.GetRoundByType( eRoundType, ref nRound1, ref nRound2 );
		}
		else if ( _eType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
		{
			Constant.CHAMPS_MATCH_TYPE eRoundType = LeagueChampsMatchController.GetRoundTypeByRound( (ushort)nCurRound );

			LeagueChampsMatchController.GetRoundByType( eRoundType, ref nRound1, ref nRound2 );
		}


		// Both rows get the same round pair; the final flag decides which side each row reads.
		homeScore.SetData ( _eType, nRound1, nRound2, true );
		awayScore.SetData ( _eType, nRound1, nRound2, false );
	}
}
