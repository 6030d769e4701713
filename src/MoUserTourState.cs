/*
 * Static helpers that derive tour progress and lock state for a continent, a country or a city.
 * They combine the static tour tables with the user's PveInfo, where dictClearTourMap maps a
 * country id to a current stage key and dictStageList maps a stage key to a stage count. Results
 * are STATE_LOCK, STATE_ACTIVE or the value 4 cast to TOURSTATE. Each progress property guards
 * against a zero divisor.
 */
using UnityEngine;
using System.Collections.Generic;


public class MoUserTourState
{
	public struct Coninent
	{
		public int currentStage;
		public int countStage;
		public TOURSTATE state;
		
		/// <summary>
		/// Current over total, e.g. 6 of 24 gives 0.25; a total of 0 gives 0.
		/// </summary>
		public float progress { get { return 0 == this.countStage ? 0f : (float)this.currentStage/(float)this.countStage; } }
	}
	
	public struct Country
	{
		public int currentStage;
		public int beginStage;
		public int endStage;
		public TOURSTATE state;
		
		public float progress { 
			get
			{
				// endStage is exclusive (the last stage id plus 1): begin 101, end 111 and current
				// 106 give 0.5.
				int divider = this.endStage - this.beginStage;
				return 0 == divider ? 0f : (float)(this.currentStage - this.beginStage)/divider;
			} 
		}
	}
	
	
	public static Coninent OfContinent(int _continentIndex)
	{
		Coninent userContinent = new Coninent { state = TOURSTATE.STATE_LOCK };
		PVEInfo pveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;
		// Both per-continent arrays are indexed by the continent's position, not by its id.
		userContinent.countStage = pveInfo.nContinentMaxStage[_continentIndex];
		float limitStage = pveInfo.fContinentLimitStage[_continentIndex];
		int key = MoUserTourState.GetCurrentStageKeyOfContinent(_continentIndex);
		
		// 대륙의 모든 나라를 모두 깼으면 key가 계산되지 않아 -1이 나오기도 한다.
		if(key == -1)
		{
			Debug.Log(string.Format("{0} : {1} , {2}", _continentIndex, key, limitStage));
			userContinent.currentStage = 0;
			userContinent.state = TOURSTATE.STATE_LOCK;
			return userContinent;
		}
	
		userContinent.currentStage = pveInfo.dictStageList[key];
		const int allcleared = 4;
		// Reaching the stage total gives 4; otherwise reaching the limit locks; anything lower is
		// active.
		userContinent.state = userContinent.currentStage == userContinent.countStage ? (TOURSTATE)allcleared
			: userContinent.currentStage >= limitStage ? TOURSTATE.STATE_LOCK
			: TOURSTATE.STATE_ACTIVE;
		
		return userContinent;
	}

