/*
 * Decodes the signed-in account's profile from a server packet into UserInfo, along with small
 * records for team and individual training cooldowns. Decodefrom reads every field in a fixed
 * order, so the reads must match the server's layout exactly. The currency setters it calls report
 * changes to the UI. It also fills the PVEInfo object owned by UserManager. The remaining helpers
 * derive values from the decoded state: manager experience progress, beginner status,
 * affordability checks, and local notifications scheduled from the registration time.
 */
using System.Text;
using System;
using F1Logger;
using NetworkModule;
using Protocol;
using UnityEngine;

/// <summary>
/// A team training entry: its ID plus the absolute time its cooldown ends.
/// </summary>
public class TeamTrainingInfo
{
	public int TrainingID { get; set; }

	public DateTime cooldownDateTime;

	/// <summary>
	/// Reads a 4-byte ID, then an 8-byte delay that ServerTimer turns into an absolute end time.
	/// The delay passes through a float before being cast back to long.
	/// </summary>
	public void DecodeFrom(InPacket iPacket)
	{
		TrainingID = (int)iPacket.Decode4();
		float delay = (long)iPacket.Decode8();

		cooldownDateTime = ServerTimer.GetCooldownDateTime((long)delay);
	}

	/// <summary>
	/// Returns END when the permanent data table has no entry for TrainingID.
	/// </summary>
	public Constant.TEAM_TRAINING_KIND GetKind()
	{
		Constant.TEAM_TRAINING_KIND _eKind = Constant.TEAM_TRAINING_KIND.END;

		TFTeamTraining pInfo = Singleton<TFPermanentData>.UniqueInstance.GetTeamTrainingInfo(TrainingID);
		if (pInfo != null)
			_eKind = (Constant.TEAM_TRAINING_KIND)pInfo.nKind;

		return _eKind;
	}
	/// <summary>
	/// The result goes negative once the cooldown has passed.
	/// </summary>
	public TimeSpan GetCooldownTS()
	{
		return cooldownDateTime - ServerTimer.Now;
	}
}

/// <summary>
/// Same packet layout as the team training record, but looked up in the individual training table.
/// </summary>
public class IndividualTrainingInfo
{
	public int TrainingID { get; set; }

	public DateTime cooldownDateTime;

	public void DecodeFrom(InPacket iPacket)
	{
		TrainingID = (int)iPacket.Decode4();
		float delay = (long)iPacket.Decode8();

		cooldownDateTime = ServerTimer.GetCooldownDateTime((long)delay);
	}

	public Constant.INDIVIDUAL_TRAINING_KIND GetKind()
	{
		Constant.INDIVIDUAL_TRAINING_KIND _eKind = Constant.INDIVIDUAL_TRAINING_KIND.END;

		TFIndividualTraining pInfo = Singleton<TFPermanentData>.UniqueInstance.GetIndividualTrainingInfo(TrainingID);
		if (pInfo != null)
			_eKind = (Constant.INDIVIDUAL_TRAINING_KIND)pInfo.nKind;

		return _eKind;
	}

	public TimeSpan GetCooldownTS()
	{
		return cooldownDateTime - ServerTimer.Now;
	}
}

/////////////////////////////////////////////////////////////////////////////
//	클라이언트 전체 유저 정보 컨테이너
/////////////////////////////////////////////////////////////////////////////
public class UserInfo : BaseManagerInfo
{
	// 친선
	uint friendPoint;
	// 체력
	uint energy;
	/// <summary>
	/// Starts at the server time when the object is constructed, until Decodefrom replaces it.
	/// </summary>
	DateTime	energyRemainDateTime = ServerTimer.Now;
	// 회복시간
	public DateTime StaminaUpdateTime { get; set; }
	// 포인트
	uint point;
	// 캐쉬
	uint cash;

	/// <summary>
	/// Indexed by Constant.LEAGUE_TYPE; Decodefrom fills it from the packet.
	/// </summary>
	public long[] nLeagueID = new long[5];

	// 클리어 단계
	public PVEInfo pPVEInfo;

	public byte btPVPManagerExpBonusPercent;
	public byte btPVPIncomeBonusPercent;

	public int[] nGetFreeYouthPlayerID = new int[2];
	/// <summary>
	/// Counted down in seconds by UpdateCool, using Time.deltaTime.
	/// </summary>
	public float nYouthAcademyRefrashTime = 0;

	public DateTime dtRegTime;
	public DateTime dtLoginTime = DateTime.Now;

	public bool fBeginnerScheduleCheck = false;

	public string strFacilityName;
	public string strLatestTime;


