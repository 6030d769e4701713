/*
 * Drives the team-training screen through three states: choosing a training kind, listing its
 * sub-trainings, and a post-training report. Each entry method (OnEnterInitial,
 * OnEnterSelectTraining, OnEnterReport) toggles the three serialized sub-controllers and rewires
 * the manager's back button. OnEnterSelectTraining snapshots every player's experience and level,
 * so that a later OnEnterReport can build one report row per player comparing the live values with
 * that snapshot. The reset flow works out the remaining daily resets and the cash cost from
 * comma-free '~' and '|' setting strings. After a confirm dialog, it sends a reset request for the
 * matching training.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class MoTrainingTeamUIController : MonoBehaviour
{
	public MoTrainingManager trainingManager;

	public MoTrainingTeamMainTypeController mainTypeCtrler;
	public MoTrainingTeamSubTypeController subTypeCtrler;
	public MoTrainingTeamReportController reportCtrler;

	/// <summary>
	/// Resets left today for the kind last clicked, clamped at zero; written before the dialog
	/// opens and read again inside its confirm callback.
	/// </summary>
	private int nUseResetCnt;

	public void OnEnterInitial()
	{
		mainTypeCtrler.go.SetActive(true);
		mainTypeCtrler.Reset();
		mainTypeCtrler.UpdateCooldown();

		subTypeCtrler.go.SetActive(true);
		subTypeCtrler.Init();

		reportCtrler.go.SetActive(false);
	}

	public void OnEnterSelectTraining()
	{
		mainTypeCtrler.go.SetActive(true);
		mainTypeCtrler.Reset();
		mainTypeCtrler.UpdateCooldown();

		subTypeCtrler.go.SetActive(true);
        // Hides the sub-training list and shows the select message, so a back press from here
        // reaches the else branch of OnBackBtnClicked.
        subTypeCtrler.SetVisibleSubTypes(false);
		subTypeCtrler.UpdateAutoDistributeState();

		reportCtrler.go.SetActive(false);

		// Takes the snapshot here, before a training runs, so the report built later can compare
		// the new values against it.
		reportCtrler.SavePlayerList();
		trainingManager.SetBackBtnClickAction(OnBackBtnClicked);
	}

	public void OnBackBtnClicked(GameObject go)
	{
        // While a sub-training list is open, back only collapses it to the kind selection;
        // otherwise it leaves the screen.
        if (subTypeCtrler.subTypesObject.activeSelf)
        {
            OnEnterSelectTraining();
        }
        else
        {
            trainingManager.GoSelectSubMenu();
        }
	}

	public void OnEnterReport()
	{
        Util.LoadingEffect(0);
		// Clears the back action so a back press cannot re-enter selection while the report is
		// being built.
		trainingManager.SetBackBtnClickAction(null);

		mainTypeCtrler.go.SetActive(false);
		subTypeCtrler.go.SetActive(false);

		// Report building is deferred to a coroutine; the loading effect shown above is removed
		// there once the report exists.
		StartCoroutine(InitReportController());
    }

    /// <summary>
    /// 보고서 연출을 위한 딜레이 코루틴
    /// </summary>
    IEnumerator InitReportController()
    {
        // 한 프레임 기다리고 
        yield return null;

        // 보고서를 셍성해주고 
        reportCtrler.go.SetActive(true);
        reportCtrler.Init();

        // 이미 왼쪽 아래에 있는 기본 확인 팝업을 삭제한 후 
        MoTrainingResultPopup resultPopup = FindObjectOfType(typeof(MoTrainingResultPopup)) as MoTrainingResultPopup;
        if (resultPopup != null)
        {
            DestroyObject(resultPopup.gameObject);
        }
        
        // 스크립팅 상으로 진행하기 위한 텀을 위해 다시 한 프레임 딜레이를 준 뒤
        yield return null;

        // 로딩을 꺼준다. 
        Util.DeleteLoadingEffect();
    }

	private void OnEnable()
	{
		// A deferred Reposition is applied only when the report is the visible panel.
		if (reportCtrler.go.activeSelf == true)
		{
			reportCtrler.OnReposition();
		}
	}

	public void UpdateCooldown()
	{
		mainTypeCtrler.UpdateCooldown();
	}

	public void OnMainTypeClicked(Constant.TEAM_TRAINING_KIND type)
	{
		for (int i = 0; i < mainTypeCtrler.mainTypeList.Length; i++)
		{
			MoTrainingMainType mainType = mainTypeCtrler.mainTypeList[i];

			// Marks exactly the entries whose trainingType equals the clicked kind, unchecking all
			// others.
			mainType.IsChecked = (mainType.trainingType == (int)type);
		}

		subTypeCtrler.AttachList(type);
	}

	public void OnResetButtonClicked(Constant.TEAM_TRAINING_KIND type)
	{
		int traningID = 0;
		float tsSecond = 0f;
		List<TeamTrainingInfo> teamTrainingList = UserManager.UniqueInstance.TeamInfo.m_lTeamTrainingList;

		for (int i = 0; i < teamTrainingList.Count; i++)
		{
			// Takes the first team training whose configured kind matches the clicked kind;
			// traningID stays 0 if none matches, and the method then stops.
			TFTeamTraining trInfo = TFPermanentData.UniqueInstance.GetTeamTrainingInfo((ushort)teamTrainingList[i].TrainingID);

			if (trInfo.nKind == (ushort)type)
			{
				traningID = teamTrainingList[i].TrainingID;
				tsSecond = (float)teamTrainingList[i].GetCooldownTS().TotalSeconds;
				break;
			}
		}

		if (traningID == 0)
		{
			return;
		}

		FreeData resetFreedata = UserManager.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.TEAM_TRAINING_RESET_COUNT_PER_DAY);

		if (resetFreedata == null)
		{
			F1Logger.Logger.LogWarning("Training_Team_UI_Controller::OpenSpendCheckPopup freedata is null!");
			return;
		}

		List<int> nDailyResetUseCnt = resetFreedata.GetStrArgToIntArray();
		int nResetMax = GetTeamTrainingResetMax(type);
		// Remaining resets equal the maximum minus the count used for this kind, and the
		// used-count list is indexed by kind minus one. For example, with a maximum of 3 and 1
		// already used, the remaining count is 2 and the dialog shows "2/3".
		nUseResetCnt = Math.Max(0, nResetMax - nDailyResetUseCnt[(int)type - 1]);
		int nCost = GetTeamTrainingCost(traningID);

		// A cost of 0 means the setting was missing or has no entry for this training ID, so the
		// dialog is not shown.
		if (nCost == 0)
		{
			F1Logger.Logger.LogWarning("TeamTraining ResetCash Cost is zero.");
			return;
		}

		// Not enough cash shows a plain OK message and sends nothing.
		if (nCost > UserManager.UniqueInstance.UserInfo.Cash)
		{
			MoMessageBox.Create(MoMessageBox.TYPE.OK, "Message", StringTable.Get(210075), string.Empty, null, null);
			return;
		}

		string msg1 = Singleton<StringTable>.UniqueInstance.GetString(210071);
		string msg2 = string.Format(Singleton<StringTable>.UniqueInstance.GetString(210072), nUseResetCnt) + "/" + nResetMax;

		Util.AddCostMessageBox(
			msg1 + '\n' + msg2
			, "icon_reduce time"
			, nCost
			, 0
			, MessageBox.TYPE.OK_CANCEL
			, delegate
			{
				// 클라이언트이므로 로컬에서 먼저 체크를 한뒤 요청을 보낸다.
				if (nUseResetCnt <= 0)
				{
					Util.AddMessageBox(210074, MessageBox.TYPE.OK);
					return;
			}

				// The request carries only the training ID as a 4-byte value.
				NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_ResetTeamTraining);
				outPacket.Encode4(traningID);
				MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);
			}
		);
    }

    private int GetTeamTrainingCost(int _nTrainingID)
    {
        // Expected format is "id|cost" pairs joined by '~'. For example, "101|50~102|80" with ID
        // 102 yields 80.
        string strTeamTrainingCost = Singleton<TFSettingManager>.UniqueInstance.GetTeamTrainingResetCash();

        if (strTeamTrainingCost == null)
        {
            F1Logger.Logger.LogWarning("TFSetting Reset Cash is NULL!");
            return 0;
        }

        Dictionary<int, int> dicTrCost = new Dictionary<int, int>();
        string[] tempTrInfo = strTeamTrainingCost.Split('~');

        for (int i = 0; i < tempTrInfo.Length; i++)
        {
            string[] subTemp = tempTrInfo[i].Split('|');
            // Dictionary.Add throws if the same training ID appears twice in the setting string.
            dicTrCost.Add(Convert.ToInt32(subTemp[0]), Convert.ToInt32(subTemp[1]));
        }

        int nCost = 0;

        // An ID absent from the setting leaves nCost at 0, which the caller treats as "no cost
        // configured".
        dicTrCost.TryGetValue(_nTrainingID, out nCost);

        return nCost;
    }

    private int GetTeamTrainingResetMax(Constant.TEAM_TRAINING_KIND _eKind)
    {
        string strTeamTrainingReset = Singleton<TFSettingManager>.UniqueInstance.GetTeamTrainingResetCount();

        if (strTeamTrainingReset == null)
        {
            F1Logger.Logger.LogWarning("Training_Team_UI_Controller::OpenSpendCheckPopup GetTeamTrainingResetCount is null!");
            return 0;
        }

        string[] temp = strTeamTrainingReset.Split('~');
        // Entries are '~'-separated and ordered by kind, so kind 1 reads the first entry and kind
        // 2 the second.
        int nResetMax = Convert.ToInt32(temp[(int)_eKind - 1]);

		return nResetMax;
	}

	private void OnAutoDistributeClicked()
	{
		// After confirmation, calls AveragePointUp on every player in the team list.
		Util.AddMessageBox(210064
			, MessageBox.TYPE.OK_CANCEL
			, delegate
			{
				List<PlayerInfo> playerList = UserManager.UniqueInstance.TeamInfo.m_lPlayerList;

				for (int i = 0; i < playerList.Count; i++)
				{
					playerList[i].AveragePointUp();
				}
			}
			);
	}

	/// <summary>
	/// Serialized so its references are assigned in the inspector as a field of the owning
	/// MonoBehaviour; the other two nested controllers follow the same pattern.
	/// </summary>
	[Serializable]
	public class MoTrainingTeamMainTypeController
	{
		public GameObject go;
		public MoTrainingMainType[] mainTypeList;

		public void Reset()
		{
			Clear();
			// Clears the checks and event badges first, so only kinds with a currently active
			// event end up badged.
			UpdateEvent();
		}

		private void Clear()
		{
			for (int i = 0; i < mainTypeList.Length; i++)
			{
				mainTypeList[i].IsChecked = false;
				mainTypeList[i].goEvent.SetActive(false);
			}
		}

		private void UpdateEvent()
		{
			List<int> activeEventIDList = TFEventManager.UniqueInstance.GetActiveEventOpenClientSceneIDs(Constant.EventOpenClientScene.TeamTraining);

			for (int i = 0; i < activeEventIDList.Count; i++)
			{
				TFTeamTraining trInfo = TFPermanentData.UniqueInstance.GetTeamTrainingInfo(activeEventIDList[i]);

				if (trInfo == null)
				{
					continue;
				}

				for (int j = 0; j < mainTypeList.Length; j++)
				{
					if (mainTypeList[j].trainingType == trInfo.nKind)
					{
						mainTypeList[j].goEvent.SetActive(true);
					}
				}
			}
		}

		public void UpdateCooldown()
		{
			for (int i = 0; i < mainTypeList.Length; i++)
			{
				// Every cooldown display is hidden first; only trainings still cooling down are
				// shown again below.
				mainTypeList[i].cooltimeUpdater.gameObject.SetActive(false);
			}

			List<TeamTrainingInfo> teamTrainingList = UserManager.UniqueInstance.TeamInfo.m_lTeamTrainingList;
			DateTime nowDay = ServerTimer.Now;

			for (int i = 0; i < teamTrainingList.Count; i++)
			{
				TFTeamTraining trInfo = TFPermanentData.UniqueInstance.GetTeamTrainingInfo((ushort)teamTrainingList[i].TrainingID);

				if (trInfo != null)
				{
					// A cooldown time already in the past means the training is available, so its
					// display stays hidden.
					if (teamTrainingList[i].cooldownDateTime < nowDay)
					{
						continue;
					}

					// mainTypeList is indexed by kind minus one, so kind 1 uses element 0. The
					// updater receives the training's list index and nRetryTime multiplied by 60.
					mainTypeList[trInfo.nKind - 1].cooltimeUpdater.gameObject.SetActive(true);
					mainTypeList[trInfo.nKind - 1].cooltimeUpdater.SetData(MoTrainingCooltimeUpdater.TrainingType.Team, i, trInfo.nRetryTime * 60);
				}
			}
		}
	}

	[Serializable]
	public class MoTrainingTeamSubTypeController
	{
		public GameObject go;
		public GameObject selectMsgObject;
		public GameObject subTypesObject;
		public GameObject goAutoDistribute;
		public UILabel labelScorePlusPlayerCnt;

		private MoTrainingTeamDataController teamDataController;

		public void Init()
		{
			// The data controller lives on the sub-types object and must be fetched here before
			// AttachList is called.
			teamDataController = subTypesObject.GetComponent<MoTrainingTeamDataController>();
			teamDataController.InitAllTrainingData();
			SetVisibleSubTypes(false);

			UpdateAutoDistributeState();
		}

		public void UpdateAutoDistributeState()
		{
			int nCnt = 0;
			List<PlayerInfo> playerList = UserManager.UniqueInstance.TeamInfo.m_lPlayerList;

			for (int i = 0; i < playerList.Count; i++)
			{
				for (Constant.ESCORE_CATEGORY category = Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_ATTACK; category < Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_MAX; category++)
				{
					if (playerList[i].IsScorePlusAble(category) == true)
					{
						nCnt++;
						// Stops at the first eligible category, so each player is counted at most
						// once.
						break;
					}
				}
			}

			// The button appears only when at least one player can take a score increase, and the
			// label shows that player count.
			goAutoDistribute.SetActive(nCnt > 0);
			labelScorePlusPlayerCnt.text = nCnt.ToString();
		}

		public void SetVisibleSubTypes(bool state)
		{
			selectMsgObject.SetActive(!state);
			subTypesObject.SetActive(state);
		}

		public void AttachList(Constant.TEAM_TRAINING_KIND type)
		{
			SetVisibleSubTypes(true);

			// Makes the list visible before filling it for the chosen kind.
			teamDataController.AttachList(type);
		}
	}

	[Serializable]
	public class MoTrainingTeamReportController
	{
		public GameObject go;
		public UITable layout;

		public GameObject reportPlayerPrefab;
		public GameObject reportTeamPrefab;

		public GameObject goAutoDistribute;
		
		private List<PlayerInfo> savedPlayerList = new List<PlayerInfo>();

		/// <summary>
		/// Set by UpdateTeam when rows are removed; consumed by OnReposition.
		/// </summary>
		private bool fNeedReposition = false;

		/// <summary>
		/// Rebuilds the report: one team header row, then one row per player with a position below
		/// Position.END. Row names are zero-padded indexes such as "000" and "001".
		/// </summary>
		public void Init()
		{
			for (int i = 0; i < layout.transform.childCount; i++)
			{
				DestroyObject(layout.transform.GetChild(i).gameObject);
			}

			// Destroy takes effect only at the end of the frame, so the old rows are detached now
			// to keep them out of the Reposition and naming below.
			layout.transform.DetachChildren();

			int index = 0;

			AddTeamObject(index, 210025);
			index++;

			List<PlayerInfo> playerList = UserManager.UniqueInstance.TeamInfo.m_lPlayerList;

			playerList.SortPlayers();

			// index also advances for skipped players. For example, if the second player is
			// skipped, the rows are named 000, 001, 003.
			for (int i = 0; i < playerList.Count; i++, index++)
			{
				PlayerInfo playerInfo = playerList[i];

				if (playerInfo.Position >= Position.END)
				{
					continue;
				}

				GameObject item = (GameObject)GameObject.Instantiate(reportPlayerPrefab);
				item.transform.parent = layout.transform;
				item.transform.localPosition = Vector3.zero;
				item.transform.localScale = Vector3.one;
				item.name = index.ToString("D3");

				// savedPlayerList에서 PlayerSerial이 일치하는 선수를 찾은 뒤 넘겨준다.
				PlayerInfo beforePlayer = savedPlayerList.Find(delegate(PlayerInfo p) { return p.nPlayerSrl == playerInfo.nPlayerSrl; });

				MoTrainingTeamReportItem reportItem = item.GetComponent<MoTrainingTeamReportItem>();
				reportItem.SetData(playerInfo, beforePlayer);

				item.SetActive(true);
			}

			layout.Reposition();
            UIDraggablePanel draggablePanel = layout.transform.parent.GetComponent<UIDraggablePanel>();
            // Scrolls the rebuilt list back to the top.
            draggablePanel.verticalScrollBar.scrollValue = 0;
			UpdateAutoDistributeState();
		}

		private void AddTeamObject(int index, int nStringId)
		{
			GameObject go = GameObject.Instantiate(reportTeamPrefab) as GameObject;
			go.transform.parent = layout.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			go.name = index.ToString("D3");

			go.SetActive(true);

			go.GetComponentInChildren<UILabel>().stringId = nStringId;
		}

		public void SavePlayerList()
		{
			savedPlayerList.Clear();

			List<PlayerInfo> playerList = UserManager.UniqueInstance.TeamInfo.m_lPlayerList;

			for (int i = 0; i < playerList.Count; i++)
			{
				PlayerInfo playerInfo = playerList[i];
				// The snapshot copies only the serial, Exp and Level, element by element, so later
				// changes to the live players do not alter it.
				PlayerInfo nPlayer = new PlayerInfo();
				nPlayer.nPlayerSrl = playerInfo.nPlayerSrl;

				for (int j = 0; j < nPlayer.Exp.Length; j++)
				{
					nPlayer.Exp[j] = playerInfo.Exp[j];
					nPlayer.Level[j] = playerInfo.Level[j];
				}

				savedPlayerList.Add(nPlayer);
			}
		}

		public void UpdateAutoDistributeState()
		{
			goAutoDistribute.SetActive(false);
		}

		public void UpdateTeam()
		{
			List<PlayerInfo> playerList = UserManager.UniqueInstance.TeamInfo.m_lPlayerList;

			for (int i = 0; i < layout.transform.childCount; i++)
			{
				Transform tr = layout.transform.GetChild(i);
				MoTrainingTeamReportItem reportItem = tr.GetComponent<MoTrainingTeamReportItem>();

				if (reportItem != null)
				{
					// Rows whose player serial is no longer in the team list are destroyed, and
					// the layout is repositioned on the next OnEnable.
					PlayerInfo playerInfo = playerList.Find(delegate(PlayerInfo temp) { return temp.nPlayerSrl == reportItem.PlayerSrl; });

					if (playerInfo == null)
					{
						DestroyObject(tr.gameObject);
						fNeedReposition = true;
					}
				}
			}
		}

		// NOTE: GameFlowController의 ShowRoot가 너무 빨라 Init() 이후에 Reposition이 호출되는 문제가 있어 물림.
		public void OnReposition()
		{
			if (fNeedReposition == true)
			{
				fNeedReposition = false;
				layout.Reposition();
                UIDraggablePanel draggable = layout.transform.parent.GetComponent<UIDraggablePanel>();
                // Pulls the scrolled content back inside the panel after rows have been removed.
                draggable.RestrictWithinBounds(true);
			}
		}
	}
}