	// HV_CheckStage 에서 잘못된 참조: 클리어의 모호성을 제거
	/// <summary>
	/// 나라 기준으로 하다보니 미비 (다음 대륙 미출현) --> 대륙 기준으로 작성 
	/// </summary>
	private static int GetCurrentStageKeyOfContinent(int _continentIndex)
	{ 		
		// -1 is returned whenever no usable key is found.
		int currentStageKey = -1;
		
		TFPermanentData permanentData = Singleton<TFPermanentData>.UniqueInstance;
		PVEInfo pveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;
		
		TFTourContinent tfTourContinent = permanentData.GetTourContinentList()[_continentIndex];
		List<TFTourCountry> tfTourCountryList = permanentData.GetTourCountryList(tfTourContinent.nContinentID);
		Dictionary<int, int> dictClearTourMap = pveInfo.dictClearTourMap;
		// The continent counts as unstarted unless its first country appears in the clear map.
		if(tfTourCountryList == null || !dictClearTourMap.ContainsKey(tfTourCountryList[0].nCountryID))
		{//기존 조건으로 코드 변경시 대륙에 속하는 데이터가 하나도 없으면 리턴되지 않는 문제
			return currentStageKey;
		}
		
		// The stage is taken from the furthest country of the continent passed in that appears in
		// the clear map.
		int currentCountryId = tfTourCountryList[0].nCountryID;
		// A later country in table order overrides an earlier one, so the last listed country
		// present in the map wins.
		foreach(TFTourCountry tfTourCountry in tfTourCountryList)
		{
			if(dictClearTourMap.ContainsKey(tfTourCountry.nCountryID))
			{
				currentCountryId = tfTourCountry.nCountryID;
			}
		}
		// Any exception here, such as a missing key in dictClearTourMap, is logged and -1 is
		// returned.
		try
		{
			List<TFTourCity> tfTourCityList = permanentData.GetTourCityList(currentCountryId);
			TFTourStage lastCityTourStage = permanentData.GetTourStage(tfTourCityList[tfTourCityList.Count - 1].nCityID);
			int ccCurrentStageKey = dictClearTourMap[currentCountryId];
			
			if(pveInfo.dictStageList.ContainsKey(ccCurrentStageKey))
			{
				currentStageKey = ccCurrentStageKey;
			}
			
			// A key one past the country's last city stage steps back to that stage, e.g. 306
			// becomes 305, whether or not the first check matched.
			if(ccCurrentStageKey == lastCityTourStage.nStageID + 1)
			{
				currentStageKey = ccCurrentStageKey - 1;
			}
		}
		catch(System.Exception e)
		{
			Debug.LogError(" CONTINENT DICT CLEAR TOUR MAP ERROR " + e.ToString());

			return currentStageKey;
		}
		
		return currentStageKey;
	}
	
	public static Country OfCountry(int _countryId)
	{
		var userCountry = new Country { state = TOURSTATE.STATE_LOCK };
		TFPermanentData tablePermanent = Singleton<TFPermanentData>.UniqueInstance;
		var clearMap = Singleton<UserManager>.UniqueInstance.PveInfo.dictClearTourMap;
		// Without a clear-map entry, currentStage is 0 and the state stays STATE_LOCK.
		if(!clearMap.TryGetValue(_countryId, out userCountry.currentStage))
		{
			return userCountry; // 나라의 모든 도시를 모두 깼으면 key가 보이지 않는다.
		}
		var cityColl = tablePermanent.GetTourCityList(_countryId);
		if (null == cityColl) {return userCountry;}
		// Stage ids run from the first city's stage to one past the last city's stage.
		userCountry.beginStage = tablePermanent.GetTourStage(cityColl[0].nCityID).nStageID;
		userCountry.endStage = tablePermanent.GetTourStage(cityColl[cityColl.Count-1].nCityID).nStageID + 1;
		const int allcleared = 4;
		// Reaching the exclusive end gives 4; otherwise the country is active.
		userCountry.state = userCountry.currentStage == userCountry.endStage ? (TOURSTATE)allcleared : TOURSTATE.STATE_ACTIVE;
		return userCountry;
	}
	
	public static TOURSTATE OfCity(int _cityIndex, int _cityId)
	{
		TFPermanentData tablePermanent = Singleton<TFPermanentData>.UniqueInstance;
		var clearMap = Singleton<UserManager>.UniqueInstance.PveInfo.dictClearTourMap;
		TFTourStage tourCity = tablePermanent.GetTourStage(_cityId);
		int keyCountry = tourCity.nCountryID;
		int currentStageKeyOfNation = int.MinValue;
		// A country missing from the clear map is logged as an error and locked.
		if (!clearMap.TryGetValue(keyCountry, out currentStageKeyOfNation))
		{
			Debug.LogError("MoUserTourState Of City FAIL");
			return TOURSTATE.STATE_LOCK;
		}
		
		// Example: country 3 at index 2 gives key 303; with current key 303, indexes 0 and 1 give
		// 4, index 2 is active and index 3 and above are locked.
		int uiStageKey = keyCountry * 100 + _cityIndex + 1;
		const int allcleared = 4;
		int diff = uiStageKey - currentStageKeyOfNation;
		return diff < 0 ? (TOURSTATE)allcleared : diff == 0 ? TOURSTATE.STATE_ACTIVE : TOURSTATE.STATE_LOCK;
	}
}