	// 계정 고유 번호
	public int CSN { get; set; }
	// 계정 고유 ID
	public string StrAccountName { get; set; }
	// 매니저 레벨
	public uint ManagerLevel { get; set; }
	// 경험치
	public uint Exp { get; set; }
	// 친선 포인트
	public uint FriendPoint
	{
		get { return friendPoint; }
		// Only the instance held by UserManager reports a nonzero diff. The uint subtraction
		// wraps, and the cast to int recovers the sign in an unchecked context: going from 100 to
		// 90 gives 4294967286, which casts to -10.
		set
		{
			int diff = 0;
			if (this == Singleton<UserManager>.UniqueInstance.UserInfo)
				diff = (int)(value - friendPoint);

			friendPoint = value;
			Util.UpdateUIUserInfoSetter(Constant.E_USERINFO_SETTER.FRIEND_POINT, diff);
		}
	}
	// 에너지(활력)
	public uint Energy
	{
		get { return energy; }
		set
		{
			energy = value;
			// Searches the scene for an EnergySetter on every assignment; if none exists, only the
			// field changes.
			EnergySetter pEnergySetter = UnityEngine.Object.FindObjectOfType(typeof(EnergySetter)) as EnergySetter;
			if (pEnergySetter != null)
			{
				pEnergySetter.Set(true);
			}
		}
	}

	// 에너지(활력) 회복 시간
	public DateTime EnergyRemainDateTime
	{
		get { return energyRemainDateTime; }
		set
		{
			energyRemainDateTime = value;
			EnergySetter pEnergySetter = UnityEngine.Object.FindObjectOfType(typeof(EnergySetter)) as EnergySetter;
			if (pEnergySetter != null)
			{
				pEnergySetter.Set(true);
			}
		}
	}

	// 포인트
	public uint Point
	{
		get { return point; }
		set
		{
			// Same diff rule as FriendPoint: nonzero only for UserManager's own UserInfo.
			int diff = 0;
			if (this == Singleton<UserManager>.UniqueInstance.UserInfo)
				diff = (int)(value - point);

			point = value;
			Util.UpdateUIUserInfoSetter(Constant.E_USERINFO_SETTER.POINT, diff);
		}
	}
	// 캐쉬
	public uint Cash
	{
		get { return cash; }
		set
		{
			// Same diff rule as FriendPoint and Point.
			int diff = 0;
			if (this == Singleton<UserManager>.UniqueInstance.UserInfo)
				diff = (int)(value - cash);

			cash = value;
			Util.UpdateUIUserInfoSetter(Constant.E_USERINFO_SETTER.CASH, diff);
		}
	}

	// 구단주 사진
	public Texture UserPhoto { get; set; }
	// 리그 레벨
	public uint LeagueLevel { get; set; }
	// 현재 포메이션 번호
	public byte nCurrentFormationNum { get; set; }
	// 스타 선수 번호
	public long nStarPlayerSrl { get; set; }

	// 현재 국가
	public ushort nCurrentCountryID { get; set; }

	// 최근 뉴스 번호
	public long nLastNewsSerial { get; set; }

	// 팬 숫자
	public int nFanBaseCount { get; set; }
	public int nFanTotalCount { get; set; }

	// 최대 관중 수
	public int nMaxSpectator { get; set; }
	public int nAddFacilitySpectatorPercent { get; set; }

	public bool IsSleepUser { get; set; }

