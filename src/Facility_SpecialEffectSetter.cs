/*
 * Shows a facility special-effect button with a cooldown text and fill gauge, for either the youth
 * academy or the fitness center. UpdateUI must run first: it stores the sub type, picks the
 * fitness-center facility, sets the icon and button state, and turns the per-frame countdown on or
 * off through bIsUpdateCool. Update then reads the remaining seconds each frame, from the user
 * info or from the chosen facility, and hands them to SetRemainCooltime, which writes the label
 * and gauge. OnPressActive either opens the youth player panel or asks for confirmation before
 * OnSendGetItem sends the item request packet.
 */
using UnityEngine;
using NetworkModule;
using Protocol;

public class Facility_SpecialEffectSetter : MonoBehaviour
{
	public Facility_YouthPlayerController pYouthSetter;
	public Constant.FACILITY_SUB_TYPE eSubType = Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_YOUTH_ACADEMY;
	/// <summary>
	/// Assigned only in UpdateUI; Update dereferences it in the fitness-center branch, so UpdateUI
	/// with that type must have found a facility first.
	/// </summary>
	CFacility		pFitnessCenter;
	public UILabel	labelRemainTime;
	public UISprite	spriteRemainGage;
	public UIImageButton	buttonActive;
	public UISprite spriteIcon;
	public UILabel labelItemCount;
	public GameObject objectCount;
	/// <summary>
	/// Gate for Update; UpdateUI sets it true only when the matching effect count is positive (and,
	/// for the fitness center, a facility was found).
	/// </summary>
	private bool bIsUpdateCool = false;

	/// <summary>
	/// Full cooldown lengths in seconds, used as the denominator of the gauge rate: fItemOriginTime
	/// for the fitness center, fYouthOriginTime for the youth academy.
	/// </summary>
	private float fItemOriginTime = 604800f;
	private float fYouthOriginTime = 2592000f;

	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(gameObject.activeSelf == false)
		{
			return;
		}

		if(bIsUpdateCool == false)
		{
			return;
		}

