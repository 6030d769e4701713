/*
 * Decides whether the individual training button of kind eType is locked. SetLock scans every
 * training of that kind for its manager-level and facility requirements and fills the requirement
 * labels. It then either shows this lock overlay, with unmet requirements greyed out, and disables
 * the button, or hides the overlay and enables the button. Kinds 2 and 3 always get a coming-soon
 * lock.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrainingIndividualButtonLockController : MonoBehaviour
{
	public UILabel FacilityLabel;
	public UILabel FacilityStaticLabel;

	public UILabel ManagerLabel;
	public UILabel ManagerStaticLabel;
	public UIImageButton buttonOpenTraining;

	public int eType = 1;
	void Start()
	{

	}

	void Update()
	{

	}

	public void SetLock()
	{
		if (eType == 2 || eType == 3)
		{
			ComingSoonLock();
			return;
		}
		Dictionary<int, TFIndividualTraining> tfInfo = Singleton<TFPermanentData>.UniqueInstance.GetIndividualTrainingMap();
		bool bComplete = true;
		bool bComplete2 = true;
		string sGregorian = string.Empty;
		ManagerLabel.text = string.Empty;
		FacilityLabel.text = string.Empty;
		foreach (KeyValuePair<int, TFIndividualTraining> tData in tfInfo)
		{
			if (tData.Value.nKind == eType)
			{
				uint nPlayerLevel = Singleton<UserManager>.UniqueInstance.UserInfo.ManagerLevel;
				// Only the first matching training's level requirement is displayed.
				if (ManagerLabel.text == string.Empty)
				{
					ManagerLabel.text = string.Empty + tData.Value.nLimitManagerLevel;
				}
				// Each match overwrites bComplete, so with several trainings of one kind the last
				// one seen decides.
				if (nPlayerLevel < tData.Value.nLimitManagerLevel)
				{
					bComplete = false;
				}
				else
				{
						bComplete = true;
				}
				if (tData.Value.nLimitStruction != 0)
				{
					CFacility cInfo = new CFacility();
					TFFacility fInfo = Singleton<TFPermanentData>.UniqueInstance.GetFacilitySubInfo((int)tData.Value.nLimitStruction);
					if (fInfo != null )
					{
						if (sGregorian == string.Empty)
							sGregorian = "Lv." + fInfo.bFacilityLevel;
					}
					// The facility counts as built when its ID is in facility sub-list 1 of the
					// team.
					if (Singleton<UserManager>.UniqueInstance.TeamInfo.m_mFacilitySubList[1].TryGetValue((int)tData.Value.nLimitStruction, out cInfo))
					{
						bComplete2 = true ;
					}
					else
					{
						bComplete2 = false;

					}
				}
				else
				{
					// A training with no facility requirement writes "None", but a later lock
					// overwrites the label with sGregorian.
					FacilityLabel.text = "None";
				}
			}
		}

		if (!bComplete || bComplete2 == false)
		{
			FacilityLabel.text = sGregorian;
			this.gameObject.SetActive(true);
			buttonOpenTraining.isEnabled = false;
			if (!bComplete)
			{
				// Unmet requirements turn grey (about 180/255 per channel); met ones stay white.
				ManagerLabel.color = new Color(0.7058824f, 0.7058824f, 0.7058824f);
				ManagerStaticLabel.color = new Color(0.7058824f, 0.7058824f, 0.7058824f);
			}
			else
			{
				ManagerLabel.color = new Color(1, 1, 1);
				ManagerStaticLabel.color = new Color(1, 1, 1);
			}
			if (!bComplete2)
			{
				FacilityLabel.color = new Color(0.7058824f, 0.7058824f, 0.7058824f);
				FacilityStaticLabel.color = new Color(0.7058824f, 0.7058824f, 0.7058824f);
			}
			else
			{
				FacilityLabel.color = new Color(1, 1, 1);
				FacilityStaticLabel.color = new Color(1, 1, 1);

			}
		}
		else
		{
			buttonOpenTraining.isEnabled = true;
			this.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Hides both facility labels and the level value, swaps the static label's text ID, and leaves
	/// the overlay visible with the button disabled.
	/// </summary>
	private void ComingSoonLock()
	{
		FacilityLabel.gameObject.SetActive(false);
		FacilityStaticLabel.gameObject.SetActive(false);
		ManagerStaticLabel.stringId = 260010;
		ManagerStaticLabel.lineWidth = 130;
		ManagerLabel.gameObject.SetActive(false);
		this.gameObject.SetActive(true);
		buttonOpenTraining.isEnabled = false;
	}
}
