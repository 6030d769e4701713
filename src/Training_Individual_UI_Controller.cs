/*
 * Drives the individual training screen. Reset runs from Start; it loads training data, refreshes
 * the coach and laboratory buttons' cooldown look, updates both locks, shows the event marks from
 * the coach event flag, and checks the experience training feature. UpdateCooldown first puts both
 * buttons back to their normal sprites, then marks each one that still has time left. The coach
 * back sprite's name doubles as the cooldown flag that OnChangeCoach tests. OnTurnOffCooldown
 * restores one button, chosen by kind.
 */
using UnityEngine;
using System.Collections.Generic;

public class Training_Individual_UI_Controller : MonoBehaviour
{
	public TrainingIndividualReportDataController IndividualDataController;
	public UISprite TypeSprite;
	public UILabel TypeLabel;
	public UIImageButton CoachButton, LaboratoryButton;
	public GameObject EventObjects;
	public UISprite CoachButtonBack, LaboratoryButtonBack;
	public TrainingIndividualCooltimeUpdater CoachCooltimeUpdater, LaboratoryCooltimeUpdater;
	public TrainingIndividualButtonLockController CoachLock, LaboratoryLock;

	[SerializeField] private Training_IndividualEXPTraining expTraining;
	[SerializeField] private TweenFocusEffect checkEffect;

	// Use this for initialization
	void Start ()
	{		
		Reset();
	}

	public void Reset()
	{
		IndividualDataController.InitAllTrainingData();
		UpdateCooldown();
		UpdateLock();

		bool bEvent = IndividualDataController.GetEventCheck(Constant.INDIVIDUAL_TRAINING_KIND.INDIVIDUAL_TRAINING_KIND_COACH);
		EventObjects.SetActive(bEvent);

		expTraining.CheckFeature();
	}

	void OnSkillPress() // 스킬 화면 버튼 
	{
		TrainingTabMgr tabMgr = FindObjectOfType(typeof(TrainingTabMgr)) as TrainingTabMgr;

		if (tabMgr != null)
		{
			tabMgr.OnSkillPress();			
		}
	}

	public void OnChangeCoach()
	{
		// This sprite name is set by UpdateCooldown while the coach is cooling down and cleared by
		// OnTurnOffCooldown or the next UpdateCooldown, so clicks during cooldown do nothing.
		if(CoachButtonBack.spriteName == "i_coach's house bt_cool time")
		{						
			return;
		}

		// The data controller must be active before it builds and attaches the coach list, since
		// UpdateCooldown deactivates it.
		IndividualDataController.gameObject.SetActive(true);

		IndividualDataController.InitAllTrainingData();
		TypeSprite.spriteName = "popup_coach's house";
		TypeLabel.stringId = 124100003;
		// Detaching first removes items of any other kind from the grid before the coach items are
		// attached.
		IndividualDataController.DetachList();
		IndividualDataController.AttachList(Constant.INDIVIDUAL_TRAINING_KIND.INDIVIDUAL_TRAINING_KIND_COACH);
		OnSkillPress();

		checkEffect.InitTweenFocusEffect(50045);
	}

	public void UpdateLock()
	{		
		CoachLock.SetLock();
		LaboratoryLock.SetLock();
	}

	public void UpdateCooldown()
	{
		// Hides the list panel, so each refresh returns the screen to the two buttons.
		IndividualDataController.gameObject.SetActive(false);
		CoachButton.normalSprite = "i_coach's house bt";		
		CoachButtonBack.spriteName = "i_coach's house bt";
		CoachButton.hoverSprite = "i_coach's house bt_over";
		CoachButton.pressedSprite = "i_coach's house bt_select";
		CoachCooltimeUpdater.gameObject.SetActive(false);

		LaboratoryButton.normalSprite = "i_football laboratory bt";
		LaboratoryButtonBack.spriteName = "i_football laboratory bt";
		LaboratoryButton.hoverSprite = "i_football laboratory bt_over";
		LaboratoryButton.pressedSprite = "i_football laboratory bt_select";
		LaboratoryCooltimeUpdater.gameObject.SetActive(false);

		List<IndividualTrainingInfo> lInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.m_lIndividualTrainingList;
		for (int i = 0; i < lInfo.Count; ++i)
		{
			// The user's entry is matched to permanent data by training id; an unknown id gives
			// null and the entry is skipped.
			TFIndividualTraining pInfo = Singleton<TFPermanentData>.UniqueInstance.GetIndividualTrainingInfo((ushort)lInfo[i].TrainingID);

			if (pInfo != null)
			{
				float fCooldown = (float)lInfo[i].GetCooldownTS().TotalSeconds;

				// Entries with no time left keep the normal sprites set above.
				if (fCooldown <= 0)
				{
					continue;
				}

				// Kind 1 is the coach and kind 3 the laboratory.
				if (pInfo.nKind == 1)
				{
					CoachButton.normalSprite = "i_coach's house bt_cool time";					
					CoachButtonBack.spriteName = "i_coach's house bt_cool time";
					CoachButton.hoverSprite = "i_coach's house bt_cool time";
					CoachButton.pressedSprite = "i_coach's house bt_cool time";
					CoachCooltimeUpdater.gameObject.SetActive(true);
					// Retry time is in minutes, so 30 becomes 1800 seconds. Index i points the
					// updater at this entry in the user's list.
					CoachCooltimeUpdater.SetData(i, pInfo.nRetryTime * 60, fCooldown);
				}
				else if (pInfo.nKind == 3)
				{
					LaboratoryButton.normalSprite = "i_football laboratory bt_cool time";
					LaboratoryButtonBack.spriteName = "i_football laboratory bt_cool time";
					LaboratoryButton.hoverSprite = "i_football laboratory bt_cool time";
					LaboratoryButton.pressedSprite = "i_football laboratory bt_cool time";
					LaboratoryCooltimeUpdater.gameObject.SetActive(true);
					LaboratoryCooltimeUpdater.SetData(i, pInfo.nRetryTime * 60, fCooldown);
				}
			}
		}
	}

	/// <summary>
	/// Kinds other than coach and laboratory fall through the switch and change nothing.
	/// </summary>
	public void OnTurnOffCooldown(Constant.INDIVIDUAL_TRAINING_KIND eType)
	{
		switch(eType)
		{
			case Constant.INDIVIDUAL_TRAINING_KIND.INDIVIDUAL_TRAINING_KIND_COACH:
				CoachButton.normalSprite = "i_coach's house bt";
				CoachButtonBack.spriteName = "i_coach's house bt";
				CoachButton.hoverSprite = "i_coach's house bt_over";
				CoachButton.pressedSprite = "i_coach's house bt_select";
				CoachCooltimeUpdater.gameObject.SetActive(false);
				break;
			case Constant.INDIVIDUAL_TRAINING_KIND.INDIVIDUAL_TRAINING_KIND_LABORATORY:
				LaboratoryButton.normalSprite = "i_football laboratory bt";
				LaboratoryButtonBack.spriteName = "i_football laboratory bt";
				LaboratoryButton.hoverSprite = "i_football laboratory bt_over";
				LaboratoryButton.pressedSprite = "i_football laboratory bt_select";
				LaboratoryCooltimeUpdater.gameObject.SetActive(false);
				break;
		}
	}
}
