/*
 * Lists individual training courses and sends the selected players to one of them.
 * InitAllTrainingData builds one hidden row per course from the permanent training map, sorts the
 * rows into three per-kind lists, and rebuilds the player list through pPlayerController.
 * AttachList moves one kind's rows into gridObject and DetachList takes them out again. The player
 * rows' checkboxes are read by OnUpdatePrice, which caps the selection at three and scales the
 * shown prices, and by SendIndividualTraining, which packs the checked players into a request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Protocol;

public class TrainingIndividualReportDataController : MonoBehaviour
{
	public UIGrid			playerlistObject;
	public UIGrid			gridObject;
	/// <summary>
	/// Filled by InitAllTrainingData with the three lists in kind order, so kind 1 maps to index 0;
	/// AddIndividualTraining and AttachList index it with kind minus one and need that call to have
	/// run first.
	/// </summary>
	public List<GameObject>[]	arraylTraining;

	public List<GameObject> lTrainingCoach = new List<GameObject>();			// 해외파 유학
	public List<GameObject> lTrainingTechnical = new List<GameObject>();		// 테크니컬 스쿨
	public List<GameObject> lTrainingLaboratory = new List<GameObject>();		// 연구소 의뢰

	/// <summary>
	/// One flag per kind, indexed by the raw kind value, set by AddIndividualTraining and read by
	/// GetEventCheck; InitAllTrainingData does not reset it.
	/// </summary>
	private bool[] brrEventCheck = new bool[4];

	/// <summary>
	/// Set by AttachList; Update then runs ClearCheckbox(false) once on the following frame and
	/// lowers the flag.
	/// </summary>
	bool	bCheckBoxClear = false;

	public TrainingReportPlayerController pPlayerController;

	void Start()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(bCheckBoxClear == false)
			return;

		ClearCheckbox(false);
		bCheckBoxClear = false;
	}

	public bool GetEventCheck(Constant.INDIVIDUAL_TRAINING_KIND eKind)
	{
		return brrEventCheck[(int)eKind];
	}
	
	/// <summary>
	/// With bOff true each row is only unchecked; with false each row refreshes its skill display,
	/// unchecks, and re-enables its box unless the player is at max skill level or has no skill.
	/// </summary>
	public void ClearCheckbox(bool bOff)
	{
		for(int i = 0; i < playerlistObject.transform.childCount; ++i)
		{
			TrainingReportPlayerInfo playerItem = playerlistObject.transform.GetChild(i).gameObject.GetComponent<TrainingReportPlayerInfo>();
			if(null != playerItem)
				playerItem.CheckSkill(bOff, true);
		}
	}

	public void SendIndividualTraining(int nTrainingID) 
	{	
		// 서버로 해외파 유학 보낸다.
		TFIndividualTraining iTraining = TFPermanentData.UniqueInstance.GetIndividualTrainingInfo(nTrainingID);
		if(iTraining == null)
			return;
			
		
		List<long> list_check = new List<long>();
		
		NetworkModule.OutPacket packet = new NetworkModule.OutPacket(ECLIENTINTER.CI_TrainingSkillSquad);
		
		for(int i = 0; i < playerlistObject.transform.childCount; ++i)
		{
			GameObject goPlayerItem = playerlistObject.transform.GetChild(i).gameObject;
			UICheckbox uiBox = goPlayerItem.GetComponentInChildren<UICheckbox>();
			TrainingReportPlayerInfo playerItem = goPlayerItem.GetComponent<TrainingReportPlayerInfo>();
			
			// A row counts only when its box is checked and its check sprite is named p_check;
			// every such row must carry a TrainingReportPlayerInfo for the serial read.
			if(null != uiBox && uiBox.isChecked)
			{
				if(uiBox.checkSprite.spriteName != "p_check")
					continue;
				
				list_check.Add(playerItem.playerInfo.nPlayerSrl);
			}
		}
		
		// With nobody selected, message 220001 is shown and nothing is sent.
		if(list_check.Count == 0)
		{
			//해당 선수가 없습니다.
			Util.AddMessageBox(220001, MessageBox.TYPE.OK);
			return;
		}
		
		// Payload order is the player count through Encode2, each serial through Encode8 in row
		// order, then the training ID through Encode4.
		packet.Encode2((UInt16)list_check.Count);
		
		for(UInt16 i = 0; i < list_check.Count; ++i)
		{
			packet.Encode8(list_check[i]);
		}
		
		packet.Encode4(nTrainingID);
		
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, EINTERCLIENT.NUM_IC);
	}

	public void InitAllTrainingData()
	{
		arraylTraining = new List<GameObject>[]{lTrainingCoach,lTrainingTechnical,lTrainingLaboratory};

		Dictionary<int, TFIndividualTraining> trainingMap = TFPermanentData.UniqueInstance.GetIndividualTrainingMap();
		for(int i = 0; i < arraylTraining.Length; ++i)
			arraylTraining[i].Clear();

		// 해외파 유학 리스트에 아이디 넣기
		foreach(KeyValuePair<int, TFIndividualTraining> iter in trainingMap)
		{
			AddIndividualTraining(iter.Value);
		}

		ClearCheckbox(true);
		pPlayerController.Reset();
		playerlistObject.Reposition();
	}
	
	public void AddIndividualTraining(TFIndividualTraining pInfo)
	{
		GameObject goPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/Training/TrainingReportIndividualList_prefab"));
		goPrefab.name = "IndividualTraining" + pInfo.nTrainingID;
		
		TrainingIndividualDataSetter dataSetter = goPrefab.GetComponent<TrainingIndividualDataSetter>();
		dataSetter.SetData(pInfo);
		
		// Rows start inactive and wait in their kind's list until AttachList; nKind runs 1 to 3,
		// so kind 2 goes into lTrainingTechnical.
		goPrefab.SetActive(false);

		arraylTraining[(int)pInfo.nKind-1].Add(goPrefab);

		bool bCurrEventCheck = TFEventManager.UniqueInstance.IsActiveEventOpenClientSceneID(Constant.EventOpenClientScene.IndividualTraining, pInfo.nTrainingID);
		// A kind's flag becomes true if any of its courses has an active event, and later courses
		// never turn it back off.
		if(false == brrEventCheck[pInfo.nKind])
			brrEventCheck[pInfo.nKind] = bCurrEventCheck;
	}

	public void AttachList(Constant.INDIVIDUAL_TRAINING_KIND eKind)
	{
		for(int i = 0; i < arraylTraining[(ushort)eKind - 1].Count; ++i)
		{
			arraylTraining[(ushort)eKind - 1][i].transform.parent = gridObject.transform;
			arraylTraining[(ushort)eKind - 1][i].transform.localScale = new Vector3(1, 1, 1);
			arraylTraining[(ushort)eKind - 1][i].transform.localPosition = new Vector3(0, 0, -1);
			arraylTraining[(ushort)eKind - 1][i].SetActive(true);
			// Removing the row's own UIPanel leaves its widgets under the grid's panel once it is
			// parented there.
			UIPanel panel = arraylTraining[(ushort)eKind - 1][i].GetComponent<UIPanel>();
			if(null != panel)
				Destroy(panel);

			TrainingIndividualDataSetter dataSetter = arraylTraining[(ushort)eKind - 1][i].GetComponent<TrainingIndividualDataSetter>();

			// A row stays hidden when its data says not to show it, or when it is an event course
			// whose event is not active now.
			if(dataSetter.individualTraining.bShow == false)
				arraylTraining[(ushort)eKind - 1][i].SetActive(false);


			if(dataSetter.individualTraining.bEvent)
			{
				if(TFEventManager.UniqueInstance.IsActiveEventOpenClientSceneID(Constant.EventOpenClientScene.IndividualTraining, dataSetter.individualTraining.nTrainingID))
				{
					
				}
				else
				{
					arraylTraining[(ushort)eKind - 1][i].SetActive(false);
				}
			}
			
		}

		gridObject.Reposition();

		bCheckBoxClear = true;
	}


	public void DetachList()
	{
		for ( int i = 0; i < gridObject.transform.childCount; ++i )
		{
			gridObject.transform.GetChild(i).gameObject.SetActive(false);
		}
		// Detached rows stay in arraylTraining, so AttachList can bring them back without
		// rebuilding them.
		gridObject.transform.DetachChildren();
	}

	public void OnClosePopup()
	{
		DetachList();
		ClearCheckbox(false);
		this.gameObject.SetActive(false);
	}
	/// <summary>
	/// Touches only unchecked boxes: this disables the enabled ones and AbleAllCheckWithoutOn
	/// re-enables the disabled ones, both through CheckSkill, which keeps max-level players
	/// disabled either way.
	/// </summary>
	public void DisableAllCheckWithoutOn()
	{
		for(int i = 0; i < playerlistObject.transform.childCount; ++i)
		{
			UICheckbox uiBox = playerlistObject.transform.GetChild(i).gameObject.GetComponentInChildren<UICheckbox>();
			if(null != uiBox  && true == uiBox.enabled && false == uiBox.isChecked)
			{
				TrainingReportPlayerInfo playerItem = playerlistObject.transform.GetChild(i).gameObject.GetComponent<TrainingReportPlayerInfo>();
				if(null != playerItem)
					playerItem.CheckSkill(false, false);
			}
		}
	}

	public void AbleAllCheckWithoutOn()
	{
		for(int i = 0; i < playerlistObject.transform.childCount; ++i)
		{
			UICheckbox uiBox = playerlistObject.transform.GetChild(i).gameObject.GetComponentInChildren<UICheckbox>();
			if(null != uiBox && false == uiBox.enabled && false == uiBox.isChecked)
			{
				TrainingReportPlayerInfo playerItem = playerlistObject.transform.GetChild(i).gameObject.GetComponent<TrainingReportPlayerInfo>();
				if(null != playerItem)
					playerItem.CheckSkill(false, true);
			}
		}
	}

	public void OnUpdatePrice()
	{
		int nCheckCnt = 0;
		for(int i = 0; i < playerlistObject.transform.childCount; ++i)
		{
			UICheckbox uiBox = playerlistObject.transform.GetChild(i).gameObject.GetComponentInChildren<UICheckbox>();
			if(null != uiBox && true == uiBox.isChecked)
				++nCheckCnt;
		}
		
		// An empty selection is priced as one player. E.g. three checked rows lock every other
		// unchecked box and multiply each course price by 3; two checked rows unlock them and
		// multiply by 2.
		if(nCheckCnt == 0)
			nCheckCnt = 1;
		
		if(nCheckCnt >= 3)
			DisableAllCheckWithoutOn();
		else
			AbleAllCheckWithoutOn();
			
			
		for(int i = 0; i < gridObject.transform.childCount; ++i)
		{
			GameObject goIndivTrainingItem = gridObject.transform.GetChild(i).gameObject;
			TrainingIndividualDataSetter pIndivTrainingItem = goIndivTrainingItem.GetComponent<TrainingIndividualDataSetter>();
			pIndivTrainingItem.MultiplePrice(nCheckCnt);
		}
	}
}
