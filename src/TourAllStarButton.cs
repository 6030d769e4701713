/*
 * Handles the all-star button of a continent entry. Hovering for one second shows a tooltip about
 * the opponent of the continent's furthest cleared stage, and a click opens the special-match
 * popup for that continent. OnHover arms a timer that Update checks every frame. SetTooltipData
 * fills the tooltip from the stage, its opponent team and that team's players.
 */
using UnityEngine;
using System.Collections.Generic;

public class TourAllStarButton : MonoBehaviour {
	
	public 		TourCityTooltipInfo	cityTooltip;
	public		UILabel				labelCityName;
	
	/// <summary>
	/// Continent ID, set by StageSelectItem.ClearState.
	/// </summary>
	public		int			nID;
	
	/// <summary>
	/// 0 means no hover is in progress; any other value is the time at which the tooltip may
	/// appear.
	/// </summary>
	private 	float fTooltipTime = 0f;
	

	// Use this for initialization
	void Start () 
	{
		cityTooltip = GameObject.Find("StageSelect_UI").transform.FindChild("Panel_City_Tooltip").GetComponent<TourCityTooltipInfo>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(fTooltipTime != 0f)
		{
			// The timer stays armed after the tooltip is shown; this active check keeps the
			// tooltip from being refilled every frame.
			if(fTooltipTime > Time.time)
				return;
				
			if(cityTooltip.gameObject.activeSelf)
				return;
				
			cityTooltip.transform.localPosition = new Vector3(-74f, -104f, -3f);
			SetTooltipData();
				
			cityTooltip.gameObject.SetActive(true);
		}
	}
	
	private void SetTooltipData()
	{
		int nStage = 0;
		// The continent's furthest cleared stage; 0 means none, and the tooltip is then left as it
		// was.
		Singleton<UserManager>.UniqueInstance.PveInfo.dictClearTourMap.TryGetValue(nID, out nStage);
		if(nStage == 0)
		{
			F1Logger.Logger.LogWarning("AllStarButton - nStage is NULL");
			return;
		}
		
		TFTourStage tourStage = Singleton<TFPermanentData>.UniqueInstance.GetTourStageKey(nStage);
		if(tourStage == null)
		{
			F1Logger.Logger.LogWarning("AllStarButton - TourStage is null");
			return;
		}
		TFTeam tfTeam = Singleton<TFPermanentData>.UniqueInstance.GetTeam(tourStage.nOpponentTeamID);
		if(tfTeam == null)
		{
			F1Logger.Logger.LogWarning("AllStarButton - TFTeam is null");
			return;
		}
		
		List<TFTeamPlayerLink> playerList = Singleton<TFPermanentData>.UniqueInstance.GetPlayerListOfTeam(tourStage.nOpponentTeamID);
		int nSumAverage = 0;
		if (null != playerList) 
		{
			for (int i = 0; i  < playerList.Count; i++) 
			{
				TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(playerList[i].nPlayerID);
				if (null == tfPlayer)
					continue;
	
				// Only links with a position below 24 count, and each adds the stat sum of a copy
				// of the player's attributes. Links without player data are skipped, and a null
				// list gives a sum of 0.
				if(playerList[i].nPosition < 24)
				{
					PlayerInfo player = new PlayerInfo();	
					player.caVarAttr 	= tfPlayer.caVarAttr.Clone();
				
					nSumAverage += player.caVarAttr.GetStatSum();
				}	
			}
		}

		TFTourCountry tfCountry = Singleton<TFPermanentData>.UniqueInstance.GetTourCountry(tourStage.nCountryID);
		cityTooltip.SetCityInfo(tfCountry.sCountryName, nSumAverage, tourStage.nConsumeEnergy, tourStage.nDifficulty, tourStage.nEmblemID, nID);
		cityTooltip.SetRewardInfo(tourStage.nPointRewardFirst, tourStage.nCashRewardFirst, tourStage.nManagerExpRewardFirst, tourStage.nItemRewardID, tourStage.nItemQuantity);
		cityTooltip.SetFormationInfo(tfTeam.nFormationID);
	}
	
	private void OnHover(bool IsOver)
	{
		if(IsOver)
		{
			// Set only once per hover, so repeated enter events do not push the delay back.
			if(fTooltipTime == 0f)
				fTooltipTime = Time.time + 1.0f;
		}
		else
		{
			fTooltipTime = 0f;
			cityTooltip.gameObject.SetActive(false);
		}
	}
	
	private void OnClick()
	{
		GameObject specialPopup = GameObject.Find("Anchor").transform.FindChild("SpecialMatchPopup").gameObject;
		if(specialPopup != null)
		{
			SpecialMatchPopupMgr specialPopupMgr = specialPopup.GetComponent<SpecialMatchPopupMgr>();
			// The popup is filled before it is switched on.
			specialPopupMgr.InitSpecialMatchPopup(nID);
			specialPopupMgr.gameObject.SetActive(true);
		}
	}
}
