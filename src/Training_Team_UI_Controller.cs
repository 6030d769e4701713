/*
 * Drives the team training screen. Start builds the list data, checks cooldowns and sets the event
 * marks for kinds 1 to 4. Update rechecks cooldowns every 2 seconds; while a kind still has time
 * left, its button is disabled and its cooldown updater runs. The reset flow runs in order.
 * OnClickResetButton stores the training id and finds its cash cost. OpenSpendCheckPopup stores
 * the remaining daily resets and opens a cost box, and its OK runs ExcuteResetCooldown, which
 * sends the stored id. ResetCooltimeResult then starts the updater's reset animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class Training_Team_UI_Controller : MonoBehaviour
{
	public UILabel TeamTrainingTopText;
	public GameObject ImageButton, TrainingList;
	public TrainingTeamDataController TeamDataController;
	public UIImageButton[] trainingButtons;
	public GameObject[] EventObjects;
	public TrainingTeamCooltimeUpdater[] cooltimeUpdaters;
	public UIScrollBar scrollTeamTraining;

	/// <summary>
	/// Training id of the last reset request, stored by OnClickResetButton and sent by
	/// ExcuteResetCooldown.
	/// </summary>
	public int id = -1;
	/// <summary>
	/// Remaining reset count stored by OpenSpendCheckPopup and checked when the popup's OK runs.
	/// </summary>
	private int nUseResetCnt;

	/// <summary>
	/// Seconds until the next cooldown recheck; it is set back to 2 after each check.
	/// </summary>
	private float fUpdateTerm = 2f;

	// Use this for initialization
	void Start ()
	{
		TeamDataController.InitAllTrainingData();
		UpdateCooldown();

		// Kinds 1 to 4 map to event mark slots 0 to 3.
		for (int i = 1; i < 5; ++i)
		{
			bool bEvent = TeamDataController.GetEventCheck((Constant.TEAM_TRAINING_KIND)i);
			EventObjects[i - 1].SetActive(bEvent);
		}		
	}

	// Update is called once per frame
	private void Update()
	{
		fUpdateTerm -= Time.deltaTime;

		if (fUpdateTerm <= 0f)
		{
			fUpdateTerm = 2f;

			CheckCooltimeForButton();
		}
	}
	
	public void UpdateCooldown()
	{		
		List<TeamTrainingInfo> lInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.m_lTeamTrainingList;
		// With any training record, the screen shows the image buttons and hides the list; with
		// none, the panels are left as they are.
		if (lInfo.Count > 0)
		{
			ImageButton.SetActive(true);
			TrainingList.SetActive(false);
		}

		CheckCooltimeForButton();
	}

	private void CheckCooltimeForButton()
	{
		List<TeamTrainingInfo> lInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.m_lTeamTrainingList;

		if (lInfo.Count == 0)
		{
			return;
		}

		for (int i = 0; i < lInfo.Count; ++i)
		{
			TeamTrainingInfo info = lInfo[i];
			// Kind minus one indexes both trainingButtons and cooltimeUpdaters, so kind 1 uses
			// slot 0.
			int nIndex = (int)info.GetKind() - 1;

			TFTeamTraining pInfo = Singleton<TFPermanentData>.UniqueInstance.GetTeamTrainingInfo((ushort)info.TrainingID);

			if (pInfo != null)
			{			
				// Raw ticks are only compared with zero here, so their unit does not matter.
				float fCooldown = info.GetCooldownTS().Ticks;
				trainingButtons[nIndex].isEnabled = fCooldown <= 0;		// 쿨타임이 없으면...

				if (fCooldown > 0)
				{
					cooltimeUpdaters[nIndex].gameObject.SetActive(true);
					// Runs again on every recheck while the kind is cooling; the origin is the
					// retry minutes times 60.
					cooltimeUpdaters[nIndex].SetData(i, pInfo.nRetryTime * 60);
				}
				else
				{
					trainingButtons[nIndex].isEnabled = true;
				}
			}
		}
	}

	public void TurnImageButton(bool bIsOn)
	{
		if (bIsOn == true)
		{
			ImageButton.SetActive(true);
			TrainingList.SetActive(false);
			TeamTrainingTopText.stringId = 112000001;
		}
		else
		{
			ImageButton.SetActive(false);
			TrainingList.SetActive(true);
			TeamTrainingTopText.stringId = 112000002;
		}
		// Either view starts scrolled back to the top.
		scrollTeamTraining.scrollValue = 0;
	}

	public void OnClickTrainingButton(Constant.TEAM_TRAINING_KIND _eKind)
	{
		TurnImageButton(false);
		TeamDataController.DetachList();
		TeamDataController.AttachList(_eKind);
		OnPlayerPress();
	}

	void OnClickResetButton(Constant.TEAM_TRAINING_KIND _eKind)
	{	
		List<TeamTrainingInfo> lInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.m_lTeamTrainingList;
		TeamTrainingInfo info = null;
		// The first record of the requested kind is the one reset.
		for (int i= 0; i < lInfo.Count; ++i)
		{
			if (lInfo[i].GetKind() == _eKind)
			{
				info = lInfo[i];
				break;
			}	
		}
		if (info != null)
		{
			float fCooldown = (float)info.GetCooldownTS().TotalSeconds;

			if (fCooldown > 0)
			{
				id = info.TrainingID;
				uint nCash = GetTeamTrainingCost(id);
				// A zero cost also covers a missing setting and an id not listed in it; no popup
				// opens in those cases.
				if (nCash == 0)
				{
					F1Logger.Logger.LogWarning("TeamTraining ResetCash Cost is zero.");					
					return;
				}

				OpenSpendCheckPopup(nCash, _eKind);				
			}
		}
	}

	private uint GetTeamTrainingCost(int _nTrainingID)
	{
		string strTeamTrainingResetCash = Singleton<TFSettingManager>.UniqueInstance.GetTeamTrainingResetCash();

		if(strTeamTrainingResetCash == null)
		{
			F1Logger.Logger.LogWarning("TFSetting Reset Cash is NULL!");
			return 0;
		}

		Dictionary<int, uint> dicCost = new Dictionary<int, uint>();

		// The setting holds pairs split by '~', each written 'id|cost'. For example,
		// "101|50~102|80" gives 80 for id 102. An id that is not listed returns 0.
		string[] arrTrainingCost = strTeamTrainingResetCash.Split('~');
		for(int i = 0; i < arrTrainingCost.Length; ++i)
		{
			string[] arr = arrTrainingCost[i].Split('|');
	
			dicCost.Add(System.Convert.ToInt32(arr[0]), System.Convert.ToUInt32(arr[1]));
		}

		uint nCost = 0;
		dicCost.TryGetValue(_nTrainingID, out nCost);

		return nCost;
	}

	public void OpenSpendCheckPopup(uint nCash, Constant.TEAM_TRAINING_KIND _eKind)
	{
		UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
		if (userInfo.Cash >= nCash)
		{
			FreeData d = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.TEAM_TRAINING_RESET_COUNT_PER_DAY);
			if (d == null)
			{
				F1Logger.Logger.LogWarning("Training_Team_UI_Controller::OpenSpendCheckPopup freedata is null!");
				return;
			}
			List<int> lUseCashResetCount = d.GetStrArgToIntArray();
			
			string strResetCount = Singleton<TFSettingManager>.UniqueInstance.GetTeamTrainingResetCount();
			if(strResetCount == null)
			{
				F1Logger.Logger.LogWarning("Training_Team_UI_Controller::OpenSpendCheckPopup GetTeamTrainingResetCount is null!");
				return;
			}
			
			string[] arrResetCount = strResetCount.Split( '~' );
			// The reset limit per kind comes from a '~' separated setting indexed by kind minus
			// one, e.g. "3~3~2~1" gives 2 for kind 3. Used counts come from the daily free data in
			// the same order.
			int nResetCount = System.Convert.ToInt32(arrResetCount[(int)_eKind -1]);

			// Remaining resets never drop below zero, e.g. a limit of 3 with 1 used gives 2, shown
			// before "/3".
			nUseResetCnt = System.Math.Max(0, nResetCount - lUseCashResetCount[(int)_eKind -1]);
			string strCashCountNotice = string.Format(StringTable.Get( 94000008 ), nUseResetCnt) + "/" + nResetCount;
						
			string strRealMsg = StringTable.Get( 94000005 ) + "\n" + strCashCountNotice;
				
			// ExcuteResetCooldown runs on OK and relies on id and nUseResetCnt stored just before.
			Util.AddCostMessageBox( strRealMsg, string.Empty, (int)nCash, 0, MessageBox.TYPE.OK_CANCEL, ExcuteResetCooldown, null, null );
		}
		else
		{
			// Without enough cash, only an error box appears, and no reset is offered.
			Util.AddMessageBox( ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_CASH );
		}
	}
	
	public void ExcuteResetCooldown()
	{
		// 리셋 가능 횟수가 없다면?
		if (nUseResetCnt <= 0)
		{
			Util.AddMessageBox( 94000009, MessageBox.TYPE.OK, null, null, null );
			return;
		}
		
		NetworkModule.OutPacket oPacket = new NetworkModule.OutPacket( Protocol.ECLIENTINTER.CI_ResetTeamTraining );
		// Sends the id stored by the last OnClickResetButton.
		oPacket.Encode4(id);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket( oPacket, Protocol.EINTERCLIENT.NUM_IC );
	}

	private void OnGotoShopPage()
	{
		Singleton<ShopManager>.UniqueInstance.eSelectTab = ShopUIController.E_TAB_TYPE_DETAIL.MONEY;
		UtilObject.UniqueInstance.CheckChangeInformation( "Shop" );		
	}

	public void ResetCooltimeResult(int _nTrainingId)
	{
		TeamTrainingInfo pInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.GetTeamTrainingInfo(_nTrainingId);
		if (pInfo != null)
		{
			// Switches that kind's updater to its fill-up animation; an id missing from the team's
			// list does nothing.
			cooltimeUpdaters[(int)pInfo.GetKind() - 1].UpdateState(TrainingTeamCooltimeUpdater.E_STATE.RESET);
		}
	}

	void OnPlayerPress()
	{
		TrainingTabMgr tabMgr = FindObjectOfType(typeof(TrainingTabMgr)) as TrainingTabMgr;

		if (tabMgr != null)
		{
			tabMgr.OnPlayerPress();
		}
	}

	public void OnTurnOffCooldown(Constant.TEAM_TRAINING_KIND eType)
	{
		// Re-enables the kind's button and hides its updater, with kind 1 at slot 0.
		trainingButtons[(int)eType - 1].isEnabled = true;
		cooltimeUpdaters[(int)eType - 1].gameObject.SetActive(false);		
	}
}
