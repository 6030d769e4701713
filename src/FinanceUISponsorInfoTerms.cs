/*
 * Fills one block of sponsor terms, up to three text rows, and sizes its background to the rows
 * shown. SetGeneralTermsData always shows duration and sign-on reward, and adds the unlock
 * condition when one exists. SetSpecialTermsData shows day-quest or special jersey terms, or hides
 * the block. Both reposition the layout before SetBgScale measures the labels.
 */
using UnityEngine;

public class FinanceUISponsorInfoTerms : MonoBehaviour 
{
	// Member Variables.
	[SerializeField]
	private GameObject[] objectStrings;
	
	[SerializeField]
	private UILabel[] labelTerms;

	[SerializeField]
	private GameObject objectBg = null;

	[SerializeField]
	private VerticalLayout layout = null;


	// Member Functions.
	public void SetGeneralTermsData( int _nSponsorId )
	{
		FinanceSponsorInfo financeSponsorInfo = Singleton<TFPermanentData>.UniqueInstance.GetFinanceSponsor( _nSponsorId );
		
		// 0.
		objectStrings[0].SetActive( true );
		labelTerms[0].text = string.Format( Singleton<StringTable>.UniqueInstance.GetString(101096), financeSponsorInfo.nDurationDays );

		// 1.
		objectStrings[1].SetActive( true );
		labelTerms[1].text = string.Format( Singleton<StringTable>.UniqueInstance.GetString(101097), financeSponsorInfo.GetRewardStringWhenYouSign() );
		
		// 2.
		if( financeSponsorInfo.ExistUnlockCondition() )
		{
			objectStrings[2].SetActive( true );
			labelTerms[2].text = string.Format( Singleton<StringTable>.UniqueInstance.GetString(101098), financeSponsorInfo.GetUnlockConditionString() );
		}
		else
		{
			objectStrings[2].SetActive( false );
		}

		layout.Reposition();
		SetBgScale();
	}
	
	public void SetSpecialTermsData( int _nSponsorId )
	{
		FinanceSponsorInfo financeSponsorInfo = Singleton<TFPermanentData>.UniqueInstance.GetFinanceSponsor( _nSponsorId );
		
		if( financeSponsorInfo.nRewardDayQuestCash > 0 )
		{
			gameObject.SetActive( true );

			// 0.
			objectStrings[0].SetActive( true );
			labelTerms[0].text = string.Format( Singleton<StringTable>.UniqueInstance.GetString(101099), 
			                                   financeSponsorInfo.nRewardDayQuestCash.ToString("N0"), 
			                                   financeSponsorInfo.nDayQuestCount );
			
			// 1.
			if( financeSponsorInfo.nDurationDays/financeSponsorInfo.nDayQuestCount >= 2 )
			{
				// Reached when integer division of the duration by the day-quest count is at least
				// 2: 30 days and 10 quests give 3 and show the row, while 7 and 5 give 1 and hide
				// it.
				objectStrings[1].SetActive( true );
				labelTerms[1].stringId = 101100;
			}
			else
			{
				objectStrings[1].SetActive( false );
			}
			
			// 2.
			objectStrings[2].SetActive( false );
		
			layout.Reposition();
			SetBgScale();
		}
		else if( financeSponsorInfo.aSpecialJerseyItemId.Count > 0 )
		{
			gameObject.SetActive( true );

			// 0.
			objectStrings[0].SetActive( true );
			labelTerms[0].text = string.Format( Singleton<StringTable>.UniqueInstance.GetString(101107), financeSponsorInfo.sName );

			// 1.
			objectStrings[1].SetActive( true );
			labelTerms[1].stringId = 101108;
			
			// 2.
			objectStrings[2].SetActive( false );
			
			layout.Reposition();
			SetBgScale();
		}
		else
		{
			// A sponsor with neither day-quest cash nor special jersey items hides the whole
			// block.
			gameObject.SetActive( false );
		}
	}
	
	private void SetBgScale()
	{
		float bgScaleMin = 87.0f;
		float bgDelta = 7.0f;
		float bgScaleCurrent = 0.0f;
		
		// objectStrings and labelTerms are read by the same index, so they must be the same
		// length. Each shown row adds its label height plus 7, and the height is 37 + sum + 7, at
		// least 87: rows of 20 and 30 give 108, while one row of 20 gives 71, which is raised to
		// 87.
		for( int i=0; i<objectStrings.Length ; i++ )
		{
			if( true == objectStrings[i].activeSelf )
			{
				bgScaleCurrent += Util.GetNGUIWidgetSize( labelTerms[i].gameObject ).y;
				bgScaleCurrent += bgDelta;
			}
		}
		
		objectBg.transform.localScale = new Vector3( objectBg.transform.localScale.x, Mathf.Max( bgScaleMin, 37.0f+bgScaleCurrent+bgDelta ), 1.0f );
	}
	
}
