/*
 * Shows, on a locked sponsor row, which unlock condition is not yet met, along with its required
 * value. TextLocalize hides every condition object, then checks the conditions in a fixed order.
 */
using UnityEngine;

public class FinanceUISponsorItemUnlock : MonoBehaviour 
{
	// Member Variables.
	public GameObject[] aObjectUnlock;
	public UILabel[] aLabelUnlock;

	private int nSponsorId;


	// Member Functiosn.
	public void SetUnlockData( int _nSponsorId )
	{
		nSponsorId = _nSponsorId;
		Debug.Log( string.Format("[FinanceUISponsorItemUnlock::SetUnlockData] nSponsorId[{0}]", nSponsorId) );

		TextLocalize();
	}

	private void TextLocalize()
	{
		FinanceSponsorInfo sInfo = Singleton<TFPermanentData>.UniqueInstance.GetFinanceSponsor( nSponsorId );
		if( null != sInfo )
		{
			Debug.Log( string.Format("[FinanceUISponsorItemUnlock::TextLocalize] sName[{0}]", Singleton<StringTable>.UniqueInstance.GetString(sInfo.nNameStringId)) );

			// init false.
			for( int i=0; i<aObjectUnlock.Length ; ++i )
			{
				// Null entries are skipped here, but the checks below index 0 to 4 directly, so
				// both arrays need at least 5 entries.
				if( null != aObjectUnlock[i] )
					aObjectUnlock[i].SetActive( false );
			}

			// An unmet manager level shows only row 0. An unmet past ranking shows row 1 but does
			// not return, so the first unmet of league level, team score and top player score can
			// show beside it: failing both ranking and league level shows rows 1 and 2.
			if( false == sInfo.IsUnlock(FinanceSponsorInfo.UNLOCK_TYPE.MANAGER_LEVEL) )
			{
				aObjectUnlock[0].SetActive( true );
				aLabelUnlock[0].text = string.Format( "{0}", sInfo.nUnlockManagerLevel );
				return;
			}
			else if( false == sInfo.IsUnlock(FinanceSponsorInfo.UNLOCK_TYPE.PAST_RANKING) )
			{
				aObjectUnlock[1].SetActive( true );	
				aLabelUnlock[1].text = string.Format( Singleton<StringTable>.UniqueInstance.GetString(200036), 
				                                      Util.GetLeagueName(sInfo.eUnlockPastLeagueType),
				                                      sInfo.nUnlockPastRanking );
			}
			
			 if ( false == sInfo.IsUnlock(FinanceSponsorInfo.UNLOCK_TYPE.LEAGUE_LEVEL) )
			{
				aObjectUnlock[2].SetActive( true );	
				aLabelUnlock[2].text = string.Format( "{0}", sInfo.nUnlockLeagueLevel );
				return;
			}
			else if ( false == sInfo.IsUnlock(FinanceSponsorInfo.UNLOCK_TYPE.TEAM_SCORE) )
			{
				aObjectUnlock[3].SetActive( true );	
				aLabelUnlock[3].text = string.Format( "{0}", sInfo.nUnlockTeamScore );				
				return;
			}
			else if ( false == sInfo.IsUnlock(FinanceSponsorInfo.UNLOCK_TYPE.TOP_PLAYER_SCORE) )
			{
				aObjectUnlock[4].SetActive( true );	
				aLabelUnlock[4].text = string.Format( "{0}", sInfo.nUnlockTopPlayerScore ); 
				return;
			}
		}	
	}
}
