/*
 * Guards leaving team management while formation, autosub, order or tendency edits are unsaved. A
 * caller first runs CheckSaveCancelObject or CheckCancelTraining with the target scene name;
 * either one stores the name and shows this popup if something is pending. ClickOkButton commits
 * each changed part, sets the matching bSended flag and hands the scene name to UtilObject.
 * ClickCancelButton restores the originals and calls ChangeScene directly. AllReceivedResultPacket
 * reports true only when every bSended flag is false.
 */
using UnityEngine;


// 포메이션, 오더 미저장 -> 나가기 버튼 누를때 나오는 팝업
// [C_UI_ID_COMM_FORMATION_POP]
//포메이션이 변경 되었습니다.<br>
//보정 된 포메이션 순서로<br>
//처리하시겠습니까?
//Yes	No

public class PositionChangePopup : MonoBehaviour {
	
	public DefaultCancelButton goSaveCancelFormation = null;
	public AutosubCancelButton goSaveCancelAutosub = null;
	public OrderCancelButton goSaveCancelOrder = null;
	public TrainingCancelPlayerPosition goCancelTraining = null;
	
	public string strApplicationName = "";
	
	public GameObject goSaveCancelPanelObject = null;
	public DefaultSaveButton goSaveButtonObject = null;
	
	/// <summary>
	/// Set to true when a save is sent; AllReceivedResultPacket treats any flag still true as a
	/// pending result.
	/// </summary>
	public bool bSendedSaveFormation = false;
	public bool bSendedSaveAutosub = false;
	public bool bSendedSaveOrder = false;
	public bool bSendedSaveTendency = false;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	//TeamManage -> Formation , Autosub, Order, Tendency, '되돌림'


	public bool CheckSaveCancelObject(string strName)
	{
		strApplicationName = strName;
		
		if( Singleton<UserManager>.UniqueInstance.TeamInfo.IsEqualTotalData() == false)
		{
			gameObject.SetActive(true);
			return true;
		}	
		
		return false;
	}
	
	public bool CheckCancelTraining(string strName)
	{
		strApplicationName = strName;
		
		// Unlike CheckSaveCancelObject, this only tests whether the training cancel object is
		// active, not whether team data differs.
		if(goCancelTraining.gameObject.activeSelf == true)
        {
			gameObject.SetActive(true);
			return true;
		}
		
		return false;
	}
	
	public void ClickOkButton()
	{
		UtilObject.UniqueInstance.strToSceneName = strApplicationName;
		
		TeamInfo TargetTeam = Singleton<UserManager>.UniqueInstance.TeamInfo;
		
		// 자동교체
		bool bEqualAutoSub = TargetTeam.IsEqualFormationAutosub();
		bool bEqualAutoOrder = TargetTeam.IsEqualFormationAutosubOrder();
		
		// Formation position, autosub and autosub order changes are all saved by a single
		// CommitFormation call.
		if( TargetTeam.IsEqualFormationPosition() == false || bEqualAutoSub == false || bEqualAutoOrder == false )
		{
			TargetTeam.CommitFormation();
			
			bSendedSaveFormation = true;
		}		
		

		if( TargetTeam.IsEqualOrder() == false)
		{
			// The order is saved only while the save-cancel panel is active and a save button is
			// assigned; otherwise bSendedSaveOrder stays false.
			if(null != goSaveCancelPanelObject)
			{
				if(goSaveCancelPanelObject.activeSelf == true)
				{
					if(null != goSaveButtonObject)
					{
						goSaveButtonObject.SaveOrder();
						bSendedSaveOrder = true;
					}
				}
			}
		}


		if( TargetTeam.IsEqualTendency() == false)
		{
			TargetTeam.SaveTendency();
			bSendedSaveTendency = true;
		}
	}
	
	public bool AllReceivedResultPacket()
	{
		if(bSendedSaveFormation == true)
		{	
			return false;
		}
		
		if(bSendedSaveAutosub == true)
		{
			return false;
		}
		
		if(bSendedSaveOrder == true)
		{
			return false;
		}
		
		if(bSendedSaveTendency == true)
		{
			return false;
		}
		
		return true;
	}
	
	
	public void ClickCancelButton()
	{
		TeamInfo TargetTeam = Singleton<UserManager>.UniqueInstance.TeamInfo;
		UserInfo TargetUserInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
		
		// 자동교체
		bool bEqualAutoSub = TargetTeam.IsEqualFormationAutosub();
		bool bEqualAutoOrder = TargetTeam.IsEqualFormationAutosubOrder();
		
		bool bChangedFormation = false;
		if(TargetTeam.IsEqualFormationPosition() == false)
		{
			// Only the current formation slot is reset, using a Clone of the original for that
			// slot.
			TargetTeam.m_aFormation[TargetUserInfo.nCurrentFormationNum] = TargetTeam.m_aOriginFormation[TargetUserInfo.nCurrentFormationNum].Clone();	
			
			bChangedFormation = true;
		}
		
		
		
		// Autosub changes are undone by the same formation reset, so it runs here only if the
		// position check above did not already do it.
		if( bEqualAutoSub == false || bEqualAutoOrder == false )
		{
			if( bChangedFormation == false )
			{
				TargetTeam.m_aFormation[TargetUserInfo.nCurrentFormationNum] = TargetTeam.m_aOriginFormation[TargetUserInfo.nCurrentFormationNum].Clone();	
			}
		}
		
		if( TargetTeam.IsEqualOrder() == false)
		{
			// All seven order slots of m_aTempOrder are reset from m_aOrder.
			for (int j = 0; j < 7; j++) {
				TargetTeam.m_aTempOrder[j] = TargetTeam.m_aOrder[j].Clone();
			}
		}
		
		if( TargetTeam.IsEqualTendency() == false)
		{
			TargetTeam.RollbackTendency();
		}
		
		ChangeScene();
	}
	
	public void ChangeScene()
	{
		// "Match" sets the PVE state to in-game, "Tour" enters the tour, and any other scene exits
		// it. Packets are then requested and the level is loaded.
		if(strApplicationName == "Match")
		{
			Singleton<UserManager>.UniqueInstance.PveInfo.State = StateStageSelect.STATE_PVE_IN_GAME;
		}
		else
		{
			if (strApplicationName == "Tour")
				Singleton<UserManager>.UniqueInstance.PveInfo.EnterTour();
			else
			Singleton<UserManager>.UniqueInstance.PveInfo.ExitTour();
		}

        UtilObject.UniqueInstance.UpdatePacketRequest(strApplicationName);
        Util.LoadLevel(strApplicationName);

	}
	
} // end class PositionChangePopup
