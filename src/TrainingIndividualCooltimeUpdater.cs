/*
 * Drives a cooldown gauge and an hh:mm:ss label for one entry of the team's individual training
 * list. SetData stores the list index and the full duration, and draws the first frame from the
 * given remaining time. Each Update then reads the live remaining time from TeamInfo and redraws.
 * When that time is zero or below, it sends MessageString with the training kind to TargetObject.
 */
using UnityEngine;

public class TrainingIndividualCooltimeUpdater : MonoBehaviour {
	public GameObject TargetObject;
	public string MessageString;
	
	public Constant.INDIVIDUAL_TRAINING_KIND eTrainingType = Constant.INDIVIDUAL_TRAINING_KIND.INDIVIDUAL_TRAINING_KIND_COACH;

	public UISlider sliderGage;
	public UILabel labelRestTime;
	float nOriginTime;
	int nDataIndex;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(!this.gameObject.activeSelf)
			return ;
		
		if(Singleton<UserManager>.UniqueInstance.TeamInfo.m_lIndividualTrainingList.Count == 0)
			return ;
		
		// The remaining time is re-read every frame from the entry at nDataIndex, so the gauge
		// follows the data and not a local countdown.
		float nRest = (float)Singleton<UserManager>.UniqueInstance.TeamInfo.m_lIndividualTrainingList[nDataIndex].GetCooldownTS().TotalSeconds;
		float fRate;
		// The fill is the elapsed fraction. For example, an origin of 3600 with 900 seconds left
		// gives (3600-900)/3600 = 0.75.
		fRate = (nOriginTime - nRest) / nOriginTime;
		this.sliderGage.sliderValue = fRate;
		
		// For example, 3725 seconds gives 1 hour, 2 minutes and 5 seconds, shown as "01:02:05".
		System.Byte hour = (System.Byte)(nRest / 3600);
		System.Byte minute = (System.Byte)((nRest % 3600) / 60);
		System.Byte second = (System.Byte)((nRest % 3600) % 60);
		
		this.labelRestTime.text = hour.ToString("D2") + ":" + minute.ToString("D2")+ ":" + second.ToString("D2");
		
		// This check runs on every frame while the remaining time stays at or below zero.
		if(0 >= nRest)
			TargetObject.SendMessage(MessageString, this.eTrainingType);
	}
	
	public void SetData(int DataIndex, float OriginTime, float NowTime)
	{
		nDataIndex = DataIndex;
		nOriginTime = OriginTime;
		
		float fRate;
		fRate = (OriginTime - NowTime) / OriginTime;
		this.sliderGage.sliderValue = fRate;
		
		System.Byte hour = (System.Byte)(NowTime / 3600);
		System.Byte minute = (System.Byte)((NowTime % 3600) / 60);
		System.Byte second = (System.Byte)((NowTime % 3600) % 60);
		
		this.labelRestTime.text = hour.ToString("D2") + ":" + minute.ToString("D2")+ ":" + second.ToString("D2");
	}
}
