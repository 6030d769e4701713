/*
 * Shows one side of a two-leg tie: the team's emblem and name from the first leg, then a score for
 * each leg. The side flag is inverted for the second leg, so the team that is home in leg one is
 * read as away in leg two. The row hides itself when the first leg or its team is missing, and
 * then skips the scores.
 */
using UnityEngine;

public class LeagueWidget_UI_ItemTournamentScore : MonoBehaviour
{
	[SerializeField]
	private UISprite spriteEmblem;

	[SerializeField]
	private SmallEmblemUi texEmblem;

	[SerializeField]
	private UILabel labelTeamName;

	[SerializeField]
	private UISprite sprite1roundBg;

	[SerializeField]
	private UISprite sprite2roundBg;

	[SerializeField]
	private UILabel label1roundScore;

	[SerializeField]
	private UILabel label2roundScore;



	public void SetData( Constant.LEAGUE_TYPE _eType, int _nRound1, int _nRound2, bool _fHome )
	{
		F1Logger.Logger.Log(string.Format("[LeagueWidget_UI_ItemTournamentScore::SetData] _eType[{0}] _nRound1[{1}] _nRound2[{2}]", _eType, _nRound1, _nRound2));

		if (SetDataUserInfo (_eType, _nRound1, _fHome)) {
			this.gameObject.SetActive ( true );
		} else {
			this.gameObject.SetActive ( false );
			return;
		}


		SetDataScore ( _eType, _nRound1, _fHome,  label1roundScore, sprite1roundBg);
		// The side is flipped because the two teams swap home and away between legs.
		SetDataScore ( _eType, _nRound2, !_fHome, label2roundScore, sprite2roundBg);
	}


	bool SetDataUserInfo( Constant.LEAGUE_TYPE _eType, int _nRound1, bool _fHome )
	{
		SingleLeague eRound1 = Singleton<UserManager>.UniqueInstance.LeagueInfo.GetSingleLeague (_eType, _nRound1);
		// Returns false when there is no first-leg match or no user on the requested side, and the
		// caller then hides the row.
		if (eRound1 == null) {
			return false;
		}

		SimpleUserInfo pUser = _fHome ? eRound1.homeUser : eRound1.awayUser;

		if (pUser == null) {
			return false;
		}

		string spriteName = Singleton<ShopManager>.UniqueInstance.GetJerseyIconName (ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM, (int)pUser.nTeamEmblem);
		// The emblem is shown through texEmblem by id; the team name is taken from the same user
		// record.
		texEmblem.id = (int)pUser.nTeamEmblem;
		labelTeamName.text = pUser.strTeamName;

		return true;
	}
	
	void SetDataScore( Constant.LEAGUE_TYPE _eType, int _nRound, bool _fHome, UILabel labelScore, UISprite spriteScoreBg )
	{
		SingleLeague eRound = Singleton<UserManager>.UniqueInstance.LeagueInfo.GetSingleLeague (_eType, _nRound);

		// A missing or unfinished match blanks the score and hides its backing sprite.
		if (eRound == null || eRound.eMatchState != MATCHSTATE.MATCH_FINISHED) {
			labelScore.text = string.Empty;
			spriteScoreBg.gameObject.SetActive(false);
			return;
		}

		labelScore.text = _fHome ? eRound.nHomeGoal.ToString() : eRound.nAwayGoal.ToString();

		SimpleUserInfo pUser = _fHome ? eRound.homeUser : eRound.awayUser;

		// The result sprite shows only on the local player's own side. Its name is knockout_ plus
		// the result's enum name in lower case, so a value named Win would give knockout_win.
		if ( pUser.nCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN ) {
			spriteScoreBg.gameObject.SetActive(true);
			spriteScoreBg.spriteName = string.Format ("knockout_{0}", eRound.GetResult(_fHome).ToString().ToLower() );
		} else {
			spriteScoreBg.gameObject.SetActive(false);
		}
	}
	
}
