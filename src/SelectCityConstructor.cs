/*
 * Builds the city markers of the selected country on a tour map. Each city gets a selection item,
 * a city item and a check flag, and a route line (and sometimes a treasure) joins it to the next
 * city. CreateItem calls InstantiateItem first. That method compares the city's stage position in
 * the continent's stage list with the stage recorded in dictClearTourMap, then stores the
 * resulting lock, now or clear state in the inherited tourStateNow. InstantiateItemCheck and
 * CreateTreasure read that shared value, so they must follow the matching InstantiateItem call.
 * Positions come from PVE info dictionaries keyed by stage id, and a missing key logs a warning
 * and leaves the object at the origin.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectCityConstructor : SelectParentConstructor
{
	/// <summary>
	/// Template cloned for each treasure popup in CheckReceiveTreasure; it starts null here.
	/// </summary>
	public GameObject goTreasurePopupPrefab = null;
	/// <summary>
	/// Stage id that CheckCityIdx compares against; GetListIndex sets it just before FindIndex so
	/// the predicate can read it.
	/// </summary>
	private int nFindCityID;

	/// <summary>
	/// Treasure markers made by SetPosTreasure, keyed by stage id; Dictionary.Add throws if one
	/// stage gets a second marker.
	/// </summary>
	public Dictionary<int, GameObject> dictTreasure = new Dictionary<int, GameObject>();

	/// <summary>
	/// Passed unchanged as the last argument of PointInterpolation.SetVectorLine for every route
	/// line.
	/// </summary>
	public float fTestValue = 6.0f;

	/// <summary>
	/// Z offset for treasure popups; each popup lowers it by 5 before use, so the first gets 0, the
	/// second -5, and so on.
	/// </summary>
	private float fTreasurePopupPosZ = 5.0f;

	/// <summary>
	/// Builds one city entry; the selection item loses its UIButton. If InstantiateItem returns
	/// null the method stops before any flag is made or anything is registered, so that city has no
	/// entry in mapStageSelect or mapGameObject. Both maps use Add and throw on a repeated city id.
	/// </summary>
	public void CreateItem(int i, TFTourCity city, Transform trans,UISprite spriteBG)
	{
		StageSelectItem goStageSelect = InstStageSelectItem(i, city.sCityName, city.nCityID, trans);
		goStageSelect.selParentConstructor = this;
		GameObject.DestroyObject(goStageSelect.GetComponent<UIButton>());
		GameObject goItem = InstantiateItem(i,city,goStageSelect);		
		if (goItem == null)
		{
			return;
		}
		// Must follow InstantiateItem, because the flag takes its sprite and state from the
		// tourStateNow that call left.
		GameObject goItemCheck = InstantiateItemCheck(i,city,goStageSelect);

		// Links the city item's listener to its flag and to this constructor.
		goItem.GetComponent<TourEventListener>().checkFlag = goItemCheck.GetComponent<TourCheckFlag>();
		goItem.GetComponent<TourEventListener>().selParentConstructor = this;

		mapStageSelect.Add(city.nCityID, goStageSelect);
		mapGameObject.Add(city.nCityID, goItem);

		SetTweenTarget(goItem, goItemCheck);
		SetTweenTarget(goStageSelect.gameObject, goItemCheck);
	}
	
	/// <summary>
	/// Predicate for List.FindIndex; it reads nFindCityID because the delegate receives only the
	/// list element.
	/// </summary>
	bool CheckCityIdx( int nStageID) 
	{
		if (nStageID == nFindCityID){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the position of a stage id in the selected continent's stage list, or -1 if absent.
	/// aStageList is read at the continent id minus one, so continent 2 searches the list at index
	/// 1.
	/// </summary>
	int GetListIndex( int nCityID) 
	{
		int nContientIdx = Singleton<UserManager>.UniqueInstance.PveInfo.SelectedContientId;
		List<int> stageList = Singleton<UserManager>.UniqueInstance.PveInfo.aStageList[nContientIdx - 1];

		nFindCityID = nCityID;
		return stageList.FindIndex(CheckCityIdx);
	}

	/*
	 * 여행 도시 인스턴스 생성 함수 (스테이지 맵 데이터를 보고 컨텐츠 유무 확인)
	 */
	public GameObject InstantiateItem(int i, TFTourCity tourCity, StageSelectItem goSelItem)
	{
		// Places the city item, then decides its state. With the stage from dictClearTourMap at
		// index 4, a city at index 2 is CLEAR, at 4 is NOW and at 5 is LOCK. A city whose stage is
		// missing from the list gets -1 and so counts as CLEAR.
		PVEInfo pveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;
		GameObject goItem = (GameObject)Instantiate(Resources.Load("Prefabs/City"));
		goItem.transform.parent = this.transform;

		TFTourStage tours = Singleton<TFPermanentData>.UniqueInstance.GetTourStage(tourCity.nCityID);
		
		Vector2 vPosClear = Vector2.zero;
		// dictCityName holds the city item's position per stage id; a missing entry leaves the
		// item at the origin.
		if (pveInfo.dictCityName.ContainsKey(tours.nStageID)) {
			vPosClear = pveInfo.dictCityName[tours.nStageID];
		} else {
			F1Logger.Logger.LogWarning("City CheckPos not find!");
		}

		goItem.transform.localPosition = new Vector3(vPosClear.x, vPosClear.y, 0.0f);
		goItem.transform.localScale = new Vector3(1f, 1f, 1f);
		
		goItem.name = tourCity.sCityName;
		goItem.GetComponent<TourEventListener>().nID = tourCity.nCityID;
		GameObject.DestroyObject(goItem.GetComponent<UIButton>());

		UILabel labelName = goItem.transform.FindChild("Name").GetComponent<UILabel>();
		labelName.text = tourCity.sCityName;

		int top = pveInfo.SelectedContientId;

		int nIdx = GetListIndex(tours.nStageID);
		int temp = pveInfo.dictClearTourMap[top];
		TFTourStage NowTours = Singleton<TFPermanentData>.UniqueInstance.GetTourStageKey(temp);

		// When the recorded stage id has no stage data but the id before it does, every city of
		// the continent is shown cleared. If neither exists, the item is destroyed and null
		// returned, which makes CreateItem skip the city.
		if (NowTours == null)
		{
			NowTours = Singleton<TFPermanentData>.UniqueInstance.GetTourStageKey(temp-1);
			if (NowTours == null) {				
				F1Logger.Logger.LogWarning("NowTourStage is NULL");
				GameObject.Destroy(goItem);
				return null;
			}
			tourStateNow = TOURSTATE.STATE_CLEAR;
			goSelItem.tourState = tourStateNow;
			goSelItem.ClearState( tourStateNow);
			goItem.GetComponent<TourEventListener>().tourState = tourStateNow;
			return goItem;			

		}
		int nIdxlist = GetListIndex(NowTours.nStageID);
		if (nIdx > nIdxlist) 
		{
			tourStateNow = TOURSTATE.STATE_LOCK;
		}
		else if (nIdx == nIdxlist)
		{
			tourStateNow = TOURSTATE.STATE_NOW;
		}
		else if (nIdx < nIdxlist)
		{
			tourStateNow = TOURSTATE.STATE_CLEAR;
		}
		// The state goes to the selection item and the city listener, and through tourStateNow to
		// the later InstantiateItemCheck and CreateTreasure calls.
		goSelItem.tourState = tourStateNow;
		goSelItem.ClearState( tourStateNow);
		
		goItem.GetComponent<TourEventListener>().tourState = tourStateNow;

		return goItem;
	}

	/// <summary>
	/// Places the flag for the city at index i of the selected country's city list. The position is
	/// looked up through that list entry rather than the tourCity argument, so i must match it. The
	/// flag sits at z -1 and takes the state in tourStateNow.
	/// </summary>
	public GameObject InstantiateItemCheck(int i, TFTourCity tourCity, StageSelectItem goSelItem)
	{
		PVEInfo pveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;

		GameObject goItem = (GameObject)Instantiate(Resources.Load("Prefabs/CheckTourFlag"));
		goItem.transform.parent = this.transform;
		goItem.transform.localScale = Vector3.one;

		List<TFTourCity> cityList = Singleton<TFPermanentData>.UniqueInstance.GetTourCityList(pveInfo.SelectedCountryId);
		TFTourStage tours = Singleton<TFPermanentData>.UniqueInstance.GetTourStage(cityList[i].nCityID);
			
		Vector2 vPos = Vector2.zero;

		if (!pveInfo.dictCityCheckPos.ContainsKey(tours.nStageID))
		{
			F1Logger.Logger.LogWarning("City Dict Data is NULL");
		}
		else
		{
			vPos = pveInfo.dictCityCheckPos[tours.nStageID];
		}

		goItem.transform.localPosition = new Vector3(vPos.x, vPos.y, -1f);
        GameObject.DestroyObject(goItem.GetComponent<UIButton>());

        // The last city of the country is marked as the boss stage.
        if (cityList[cityList.Count - 1].nCityID == tours.nCityID)
        {
			goItem.GetComponent<TourCheckFlag>().bBossStage = true;
        }

		goItem.transform.GetComponent<TourCheckFlag>().onCheckSpriteChange(tourStateNow,false);
		goItem.transform.GetComponent<TourCheckFlag>().state = tourStateNow;
		goItem.transform.GetComponent<TourCheckFlag>().selItem = goSelItem;

		return goItem;
	}

	/// <summary>
	/// Draws the route from city to cityNext between their check-flag positions on a new
	/// PointInterManager object. The object is named by joining country id and city id as strings:
	/// country 3 and city 305 give "3305". If either stage is missing, nothing is created. A
	/// nonzero nTreasureID also places a treasure marker and may open its reward popup.
	/// </summary>
	public void CreateTreasure(TFTourCity city, TFTourCity cityNext)
	{
		TFTourStage tfTourStage = Singleton<TFPermanentData>.UniqueInstance.GetTourStage(city.nCityID);
		TFTourStage tfTourNextStage = Singleton<TFPermanentData>.UniqueInstance.GetTourStage(cityNext.nCityID);

		if (tfTourStage == null || tfTourNextStage == null)
		{
			F1Logger.Logger.LogWarning("TFTourstage is null!");
			return;
		}

        PVEInfo pveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;		
		
		GameObject goPointInterManage = (GameObject)Instantiate(Resources.Load("Prefabs/PointInterManager"));
		goPointInterManage.transform.parent = this.transform;
		goPointInterManage.transform.localPosition = Vector3.zero;
		goPointInterManage.transform.localScale = Vector3.one;

		string strCountryId = pveInfo.SelectedCountryId.ToString();
		string strStageId = city.nCityID.ToString();
		goPointInterManage.name = strCountryId+strStageId;

		Vector2 vPosEnd = Vector2.zero;
        Vector2 vPosStart = Vector2.zero;

		if (pveInfo.dictCityCheckPos.ContainsKey(tfTourStage.nStageID))
		{
            vPosStart = pveInfo.dictCityCheckPos[tfTourStage.nStageID];
		}
		else
		{
			F1Logger.Logger.LogWarning("City Pos not find!");
		}

		if (pveInfo.dictCityCheckPos.ContainsKey(tfTourNextStage.nStageID))
		{
			vPosEnd = pveInfo.dictCityCheckPos[tfTourNextStage.nStageID];
		}
		else
		{
			F1Logger.Logger.LogWarning("City NextPos not find!");
		}
		
		// The line receives tourStateNow, so this must run after the InstantiateItem call for the
		// same city.
		this.gameObject.GetComponent<PointInterpolation>().SetVectorLine(goPointInterManage.transform,
            vPosStart,vPosEnd, tourStateNow, fTestValue);

		if (tfTourStage.nTreasureID != 0)
		{
            SetPosTreasure(tfTourStage,vPosStart,vPosEnd);
			CheckReceiveTreasure(tfTourStage.nStageID, tfTourStage.nTreasureID);
		}
	}	

	/// <summary>
	/// Places the marker halfway between the two points at z -1: (0,0) and (100,40) give (50,20).
	/// </summary>
	public void SetPosTreasure(TFTourStage tfStage, Vector2 vSour, Vector2 vDest)
	{
		PVEInfo pveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;

		int nTreasureID = tfStage.nTreasureID;
		int nStageID = tfStage.nStageID;

		// 해당 스테이지에 도달해서 보물을 획득하지 않은 경우에만 만든다
		byte flag = 0;
		if (!pveInfo.dictTreasureOpen.TryGetValue(nTreasureID, out flag) || flag == 0)
		{
			GameObject goTreasure = (GameObject)Instantiate(Resources.Load("Prefabs/Treasure_Prefab"));
			goTreasure.transform.parent = transform;
			goTreasure.transform.localScale = Vector3.one;

			float tempX = vSour.x * 0.5f + vDest.x * 0.5f;
			float tempY = vSour.y * 0.5f + vDest.y * 0.5f;

			goTreasure.transform.localPosition = new Vector3(tempX, tempY, -1f);

			goTreasure.transform.GetComponent<TourTreasure>().nTreasureID = nTreasureID;
			dictTreasure.Add(nStageID, goTreasure);	
		}
	}

	/// <summary>
	/// Shows the reward popup only when the selected continent has a dictClearTourMap entry and
	/// dictTreasureOpen holds this treasure with flag 0. Unlike SetPosTreasure, an absent entry
	/// shows no popup. The popup goes under the object named "Anchor", keeping the prefab's x and y
	/// with z shifted by fTreasurePopupPosZ, so each later popup sits 5 lower.
	/// </summary>
	private void CheckReceiveTreasure(int _nStageID, int _nTreasureID)
	{
		PVEInfo pveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;
		int nContinentID = 0;

		if(pveInfo.dictClearTourMap.TryGetValue(pveInfo.SelectedContientId, out nContinentID))
		{
			// 보물 획득 팝업
			byte tempFlag = 0;
			if (pveInfo.dictTreasureOpen.TryGetValue(_nTreasureID, out tempFlag) && tempFlag == 0)
			{
				GameObject goTreasure = (GameObject)Instantiate(goTreasurePopupPrefab);
				if(goTreasure != null)
				{
                    fTreasurePopupPosZ -= 5.0f;
					// The offset is added to the prefab's local position before reparenting and
					// assigned after it, so the parent change does not alter the final value.
					Vector3 vAddPosZ = goTreasure.transform.localPosition;
					vAddPosZ.z += fTreasurePopupPosZ;
					goTreasure.transform.parent = GameObject.Find("Anchor").transform;
					goTreasure.transform.localScale = Vector3.one;
					goTreasure.transform.localPosition = vAddPosZ;
					
					TourTreasurePopup tourTreasurePopup = goTreasure.GetComponent<TourTreasurePopup>();
					if (tourTreasurePopup != null)
					{
						tourTreasurePopup.SetRewardInfo(_nTreasureID, _nStageID);
					}
					goTreasure.SetActive(true);
				}
			}
		}
	}
}
