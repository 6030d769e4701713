/*
 * Shows the remaining cooldown of one team or individual training as a gauge and an hh:mm:ss
 * label. SetData picks the list and index and the total cooldown in seconds, then draws once. From
 * then on, Update redraws every frame while the object is active. When the cooldown's TimeSpan
 * turns negative, the object deactivates itself, which also stops the updates.
 */
using UnityEngine;

public class MoTrainingCooltimeUpdater : MonoBehaviour 
{
	public enum TrainingType
	{
		Team = 0 ,
		Individual ,
	};
	
	public UISlider sliderGage;
	public UILabel labelRestTime;

	private TrainingType trainingType = TrainingType.Team;
	private float nTotalCoolTime;
	/// <summary>
	/// -1 means SetData has not been called yet, so Update skips drawing.
	/// </summary>
	private int nDataIndex = -1;

	void Update()
	{
		if(!gameObject.activeSelf || nDataIndex == -1)
		{
			return;
		}

		UpdateCoolTime();
	}
	
	public void SetData(TrainingType type, int DataIndex, float cooltime)
	{
		trainingType = type;
		nDataIndex = DataIndex;
		nTotalCoolTime = cooltime;

		UpdateCoolTime();
	}

	void UpdateCoolTime()
	{
		System.TimeSpan timeSpan;
		
		if(trainingType == TrainingType.Team)
		{
			timeSpan = Singleton<UserManager>.UniqueInstance.TeamInfo.m_lTeamTrainingList[nDataIndex].GetCooldownTS();
		}
		else
		{
			timeSpan = Singleton<UserManager>.UniqueInstance.TeamInfo.m_lIndividualTrainingList[nDataIndex].GetCooldownTS();
		}
		
		if(timeSpan.Ticks < 0)
		{
			gameObject.SetActive(false);
			return;
		}
		
		float fCoolTime = (float)timeSpan.TotalSeconds;
		// The gauge shows elapsed time as a fraction of the total. With a total of 3600 and 900 s
		// left it is 0.75.
		float gage = (nTotalCoolTime - fCoolTime) / nTotalCoolTime;
		sliderGage.sliderValue = gage;

		// For 3725 s remaining, the label shows 01:02:05.
		byte byHour = (byte)(fCoolTime / 60 / 60);
		byte byMin = (byte)((fCoolTime % (60*60))/60);
		byte bySec = (byte)((fCoolTime % (60*60)) % 60);
		
		labelRestTime.text = byHour.ToString ("D2") + ":" + byMin.ToString("D2") + ":" + bySec.ToString("D2");
		
		gameObject.SetActive(true);
	}
}
