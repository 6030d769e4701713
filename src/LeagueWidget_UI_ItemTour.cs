/*
 * Fills the tour panel from the player's PvE progress. It looks up the names of the current and
 * next continent, the current country and the current city in the permanent data, and sets a gauge
 * to the current continent's progress. SetData ignores its league type argument and runs the four
 * steps one after another; an id with no matching entry blanks its label.
 */
using UnityEngine;

public class LeagueWidget_UI_ItemTour : MonoBehaviour
{
	[SerializeField]
	private UILabel labelCurContinent;
	[SerializeField]
	private UILabel labelNextContinent;
	[SerializeField]
	private UILabel labelCountry;
	[SerializeField]
	private UILabel labelCity;

	[SerializeField]
	private UISprite spriteGauge;




	/// <summary>
	/// _eType is never read here; every value comes from PveInfo.
	/// </summary>
	public void SetData( Constant.LEAGUE_TYPE _eType )
	{
		SetDataContinent();
		SetDataCountry();
		SetDataCity();
		SetDataGauge();
	}


	void SetDataContinent()
	{
		int nContinentId = Singleton<UserManager>.UniqueInstance.PveInfo.GetCurContinentId();
		int nNextContinentId = Singleton<UserManager>.UniqueInstance.PveInfo.GetNextContinentId();

		// 현재 대륙
		TFContinent curContinent = Singleton<TFPermanentData>.UniqueInstance.GetContinent(nContinentId);
		if ( curContinent != null )
		{
			labelCurContinent.text = curContinent.sContinentName;				
		}
		else
		{
			labelCurContinent.text = string.Empty;
		}

		// 다음 대륙
		TFContinent nextContinent = Singleton<TFPermanentData>.UniqueInstance.GetContinent(nNextContinentId);
		if( nextContinent != null )
		{
			labelNextContinent.text = nextContinent.sContinentName;
		}
		else
		{
			labelNextContinent.text = string.Empty;
		}
	}
	void SetDataCountry()
	{
		int nCounrtyId = Singleton<UserManager>.UniqueInstance.PveInfo.GetCurCountryId();

		// 현재 국가
		TFCountry curCountry = Singleton<TFPermanentData>.UniqueInstance.GetCountry(nCounrtyId);
		if (curCountry != null)
		{
			labelCountry.text = curCountry.sCountryName;				
		}
		else
		{
			labelCountry.text = string.Empty;
		}
	}

	void SetDataCity()
	{
		int nCityId = Singleton<UserManager>.UniqueInstance.PveInfo.GetCurCityId();

		// 현재 도시
		TFTourCity curCity = Singleton<TFPermanentData>.UniqueInstance.GetTourCity(nCityId);
		if (curCity != null)
		{
			labelCity.text = curCity.sCityName;				
		}
		else
		{
			labelCity.text = string.Empty;
		}
	}

	void SetDataGauge()
	{
		int nContinentId = Singleton<UserManager>.UniqueInstance.PveInfo.GetCurContinentId();

		// The progress value is assigned directly as the sprite's fill amount, with no scaling or
		// clamping here.
		spriteGauge.fillAmount = Singleton<UserManager>.UniqueInstance.PveInfo.GetContinentProgress ( nContinentId );
	}
}
