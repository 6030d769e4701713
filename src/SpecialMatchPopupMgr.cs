/*
 * Fills and runs the all-star challenge popup for a continent. It titles the popup, picks the
 * opponent stage from the player's progress, shows that opponent's players, and records the stage
 * so the challenge button can jump to it. Closing the popup resets the recorded stage to 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialMatchPopupMgr : MonoBehaviour 
{
	public UILabel	labelAllStarTeam;
	public AllStarContinentPlayerSetter[] aPlayerSetter;
	
	private List<AllStarContinentPlayerSetter> lAllStarPlayer = new List<AllStarContinentPlayerSetter>();
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void InitSpecialMatchPopup(int _nContinent)
	{
		List<TFTourContinent> continetContinentList = Singleton<TFPermanentData>.UniqueInstance.GetTourContinentList();
		TFTourContinent tfContinent = null;
		// Linear search by ID; when nothing matches, a warning is logged and the popup is left
		// unchanged.
		for(int i=0; i<continetContinentList.Count; ++i)
		{
			if(continetContinentList[i].nContinentID == _nContinent)
			{
				tfContinent = continetContinentList[i];
				break;
			}
		}
		
		if(tfContinent == null)
		{
			F1Logger.Logger.LogWarning("All Star continent is NULL!" );
			return;
		}
		
		string strName = Singleton<StringTable>.UniqueInstance.GetString(tfContinent.nStringID);
		labelAllStarTeam.text = strName + " All Star Team";
		
		PVEInfo pveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;
		// The continent's max-stage value is used as an index into its stage list, and the entry
		// found there is the opponent stage ID.
		int nMaxStage = pveInfo.nContinentMaxStage[_nContinent-1];
		int nOpponentTeam = pveInfo.aStageList[_nContinent-1][nMaxStage];
		SetAllstarPlayer(nOpponentTeam);	
		
		// OnChallangeButton reads this back to select the stage.
		Singleton<UserManager>.UniqueInstance.PveInfo.nAllStarStageID = nOpponentTeam;
	}

	private void SetAllstarPlayer(int _nTeamID)
	{
		TFTourStage tfTourStage = Singleton<TFPermanentData>.UniqueInstance.GetTourStageKey(_nTeamID);
		
		List<TFTeamPlayerLink> playerLink = Singleton<TFPermanentData>.UniqueInstance.GetPlayerListOfTeam(tfTourStage.nOpponentTeamID);
		// The links are sorted with their type's default comparison and then filled in reverse:
		// setter 0 gets the link at index 10 and setter 10 the link at index 0. This needs at
		// least 11 links and 11 setters.
		playerLink.Sort();	
		
		for(int i=0; i<11; ++i)
		{
			aPlayerSetter[i].SetAllStarPlayer(playerLink[10-i]);
		}
	}
	
	public void OnChallangeButton()
	{
		PVEInfo pveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;
		TFTourStage tfTourStage = Singleton<TFPermanentData>.UniqueInstance.GetTourStageKey(pveInfo.nAllStarStageID);
		
		// The selection is taken from the stage row, so the team-management scene works on that
		// city.
		pveInfo.SelectedContientId 	= tfTourStage.nContinentID;
		pveInfo.SelectedCountryId 	= tfTourStage.nCountryID;
		pveInfo.SelectedCityId 			= tfTourStage.nCityID;
		
		//Manage UI
		pveInfo.State = StateStageSelect.STATE_CITYSELECT;
		
		// The state was set to city select just before, so a later StageSelectGrid.Start opens on
		// the city list.
		Util.LoadLevel("PVETeamManage");
	}
	
	public void OnCloseButton()
	{
		Singleton<UserManager>.UniqueInstance.PveInfo.nAllStarStageID = 0;
		
		gameObject.SetActive(false);
	}
}
