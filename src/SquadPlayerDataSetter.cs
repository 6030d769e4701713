/*
 * Fills one squad list row from a PlayerInfo. UpdateUI renames the row so that a sorted grid
 * orders it, keeps the info in pInfo, and hands it to every assigned column component. The first
 * call also hides the detail columns, and every call removes the row's own UIPanel. Hovering the
 * row sends pInfo to a PlayerInfoHintGraph, which Start looks up by object name.
 */
using UnityEngine;

public class SquadPlayerDataSetter : MonoBehaviour
{
	public PlayerInfo pInfo;
	public PlayerListItemDataDefense defenseData;
	public PlayerListItemDataAttack attackData;
	public PlayerListItemDataPhysical physicalData;
	
	public PlayerListItemDataCommon commonData;
	public PlayerListItemDataPlayer playerData;
	public PlayerListItemDataETC ETCData;
	public PlayerListItemDataStatistics statisticsData;
	
	PlayerInfoHintGraph playerInfoHint;
	/// <summary>
	/// Cleared after the first UpdateUI, so later refreshes leave column visibility as other code
	/// set it.
	/// </summary>
	bool bFirstSetting = true;
	
	public void UpdateRightData()
	{
		if( playerInfoHint)
		{
			playerInfoHint.Set(pInfo);
		}	
	}
	
	void Start()
	{
		GameObject obj = GameObject.Find("Panel_PlayerData");
		if(obj)
			playerInfoHint = obj.GetComponent<PlayerInfoHintGraph>();
	}
		
	// Update is called once per frame
	void Update () {
	
	}
	
	public virtual void UpdateUIForOveride()
	{
		SquadListInfo squadListInfo = null;
		squadListInfo =	transform.GetComponent<SquadListInfo>();
		squadListInfo.Init(pInfo);		
	}
	
	/// <summary>
	/// Name example: Position 3 with ID 1205 gives "03_2_1205". A friend row is "00_0_Friend", so
	/// it sorts ahead of the "00_1" delimiter and the player rows.
	/// </summary>
	public void UpdateUI(PlayerInfo pi)
	{		
		// Name setting
		if (pi.IsFriendStar)
			name = "00_0_Friend";
		else
			name = string.Format("{0:D2}_2_{1}", (int)pi.Position, pi.nPlayerID);
		
		pInfo = pi;

		// A serial of 0 skips the SquadListInfo setup. Otherwise a SquadListInfo must sit on the
		// same object, or UpdateUIForOveride fails.
		if( pi.nPlayerSrl != 0)
		{
			UpdateUIForOveride();
		}
				
		// Basic info setting
		if( ETCData != null )
			ETCData.Set(pi);
		
		if( statisticsData != null )
			statisticsData.Set(pi);
		
		if( attackData != null)
			attackData.Set(pi);
		
		if( commonData != null)
			commonData.Set(pi);
		
		if( defenseData != null)
			defenseData.Set(pi);
		
		if( physicalData != null)
			physicalData.Set(pi);
		
		if( playerData != null)
			playerData.Set(pi);

		// 첫 세팅시에 숨겨준다
		if( bFirstSetting == true)
		{
			if( defenseData != null)
				defenseData.gameObject.SetActive(false);
			
			if( attackData != null)
				attackData.gameObject.SetActive(false);
			
			if( physicalData != null)
				physicalData.gameObject.SetActive(false);

			if( ETCData != null)
			 	ETCData.gameObject.SetActive(false);
			
			if( statisticsData != null)
			 	statisticsData.gameObject.SetActive(false);
			
			
			
			bFirstSetting = false;
		}
		// UI 어태치드 UIlabel 때문에
		Destroy(GetComponent< UIPanel >());
	}
		
	void OnHover(bool bIsOver)
	{
		UpdateRightData();
	}
	
	void RefreshUI()
	{
		UpdateUI(pInfo);
	}
}
