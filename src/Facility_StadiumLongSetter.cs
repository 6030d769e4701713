/*
 * Fills six stadium-facility status icons, level labels and "Need Facility" tooltips from the
 * team's stadium facility lists. UpdateUI sets the sprites and labels at once and stores one
 * tooltip per list in listSavedTooltip. It then clears bIsTooltipSet, so the next FixedUpdate
 * pushes each saved tooltip to its button through SendMessage, once per UpdateUI call.
 */
using UnityEngine;
using System.Collections.Generic;
using NetworkModule;
using Protocol;

public class Facility_StadiumLongSetter : MonoBehaviour
{
	public UISprite	spriteStadiumState, spriteSeatState, spriteSprinklersState, spriteLightState, spriteWaitingRoomState, spriteVIPSeatState;
	public UILabel	labelStadiumLimitStructLevel, labelSeatLimitStructLevel, labelSprinklersLimitStructLevel, labelLightLimitStructLevel, labelWaitingRoomLimitStructLevel, labelVIPSeatLimitStructLevel;
	UISprite[]		arrSpriteSub;
	UILabel[]		arrLabelSub;

	public List<string> listSavedTooltip = new List<string>();

	public UIImageButton[]	buttonFacility;
	public UILabel[]		labelStaticName;

	bool	bIsTooltipSet;

	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{

	}

	void FixedUpdate()
	{
		if(gameObject.activeSelf == false)
		{
			return;
		}

		if(bIsTooltipSet == false)
		{
			bIsTooltipSet = true;
			// buttonFacility[i] receives the tooltip of stadium list i + 1, since listSavedTooltip
			// starts at list 1; buttonFacility must not be longer than the saved list.
			for(int i = 0; i < buttonFacility.Length; ++i)
			{
				buttonFacility[i].SendMessage("SetTooltipColumnData", listSavedTooltip[i], SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void UpdateUI()
	{
		bIsTooltipSet = false;
		listSavedTooltip.Clear();
		
		// Slot 0 is a placeholder so indices match list numbers 1 to 6; slot 3 is the light and
		// slot 4 the sprinklers.
		arrSpriteSub = new UISprite[7]{new UISprite(), spriteStadiumState, spriteSeatState, spriteLightState, spriteSprinklersState, spriteWaitingRoomState, spriteVIPSeatState};
		arrLabelSub = new UILabel[7]{new UILabel(), labelStadiumLimitStructLevel, labelSeatLimitStructLevel, 
			labelLightLimitStructLevel, labelSprinklersLimitStructLevel, labelWaitingRoomLimitStructLevel, labelVIPSeatLimitStructLevel};
		
		TeamInfo pTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;		

		for(int i = 1; i < 7; i++)
		{
			SortedDictionary<int,CFacility> pFacilityList = pTeamInfo.m_mFacilityStadiumList[i];

			string tooltipString = "Need Facility \n";
			int tooltipFacilityLevel = 0;
			int tooltipFacilityID	= 0;

			if(pFacilityList.Count == 0)
			{
				arrLabelSub[i].text = "0";
				// With nothing built, the first level ID is derived from the list number, e.g. i =
				// 3 gives 10301, and checked for buildability.
				int temp_nFacilityID = 10000 + i*100 + 1;

				// When the check fails, tooltipFacilityID is filled by ref with the required
				// facility.
				bool canUpgrade = pTeamInfo.CheckUpgradeableStadium(temp_nFacilityID, ref tooltipFacilityID);
				if(canUpgrade)
				{
					arrSpriteSub[i].spriteName = "icon_hammer";		// 해머
				}
				else
				{
					arrSpriteSub[i].spriteName = "icon_lock";		// 자물쇠
				}

			}
			else
			{			
				int count = 0;
				CFacility facility = null;
				// Walks to the last entry of the sorted dictionary, the highest ID, as the current
				// level.
				foreach(KeyValuePair<int, CFacility> facilityPair in pFacilityList)
				{
					if(count == pFacilityList.Count - 1)
					{
						facility = facilityPair.Value;
						break;
					}
					count ++;
				}
				if(facility == null)
				{
					Debug.Log("Facility Facility_StadiumLongSetter Error : Stadium");
					// Returning here adds no tooltips for this list or any later list.
					return;
				}

				// The level is the ID's last two digits, e.g. 10305 gives 5.
				int tempCount = facility.m_nID % 100;
				arrLabelSub[i].text = string.Empty + tempCount;
				if(facility.m_nUpgradRemainTime > 0)
				{
					arrSpriteSub[i].spriteName = "icon_fast";		// 화살표
					tooltipFacilityLevel = tempCount;
					tooltipFacilityID = facility.m_pData.nLimitFacilityID;
				}
				else
				{			
					// The next level's ID is checked, e.g. 10305 asks about 10306.
					bool canUpgrade = pTeamInfo.CheckUpgradeableStadium(facility.m_nID + 1, ref tooltipFacilityID);
					if(canUpgrade)
					{
						arrSpriteSub[i].spriteName = "icon_hammer";		// 해머
					}
					else
					{
						arrSpriteSub[i].spriteName = "icon_lock";		// 자물쇠
					}
				}		
			}

			// The requirement name is appended only when an ID was set and found in the permanent
			// data; otherwise the tooltip is just the header.
			if(tooltipFacilityID != 0)
			{
				tooltipString += "\n";
				TFFacility tempFacility = Singleton<TFPermanentData>.UniqueInstance.GetFacilityStadiumInfo(tooltipFacilityID);
				if(tempFacility != null)
				{
					tooltipString += "   - " + Singleton<StringTable>.UniqueInstance.GetString(tempFacility.nNameStringID);
				}
			}
			listSavedTooltip.Add(tooltipString);
		}
	}
}