	/// <summary>
	/// Each Decode call advances the packet. Because the properties are assigned through their
	/// setters, decoding also fires the UI refreshes for friend points, energy, points and cash.
	/// </summary>
	public void Decodefrom(InPacket iPacket)
	{
		CSN = (int)iPacket.Decode4();
		StrAccountName = iPacket.DecodeStr();
		Nationality = (int)iPacket.Decode4();
		TeamEmblem = (int)iPacket.Decode4();
		nHomeJersey = (int)iPacket.Decode4();
		nAwayJersey = (int)iPacket.Decode4();
		StrTeamName = iPacket.DecodeStr();
		TeamStatForDisplay = iPacket.Decode4();
		nCurrentFormationNum = iPacket.Decode1();
		nStarPlayerSrl = (long)iPacket.Decode8();
		StrManagerName = iPacket.DecodeStr();
		ManagerLevel = iPacket.Decode4();
		FriendPoint = iPacket.Decode4();
		Energy = iPacket.Decode4();
		Point = iPacket.Decode4();
		Exp = iPacket.Decode4();
		Cash = iPacket.Decode4();
		// ServerTimer converts the 8-byte delay into an absolute energy recovery time.
		long delay = (long)iPacket.Decode8();
		EnergyRemainDateTime = ServerTimer.GetCooldownDateTime(delay);

		StaminaUpdateTime = iPacket.DecodeDateTime();

		// Six 2-byte values are read and discarded so the later fields stay aligned.
		iPacket.Decode2();
		iPacket.Decode2();
		iPacket.Decode2();
		iPacket.Decode2();
		iPacket.Decode2();
		iPacket.Decode2();

		Debug.Log("Userdata decoded : CSN = " + CSN + " name = " + StrAccountName);

		// Fills the slots from LEAGUETYPE_NORMAL up to index 4 with 4-byte values.
		for (int i = (int)Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL; i < 5; i++)
		{
			nLeagueID[i] = iPacket.Decode4();
		}

		// A zero ID in the normal league slot marks a sleeping user; nothing here sets the flag
		// back to false.
		if (nLeagueID[(int)Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL] == 0)
		{
			IsSleepUser = true;
		}

		LeagueLevel = iPacket.Decode4();

		// 스테이지
		if (pPVEInfo == null)
			pPVEInfo = Singleton<UserManager>.UniqueInstance.PveInfo;

		// pPVEInfo is the same object as UserManager.PveInfo, so clearing it here also clears the
		// shared state. Dictionary.Add throws if the packet repeats an area ID.
		pPVEInfo.dictClearTourMap.Clear();
		int cnt = (int)iPacket.Decode4();
		for (int i = 0; i < cnt; i++)
		{
			int areaid = (int)iPacket.Decode4();
			int stageid = (int)iPacket.Decode4();
			pPVEInfo.dictClearTourMap.Add(areaid, stageid);
			Debug.Log("stage clear" + areaid + " " + stageid);
		}

		// Maps each stage ID to a one-byte treasure open count.
		pPVEInfo.dictTreasureOpen.Clear();
		cnt = (int)iPacket.Decode4();
		for (int i = 0; i < cnt; i++)
		{
			int nStageID = (int)iPacket.Decode4();
			byte btCount = iPacket.Decode1();
			pPVEInfo.dictTreasureOpen.Add(nStageID, btCount);
		}

		nCurrentCountryID = iPacket.Decode2();
		nLastNewsSerial = (long)iPacket.Decode8();

		nFanBaseCount = (int)iPacket.Decode4();
		nFanTotalCount = (int)iPacket.Decode4();

		nMaxSpectator = (int)iPacket.Decode4();
		nAddFacilitySpectatorPercent = (int)iPacket.Decode4();

		// 매니저 보너스
		// PVP 보상
		btPVPManagerExpBonusPercent = iPacket.Decode1();
		btPVPIncomeBonusPercent = iPacket.Decode1();

		// 자유로운 유스 선수 생산
		nGetFreeYouthPlayerID[0] = (int)iPacket.Decode4();
		nGetFreeYouthPlayerID[1] = (int)iPacket.Decode4();

		// The 8-byte value is stored as a float seconds counter.
		nYouthAcademyRefrashTime = iPacket.Decode8();

		dtRegTime = iPacket.DecodeDateTime();

		strFacilityName = iPacket.DecodeStr();
		strLatestTime = iPacket.DecodeStr();
	}

	/// <summary>
	/// Does nothing more than ten days after registration, measured on the local clock. Otherwise
	/// it schedules three alarms at 33, 81 and 177 hours after midnight of the registration day.
	/// For example, registering on day D gives the first alarm at 09:00 on day D+1.
	/// </summary>
	public void UpdateNotifications()
	{
		if ((DateTime.Now - dtRegTime).TotalDays > 10.0)
		{
			return;
		}

		var dt = dtRegTime;
		DateTime alarmDate = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0);

		NewbieAlarm[] newbieAlarms = new NewbieAlarm[]
		{
			new NewbieAlarm(33, Singleton<StringTable>.UniqueInstance.GetString(10010)),
			new NewbieAlarm(81, Singleton<StringTable>.UniqueInstance.GetString(10011)),
			new NewbieAlarm(177, Singleton<StringTable>.UniqueInstance.GetString(10012))
		};

