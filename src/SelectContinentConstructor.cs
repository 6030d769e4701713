/*
 * Builds one continent entry of the tour map: a selection item, a progress item, a continent map
 * sprite and a check flag. InstantiateItem reads the stage recorded in dictClearTourMap and the
 * value dictStageList holds for it, then picks the LOCK, NOW, NEXTPOSSIBLE or CLEAR state. It
 * colours the buttons and map sprite to match and fills the progress bar. It leaves the state in
 * tourStateNow, the map in goSpriteMap and the flag colours in colorCheckHover, colorCheckPressed
 * and colorCheckNormal. InstantiateItemCheck reads all of these, so the two calls must stay in
 * this order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class SelectContinentConstructor : SelectParentConstructor
{
	/// <summary>
	/// The flag is built even when InstantiateItem returns null, but only a non-null item is wired
	/// to it and registered in mapStageSelect and mapGameObject, whose Add throws on a repeated
	/// continent id.
	/// </summary>
	public void CreateItem(int i, TFTourContinent continent ,Transform trans)
	{
		StageSelectItem goStageSelect = InstStageSelectItem(i, continent.sContinentName, continent.nContinentID, trans);
		goStageSelect.selParentConstructor = this;

		GameObject goItem = InstantiateItem(i,continent,goStageSelect);		
		GameObject goItemCheck = InstantiateItemCheck(i,continent,goStageSelect);
        if (goItem)
        {
			goItem.GetComponent<TourEventListener>().checkFlag = goItemCheck.GetComponent<TourCheckFlag>();
			goItem.GetComponent<TourEventListener>().selParentConstructor = this;

            mapStageSelect.Add(continent.nContinentID, goStageSelect);
			mapGameObject.Add(continent.nContinentID, goItem);
			
			SetTweenTarget(goItem, goItemCheck);
			SetTweenTarget(goStageSelect.gameObject, goItemCheck);
		}
	}

	/// <summary>
	/// Positions come from dictionaries keyed by the continent's sprite name, with the progress
	/// item at z 0 and the map at z 1; missing keys log and fall back to the origin.
	/// </summary>
	public GameObject InstantiateItem(int i, TFTourContinent tourContinent, StageSelectItem goSelItem)
	{
		PVEInfo pveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;

		GameObject goItem = (GameObject)Instantiate(Resources.Load("Prefabs/Continent"));
		goItem.transform.parent = this.transform;

		goItem.transform.localScale = new Vector3(1f, 1f, 1f);

        Vector2 vPos = Vector2.zero;

        if (pveInfo.dictContinentProgressPos.ContainsKey(tourContinent.sSpriteName))
        {
            vPos = pveInfo.dictContinentProgressPos[tourContinent.sSpriteName];
        }
        else
        {
			F1Logger.Logger.LogWarning("Continent ProgressPos not find!");
        }

		goItem.transform.localPosition = new Vector3(vPos.x, vPos.y, 0f);

		goItem.name = tourContinent.sContinentName;

		TourProgressBar progressBar = goItem.GetComponent<TourProgressBar>();
		progressBar.labelName.text = tourContinent.sContinentName;

		GameObject goMapItem = (GameObject)Instantiate(Resources.Load("Prefabs/CountryMapPrefab"));
		goMapItem.transform.parent = this.transform;
		goMapItem.transform.localScale = Vector3.one;

        Vector2 vPosMap = Vector2.zero;
		
        if (pveInfo.dictContinentMapPos.ContainsKey(tourContinent.sSpriteName))
        {
            vPosMap = pveInfo.dictContinentMapPos[tourContinent.sSpriteName];
        }
        else
        {
			F1Logger.Logger.LogWarning("Continent MapPos not find!");
        }

		goMapItem.transform.localPosition = new Vector3(vPosMap.x, vPosMap.y, 1f);

		goMapItem.name = i + "_" + tourContinent.sContinentName;

		UISprite spriteMap = goMapItem.GetComponent<TourCountryInfo>().spriteMap;
		spriteMap.spriteName = "Continent_" + tourContinent.sSpriteName;
		spriteMap.MakePixelPerfect();

		// Index i is used in the full continent list, so it must match tourContinent's position
		// there.
		List<TFTourContinent> tourContinentList = Singleton<TFPermanentData>.UniqueInstance.GetTourContinentList();
		// 여행도시는 1개 이상 있어야 한다.
		List<TFTourCountry> countryList = Singleton<TFPermanentData>.UniqueInstance.GetTourCountryList(tourContinentList[i].nContinentID);
		TOURSTATE tourState = TOURSTATE.STATE_NOW;

		// Returns null before any state is set, while the item and map objects already exist under
		// this object.
		if (countryList == null)
		{
			return null;
		}

		int nContinentID = tourContinentList[i].nContinentID;

		if (pveInfo.dictClearTourMap.ContainsKey(nContinentID))
		{
            int nTempStageId = -1;
			try
			{
				// The recorded stage id divided by 100 is used as the country id, so 305 gives 3;
				// that country's last city supplies the last stage.
				int nCurrentCountryID = pveInfo.dictClearTourMap[nContinentID] / 100;
				List<TFTourCity> tfTourCityList = Singleton<TFPermanentData>.UniqueInstance.GetTourCityList(nCurrentCountryID);

				TFTourStage tfLastTourStage = Singleton<TFPermanentData>.UniqueInstance.GetTourStage(tfTourCityList[tfTourCityList.Count - 1].nCityID);

				// nTempStageId takes the recorded id when dictStageList knows it. If the recorded
				// id is one above the last stage, the last stage is used instead: recorded 311
				// with last stage 310 gives 310.
				int nCompaireStageID = pveInfo.dictClearTourMap[nContinentID];
				if (pveInfo.dictStageList.ContainsKey(nCompaireStageID))
				{
					nTempStageId = nCompaireStageID;
				}

				if (nCompaireStageID == tfLastTourStage.nStageID + 1)
				{
					nTempStageId = nCompaireStageID - 1;
				}
			}
			catch (Exception ex)
			{
				// An empty city list makes the Count - 1 index throw and ends here.
				Debug.LogError(" CONTINENT DICT CLEAR TOUR MAP ERROR " + ex);
				return null;
			}


			// No usable stage was found, so the continent is skipped like the error case above.
			if (nTempStageId == -1)
			{
				Debug.Log(" Continent Error");
				return null;
			}

			// Thresholds are per continent index: reaching nContinentMaxStage[i] is CLEAR,
			// reaching fContinentLimitStage[i] is NEXTPOSSIBLE, and anything lower is NOW. With
			// max 20 and limit 15, a value of 16 gives NEXTPOSSIBLE, which reuses the clear
			// colours.
			if (pveInfo.dictStageList[nTempStageId] >= pveInfo.nContinentMaxStage[i])
			{
				tourState = TOURSTATE.STATE_CLEAR;
				goItem.GetComponent<UIButton>().hover = colorClearHover;
				goItem.GetComponent<UIButton>().pressed = colorClearPressed;
				goSelItem.GetComponent<UIButton>().hover = colorClearHover;
				goSelItem.GetComponent<UIButton>().pressed = colorClearPressed;
				
				spriteMap.color = colorClearNormal;
				spriteMap.GetComponent<TweenColor>().color = colorClearNormal;

				// Saved for InstantiateItemCheck, which colours the flag button with them.
				colorCheckHover = colorClearHover;
				colorCheckPressed = colorClearPressed;
				colorCheckNormal = colorClearNormal;
			}
			else if (pveInfo.dictStageList[nTempStageId] >= pveInfo.fContinentLimitStage[i])
			{
				tourState = TOURSTATE.STATE_NEXTPOSSIBLE;
				goItem.GetComponent<UIButton>().hover = colorClearHover;
				goItem.GetComponent<UIButton>().pressed = colorClearPressed;
				goSelItem.GetComponent<UIButton>().hover = colorClearHover;
				goSelItem.GetComponent<UIButton>().pressed = colorClearPressed;
				
				spriteMap.color = colorClearNormal;
				spriteMap.GetComponent<TweenColor>().color = colorClearNormal;

				colorCheckHover = colorClearHover;
				colorCheckPressed = colorClearPressed;
				colorCheckNormal = colorClearNormal;
			}
			else
			{
				tourState = TOURSTATE.STATE_NOW;
				goItem.GetComponent<UIButton>().hover = colorNowHover;
				goItem.GetComponent<UIButton>().pressed = colorNowPressed;
				goSelItem.GetComponent<UIButton>().hover = colorNowHover;
				goSelItem.GetComponent<UIButton>().pressed = colorNowPressed;
				
				spriteMap.color = colorNowNormal;
				spriteMap.GetComponent<TweenColor>().color = colorNowNormal;

				colorCheckHover = colorNowHover;
				colorCheckPressed = colorNowPressed;
				colorCheckNormal = colorNowNormal;
			}

			// Start ------- 프로그래스 바 데이터 잡는 부분 _ 건들지 마시오 ------- 
			float nNowStage = pveInfo.dictStageList[nTempStageId] - 1;
			// Progress is (value - 1) / max: value 11 with max 20 gives 0.5 and the label "50%",
			// and "#.#" prints 33.333 as "33.3".
			float fNowProgress = nNowStage / pveInfo.nContinentMaxStage[i];
			float fprogressPercent = fNowProgress * 100;

			// Zero progress is written out because "#.#" formats 0 as an empty string; a zero max
			// also shows "0%".
			if (pveInfo.nContinentMaxStage[i] == 0 || fNowProgress == 0)
			{
				progressBar.labelPercent.text = "0%";
			}
			else
			{
				progressBar.labelPercent.text = fprogressPercent.ToString("#.#") + "%";				
			}

			progressBar.SetProgressBar(fNowProgress);
			// End ------------------------------------------------------------------
		}

		else
		{
			Debug.Log("MAP CONTINENT CONSTRUCTOR NONE DATA");
			// Without a dictClearTourMap entry the continent is LOCK, and its slider and percent
			// label are hidden.
			tourState = TOURSTATE.STATE_LOCK;
			progressBar.sliderBar.gameObject.SetActive(false);
			progressBar.labelPercent.gameObject.SetActive(false);
			
			goItem.GetComponent<UIButton>().hover = colorLockHover;
			goItem.GetComponent<UIButton>().pressed = colorLockPressed;
			goSelItem.GetComponent<UIButton>().hover = colorLockHover;
			goSelItem.GetComponent<UIButton>().pressed = colorLockPressed;
			
			spriteMap.color = colorLockNormal;
			spriteMap.GetComponent<TweenColor>().color = colorLockNormal;

			colorCheckHover = colorLockHover;
			colorCheckPressed = colorLockPressed;
			colorCheckNormal = colorLockNormal;
		}

		goSelItem.tourState = tourState;
		goSelItem.ClearState(tourState);

		TourEventListener goTourStatus = goItem.GetComponent<TourEventListener>();
		goTourStatus.nID = tourContinent.nContinentID;
		goTourStatus.tourState = tourState;
		// Both buttons use the map sprite as their tween target, so hovering either recolours the
		// map.
		goItem.GetComponent<UIButton>().tweenTarget = spriteMap.gameObject;
		goSelItem.GetComponent<UIButton>().tweenTarget = spriteMap.gameObject;
		goItem.GetComponent<UIButton>().UpdateColor(true, true); 

		// Stored with goSpriteMap below for the following InstantiateItemCheck call.
		tourStateNow = tourState;

		goSpriteMap = spriteMap.gameObject;

		return goItem;
	}

	/// <summary>
	/// Places the check flag at dictContinentCheckPos for the sprite name. It gives the flag the
	/// state and colours InstantiateItem left and makes its button tween the same map sprite as the
	/// item.
	/// </summary>
	public GameObject InstantiateItemCheck(int i, TFTourContinent tourContinent, StageSelectItem goSelItem)
	{
		PVEInfo pveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;

		GameObject goItem = (GameObject)Instantiate(Resources.Load("Prefabs/CheckTourFlag"));
		goItem.transform.parent = this.transform;
		goItem.transform.localScale = Vector3.one;

        Vector2 vPos = Vector2.zero;

        if (pveInfo.dictContinentCheckPos.ContainsKey(tourContinent.sSpriteName))
        {
            vPos = pveInfo.dictContinentCheckPos[tourContinent.sSpriteName];
        }
        else
        {
			F1Logger.Logger.LogWarning("Continent CheckPos not find!");
        }
        
		goItem.transform.localPosition = new Vector3(vPos.x, vPos.y, 0f);
		
		TourCheckFlag goCheckFlag = goItem.transform.GetComponent<TourCheckFlag>();
		goCheckFlag.state = tourStateNow;
		goCheckFlag.selItem = goSelItem;

		goCheckFlag.onCheckSpriteChange(tourStateNow, false);

		UIButton goCheckButton = goItem.GetComponent<UIButton>();
		goCheckButton.tweenTarget = goSpriteMap;
		goCheckButton.hover = colorCheckHover;
		goCheckButton.pressed = colorCheckPressed;
		goCheckButton.UpdateColor(true, true);

		return goItem;
	}
}
