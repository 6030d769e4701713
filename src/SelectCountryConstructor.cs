/*
 * Builds the country-selection screen for one continent. For each country it makes a list entry, a
 * map sprite with a clickable flag, and a check flag, placing each from per-sprite position tables
 * and colouring each by whether the country is cleared, current or locked. CreateItem drives the
 * sequence. InstantiateItem works out the state and leaves the map sprite, the state and the check
 * colours in inherited fields, which InstantiateItemCheck then reads, so the two must run in that
 * order for the same country. The state comes from comparing the country's place in the
 * continent's list with the place of the furthest cleared stage.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectCountryConstructor : SelectParentConstructor
{	
	/// <summary>
	/// Search key for CheckCountryIdx. GetListIndex writes it just before each FindIndex call,
	/// because the predicate has no other way to receive the ID.
	/// </summary>
	int nFindCountryID;
	
	public void CreateItem(int i, TFTourCountry country, Transform trans, UISprite spriteBG)
	{
		StageSelectItem cListItem = InstStageSelectItem(i, country.sCountryName, country.nCountryID, trans);
		cListItem.selParentConstructor = this;
		// InstantiateItem must come first: it sets goSpriteMap, tourStateNow and the colorCheck
		// fields that InstantiateItemCheck copies onto the check flag.
		GameObject goInstantiateItem = InstantiateItem(i, country, cListItem);
		GameObject goCheckFlag = InstantiateItemCheck(i, country, cListItem);
		
		goInstantiateItem.GetComponent<TourEventListener>().checkFlag = goCheckFlag.GetComponent<TourCheckFlag>();
		goInstantiateItem.GetComponent<TourEventListener>().selParentConstructor = this;
		// Both maps are keyed by country ID, and Dictionary.Add throws on a repeated ID, so
		// StageSelectGrid.RefreshList clears both maps before rebuilding. StageSelectItem.OnHover
		// uses mapGameObject to find the flag for a list entry.
		mapStageSelect.Add(country.nCountryID, cListItem);
		mapGameObject.Add(country.nCountryID, goInstantiateItem);
		
		// Both the flag and the list entry drive tweens on the check flag and on its two named
		// child sprites.
		SetTweenTarget(goInstantiateItem, goCheckFlag);
		SetTweenTarget(cListItem.gameObject, goCheckFlag);
	}
	
	public GameObject InstantiateItem(int i, TFTourCountry tourCountry, StageSelectItem goSelItem)
	{
		PVEInfo pveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;
		
		GameObject goCountryMap = (GameObject)Instantiate( Resources.Load( "Prefabs/CountryMapPrefab" ) );
		goCountryMap.transform.parent = transform;
		goCountryMap.transform.localScale = Vector3.one;
		
		// A sprite name missing from the table logs a warning and leaves the map at the parent's
		// origin (0, 0).
		Vector2 vec2CountryMap = Vector2.zero;
		if(pveInfo.dictCountryMapPos.ContainsKey(tourCountry.sSpriteName))
		{
			vec2CountryMap = pveInfo.dictCountryMapPos[tourCountry.sSpriteName];
		}
		else
		{
			F1Logger.Logger.LogWarning("Country MapPos not find!" );
		}
		goCountryMap.transform.localPosition = new Vector3(vec2CountryMap.x, vec2CountryMap.y, 1f);
		goCountryMap.name = i + "_" + tourCountry.sCountryName;
		
		UISprite spriteMap = goCountryMap.GetComponent<TourCountryInfo>().spriteMap;
		// Sprite names join the continent ID and the sprite name: continent 2 with sprite "abc"
		// gives "2_abc".
		spriteMap.spriteName = tourCountry.nContinentID + "_" + tourCountry.sSpriteName;
		spriteMap.MakePixelPerfect();
		
		GameObject goInstantiateItem = (GameObject)Instantiate(Resources.Load("Prefabs/Country"));
		goInstantiateItem.transform.parent = transform;
		goInstantiateItem.transform.localScale = new Vector3(1, 1, 1);
		
		Vector2 vec2Flag = Vector2.zero;
		if(pveInfo.dictCountryFlagPos.ContainsKey(tourCountry.sSpriteName))
		{
			vec2Flag = pveInfo.dictCountryFlagPos[tourCountry.sSpriteName];
		}
		else
		{
			F1Logger.Logger.LogWarning("Country FlagPos not find!" );
		}
		goInstantiateItem.transform.localPosition = new Vector3(vec2Flag.x, vec2Flag.y, 0f);
		
		goInstantiateItem.GetComponent<TourEventListener>().nID = tourCountry.nCountryID;
		// Hovering over or pressing either the flag or the list entry tints the map sprite rather
		// than the button itself.
		goInstantiateItem.GetComponent<UIButton>().tweenTarget = spriteMap.gameObject;
		goSelItem.GetComponent<UIButton>().tweenTarget = spriteMap.gameObject;
		
		// The state is stored on the list entry and applied through ClearState for its label and
		// icon, while the branches below colour the buttons and the map.
		TOURSTATE tourState = CheckTourStateCountry(tourCountry.nContinentID, tourCountry.nCountryID);
		goSelItem.tourState = tourState;
		goSelItem.ClearState(tourState);
		
		// CheckTourStateCountry only returns CLEAR, NOW or LOCK, so one of these three branches
		// always runs and the colorCheck fields are refreshed for this country.
		if(tourState == TOURSTATE.STATE_CLEAR)
		{
			goInstantiateItem.GetComponent<UIButton>().hover 	 = colorClearHover;
			goInstantiateItem.GetComponent<UIButton>().pressed = colorClearPressed;
			
			goSelItem.GetComponent<UIButton>().hover = colorClearHover;
			goSelItem.GetComponent<UIButton>().pressed = colorClearPressed;
			
			spriteMap.color 		 = colorClearNormal;
			// The TweenColor gets the same normal colour as the sprite so the two agree.
			spriteMap.GetComponent<TweenColor>().color = colorClearNormal;
			
			// Stored for InstantiateItemCheck, which applies them to the check flag's button.
			colorCheckHover 	 = colorClearHover;
			colorCheckPressed = colorClearPressed;
			colorCheckNormal 	 = colorClearNormal;
		}
		else if(tourState == TOURSTATE.STATE_NOW)
		{
			goInstantiateItem.GetComponent<UIButton>().hover 	 = colorNowHover;
			goInstantiateItem.GetComponent<UIButton>().pressed = colorNowPressed;
			
			goSelItem.GetComponent<UIButton>().hover = colorNowHover;
			goSelItem.GetComponent<UIButton>().pressed = colorNowPressed;
			
			spriteMap.color 		 = colorNowNormal;
			spriteMap.GetComponent<TweenColor>().color = colorNowNormal;
			
			colorCheckHover 	 = colorNowHover;
			colorCheckPressed = colorNowPressed;
			colorCheckNormal 	 = colorNowNormal;
		}
		else if(tourState == TOURSTATE.STATE_LOCK)
		{
			goInstantiateItem.GetComponent<UIButton>().hover 	 = colorLockHover;
			goInstantiateItem.GetComponent<UIButton>().pressed = colorLockPressed;
			
			goSelItem.GetComponent<UIButton>().hover = colorLockHover;
			goSelItem.GetComponent<UIButton>().pressed = colorLockPressed;
			
			spriteMap.color 		 = colorLockNormal;
			spriteMap.GetComponent<TweenColor>().color = colorLockNormal;
			
			colorCheckHover 	 = colorLockHover;
			colorCheckPressed = colorLockPressed;
			colorCheckNormal 	 = colorLockNormal;
		}
		
		goInstantiateItem.GetComponent<TourEventListener>().tourState = tourState;
		goInstantiateItem.GetComponent<UIButton>().UpdateColor(true, true);
		goInstantiateItem.name = tourCountry.sCountryName;
		
		goInstantiateItem.GetComponent<TourCountryTooltip>().SetCountryInfo(tourCountry);
		
		// Hand-off to InstantiateItemCheck; the next call to InstantiateItem overwrites these.
		goSpriteMap = spriteMap.gameObject;
		tourStateNow = tourState;
		
		return goInstantiateItem;
	}
	
	public GameObject InstantiateItemCheck(int i, TFTourCountry tourCountry, StageSelectItem goSelItem)
	{
		PVEInfo pveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;
		
		GameObject goCheckFlag = (GameObject)Instantiate(Resources.Load("Prefabs/CheckTourFlag"));
		goCheckFlag.transform.parent = transform;
		goCheckFlag.transform.localScale = Vector3.one;
		
		Vector2 vec2Check = Vector2.zero;
		// Same fallback as for the map: a missing entry logs a warning and places the check flag
		// at (0, 0).
		if(pveInfo.dictCountryCheckPos.ContainsKey(tourCountry.sSpriteName))
		{
			vec2Check = pveInfo.dictCountryCheckPos[tourCountry.sSpriteName];
		}
		else
		{
			F1Logger.Logger.LogWarning("Country CheckPos not find!" );
		}
		goCheckFlag.transform.localPosition = new Vector3(vec2Check.x, vec2Check.y, 0f);
		
		TourCheckFlag tourCheckFlag = goCheckFlag.transform.GetComponent<TourCheckFlag>();
		// Uses the state InstantiateItem left in tourStateNow, so the check flag matches the
		// country that was just built.
		tourCheckFlag.onCheckSpriteChange(tourStateNow, false);
		tourCheckFlag.state = tourStateNow;
		tourCheckFlag.selItem = goSelItem;
		
		UIButton _btn = goCheckFlag.GetComponent<UIButton>();
		// Like the other two buttons, the check flag tints the country's map sprite.
		_btn.tweenTarget = goSpriteMap;
		_btn.hover = colorCheckHover;
		_btn.pressed = colorCheckPressed;
		
		_btn.UpdateColor(true, true);
		
		return goCheckFlag;
	}
	
	bool CheckCountryIdx( TFTourCountry tfTourCountry )
	{
		if ( tfTourCountry.nCountryID == nFindCountryID )
			return true;
			
		return false;
	}
	
	int GetListIndex(int nContinentID, int nCountryID)
	{
		List<TFTourCountry> aList = Singleton<TFPermanentData>.UniqueInstance.GetTourCountryList(nContinentID);
		
		nFindCountryID = nCountryID;
		
		// Returns the zero-based position, or -1 if the ID is not in the continent's list.
		return aList.FindIndex( CheckCountryIdx );
	}
	
	public TOURSTATE CheckTourStateCountry(int nContinentID, int nCountryID)
	{
		TOURSTATE UpdateState = TOURSTATE.STATE_NOW;
		
		int nListIndex = GetListIndex(nContinentID, nCountryID);
		// The indexer throws KeyNotFoundException if the continent has no cleared-stage entry.
		int nMaxStage = Singleton<UserManager>.UniqueInstance.PveInfo.dictClearTourMap[nContinentID];
		
		// Stage IDs carry the country ID in the hundreds: a max stage of 1105 gives country 11.
		int nMaxCountryID = nMaxStage / 100;
		int nMaxListIndex = GetListIndex(nContinentID, nMaxCountryID);
		
		// aStageList holds continent 1 in slot 0; this is the index of the continent's last stage.
		int nListCnt = Singleton<UserManager>.UniqueInstance.PveInfo.aStageList[nContinentID-1].Count-1;
		// If the continent's last stage equals nMaxStage - 1, every country counts as cleared. For
		// example, a last stage of 1204 with nMaxStage 1205 gives CLEAR.
		if (Singleton<UserManager>.UniqueInstance.PveInfo.aStageList[nContinentID-1][nListCnt] == nMaxStage-1)
		{
		  	UpdateState = TOURSTATE.STATE_CLEAR;
		}
		else
		{
		  	// Otherwise list positions decide. With countries [10, 11, 12] and max country 11 at
		  	// index 1, country 10 is CLEAR, 11 is NOW and 12 is LOCK. The three tests cover every
		  	// integer, so the NOW default is always replaced.
		  	if (nListIndex > nMaxListIndex)
		    {
		      	UpdateState = TOURSTATE.STATE_LOCK;
		    }
		    else if (nListIndex == nMaxListIndex)
		    {
		      	UpdateState = TOURSTATE.STATE_NOW;
		    }
		    else if (nListIndex < nMaxListIndex)
		    {
		      	UpdateState = TOURSTATE.STATE_CLEAR;
		    }
		}

		return UpdateState;
	}
}