		for (int i = 0; i < newbieAlarms.Length; ++i)
		{
			var a = newbieAlarms[i];

			AddNewbieNotification(alarmDate.AddHours(a.intervalHours), a.message);

			// Non-live builds also add a test copy of each alarm. It is set to the hours elapsed
			// since that midnight plus (i+1)/60 hours, so the copies fire 1, 2 and 3 minutes from
			// now. Because the alarm is a struct, changing it leaves the array untouched.
			if (Config.isMobileLive == false)
			{
				var hours = (DateTime.Now - alarmDate).TotalHours;
				a.intervalHours = hours;
				a.intervalHours += (i + 1.0) / 60.0;
				a.message = "[TEST]" + newbieAlarms[i].message;

				AddNewbieNotification(alarmDate.AddHours(a.intervalHours), a.message);
			}
		}
	}

	/// <summary>
	/// Times already in the past are dropped, so alarms that have expired are never scheduled.
	/// </summary>
	void AddNewbieNotification(DateTime alarmTime, string message)
	{
		if (alarmTime > DateTime.Now)
		{
			FFNotificationController.UniqueInstance.AddNotification(alarmTime, message);
		}
	}

	/// <summary>
	/// Compares the balance that matches the item's price type against its cost; any other price
	/// type returns false.
	/// </summary>
	public bool HasEnoughMoney(ItemInfo pItemInfo)
	{
		if (pItemInfo.ePriceType == ItemInfo.E_PRICE_TYPE.CASH)
		{
			return Cash >= pItemInfo.GetCost() ? true : false;
		}
		else if (pItemInfo.ePriceType == ItemInfo.E_PRICE_TYPE.POINT)
		{
			return Point >= pItemInfo.GetCost() ? true : false;
		}
		else if (pItemInfo.ePriceType == ItemInfo.E_PRICE_TYPE.FP)
		{
			return FriendPoint >= pItemInfo.GetCost() ? true : false;
		}

		return false;
	}

	/// <summary>
	/// May end slightly below zero, after which it stops decreasing.
	/// </summary>
	public void UpdateCool()
	{
		if (nYouthAcademyRefrashTime > 0)
			nYouthAcademyRefrashTime -= Time.deltaTime;
	}

	public bool IsBeginner()
	{
		// Measured on the server clock; a gap of exactly 1.0 days still counts as a beginner.
		TimeSpan ts = ServerTimer.Now - dtRegTime;
		if (ts.TotalDays > 1.0)
		{
			return false;
		}

		return true;
	}

	// 현재 리그에 속한 상태인가?
	public bool IsNoLeague()
	{
		// Uses the same zero test that sets IsSleepUser during decoding.
		return (nLeagueID[(int)Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL] == 0) ? true : false;
	}

	#region delegate methods

	public float GetManagerExpPercentSlideValue()
	{
		return GetManagerExpPercentSlideValue((int)ManagerLevel, (int)Exp);
	}

	public float GetManagerExpPercent()
	{
		// Takes 0.05 off the percentage and floors it at 0. A slide value of 0.9996 gives 99.91,
		// which formats as 99.9 rather than 100.
		return Mathf.Max(0f, GetManagerExpPercentSlideValue() * 100 - 0.05f);
	}

	/// <summary>
	/// Progress is (exp minus the accumulated exp at the current level) divided by the next level's
	/// required exp, floored at 0. For example, 1250 exp with 1000 accumulated and 500 needed gives
	/// 0.5. It returns 1 when no next level exists.
	/// </summary>
	public static float GetManagerExpPercentSlideValue(int _nLevel, int _nExp)
	{
		TFManagerExp fInfo_Before = Singleton<TFPermanentData>.UniqueInstance.GetManagerExp(_nLevel);
		TFManagerExp fInfo_cur = Singleton<TFPermanentData>.UniqueInstance.GetManagerExp(_nLevel + 1);

		if (fInfo_cur == null)
		{
			return 1f;
		}

		float fNeedExp = (_nExp - (long)fInfo_Before.nAccExp);

		return Mathf.Max(0f, fNeedExp / fInfo_cur.nNeedExp);
	}

	public string GetManagerExpToString()
	{
		// At max level it falls back to the current level's entry. The text shows Exp over that
		// entry's accumulated exp, with the first number wrapped in colour markup.
		TFManagerExp fInfo_cur = Singleton<TFPermanentData>.UniqueInstance.GetManagerExp((int)ManagerLevel + 1);

		if (fInfo_cur == null)
		{
			fInfo_cur = Singleton<TFPermanentData>.UniqueInstance.GetManagerExp((int)ManagerLevel);
		}

		return string.Format("[ffff00]{0}[-] / {1} ({2:0.#}%)", Exp, fInfo_cur.nAccExp, GetManagerExpPercent());
	}
	#endregion
	/// <summary>
	/// A value type, so the loop in UpdateNotifications changes copies rather than the array
	/// elements.
	/// </summary>
	private struct NewbieAlarm
	{
		public double intervalHours;
		public string message;
		public NewbieAlarm(int aInterval, string aMessage) { intervalHours = aInterval; message = aMessage; }
	};
}
