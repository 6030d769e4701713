/*
 * Builds the scrolling list of upgrade levels for one chosen stadium part or sub-facility and
 * marks each level as complete, current, cooling down or next. UpdateUI picks the level table for
 * the given type and sorts it by level. It destroys the old grid entries, adds one prefab entry
 * per level through AddFacility, then compares each entry's ID with the team's last owned facility
 * of that type to set its state. It also sets the heading label, moves the panel left or right,
 * and may show the special-effect panel for two sub types. The scroll position is set one frame
 * later by Update from nLastLevel.
 */
using UnityEngine;
using System.Collections.Generic;

// 하단의 리스트를 세팅해주는 클래스
public class Facility_CenterSetter : MonoBehaviour {
	/// <summary>
	/// Level table for the current type, sorted by level; its entries are indexed in step with
	/// lObjectList.
	/// </summary>
	private List<TFFacility> lDataList;
	public UIGrid gridCenter;
	public UIPanel SliderPanel;
	public UILabel labelStructureTypeName;

	/// <summary>
	/// The type selection last passed to UpdateUI, kept so the parameterless overload can rebuild
	/// the same list.
	/// </summary>
	private Constant.FACILITY_TYPE	FacilityType;
	private Constant.FACILITY_STADIUM_TYPE	StadiumType;
	private Constant.FACILITY_SUB_TYPE		SubType;
	/// <summary>
	/// The team's facility of the current type that is enumerated last, or null if the team owns
	/// none; its ID decides every entry's state.
	/// </summary>
	private CFacility	LastFacility = null;

	public UIScrollBar scrollUnder;

	/// <summary>
	/// Level used to place the scroll bar; one less than the owned level while that facility is
	/// still upgrading.
	/// </summary>
	private int	nLastLevel = 0;
	/// <summary>
	/// Set by UpdateUI so that the next Update moves the scroll bar once and then clears the flag.
	/// </summary>
	private bool bUpdateScroll = false;

	public Facility_SpecialEffectSetter SpecialEffectSetter = null;

