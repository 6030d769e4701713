/*
 * Drives the three-level stage-select screen. The current level lives in the shared PveInfo.State.
 * Update watches that state and switches on only the matching selector root, while RefreshList
 * tears down and rebuilds the items for the level through the continent, country or city
 * constructor. Clicks on list items and the back button change the state and then call
 * RefreshList. On the city level the city items stay hidden until cityUi's load callback runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageSelectGrid : F1GridHelper
{
	//참조로 가지고 있을 것들
	public GameObject 	ContinentSelector;
	public GameObject 	CourtrySelector;
	public GameObject 	CitySelector;
	
	public SelectParentConstructor	CityConstructor;
	public SelectParentConstructor	CountryConstructor;
	public SelectParentConstructor	ContinentConstructor;
	
	/// <summary>
	/// Last state applied to the selector roots; it starts at the enum's default value.
	/// </summary>
	private StateStageSelect lastState;
	
	public GameObject	goBackButton;		
	
	public UISprite spriteContinent;
	public UISprite spriteCountry;
	public PveCountryUi cityUi;	
		
	public TourSelectStageList selectStageList;
	
	enum PVE_IMAGE_TYPE
	{
		IMAGE_CONTINENT = 1,
		IMAGE_COUNTRY,
		IMAGE_CITY
	}
	
	// Use this for initialization
	void Start () 
	{
		// The NONE-to-continent default is applied after this sync, so on that path Update
		// switches the continent selector on in the next frame.
		if ( Singleton<UserManager>.UniqueInstance.PveInfo.State != lastState )
		{
			lastState = Singleton<UserManager>.UniqueInstance.PveInfo.State;
			
			CitySelector.SetActive( lastState == StateStageSelect.STATE_CITYSELECT );
			ContinentSelector.SetActive( lastState == StateStageSelect.STATE_CONTINENTSELECT );
			CourtrySelector.SetActive( lastState == StateStageSelect.STATE_COUNTRYSELECT );
		}
		
		if ( Singleton<UserManager>.UniqueInstance.PveInfo.State == StateStageSelect.STATE_NONE )
			Singleton<UserManager>.UniqueInstance.PveInfo.State = StateStageSelect.STATE_CONTINENTSELECT;
			
		RefreshList();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Polled every frame; the roots are toggled only when the state has changed.
		if ( Singleton<UserManager>.UniqueInstance.PveInfo.State != lastState )
		{
			lastState = Singleton<UserManager>.UniqueInstance.PveInfo.State;
			
			CitySelector.SetActive( lastState == StateStageSelect.STATE_CITYSELECT );
			ContinentSelector.SetActive( lastState == StateStageSelect.STATE_CONTINENTSELECT );
			CourtrySelector.SetActive( lastState == StateStageSelect.STATE_COUNTRYSELECT );
		}
	}
	
	public void RefreshList()
	{
		// clean up our grid child items
		RemoveChild(); 
		
		StateStageSelect state = Singleton<UserManager>.UniqueInstance.PveInfo.State;
		switch(state)
		{
		case StateStageSelect.STATE_CONTINENTSELECT: //대륙
			{
				goBackButton.SetActive(false);
				
				// Children are removed and both maps emptied before CreateItem adds new entries,
				// because the maps reject repeated IDs.
				ContinentConstructor.RefreshList();
				ContinentConstructor.mapGameObject.Clear();
				ContinentConstructor.mapStageSelect.Clear();
				
				// The cast requires the assigned constructor to be a SelectContinentConstructor;
				// the other two cases rely on the same kind of cast.
				SelectContinentConstructor continentConstructor = (SelectContinentConstructor)ContinentConstructor;
				List<TFTourContinent> continentList = Singleton<TFPermanentData>.UniqueInstance.GetTourContinentList();
				
				for(int i=0; i<continentList.Count; ++i)
				{
					TFTourContinent continent = continentList[i];
					continentConstructor.CreateItem(i, continent, transform);
				}
			}
			break;
		case StateStageSelect.STATE_COUNTRYSELECT: //국가
			{
				goBackButton.SetActive(true);
				
				CountryConstructor.RefreshList();
				CountryConstructor.mapGameObject.Clear();
				CountryConstructor.mapStageSelect.Clear();
				
				SelectCountryConstructor countryConstructor = (SelectCountryConstructor)CountryConstructor;
				
				// The background is taken from the first country's continent, so the list needs at
				// least one entry.
				List<TFTourCountry> countryList = Singleton<TFPermanentData>.UniqueInstance.GetTourCountryList(Singleton<UserManager>.UniqueInstance.PveInfo.SelectedContientId);
				// A null list returns here, which also skips SetStageListTrnasformInfo.
				if(countryList == null)
				{
					F1Logger.Logger.LogWarning("CountryList is Null!" );
					return;
				}
				// Every country in the list is built here.
				for(int i=0; i<countryList.Count; ++i)
				{
					TFTourCountry country = countryList[i];
					countryConstructor.CreateItem(i, country, transform, spriteCountry);
				}
				
				//set background
				SetCountryBackground(countryList[0].nContinentID);
			}
			break;
		case StateStageSelect.STATE_CITYSELECT:
			{
				goBackButton.SetActive(true);
				
				CityConstructor.RefreshList();
				
				CityConstructor.mapGameObject.Clear();
				CityConstructor.mapStageSelect.Clear();
				
				SelectCityConstructor cityConstructor = (SelectCityConstructor)CityConstructor;
				// Treasures are rebuilt together with the cities, so the old ones are cleared
				// first.
				cityConstructor.dictTreasure.Clear();
				
				List<TFTourCity> cityList = Singleton<TFPermanentData>.UniqueInstance.GetTourCityList(Singleton<UserManager>.UniqueInstance.PveInfo.SelectedCountryId);
				if(cityList == null)
				{
					F1Logger.Logger.LogWarning("cityList is Null!" );
					return;
				}
				for(int i=0; i<cityList.Count; ++i)
				{
					TFTourCity city = cityList[i];
					cityConstructor.CreateItem(i, city, transform, null);
					// One treasure sits between each adjacent pair of cities: 4 cities give 3
					// calls, for pairs 0-1, 1-2 and 2-3.
					if((i+1) < cityList.Count)
					{
						TFTourCity cityNext = cityList[i+1];
						cityConstructor.CreateTreasure(city, cityNext);
					}
				}
				
				// Uses the first city's country, so the list needs at least one entry.
				SetCityBackground(cityList[0].nCountryID);
			}
			break;
		}
		
		// Runs for every state, including one with no matching case, where only the grid children
		// were removed.
		selectStageList.SetStageListTrnasformInfo();
	}
	
	void SetCountryBackground(int nContinentID)
	{
		TFContinent tfContinent = Singleton<TFPermanentData>.UniqueInstance.GetContinent(nContinentID);
		
		string sAtlasPath = null;
		PVEInfo pveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;
		// A continent without an atlas path leaves the background sprite as it was.
		pveInfo.dictPvEContinentAtlas.TryGetValue(tfContinent.nContinentID, out sAtlasPath);
		
		if(sAtlasPath != null)
		{
			spriteCountry.atlas = Resources.Load(sAtlasPath, typeof(UIAtlas)) as UIAtlas;
			// The sprite name is "Country_" followed by the continent name.
			spriteCountry.spriteName = "Country_" + tfContinent.sContinentName;
			
			spriteCountry.MakePixelPerfect();
		}
	}
	
	void SetCityBackground(int nCountryID)
	{
		TFTourCountry tourCountry = Singleton<TFPermanentData>.UniqueInstance.GetTourCountry(nCountryID);
		if (null == tourCountry) 
		{
			Debug.LogError ( string.Format("Wrong country id: {0}", nCountryID) );
			return;
		}
		
		// The city items stay hidden until OnCityBackgroundLoad runs; cityUi is switched off while
		// its callback and ID are set.
		CityConstructor.gameObject.SetActive(false);
		
		cityUi.gameObject.SetActive(false);
		cityUi.onLoadCallback = OnCityBackgroundLoad;
		cityUi.id = tourCountry.nCountryID;
	}
	
	void OnCityBackgroundLoad( bool success )
	{			
		// The items are shown again only if the screen is still on the city level, so a load that
		// finishes after leaving that level does not reveal them.
		if ( StateStageSelect.STATE_CITYSELECT == Singleton<UserManager>.UniqueInstance.PveInfo.State )
		{
			CityConstructor.gameObject.SetActive(true);
		}
	}
	
	public void OnBack()
	{
		//Manage UI
		Singleton<UserManager>.UniqueInstance.PveInfo.TransitionPrevState();
		// The state moves back first so that RefreshList builds the previous level.
		RefreshList();
	}
}
