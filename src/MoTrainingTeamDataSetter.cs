/*
 * Shows one team training entry: experience per category, stamina cost, retry time, name, an event
 * marker, and a lock when the manager level is too low. SetData stores the training and fills the
 * view. The button handler then uses that stored training to either send a start request with its
 * ID or, when energy is short, offer to open the shop.
 */
using UnityEngine;
using ArabicSupport;

public class MoTrainingTeamDataSetter : MonoBehaviour
{
	public GameObject infoObject;

	public UILabel AttackLabel;
	public UILabel DefenseLabel;
	public UILabel PMLabel;
	public UILabel CostLabel;
	public UILabel TimeLabel;
	public UILabel TrainingNameLabel;

	public GameObject limitObject;
	public UILabel limitFacilityLv;
	public UILabel limitManagerLv;
	public UIImageButton trainingBtn;
	public GameObject goEvent;



	[HideInInspector]
	public TFTeamTraining teamTraining;

	void Start()
	{
		// The click handler is wired in Start, and it returns early if SetData has not yet
		// supplied a training.
		trainingBtn.GetComponent<UIEventListener>().onClick = OnTrainingBtnClicked;
	}

	public void SetData(TFTeamTraining training)
	{
		teamTraining = training;

		AttackLabel.text = string.Empty + training.nAttackExp;
		DefenseLabel.text = string.Empty + training.nDefenseExp;
		PMLabel.text =  string.Empty + training.nPMExp;
		CostLabel.text = "-" + training.nStamina;
		TimeLabel.text = string.Empty + training.nRetryTime + "min";
		// The name is looked up by the negated name id.
		TrainingNameLabel.text = StringTable.Get(-training.nNameID);

		goEvent.SetActive(Singleton<TFEventManager>.UniqueInstance.IsActiveEventOpenClientSceneID(Constant.EventOpenClientScene.TeamTraining, training.nTrainingID));

		CheckLock(training);

	}

	void CheckLock(TFTeamTraining training)
	{
		bool bLock = false;


		// Only the manager level decides the lock, and it locks only when the required level is
		// strictly higher. The facility level is displayed but not compared.
		if (training.nLimitManagerLevel > Singleton<UserManager>.UniqueInstance.UserInfo.ManagerLevel)
		{
			bLock = true;
		}

		if (bLock)
		{
			limitManagerLv.text = "Lv " + training.nLimitManagerLevel;
			limitFacilityLv.text = "Lv " + training.nLimitStruction;
		}

		// The info block and the limit block are mutually exclusive.
		infoObject.SetActive(!bLock);
		limitObject.SetActive(bLock);
	}

    void OnTrainingBtnClicked(GameObject go)
	{
		if (teamTraining == null)
			return;

		// The request is sent only when energy covers the stamina cost. Otherwise the OK action of
		// the message box selects the recovery tab and switches to the shop.
		if (teamTraining.nStamina > Singleton<UserManager>.UniqueInstance.UserInfo.Energy)
		{
			Util.AddMessageBox(210069, MessageBox.TYPE.OK_CANCEL ,() => {

				Singleton<ShopManager>.UniqueInstance.eSelectTab = ShopUIController.E_TAB_TYPE_DETAIL.RECOVERY;
				UtilObject.UniqueInstance.CheckChangeInformation("Shop");
			}, null, null);

			return;

		}

		NetworkModule.OutPacket packet = new NetworkModule.OutPacket( Protocol.ECLIENTINTER.CI_TrainingSquad);
		// The request carries only the 4-byte training ID.
		packet.Encode4(teamTraining.nTrainingID);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);
	}
}
