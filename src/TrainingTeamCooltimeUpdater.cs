/*
 * Shows one team training's cooldown as a slider and an hh:mm:ss label. In NORMAL state it reads
 * the remaining time each frame from the team training list entry that SetData pointed it at. Once
 * the time runs out, it sends MessageString with its training kind to TargetObject. In RESET
 * state, set after a paid reset, it fills the slider to full within a second, spawns a reset
 * effect and returns to NORMAL. Each enable starts it in NORMAL.
 */
using UnityEngine;

public class TrainingTeamCooltimeUpdater : MonoBehaviour
{
	[SerializeField] private GameObject TargetObject;
	[SerializeField] private string MessageString;
	[SerializeField] private UISlider sliderGage;
	[SerializeField] private GameObject objectResetButton;
	[SerializeField] private UILabel labelRestTime;
	private float nOriginTimeSecond;
	private int nDataIndex;
	[SerializeField] private Constant.TEAM_TRAINING_KIND eTrainingType = Constant.TEAM_TRAINING_KIND.TEAM_TRAINING_KIND_ATTACK;
	public enum E_STATE
	{
		NORMAL = 0,
		RESET  = 1
	}
	private E_STATE eCurState;

	void OnEnable()
	{
		UpdateState(E_STATE.NORMAL);
	}

	void Update()
	{		
		if (!gameObject.activeSelf)
		{
			return;
		}

		if (eCurState == E_STATE.NORMAL)
		{
			TeamTrainingInfo pInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.m_lTeamTrainingList[nDataIndex];
			float fRestTime = (float)pInfo.GetCooldownTS().TotalSeconds;
			// Fraction already elapsed, e.g. an origin of 3600 s with 900 s left gives (3600 -
			// 900) / 3600 = 0.75.
			float fValue = (nOriginTimeSecond - fRestTime) / nOriginTimeSecond;
			sliderGage.sliderValue = fValue;

			// Splits the remaining seconds, e.g. 3725 s shows as 01:02:05.
			byte nHour = (byte)(fRestTime / 3600f);
			byte nMin = (byte)((fRestTime % 3600f) / 60f);
			byte nSec = (byte)((fRestTime % 3600f) % 60f);
			labelRestTime.text = nHour.ToString("D2") + ":" + nMin.ToString("D2") + ":" + nSec.ToString("D2");
						
			if(fRestTime <= 0)
			{				
				// Sent on every frame while the remaining time stays at or below zero, until the
				// receiver disables this object.
				TargetObject.SendMessage(MessageString, eTrainingType);				
			}
		}
		else if (eCurState == E_STATE.RESET)
		{
			// Starts from the current elapsed fraction, so the fill takes at most one second.
			sliderGage.sliderValue += Time.deltaTime;
		
			// A TimeSpan tick is 100 ns, so one second is 10,000,000 ticks. The shown time is the
			// origin times the unfilled share, e.g. 3600 s at 0.75 gives 900 s.
			System.TimeSpan resetTimeRestSpan = new System.TimeSpan(10000000 * (long)(nOriginTimeSecond * (1 - sliderGage.sliderValue)));
			labelRestTime.text = UITimeSpanExtension.ToStringDHMS(resetTimeRestSpan);
			
			if (sliderGage.sliderValue >= 1.0f)
			{
				CreateResetEffect();
				UpdateState(E_STATE.NORMAL);			
			}
		}
	}

	void CreateResetEffect()
	{
		GameObject pInstance = Instantiate(Resources.Load("Prefabs/ResetEffect")) as GameObject;
		pInstance.transform.parent = transform.parent;
		pInstance.transform.localScale = Vector3.one;
		pInstance.transform.localPosition = new Vector3(0, 0, -10f);
	}


	public void SetData(int DataIndex, float OriginTime)
	{
		nDataIndex = DataIndex;
		nOriginTimeSecond = OriginTime;
	}

	public void UpdateState(E_STATE _eState )
	{
		eCurState = _eState;
	}
}
