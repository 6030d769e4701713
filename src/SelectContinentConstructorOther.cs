/*
 * Builds continent entries like SelectContinentConstructor, using the forMgrinfo prefabs and
 * judging which stage was reached from the PVE info returned by OtherManager's GetOtherInfo.
 * Positions, stage values and thresholds still come from the local UserManager PVE info; only the
 * dictClearTourMap lookups use the other info. CreateItem runs InstantiateItem, then
 * InstantiateItemCheck, which reads the tourStateNow, goSpriteMap and colorCheck values the first
 * call leaves. No selection items are built, and nothing is added to mapStageSelect or
 * mapGameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectContinentConstructorOther : SelectParentConstructor
{	 
	/// <summary>
	/// Return values are dropped, so the item and flag exist only as children of this object.
	/// </summary>
	public void CreateItem(int i, TFTourContinent continent)
	{
		InstantiateItem(i, continent);
		InstantiateItemCheck(i, continent);
	}

    /// <summary>
    /// Same steps as the other constructor but without a selection item. A missing country list, a
    /// failed lookup or no usable stage returns null; otherwise the chosen state sets the item
    /// button, map sprite and saved flag colours.
    /// </summary>
    public GameObject InstantiateItem(int i, TFTourContinent tourContinent)
    {
        PVEInfo pveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;
        PVEInfo pveInfoTemp = Singleton<OtherManager>.UniqueInstance.GetOtherInfo().PveInfo;

        GameObject goItem = (GameObject)Instantiate(Resources.Load("Prefabs/ContinentforMgrinfo"));
        goItem.transform.parent = this.transform;

        goItem.transform.localScale = new Vector3(1f, 1f, 1f);

        Vector2 vPos = Vector2.zero;

        if (pveInfo.dictContinentProgressPos.ContainsKey(tourContinent.sSpriteName))
        {
            vPos = pveInfo.dictContinentProgressPos[tourContinent.sSpriteName];
        }
        else
        {
			F1Logger.Logger.LogWarning("Conteinent Progress Dict is NULL!");
        }
        
        goItem.transform.localPosition = new Vector3(vPos.x, vPos.y, 0f);

        goItem.name = tourContinent.sContinentName;

        TourProgressBar progressBar = goItem.GetComponent<TourProgressBar>();
        progressBar.labelName.text = tourContinent.sContinentName;

        GameObject goMapItem = (GameObject)Instantiate(Resources.Load("Prefabs/CountryMapPrefabforMgrinfo"));
        goMapItem.transform.parent = this.transform;
        goMapItem.transform.localScale = Vector3.one;

        Vector2 vPosMap = Vector2.zero;

        if (pveInfo.dictContinentMapPos.ContainsKey(tourContinent.sSpriteName))
        {
            vPosMap = pveInfo.dictContinentMapPos[tourContinent.sSpriteName];
        }
        else
        {
			F1Logger.Logger.LogWarning("Conteinent MapPos Dict is NULL!");
        }

		goMapItem.transform.localPosition = new Vector3(vPosMap.x, vPosMap.y, 1f);

        goMapItem.name = i + "_" + tourContinent.sContinentName;

        UISprite spriteMap = goMapItem.GetComponent<TourCountryInfo>().spriteMap;
        
        spriteMap.spriteName = "Continent_" + tourContinent.sSpriteName;
        spriteMap.MakePixelPerfect();

        List<TFTourContinent> tourContinentList = Singleton<TFPermanentData>.UniqueInstance.GetTourContinentList();

        // 여행도시는 1개 이상 있어야 한다.
        List<TFTourCountry> countryList = Singleton<TFPermanentData>.UniqueInstance.GetTourCountryList(tourContinentList[i].nContinentID);
        TOURSTATE tourState = TOURSTATE.STATE_NOW;

        if (countryList == null)
        {
            return null;
        }

        int nContinentID = tourContinentList[i].nContinentID;

        // The recorded stage comes from pveInfoTemp, but whether it is known is checked in the
        // local dictStageList.
        if (pveInfoTemp.dictClearTourMap.ContainsKey(nContinentID))
        {
            int nTempStageId = -1;
            try
            {
                // Division by 100 gives the country id, so 305 yields 3.
                int nCurrentCountryID = pveInfoTemp.dictClearTourMap[nContinentID] / 100;
                List<TFTourCity> tfTourCityList = Singleton<TFPermanentData>.UniqueInstance.GetTourCityList(nCurrentCountryID);

                TFTourStage tfLastTourStage = Singleton<TFPermanentData>.UniqueInstance.GetTourStage(tfTourCityList[tfTourCityList.Count - 1].nCityID);

                int nCompaireStageID = pveInfoTemp.dictClearTourMap[nContinentID];
                if (pveInfo.dictStageList.ContainsKey(nCompaireStageID))
                {
                    nTempStageId = nCompaireStageID;
                }

                // A recorded id one above that country's last stage falls back to the last stage.
                if (nCompaireStageID == tfLastTourStage.nStageID + 1)
                {
                    nTempStageId = nCompaireStageID - 1;
                }
            }
            catch (System.Exception ex)
            {
                Debug.LogError(" CONTINENT DICT CLEAR TOUR MAP ERROR  " + ex);
                return null;
            }


            if (nTempStageId == -1)
            {
                Debug.Log(" Continent Error");
                return null;
            }

            // CLEAR here needs the value to equal nContinentMaxStage[i] exactly; a value above it
            // is judged by the limit test instead.
            if (pveInfo.dictStageList[nTempStageId] == pveInfo.nContinentMaxStage[i])
            {
                tourState = TOURSTATE.STATE_CLEAR;
                goItem.GetComponent<UIButton>().hover = colorClearHover;
                goItem.GetComponent<UIButton>().pressed = colorClearPressed;

                spriteMap.color = colorClearNormal;
                spriteMap.GetComponent<TweenColor>().color = colorClearNormal;

                colorCheckHover = colorClearHover;
                colorCheckPressed = colorClearPressed;
                colorCheckNormal = colorClearNormal;
            } 
            else if  (pveInfo.dictStageList[nTempStageId] >= pveInfo.fContinentLimitStage[i])
            {
                tourState = TOURSTATE.STATE_NEXTPOSSIBLE;
                goItem.GetComponent<UIButton>().hover = colorClearHover;
                goItem.GetComponent<UIButton>().pressed = colorClearPressed;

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

                spriteMap.color = colorNowNormal;
                spriteMap.GetComponent<TweenColor>().color = colorNowNormal;

                colorCheckHover = colorNowHover;
                colorCheckPressed = colorNowPressed;
                colorCheckNormal = colorNowNormal;
            }

            // Start : 프로그래스 바 계산
			float nNowStage = pveInfo.dictStageList[nTempStageId] - 1;
			// Value 11 with max 20 gives progress 0.5 and the label "50%".
			float fNowProgress = nNowStage / pveInfo.nContinentMaxStage[i];
			float fprogressPercent = fNowProgress * 100;

			// Zero progress is written out because "#.#" leaves 0 empty; a zero max also shows
			// "0%".
			if (pveInfo.nContinentMaxStage[i] == 0 || fNowProgress == 0)
			{
				progressBar.labelPercent.text = "0%";
			}
			else
			{
				progressBar.labelPercent.text = fprogressPercent.ToString("#.#") + "%";				
			}

			progressBar.SetProgressBar(fNowProgress);
            // End : 프로그래스 바 계산
        }
        else
        {
			Debug.Log("MAP CONTINENT CONSTRUCTOR NONE DATA");
            // Without an entry in the other info's dictClearTourMap, the continent is LOCK and its
            // slider and percent label are hidden.
            tourState = TOURSTATE.STATE_LOCK;
            progressBar.sliderBar.gameObject.SetActive(false);
            progressBar.labelPercent.gameObject.SetActive(false);

			goItem.GetComponent<UIButton>().hover = colorLockHover;
            goItem.GetComponent<UIButton>().pressed = colorLockPressed;

			spriteMap.color = colorLockNormal;
			spriteMap.GetComponent<TweenColor>().color = colorLockNormal;

			colorCheckHover = colorLockHover;
			colorCheckPressed = colorLockPressed;
			colorCheckNormal = colorLockNormal;
        }

        TourEventListener goTourStatus = goItem.GetComponent<TourEventListener>();
        goTourStatus.nID = tourContinent.nContinentID;
        goTourStatus.tourState = tourState;
        // The item button tweens the map sprite, which the flag button in InstantiateItemCheck
        // also targets.
        goItem.GetComponent<UIButton>().tweenTarget = spriteMap.gameObject;
        goItem.GetComponent<UIButton>().UpdateColor(true, true); 

        // Read by InstantiateItemCheck together with goSpriteMap and the colorCheck values.
        tourStateNow = tourState;

        goSpriteMap = spriteMap.gameObject;
        
        return goItem;
    }

	/// <summary>
	/// Places the flag from the local dictContinentCheckPos by sprite name, with the state and
	/// colours InstantiateItem stored; unlike the other constructor it sets no selItem.
	/// </summary>
	public GameObject InstantiateItemCheck(int i, TFTourContinent tourContinent)
	{
		PVEInfo pveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;

		GameObject goItem = (GameObject)Instantiate(Resources.Load("Prefabs/CheckTourFlagforMgrinfo"));
		goItem.transform.parent = this.transform;
		goItem.transform.localScale = Vector3.one;

		Vector2 vPos = Vector2.zero;
		
		if (pveInfo.dictContinentCheckPos.ContainsKey(tourContinent.sSpriteName))
		{
			vPos = pveInfo.dictContinentCheckPos[tourContinent.sSpriteName];
		}
		else
		{
			F1Logger.Logger.LogWarning("Conteinent MapPos Dict is NULL!");
		}
		
		goItem.transform.localPosition = new Vector3(vPos.x, vPos.y, 0f);
		
		TourCheckFlag goCheckFlag = goItem.transform.GetComponent<TourCheckFlag>();
		goCheckFlag.state = tourStateNow;
		goCheckFlag.onCheckSpriteChange(tourStateNow, false);

		UIButton goCheckButton = goItem.GetComponent<UIButton>();
		goCheckButton.tweenTarget = goSpriteMap;
		goCheckButton.hover = colorCheckHover;
		goCheckButton.pressed = colorCheckPressed;
		goCheckButton.UpdateColor(true, true);

		return goItem;
	}
}
