/*
 * Fills one individual-training entry and sends the training request when its button is pressed.
 * SetData stores the training and shows skill exp, the negated total price for the given player
 * count, retry time in minutes and the name. It also toggles the event marker and runs CheckLock.
 * Start wires the button and finds the UI controller among the parents. A click reads the selected
 * players from that controller, checks the user's points and sends the request packet.
 */
using UnityEngine;
using System;

public class MoTrainingIndividualDataSetter : MonoBehaviour
{
	public GameObject infoObject;
	public UILabel labelSkill;
	public UILabel labelCost;
	public UILabel labelTime;
	public UILabel labelTrainingName;
	public GameObject limitObject;
	public UILabel limitFacilityLv;
	public UILabel limitManagerLv;
	public UIImageButton trainingBtn;
	public GameObject goEvent;

	[HideInInspector]
	public TFIndividualTraining individualTraining;
	private MoTrainingIndividualUIController uiController;

	// Use this for initialization
	private void Start () 
	{
		trainingBtn.GetComponent<UIEventListener>().onClick = OnTrainingBtnClicked;
		uiController = NGUITools.FindInParents<MoTrainingIndividualUIController>(gameObject);
	}

	public void SetData(TFIndividualTraining training, int nPlayerCount)
	{
		individualTraining = training;
		labelSkill.text = training.nSkillExp.ToString();
		labelCost.text = "-" + training.GetTotalPrice(nPlayerCount).ToString();
		labelTime.text = training.nRetryTime.ToString() + "min";
		labelTrainingName.text = training.sName;

		goEvent.SetActive(Singleton<TFEventManager>.UniqueInstance.IsActiveEventOpenClientSceneID(Constant.EventOpenClientScene.IndividualTraining, training.nTrainingID));

		CheckLock(training);
	}
	
	private void OnTrainingBtnClicked(GameObject go)
	{
		if(individualTraining == null)
			return;

		Debug.Log ("---- OnTrainingBtnClicked " + individualTraining.nTrainingID);

		System.Collections.Generic.Dictionary<long, PlayerInfo> cPlayerList = uiController.rightPartCtrler.SelectedPlayerList;
		if(cPlayerList.Count == 0)
			return;

		// Cost is LP per player times the number of selected players. For example, nLP 50 with 3
		// players needs at least 150 points. When points are short, the confirm callback opens the
		// shop on its money tab, and no packet is sent.
		if(individualTraining.nLP * cPlayerList.Count > Singleton<UserManager>.UniqueInstance.UserInfo.Point)
		{
			Util.AddMessageBox(210070, MessageBox.TYPE.OK_CANCEL, delegate() {
				Singleton<ShopManager>.UniqueInstance.eSelectTab = ShopUIController.E_TAB_TYPE_DETAIL.MONEY;

				UtilObject.UniqueInstance.CheckChangeInformation("Shop");
			}, null, null );
			return;
		}

		// Packet layout is a 2-byte player count, one 8-byte serial per player, then the 4-byte
		// training ID. The count must precede the serials.
		NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_TrainingSkillSquad);
		outPacket.Encode2((ushort)cPlayerList.Count);

		foreach(var item in cPlayerList){
			outPacket.Encode8(item.Value.nPlayerSrl);
		}
		outPacket.Encode4(individualTraining.nTrainingID);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);
	}

	private void CheckLock(TFIndividualTraining training)
	{
		bool bIsLock = false;
		
		// Only the manager level decides the lock. The facility requirement is shown but not
		// checked here.
		if(training.nLimitManagerLevel > Singleton<UserManager>.UniqueInstance.UserInfo.ManagerLevel)
		{
			bIsLock = true;
		}
		
		if(true == bIsLock)
		{
			limitManagerLv.text = "Lv " + training.nLimitManagerLevel;
			limitFacilityLv.text = "Lv " + training.nLimitStruction;
		}
		
		// Exactly one of the info view and the lock view is visible.
		infoObject.SetActive(bIsLock == false);
		limitObject.SetActive(bIsLock == true);
	}
}
