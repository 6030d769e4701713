/*
 * Switches the training screen between its player and skill tabs. SetActivePanel shows one panel
 * and restyles both tab buttons. SetActivePlayerInfo sends OnPlayer or OnSkill to every row in
 * PlayerListGrid. OnLastCalled remembers which tab handler ran last. After a player update,
 * OnCompletedPlayerUpdate refreshes that player's report row and list row, then reapplies the
 * remembered tab.
 */
using UnityEngine;

public class TrainingTabMgr : MonoBehaviour {
	
	public UIImageButton imgButtonPlayer;
	public UIImageButton imgButtonSkill;
	public UISprite imgButtonPlayerBack;
	public UISprite imgButtonSkillBack;
	
	public GameObject goPlayer;
	public GameObject goSkill;
	
	
	public UIGrid PlayerListGrid;
	public delegate void OnLastCalledFunction();
	public OnLastCalledFunction OnLastCalled;
	
	public TrainingIndividualReportDataController pReport = null;
	public UIGrid gridPlayerList;
	
	// Use this for initialization
	void Start () {
		// Defaults to the player tab, so OnCompletedPlayerUpdate has a handler to call before any
		// tab is pressed.
		OnLastCalled = new OnLastCalledFunction(this.OnPlayerPress);	
	}
	
	/// <summary>
	/// Calls UpdateData(true) on every report row whose player serial matches, not just the first
	/// one.
	/// </summary>
	void CheckIndividualTrainingPopup(long _nPlayerSrl)
	{
		for( int i = 0; i < pReport.playerlistObject.transform.childCount; ++i)
		{
			TrainingReportPlayerInfo info = pReport.playerlistObject.transform.GetChild(i).GetComponent<TrainingReportPlayerInfo>();
			if( info != null)
			{
				if( info.playerInfo != null)
				{
					if( info.playerInfo.nPlayerSrl == _nPlayerSrl)
					{
						info.UpdateData(true);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Reloads the first matching row's PlayerInfo from TeamInfo and redraws it. Skill mode is kept
	/// if that row's goSkill is active.
	/// </summary>
	void UpdatePlayerData(long _nPlayerSrl)
	{
		TeamInfo ti = Singleton<UserManager>.UniqueInstance.TeamInfo;
		
		for(int i= 0; i < gridPlayerList.transform.childCount; ++i)
		{
			TrainingPlayerInfo pPlayerInfo = gridPlayerList.transform.GetChild(i).GetComponent<TrainingPlayerInfo>();
			if( pPlayerInfo != null)
			{
				if( pPlayerInfo.playerInfo != null)
				{
					if( pPlayerInfo.playerInfo.nPlayerSrl == _nPlayerSrl)
					{
						pPlayerInfo.playerInfo = ti.GetPlayerBySrl(pPlayerInfo.playerInfo.nPlayerSrl);
						if(pPlayerInfo.goSkill.activeSelf)
						{
							pPlayerInfo.UpdateUI(pPlayerInfo.playerInfo, true);
						}
						else
						{
							pPlayerInfo.UpdateUI(pPlayerInfo.playerInfo, false);
						}
						return ;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// A selected tab uses "tab1_c" for all states and a white label. An unselected tab uses
	/// "tab1", hover "tab1_r" and a grey label of (217, 219, 222)/255. TrainingCancelPlayerPosition
	/// reads "tab1" to tell which tab is unselected.
	/// </summary>
	void SetTopMenuButtonImage(bool isOn, ref UIImageButton ImageButton)
	{
		UILabel childLabel;
		childLabel = ImageButton.transform.GetComponentInChildren<UILabel>();
			
		if(isOn == true)
		{
			ImageButton.normalSprite = "tab1_c";
			ImageButton.hoverSprite = "tab1_c";
			ImageButton.pressedSprite = "tab1_c";
			childLabel.color = new Color(255.0f/255.0f, 255.0f/255.0f, 255.0f/255.0f);
		}
		else
		{
			ImageButton.normalSprite = "tab1";
			ImageButton.hoverSprite = "tab1_r";
			ImageButton.pressedSprite = "tab1_c";
			childLabel.color = new Color(217.0f/255.0f, 219.0f/255.0f, 222.0f/255.0f);
		}
		
		ImageButton.UpdateImage();

	}
	
	public void OnCompletedPlayerUpdate(long _nPlayerSrl)
	{
		this.CheckIndividualTrainingPopup(_nPlayerSrl);
		this.UpdatePlayerData(_nPlayerSrl);
		this.OnLastCalled();
	}

	/// <summary>
	/// The argument names the tab to show. Any string other than "PlayerTab" or "SkillTab" hides
	/// both panels.
	/// </summary>
	public void SetActivePanel(string WithoutPanel)
	{
		if(WithoutPanel != "PlayerTab")
		{
			goPlayer.SetActive(false);
			imgButtonPlayerBack.spriteName = "tab1";
			SetTopMenuButtonImage(false, ref imgButtonPlayer);
		}
		else if(WithoutPanel == "PlayerTab")
		{
			goPlayer.SetActive(true);
			imgButtonPlayerBack.spriteName = "tab1_c";			
			SetTopMenuButtonImage(true, ref imgButtonPlayer);	
		}
		
		if(WithoutPanel != "SkillTab")
		{
			goSkill.SetActive(false);
			imgButtonSkillBack.spriteName = "tab1";
			SetTopMenuButtonImage(false, ref imgButtonSkill);
		}
		else if(WithoutPanel == "SkillTab")
		{
			goSkill.SetActive(true);
			imgButtonSkillBack.spriteName = "tab1_c";
			SetTopMenuButtonImage(true, ref imgButtonSkill);
		}
	}
	
	/// <summary>
	/// Sends nothing for strings other than the two tab names. Rows without the handler are
	/// ignored.
	/// </summary>
	void SetActivePlayerInfo(string WithoutColumn)
	{
		Transform gridTransform = PlayerListGrid.transform;
		
		for(int i = 0; i< gridTransform.childCount; i++)
		{
			Transform _trans = gridTransform.GetChild(i);
			
			if(WithoutColumn == "PlayerTab")
			{
				_trans.gameObject.SendMessage ("OnPlayer",SendMessageOptions.DontRequireReceiver);
			}
			else if(WithoutColumn == "SkillTab")
			{
				_trans.gameObject.SendMessage ("OnSkill",SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	/// <summary>
	/// Records itself in OnLastCalled before switching, so later player updates restore this tab.
	/// </summary>
	public void OnPlayerPress()
	{
		OnLastCalled = new OnLastCalledFunction(this.OnPlayerPress);
		
		SetActivePanel("PlayerTab");
		SetActivePlayerInfo("PlayerTab");
	}
	
	public void OnSkillPress()
	{
		OnLastCalled = new OnLastCalledFunction(this.OnSkillPress);
		
		SetActivePanel("SkillTab");
		SetActivePlayerInfo("SkillTab");
	}
}
