/*
 * A singleton that owns every per-user state object: profile, team, PvE, PvP, leagues, friends,
 * finance, news, records, gift box, options and inventory. All of them are created once in the
 * constructor. Other code reaches this state through Singleton<UserManager>.UniqueInstance. That
 * is also how UserInfo recognises itself as the active profile and borrows PveInfo. On top of this
 * state the manager offers friend lookups and a per-frame cooldown dispatch. It also provides a
 * PvE entry check that shows message boxes and routes to other scenes, rescheduling of local
 * notifications, and outgoing request packets.
 */
using System.Collections.Generic;
using NetworkModule;
using Protocol;
using UnityEngine;
using F1Logger;
using System;

/// <summary>
/// 유저의 모든 것을 종합하는 메니저, 해당 사용자의 인증 고유 번호를 가진다.
/// </summary>
public class UserManager : Singleton<UserManager>
{
	/// <summary>
	/// Read and cleared in a single step by GetFriendlyMatchAutoFlag.
	/// </summary>
	public bool bFriendlyMatchAutoFlag = false;

	public LeagueRankLastSeason leagueRankLastSeason;

	/// <summary>
	/// Set to the training-team sub-menu when CheckEnterPossiblePvE finds a player whose contract
	/// has expired.
	/// </summary>
	public MobileSubMenu MoShortcutTeamManage;

	/// <summary>
	/// UserInfo must exist before TeamInfo, because TeamInfo is constructed around it.
	/// </summary>
	public UserManager()
	{
		UserInfo = new UserInfo();
		TeamInfo = new TeamInfo(UserInfo);
		PveInfo = new PVEInfo();
		PvpInfo = new PVPInfo();
		FriendLeagueInfo = new FriendLeagueInfo();
		LeagueInfo = new LeagueInfo();
		Friends = new List<FriendInfo>();
		financeInfo = new FinanceInfo();
		freeDataManager = new FreeDataManager();
		leagueRankLastSeason = new LeagueRankLastSeason();
		NewsInfo = new NewsInfo();
		recordInfo = new MatchRecord();
		cumulativeRecord = new CumulativeRecord();
		GiftBoxManager = new GiftBoxManager();

		optionManager = new OptionManager();
		inventoryManager = new InventoryManager();

		// Replaces the static dictionary each time an instance is constructed, which drops any
		// cached images.
		facebookFriendImages = new Dictionary<string, Texture>();

		MobileData = new MobileData();
	}

	/// <summary>
	/// Static, so it is shared by every instance and outlives any single one.
	/// </summary>
	public static Dictionary<string, Texture> facebookFriendImages = new Dictionary<string, Texture>();

	/// <summary>
	/// 유저 정보 읽기 전용
	/// </summary>
	public UserInfo UserInfo { get; set; }

	/// <summary>
	/// 팀 정보 읽기 전용
	/// </summary>
	public TeamInfo TeamInfo { get; set; }

	/// <summary>
	/// PVE 정보 읽기 전용
	/// </summary>
	public PVEInfo PveInfo { get; set; }


	/// <summary>
	/// PVP 정보 읽기 전용
	/// </summary>
	public PVPInfo PvpInfo { get; set; }

	/// <summary>
	/// LEAGUE 정보 읽기 전용
	/// </summary>
	public LeagueInfo LeagueInfo { get; set; }

	/// <summary>
	/// FRIENDLeague 정보 읽기 전용
	/// </summary>
	public FriendLeagueInfo FriendLeagueInfo { get; set; }

	/// <summary>
	/// FriendInfo 정보 읽기 전용
	/// </summary>
	public List<FriendInfo> Friends { get; set; }

	/// <summary>
	/// 자금 정보 읽기 전용
	/// </summary>
	public FinanceInfo financeInfo { get; set; }

	/// <summary>
	/// 프리 데이터 정보 읽기 전용
	/// </summary>
	public FreeDataManager freeDataManager { get; set; }

	/// <summary>
	/// 뉴스정보 읽기전용
	/// </summary>
	public NewsInfo NewsInfo { get; set; }

	/// <summary>
	/// 경기전적 정보 읽기전용
	/// </summary>
	public MatchRecord recordInfo { get; set; }

	/// <summary>
	/// 개인기록 정보 읽기전용
	/// </summary>
	public CumulativeRecord cumulativeRecord { get; set; }

	/// <summary>
	/// 선물상자(통합 우편) 읽기전용
	/// </summary>
	public GiftBoxManager GiftBoxManager { get; set; }

	/// <summary>
	/// 유저 정보 습득
	/// </summary>
	/// <returns></returns>
	public UserInfo GetUserInfo()
	{
		return UserInfo;
	}

	/// <summary>
	/// 각종 쿨타임을 업데이트 한다.
	/// </summary>
	public void UpdateCool()
	{
		// UserInfo's countdown subtracts Time.deltaTime, so this is expected to run once per
		// frame.
		TeamInfo.UpdateCool();
		UserInfo.UpdateCool();
	}