	/// <summary>
	/// One structure setter per added entry, in the same order as lDataList.
	/// </summary>
	private List<Facility_StructureSetter> lObjectList = new List<Facility_StructureSetter>();

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		if(bUpdateScroll)
		{
			// Levels up to 2 keep the bar at the start. Above that the bar moves in equal steps:
			// with 6 entries and nLastLevel 4, fGap is 0.25 and the value is (2 + 1) * 0.25 =
			// 0.75.
			if(nLastLevel > 2)
			{
				float fGap = 1.0f / (lObjectList.Count - 2);
				int nTempLevel = nLastLevel - 2;
				scrollUnder.scrollValue = (nTempLevel + 1) * fGap;
			}
			else
				scrollUnder.scrollValue = 0;

			bUpdateScroll = false;
		}
	}

	/// <summary>
	/// Rebuilds the list for the type selection stored by the last call of the three-argument
	/// overload.
	/// </summary>
	public void	UpdateUI()
	{
		this.UpdateUI(FacilityType, StadiumType, SubType);
	}

	public void UpdateUI(Constant.FACILITY_TYPE nFacilityType, Constant.FACILITY_STADIUM_TYPE nStadiumType, Constant.FACILITY_SUB_TYPE nSubType)
	{
		// Reset first so the rebuilt list starts at the top until Update applies the saved level.
		scrollUnder.scrollValue = 0f;
		LastFacility = null;

		// 시설 이름 세팅 - 구장, 부대시설
		if(Constant.FACILITY_TYPE.FACILITY_TYPE_STADIUM == nFacilityType)
		{
			if(Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_STADIUM == nStadiumType)
				labelStructureTypeName.stringId = 90000002;
			else if(Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_SEAT == nStadiumType)
				labelStructureTypeName.stringId = 90000004;
			else if(Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_SPLINKLERS == nStadiumType)
				labelStructureTypeName.stringId = 90000005;
			else if(Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_LIGHT == nStadiumType)
				labelStructureTypeName.stringId = 90000006;
			else if(Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_PLAYER_WAITING_ROOM == nStadiumType)
				labelStructureTypeName.stringId = 90000007;
			else if(Constant.FACILITY_STADIUM_TYPE.FACILITY_STADIUM_TYPE_VIP_SEAT == nStadiumType)
				labelStructureTypeName.stringId = 90000008;

			// Stadium lists sit at x = -7 and sub-facility lists at x = 7 in local space.
			Vector3 v3Pos = this.transform.localPosition;
			v3Pos.x = -7f;
			this.transform.localPosition = v3Pos;
		}
		else
		{
			if(Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_BUSINESS_CENTER == nSubType)
				labelStructureTypeName.stringId = 90000009;
			else if(Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_CAR_PARK == nSubType)
				labelStructureTypeName.stringId = 90000013;
			else if(Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_FITNESS_CENTER == nSubType)
				labelStructureTypeName.stringId = 90000012;
			else if(Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_MEDIA_CENTER == nSubType)
				labelStructureTypeName.stringId = 90000011;
			else if(Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_TRAINING_CAMP == nSubType)
				labelStructureTypeName.stringId = 90000010;
			else if(Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_YOUTH_ACADEMY == nSubType)
				labelStructureTypeName.stringId = 90000014;

			Vector3 v3Pos = this.transform.localPosition;
			v3Pos.x = 7f;
			this.transform.localPosition = v3Pos;
		}

		TeamInfo	teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		this.FacilityType = nFacilityType;
		this.StadiumType = nStadiumType;
		this.SubType = nSubType;

		if (nFacilityType == Constant.FACILITY_TYPE.FACILITY_TYPE_SUB)
			this.lDataList = Singleton<TFPermanentData>.UniqueInstance.GetFacilitySubListByType(this.SubType);
		else
			this.lDataList = Singleton<TFPermanentData>.UniqueInstance.GetFacilityStadiumListByType(this.StadiumType);

		// With no level data the method stops here: the label, stored types and position are
		// already updated, but the old grid entries and scroll state stay as they were.
		if(lDataList.Count == 0)
			return;

		this.lDataList.Sort(TFFacility.SortByLevel);

		// Destroying only takes effect at the end of the frame, so the children are also detached
		// right away to keep them out of the grid's Reposition below.
		for( int i = 0; i < gridCenter.transform.childCount; i++)
		{
			Transform	objTr = gridCenter.transform.GetChild(i);
			DestroyObject(objTr.gameObject);
		}
		gridCenter.transform.DetachChildren();
		
		lObjectList.Clear();

		// 시설의 마지막 단계를 구해놓자.
		if(nFacilityType == Constant.FACILITY_TYPE.FACILITY_TYPE_SUB)
		{
			// Walks the team's dictionary for this type and keeps the value enumerated last.
			if(teamInfo.m_mFacilitySubList[(int)nSubType].Count > 0)
			{
				int nCount = 0;
				foreach (KeyValuePair<int, CFacility> kvp in teamInfo.m_mFacilitySubList[(int)nSubType])
				{
					if(nCount == teamInfo.m_mFacilitySubList[(int)nSubType].Count - 1)
					{
						LastFacility = kvp.Value;
						break;
					}
					nCount++;
				}
			}
		}
		else
		{
			if(teamInfo.m_mFacilityStadiumList[(int)nStadiumType].Count > 0)
			{
				int nCount = 0;
				foreach (KeyValuePair<int, CFacility> kvp in teamInfo.m_mFacilityStadiumList[(int)nStadiumType])
				{
					if(nCount == teamInfo.m_mFacilityStadiumList[(int)nStadiumType].Count - 1)
					{
						LastFacility = kvp.Value;
						break;
					}
					nCount++;
				}
			}
		}

		for(int i = 0; i < lDataList.Count; i++)
		{
			AddFacility(lDataList[i]);
		}

		this.nLastLevel = 0;
	
		for(int i = 0; i < lObjectList.Count; i++)
		{
			// With nothing owned, every entry is next, and only the first one shows its build
			// time.
			if(LastFacility == null)
			{
				if(i == 0)
					lObjectList[i].SetCompleteState(FACILITY_COMPLETE_STATE.FACILITY_COMPLETE_STATE_NEXT, lDataList[0].nDayForBuildingPeriodToSecond);
				else
					lObjectList[i].SetCompleteState(FACILITY_COMPLETE_STATE.FACILITY_COMPLETE_STATE_NEXT, 0);
			}
			else
			{
				// Set again on every pass from the same facility, so it ends as that facility's
				// level.
				this.nLastLevel = LastFacility.m_pData.bFacilityLevel;
				// While the last facility is still upgrading, the level before it counts as
				// current. For example, with ID 5 upgrading, IDs up to 3 are complete, 4 is
				// current, 5 shows the cooldown with the remaining time, and 6 and above are next.
				if(LastFacility.m_nUpgradRemainTime > 0)
				{
					this.nLastLevel--;
					if(LastFacility.m_nID - 1 > lObjectList[i].pInfo.m_nID)
					{
						lObjectList[i].SetCompleteState(FACILITY_COMPLETE_STATE.FACILITY_COMPLETE_STATE_COMPLETE, 0);
					}
					else if(LastFacility.m_nID - 1 == lObjectList[i].pInfo.m_nID)
					{
						lObjectList[i].SetCompleteState(FACILITY_COMPLETE_STATE.FACILITY_COMPLETE_STATE_CURRENT, 0);
					}
					else if(LastFacility.m_nID == lObjectList[i].pInfo.m_nID)
					{
						lObjectList[i].SetCompleteState(FACILITY_COMPLETE_STATE.FACILITY_COMPLETE_STATE_COOLDOWN, LastFacility.m_nUpgradRemainTime);
					}
					else if(LastFacility.m_nID < lObjectList[i].pInfo.m_nID)
					{
						lObjectList[i].SetCompleteState(FACILITY_COMPLETE_STATE.FACILITY_COMPLETE_STATE_NEXT, 0);
					}
				}
				else
				{
					// 리스트를 돌면서 Complete, Running, Next를 나눠줘야함
					if(LastFacility.m_nID > lObjectList[i].pInfo.m_nID)
					{
						lObjectList[i].SetCompleteState(FACILITY_COMPLETE_STATE.FACILITY_COMPLETE_STATE_COMPLETE, 0);
					}
					else if(LastFacility.m_nID == lObjectList[i].pInfo.m_nID)
					{
						lObjectList[i].SetCompleteState(FACILITY_COMPLETE_STATE.FACILITY_COMPLETE_STATE_CURRENT, 0);
					}
					else if(LastFacility.m_nID < lObjectList[i].pInfo.m_nID)
					{
						// lDataList[i] matches lObjectList[i] because both were built in the same
						// order, so each later level shows its own build period.
						lObjectList[i].SetCompleteState(FACILITY_COMPLETE_STATE.FACILITY_COMPLETE_STATE_NEXT, lDataList[i].nDayForBuildingPeriodToSecond);
					}
				}
			}
		}

		// The scroll position is applied in the next Update, not here.
		bUpdateScroll = true;
		gridCenter.Reposition();

		// UI가 제대로 그려지지 않는 문제가 있어서 강제로 그려줌
		SliderPanel.alpha = 0.9f;
		SliderPanel.alpha = 1;

		// Youth academy and fitness center show the effect panel only when the team's matching
		// effect sum is above zero; otherwise the panel's active state is left unchanged. Every
		// other type hides it.
		if(nSubType == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_YOUTH_ACADEMY)
		{
			if(teamInfo.GetEffectValueSumFromFacility(Constant.FACILITY_EFFECT.FACILITY_EFFECT_YOUTH_PLAYER_COUNT) > 0)
			{
				SpecialEffectSetter.gameObject.SetActive(true);
				SpecialEffectSetter.UpdateUI(nSubType);
			}
		}
		else if(nSubType == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_FITNESS_CENTER)
		{
			if(teamInfo.GetEffectValueSumFromFacility(Constant.FACILITY_EFFECT.FACILITY_EFFECT_GIVE_INJURY_RECOVERY_ITEM) > 0)
			{
				SpecialEffectSetter.gameObject.SetActive(true);
				SpecialEffectSetter.UpdateUI(nSubType);
			}
		}
		else
			SpecialEffectSetter.gameObject.SetActive(false);
	}

	/// <summary>
	/// Creates one list entry from the level data and registers its setter. After being parented to
	/// the grid, the entry gets z = -1 and unit scale, and a name with the two-digit level: level 3
	/// becomes Facility03.
	/// </summary>
	void AddFacility(TFFacility pData)
	{
		GameObject pAddObj = (GameObject)Instantiate(Resources.Load("Prefabs/Facility/Facility_Prefab"));
		pAddObj.transform.parent = gridCenter.transform;
		Vector3 originalPos = pAddObj.transform.localPosition;
		
		pAddObj.transform.localPosition = new Vector3(originalPos.x, originalPos.y, -1);
		pAddObj.name = "Facility" + pData.bFacilityLevel.ToString("D2");
		pAddObj.transform.localScale = new Vector3(1, 1, 1);
		
		Facility_StructureSetter structureSetter = pAddObj.GetComponent<Facility_StructureSetter>();
		// The wrapper carries only the level data and its ID; UpdateUI sets the entry's state
		// afterwards.
		CFacility pFacility = new CFacility();
		pFacility.m_pData = pData;
		pFacility.m_nID = pData.nID;
		
		structureSetter.UpdateUI(pFacility);

		
		lObjectList.Add(structureSetter);
	}
}