		System.DateTime techinalTime = ServerTimer.Now;
		float remainTime = 0f;
		if(eSubType == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_YOUTH_ACADEMY)
		{
			remainTime = Singleton<UserManager>.UniqueInstance.UserInfo.nYouthAcademyRefrashTime;
			// Adding the seconds to now and subtracting now again gives a span equal to
			// remainTime, so zero or negative time skips the redraw and, in this branch, the label
			// keeps its last value.
			System.DateTime remainDateTime = techinalTime.AddSeconds(remainTime);
			System.TimeSpan resultSpan = remainDateTime - techinalTime;
			if(resultSpan.TotalSeconds > double.Epsilon)
			{
				SetRemainCooltime(remainTime, resultSpan);
			}
		}
		else if(eSubType == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_FITNESS_CENTER)
		{
			remainTime = pFitnessCenter.m_nSpecialEffectCooldown;
			System.DateTime remainDateTime = techinalTime.AddSeconds(remainTime);
			System.TimeSpan resultSpan = remainDateTime - techinalTime;
			if(resultSpan.TotalSeconds > double.Epsilon)
			{
				SetRemainCooltime(remainTime, resultSpan);
			}
			else
			{
				// At zero cooldown the button and full icon color are restored once, and the label
				// and gauge show a finished state.
				if(buttonActive.isEnabled == false)
				{
					buttonActive.isEnabled = true;
					spriteIcon.color = new Color(1f, 1f, 1f);
				}
				labelRemainTime.text = "00:00";
				
				spriteRemainGage.fillAmount = 1f;
			}
		}
	}

	/// <summary>
	/// Gauge rate is the elapsed share of the full cooldown, e.g. a fitness-center remainder of
	/// 302400 gives (604800 - 302400) / 604800 = 0.5.
	/// </summary>
	void SetRemainCooltime(float _fTime, System.TimeSpan resultSpan)
	{
		float remainTime = _fTime;
		float rate = 0f;
		if(eSubType == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_YOUTH_ACADEMY)
			rate = (fYouthOriginTime - remainTime) / fYouthOriginTime;
		else if(eSubType == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_FITNESS_CENTER)
			rate = (fItemOriginTime - remainTime) / fItemOriginTime;

		// These are span components, not totals, so only the largest nonzero unit is shown.
		int day = resultSpan.Days;
		int hour = resultSpan.Hours;
		int minute = resultSpan.Minutes;
		int second = resultSpan.Seconds;
		
		// Example: 3700 seconds gives day 0 and hour 1, so the label is "1" plus the string for ID
		// 91000174; 125 seconds gives "02:05".
		if(day > 0)
		{
			labelRemainTime.text = Util.GetCombineString(new string[]{day.ToString(), StringTable.Get(60002001)});
		}
		else if(hour > 0)
		{
			labelRemainTime.text = Util.GetCombineString(new string[]{hour.ToString(), StringTable.Get(91000174)});
		}
		else
		{
			labelRemainTime.text = Util.GetCombineString(new string[]{minute.ToString("D2"), ":", second.ToString("D2")});
		}
		
		spriteRemainGage.fillAmount = rate;
	}

	public void UpdateUI(Constant.FACILITY_SUB_TYPE eType)
	{
		eSubType = eType;

		TeamInfo pTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		if(eSubType == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_YOUTH_ACADEMY)
		{
			// The countdown runs only while the youth-player effect sum is positive, but the
			// button stays enabled either way.
			int nCount = pTeamInfo.GetEffectValueSumFromFacility(Constant.FACILITY_EFFECT.FACILITY_EFFECT_YOUTH_PLAYER_COUNT);
			if(nCount > 0)
			{
				bIsUpdateCool = true;
			}
			else
			{
				bIsUpdateCool = false;
			}
			
			buttonActive.isEnabled = true;
			spriteIcon.spriteName = "special effect_youth";
			spriteIcon.color = new Color(1f, 1f, 1f);
			objectCount.SetActive(false);
		}
		else if(eSubType == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_FITNESS_CENTER)
		{
			// Every matching sub facility whose upgrade has finished (remaining time at or below
			// zero) overwrites the field, so the last one wins; the field is not cleared
			// beforehand.
			var pSubIdList = Singleton<UserManager>.UniqueInstance.TeamInfo.m_mFacilitySubList[2];
			foreach(var pSubIdPair in pSubIdList)
			{
				CFacility pSubInfo = pSubIdPair.Value;
				if(pSubInfo.m_pData.nFacilityType == Constant.FACILITY_TYPE.FACILITY_TYPE_SUB &&
					pSubInfo.m_pData.nSubType == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_FITNESS_CENTER)
				{
					System.DateTime techinalTime = ServerTimer.Now;
					System.DateTime destineDateTiem = techinalTime.AddSeconds(pSubInfo.m_nUpgradRemainTime);
					if(destineDateTiem <= techinalTime)
					{			
						pFitnessCenter = pSubInfo;	
					}
				}
			}

			if(pFitnessCenter == null)
			{
				bIsUpdateCool = false;
				return;
			}

			// The effect sum becomes the item count label and gates the countdown.
			int nCount = pTeamInfo.GetEffectValueSumFromFacility(Constant.FACILITY_EFFECT.FACILITY_EFFECT_GIVE_INJURY_RECOVERY_ITEM);
			if(nCount > 0)
			{
				labelItemCount.text = nCount + string.Empty;
				bIsUpdateCool = true;
			}
			else
			{
				bIsUpdateCool = false;
			}
			
			float remainTime = pFitnessCenter.m_nSpecialEffectCooldown;
			// The button is disabled and the icon dimmed while the cooldown is above zero; Update
			// reenables it when it reaches zero.
			if(remainTime > 0.0f)
			{
				buttonActive.isEnabled = false;
				spriteIcon.color = new Color(0.3f, 0.3f, 0.3f);
			}
			else
			{
				buttonActive.isEnabled = true;
				spriteIcon.color = new Color(1f, 1f, 1f);
			}   
			
			spriteIcon.spriteName = "special effect_emergency";
			objectCount.SetActive(true);		
		}
	}
	
	public void OnPressActive()
	{
		if(eSubType == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_YOUTH_ACADEMY)
		{
			pYouthSetter.gameObject.SetActive(true);
			pYouthSetter.UpdateUI();
		}
		else if(eSubType == Constant.FACILITY_SUB_TYPE.FACILITY_SUB_TYPE_FITNESS_CENTER)
		{
			// OnSendGetItem runs only if the user confirms with OK.
			Util.AddMessageBox("Do you want to get some item?", MessageBox.TYPE.OK_CANCEL, OnSendGetItem, null, null);
		}
	}
	
	public void OnSendGetItem()
	{
		OutPacket packet = new OutPacket(ECLIENTINTER.CI_GetFacilityItem);
		packet.Encode4(2);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, EINTERCLIENT.NUM_IC);
	}
}