	/// <summary>
	/// 이름 길이 체크 및 변경
	/// </summary>
	/// <param name="name"></param>
	/// <param name="nLength"></param>
	public void CheckNameLength(ref string name, int nLength)
	{
		// Keeps nLength-1 characters and appends "...". For example, "Manchester" with nLength 8
		// becomes "Manches...", which is 10 characters long.
		if (name.Length >= nLength)
		{
			name = name.Remove(nLength - 1);
			name = name + "...";
		}
	}

	/// <summary>
	/// 선수srl 2중 체크
	/// </summary>
	/// <param name="pInfo"></param>
	/// <param name="other"></param>
	/// <returns></returns>
	public bool CheckPlayerSrlNotEqual(PlayerInfo pInfo, Collider other)
	{
		// A null on either side counts as "not equal" and returns true.
		if (pInfo == null || other == null)
		{
			return true;
		}

		// Only a DragTempitem component is compared; a collider without one also returns true.
		DragTempitem pDragTempitem = other.gameObject.GetComponent<DragTempitem>();
		if (pDragTempitem != null && pInfo.nPlayerSrl == pDragTempitem.nPlayerSrl)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// 나에게 등록한 사용자 체크
	/// </summary>
	/// <param name="nCSN"></param>
	/// <returns></returns>
	public bool FindMyFriendList(int nCSN)
	{
		// Linear scan that stops at the first friend whose CSN matches.
		for (int i = 0; i < Friends.Count; i++)
		{
			if (Friends[i].m_nCSN == nCSN)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns null when no friend has the CSN.
	/// </summary>
	public FriendInfo FindFriend(int nCSN)
	{
		for (int i = 0; i < Friends.Count; i++)
		{
			if (Friends[i].m_nCSN == nCSN)
			{
				return Friends[i];
			}
		}

		return null;
	}


	public OptionManager optionManager;

	public List<CFriendInviteInfo> SendInviteFriends = new List<CFriendInviteInfo>();
	public List<CFriendInviteInfo> ReceiveInviteFriends = new List<CFriendInviteInfo>();
	public List<CFriendRequestItem> ReceiveRequestItem = new List<CFriendRequestItem>();

	public InventoryManager inventoryManager;


	#region MobileData
	public MobileData MobileData { get; set; }
	#endregion

	// 해당 Object를 가지고 있는지에 대한 여부
	public bool HasJersey(int nJerseyId)
	{
		// Fetches a fresh list from freeDataManager on each call.
		List<int> MyJerseyList = freeDataManager.GetMyJerseyList(true);
		return MyJerseyList.Contains(nJerseyId);
	}
	public bool HasEmblem(int nEmblemId)
	{
		List<int> MyEmblemList = freeDataManager.GetMyEmblemList();
		return MyEmblemList.Contains(nEmblemId);
	}

	// Dateline check
	public void CheckChangedDate(int n)
	{
		F1Logger.Logger.Log("[UserManaver::CheckChangedDate]");

		// The packet carries only the opcode; the argument is not sent.
		OutPacket oPacket = new OutPacket(ECLIENTINTER.CI_CheckChangedDate);
		NetworkManager.UniqueInstance.SendPacket(oPacket);

	}
	public void UpdateStamina(int n)
	{
		F1Logger.Logger.Log("[UserManaver::CheckChangedDate]");

		// Sends a packet carrying only the CI_UpdateStamina opcode.
		OutPacket oPacket = new OutPacket(ECLIENTINTER.CI_UpdateStamina);
		NetworkManager.UniqueInstance.SendPacket(oPacket);

	}
	void OnMoGotoTeamManageScene()
	{
		// Message box callback that opens the team management screen.
		UtilObject.UniqueInstance.CheckChangeInformation("TeamManage");
	}

	// PvE
	public bool CheckEnterPossiblePvE()
	{
		// Sorting reorders the shared team list in place. The first 18 entries are treated as the
		// match squad, and fewer than 18 players refuses entry.
		List<PlayerInfo> lPlayer = Singleton<UserManager>.UniqueInstance.TeamInfo.m_lPlayerList;
		lPlayer.SortPlayers();
		// String table IDs for the market-locked, contract-expired and match-within-5-minutes
		// messages.
		int nStringPlayerID = 60214,
		nStringPlayerExpireID = 60215,
		nStringPlayerTimer5Min = 60218;
		const int nPlayerCount = 18;
		if (lPlayer.Count < nPlayerCount)
		{
			return false;
		}
		// Each squad player is checked for a market lock first, then for contract expiry. The
		// first failure shows one message and stops.
		for (int i = 0; i < nPlayerCount; i++)
		{
			if (lPlayer[i].ePlayerLock == PlayerInfo.E_LOCK_TYPE.MARKET)
			{
				PlayerInfo pInfo = lPlayer[i];
				string sPosition = PlayerFieldPosition.PositionName(pInfo.Position);
				F1Logger.Logger.LogWarning(string.Format("PvE Player List -> {0}, {1} Market Player", pInfo.nPlayerSrl, pInfo.caConstAttr.sLastName));

				Util.AddMessageBox(
					string.Format(
						Singleton<StringTable>.UniqueInstance.GetString(nStringPlayerID),
						sPosition,
						pInfo.caConstAttr.sFirstName,
						pInfo.caConstAttr.sLastName
						),
						MessageBox.TYPE.OK,
						null,
						null,
						null
						);
				return false;
			}
			int nTime = lPlayer[i].GetRemainContractDay();
			// Zero or fewer remaining contract days counts as expired. Confirming the message box
			// jumps to team management.
			if (nTime <= 0)
			{
				PlayerInfo pInfo = lPlayer[i];
				string sPosition = PlayerFieldPosition.PositionName(pInfo.Position);
				F1Logger.Logger.LogWarning(string.Format("PvE Player List -> {0}, {1} Expire Player", pInfo.nPlayerSrl, pInfo.caConstAttr.sLastName));

				string sMsg = string.Format(
						Singleton<StringTable>.UniqueInstance.GetString(nStringPlayerExpireID),
						sPosition,
						pInfo.caConstAttr.sFirstName,
						pInfo.caConstAttr.sLastName
						);
				Util.AddMessageBox(sMsg, MessageBox.TYPE.OK, OnMoGotoTeamManageScene, null, null);

				MoShortcutTeamManage = MobileSubMenu._TrainingTeam;

				return false;
			}
		}

		TFTourStage fStageInfo = null;
		// A nonzero all-star stage ID takes priority over the selected city and is resolved by
		// key.
		if (Singleton<UserManager>.UniqueInstance.PveInfo.nAllStarStageID != 0)
		{
			fStageInfo = Singleton<TFPermanentData>.UniqueInstance.GetTourStageKey(Singleton<UserManager>.UniqueInstance.PveInfo.nAllStarStageID);
		}
		else
		{
			fStageInfo = Singleton<TFPermanentData>.UniqueInstance.GetTourStage(Singleton<UserManager>.UniqueInstance.PveInfo.SelectedCityId);
		}
		if (fStageInfo == null)
		{
			Debug.LogError("TFTourStage is Null");
			return false;
		}
		// Not enough energy offers a cancellable box whose confirm action opens the shop.
		if (fStageInfo.nConsumeEnergy > Singleton<UserManager>.UniqueInstance.UserInfo.Energy)
		{
			Util.AddMessageBox(60217, MessageBox.TYPE.OK_CANCEL, OnGotoShopPage, null, null);
			return false;
		}

		SingleLeague m = Singleton<UserManager>.UniqueInstance.PvpInfo.GetNextMatch();
		if (m != null)
		{
			DateTime dNM = m.stMatchTime;
			TimeSpan ts = dNM - ServerTimer.Now;
			// A match less than five minutes away, or already past, blocks entry. For example, 4
			// minutes 30 seconds gives 4.5, so the check refuses.
			if (ts.TotalMinutes < 5)
			{
				Util.AddMessageBox(nStringPlayerTimer5Min, MessageBox.TYPE.OK);
				return false;
			}
		}

		return true;
	}

	void OnGotoShopPage()
	{
		// The tab is set before the scene change so the shop opens on recovery items.
		Singleton<ShopManager>.UniqueInstance.eSelectTab = ShopUIController.E_TAB_TYPE_DETAIL.RECOVERY;
		UtilObject.UniqueInstance.CheckChangeInformation("Shop");
	}

	public void UpdateNotifications()
	{
		// Cancelling first avoids duplicate alarms when rescheduling, and also clears them when
		// notifications are off.
		FFNotificationController.UniqueInstance.CancelNotifications();

		if (optionManager.GetOption(option.E_TYPE.NOTIFICATIONS) == 1) // turned off
		{
			return;
		}

		this.UserInfo.UpdateNotifications();
		this.PvpInfo.UpdateNotifications();
		financeInfo.UpdateNotifications();
	}

	public int GetRemainingFriendlyMatchCount()
	{
		// Remaining count is the daily limit minus m_nArg2, floored at 0. A limit of 5 with 3 used
		// gives 2, and 7 used gives 0. Missing free data gives 0.
		FreeData freeData = freeDataManager.GetFreeData(FreeData.E_ID.FRIENDLY_MATCH_IN_A_DAY);
		if (freeData != null)
			return Mathf.Max(0, Singleton<TFSettingManager>.UniqueInstance.GetFriendlyMatchCountPerDay() - freeData.m_nArg2);

		return 0;
	}

	public bool GetFriendlyMatchAutoFlag()
	{
		// Consumes the flag, so the next call returns false until it is set again.
		bool flag = bFriendlyMatchAutoFlag;
		bFriendlyMatchAutoFlag = false;

		return flag;
	}
}
