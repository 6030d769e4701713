/*
 * Cancels pending squad edits by comparing the team's working data with its saved copy and rolling
 * back each part that differs: formation ID, player positions, autosub slots, tactical orders and
 * tendency. After each rollback it resets the UI controllers that show that part, so the screens
 * redraw from the restored data. The dialog closes only when at least one part was rolled back.
 * Its parent is hidden outside the "Match" scene, and its grandparent is hidden inside it.
 */
using UnityEngine;

public class DefaultCancelButton : MonoBehaviour
{
	public SquadFormationMgr FormationManager;
	public SquadPlayer_UI_Controller PlayerListController;	
	public SquadOrderTapController OrderController;
	public SquadAutosubController AutosubManager;
	public SquadAutosubOrderController AutosubOrderManager;
	
	public GameObject goModify;
	public MatchStrategyMgr strategyMgr;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// Returns false at the first unassigned controller and logs it. OnClick then does nothing, so
	/// no rollback runs half way with a missing view to refresh.
	/// </summary>
	bool CheckNullObject()
	{
		if(FormationManager == null)
		{
			F1Logger.Logger.LogWarning("DefaultCancelButton :: FormationManager NULL!");
			return false;
		}
		if(PlayerListController == null)
		{
			F1Logger.Logger.LogWarning("DefaultCancelButton :: PlayerListController NULL!");
			return false;
		}
		if(OrderController == null)
		{
			F1Logger.Logger.LogWarning("DefaultCancelButton :: OrderController NULL!");
			return false;
		}
		if(AutosubManager == null)
		{
			F1Logger.Logger.LogWarning("DefaultCancelButton :: AutosubManager NULL!");
			return false;
		}
			
		if(AutosubOrderManager == null)
		{
			F1Logger.Logger.LogWarning("DefaultCancelButton :: AutosubOrderManager NULL!");
			return false;
		}
			
		return true;
	}
	
	void OnClick()
	{
		bool bChanged = false;
		
		TeamInfo pTeamInfo = Singleton< UserManager >.UniqueInstance.TeamInfo;
		UserInfo pUserInfo = Singleton< UserManager >.UniqueInstance.UserInfo;
		
		if(CheckNullObject() == false)
		{
			return;
		}			
		
		// Both autosub comparisons are taken before any rollback, because the position rollback
		// below replaces the whole formation object and would change their results.
		bool bFormationAutosub = pTeamInfo.IsEqualFormationAutosub();
		bool bFormationAutosubOrder = pTeamInfo.IsEqualFormationAutosubOrder(); 
		bool bFormationPosition = false; 
		
		if(pTeamInfo.IsEqualFormationID() == false)
		{				
			pTeamInfo.RollbackFormationID();
			// Resetting the slider list with false lets it play its white flash, and it rebuilds
			// the list without the restored formation.
			GameObject pGameObject = GameObject.Find("Panel_FormationPressObject/FormationList_Slider");
			FormationListController controller = pGameObject.GetComponent<FormationListController>();
			controller.Reset(false);

			bChanged = true;						
		}
		if(pTeamInfo.IsEqualFormationPosition() == false)
		{
			// Cloning the saved formation into the current slot puts back positions, autosub slots
			// and autosub order at once, so edits never share the saved copy.
			pTeamInfo.m_aFormation[pUserInfo.nCurrentFormationNum] = pTeamInfo.m_aOriginFormation[pUserInfo.nCurrentFormationNum].Clone();
			FormationManager.Reset();
			FormationManager.UpdateFormationInfo();
			PlayerListController.Reset();
			bChanged = true;
			bFormationPosition = true;
		}		

		if(bFormationAutosub == false || bFormationAutosubOrder == false)
		{
			// Skips a second clone when the position rollback above already restored the whole
			// formation.
			if(bFormationPosition == false)
			{
				pTeamInfo.m_aFormation[pUserInfo.nCurrentFormationNum] = pTeamInfo.m_aOriginFormation[pUserInfo.nCurrentFormationNum].Clone();
			}
			
			AutosubManager.Reset();			
			AutosubOrderManager.Reset();	
			bChanged = true;		
		}
		if(pTeamInfo.IsEqualOrder() == false)
		{	
			// m_aOrder holds the saved orders and m_aTempOrder the edited ones, so copying seven
			// entries back discards the edits.
			for (int i = 0; i < 7; i++) 
			{					
				pTeamInfo.m_aTempOrder[i] = pTeamInfo.m_aOrder[i].Clone();
			}
			OrderController.Reset();
			bChanged = true;
		}	
		
		if(pTeamInfo.IsEqualTendency() == false)
		{
			pTeamInfo.RollbackTendency();
			
			// The formation view is refreshed after a tendency rollback because that view reflects
			// tendency as well.
			FormationManager.Reset();
			FormationManager.UpdateFormationInfo();			
			bChanged = true;
		}
		
		// When nothing differed the dialog stays open, since there is nothing to discard.
		if(bChanged == true)
		{
			if(Application.loadedLevelName != "Match")
			{
				transform.parent.gameObject.SetActive(false);			
			}	
			else if(Application.loadedLevelName == "Match")
			{									
				transform.parent.parent.gameObject.SetActive(false);
				
				if(goModify)
				{
					goModify.SetActive(false);
				}
				if(strategyMgr)
				{
					strategyMgr.CloseStrategy();
				}				
			}			
		}
	}
}
