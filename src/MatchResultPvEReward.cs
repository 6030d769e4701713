/*
 * Extends the reward screen with the selected tour location and a choice between cash and
 * match-prize display. SetRewardPvEInfo reads the continent, country and city IDs from PveInfo and
 * fills each label only when permanent data returns an entry.
 */
using UnityEngine;

public class MatchResultPvEReward : MatchResultPvPReward
{
	public GameObject goMatchPrize;
	public GameObject goCash;
	public UILabel labelContinent;
	public UILabel labelCountry;
	public UILabel labelCity;
	public FlagUi spriteFlag;
	public PveCountryUi mapUi;

	public override void Start()
	{
		base.Start();
	}
	
	// Update is called once per frame
	void Update() 
	{
	}
	
	public void SetRewardPvEInfo()
	{
		PVEInfo pve = Singleton<UserManager>.UniqueInstance.PveInfo;
		
		TFContinent continent = Singleton<TFPermanentData>.UniqueInstance.GetContinent(pve.SelectedContientId);
		if (continent != null)
		{
			labelContinent.text = continent.sContinentName;
		}
		
		TFTourCountry country = Singleton<TFPermanentData>.UniqueInstance.GetTourCountry(pve.SelectedCountryId);
		if (country != null)
		{
			labelCountry.text = country.sCountryName;
			// Country IDs 200 through 206 inclusive get flag id 0, and any other country uses its
			// own ID; the map always uses the country's own ID.
			if (pve.SelectedCountryId >= 200 && pve.SelectedCountryId <= 206)
			{
				spriteFlag.id = 0;
			} 
			else
			{
				spriteFlag.id = country.nCountryID;
			}
		}
		
		TFTourCity city = Singleton<TFPermanentData>.UniqueInstance.GetTourCity(pve.SelectedCityId);
		if (city != null)
		{
			labelCity.text = city.sCityName;
		}
		
		if (country != null)
		{
			mapUi.id = country.nCountryID;
		}
	}
	
	/// <summary>
	/// Exactly one of the two prize objects is active after each call.
	/// </summary>
	public void SetPrizeActive(bool _bCash)
	{
		if (_bCash)
		{
			goCash.SetActive(true);
			goMatchPrize.SetActive(false);
		}
		else
		{
			goCash.SetActive(false);
			goMatchPrize.SetActive(true);
		}
	}
}
