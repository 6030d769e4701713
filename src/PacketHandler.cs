/*
 * Decodes every server-to-client packet the game handles and applies it to the client's singleton
 * stores, scenes and UI. The constructor binds one handler per EINTERCLIENT code on
 * NetworkManager. Each handler reads fields from the InPacket in exactly the order the server
 * wrote them. It then writes the results into UserManager, TeamInfo, ShopManager, MarketManager
 * and similar singletons, and refreshes whatever UI objects it can find in the loaded scene. Login
 * is a chain: version check, account login, character login with time sync and timers, the DB user
 * dump, then lobby entry, which sends follow-up requests and loads Main. Screens waiting for a
 * reply register on the public Action fields; most of these are one-shot and are cleared by
 * RunPostAction before they run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using NetworkModule;
using Protocol;

/// <summary>
/// The handler keeps no packet state of its own beyond the callback fields and events. All shared
/// state is reached through singletons, so a handler assumes UserManager and its sub-objects
/// already exist when its packet arrives.
/// </summary>
public class PacketHandler : Singleton<PacketHandler>
{
	/// <summary>
	/// Callback fields set by screens that wait for a reply. This field and most of the others are
	/// consumed through RunPostAction, which nulls the field before calling it. Each registration
	/// therefore fires for at most one packet and must be set again for the next one.
	/// </summary>
	public System.Action<long> OnUpdatePlayerAction;
	public System.Action OnAdjustTeamPlayerAction;
	public System.Action OnUpdate;
	/// <summary>
	/// Unlike the one-shot fields, this action is invoked without being cleared. A subscriber keeps
	/// receiving every invite-list packet until it removes itself.
	/// </summary>
	public System.Action OnInviteFriendListResultAction;
	public System.Action OnUpdateFormationAction;
	public System.Action OnUpdateAutosubAction;
	public System.Action OnUpdateOrderAction;
	public System.Action OnMyLeagueInfoAction;
	public System.Action OnFriendLeagueInfoAction;
	public System.Action OnTreasureResultAction;
	public System.Action OnSavePlayerTendencyResultAction;
	public System.Action OnMgrInfoResultAction;
	public System.Action<PlayerInfo> OnPlayerInfoResultAction;
	public System.Action OnMgrInfoScheduleResultAction;
	public System.Action OnBotMgrInfoResultAction;
	/// <summary>
	/// Receives true only when the record packet's flag byte was non-zero and recordInfo was
	/// refreshed. False means recordInfo still holds whatever it held before.
	/// </summary>
	public System.Action<bool> OnMatchRecordAction;
	/// <summary>
	/// This one is also persistent: OnMatchReward invokes it without clearing it. The reward body
	/// is decoded only while a subscriber is present.
	/// </summary>
	public System.Action<RewardInfo> OnMatchRewardAction;
	public System.Action OnNewsListAction;
	/// <summary>
	/// Receives the item ID and the raw result code, where ITEM_ERROR_CODE_BEGIN is the success
	/// value. OnBuyItemResult and the item branch of OnProvideGift both clear the field before
	/// calling it, so one registration gets one answer.
	/// </summary>
	public System.Action<int, ErrorCode.E_TYPE> OnBuyItemResultAction;
	/// <summary>
	/// Fired at the end of OnExitRoom for every exit-room packet, whichever scene branch ran before
	/// it.
	/// </summary>
	public InstantActionEvent OnExitRoomEvent = new InstantActionEvent();
	/// <summary>
	/// Fired by OnRecyclePlayersResponse with the training type and the player serial. The
	/// reception type carried in the same packet is not passed on.
	/// </summary>
	public InstantActionEvent<uint, ulong> OnRecyclePlayerResponseEvent = new InstantActionEvent<uint, ulong>();

	/// <summary>
	/// Binds each incoming packet code to its handler on NetworkManager. This runs once, when the
	/// singleton is first built, so a packet that arrives before then has no handler from this
	/// class. The IC_UseItem entry reaches into Singleton&lt;UserManager&gt; during construction.
	/// </summary>
	public PacketHandler()
	{
		F1Logger.Logger.Log("[PacketHandler] Created");

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_FeatureList,						OnFeatureList);

		// Match-simulation packets are forwarded whole to the MoMatchScreenManager in the loaded
		// scene, when there is one.
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_SimulateStrategy2,				OnSimulateStrategy);   
        MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_FailureStrategy,					OnFailureStrategy);   
        MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_Simulate,							OnSimulate);

        // Login-flow handlers. OnVersionCheck gates OnConnected, OnLogin stores the CSN, and
        // OnPostLogin syncs server time and starts timers. OnDBUser and OnEnterLobby then fill the
        // user state and load Main.
        MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_AccountLogin,						OnLogin);		
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_VersionCheck,					OnVersionCheck);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_ServerInfo,						OnServerInfo);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_CharacterLogin,					OnPostLogin);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_ServerTimeSync,					OnServerTimeSync);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_MigrateOut,						OnMigrateOut);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_AliveReq,						OnAliveReq);

        MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_JoinRoom,						OnJoinRoom);   
        MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_ExitRoom,						OnExitRoom);   

        MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_EnterLobby,						OnEnterLobby);
        MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_DBUser,							OnDBUser);        
                        
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_NewChar,						OnNewCharacter);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_UpdateMoney,					OnUpdateMoney);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_UpdateEnergy,					OnUpdateEnergy);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_UpdatePlayer,					OnUpdatePlayer);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_Update_TeamTraining,				OnUpdateTeamTraining);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_Update_IndividualTraining,		OnUpdateIndividualTraining);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_Update_Manager,					OnUpdateManager);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_FriendInfoResult,					OnFriendInfoResult);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_InviteFriendListResult,			OnInviteFriendListResult);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_BroadcastInvitedFriend,			OnBroadcastInvitedFriend);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_InviteInGameFriendResult,		OnInviteInGameFriendResult);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_BroadcastToInviteInGameFriend,	OnBroadcastToInviteInGameFriend);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_InviteFacebookFriendResult,       OnInviteFacebookFriendResult);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_BroadcastRemoveFriend,	        OnBroadcastRemoveFriend);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_BroadcastToRemoveInGameFriend,   OnBroadcastToRemoveInGameFriend);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_RequestItemToFriendListResult,	OnRequestItemToFriendListResult);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_UpdateFriendInfo,					OnUpdateFriendInfo);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_FriendlyMatchCooltime,			OnUpdateFriendlyMatchCooltime);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_FriendlyMatchLimitCount,			OnUpdateFriendlyMatchLimitCount);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_PVEFriendPlayerCooltime,			OnUpdatePVEFriendPlayerCooltime);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_BroadcastToRequestItemToFriend,	OnBroadcastToRequestItemToFriend);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_RemoveRequestItemResult,			OnRemoveRequestItemResult);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_StarPlayerInfoResult,			OnStarPlayerInfoResult);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_UpdateFormation,					OnUpdateFormation);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_UpdateAutosub,					OnUpdateAutosub);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_UpdateOrder,						OnUpdateOrder);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_MyLeagueInfo,						OnMyLeagueInfo);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_LeagueInfo,						OnLeagueInfo);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_FriendLeagueInfo,					OnFriendLeagueInfo);
                                                                                                  
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_ResetTeamTrainingResult,			OnResetTeamTrainingResult);
        MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_PVETreasureInfo,					OnTreasureResult);
        MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_SavePlayerTendencyResult,			OnSavePlayerTendencyResult);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_AddFriendlyMatch,					OnResponseFriendlyMatch);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_FriendlyMatchRefresh,				OnFriendlyMatchRefresh);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_FriendlyMatchConfirm,				OnFriendlyMatchConfirm);
        MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_OtherPlayerInfo,					OnPlayerInfoResult);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_OtherLeagueInfo,					OnMgrInfoScheduleResult);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_BotInfo,							OnResultBotManagerInfo);                                                           

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_Update_Team,						OnUpdateTeam);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_UpdateFullAgentData,				OnUpdateFullAgentData);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_AgentCoolTimeReset,				OnAgentCoolTimeReset);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_ScoutPlayerResult,				OnScoutPlayerResult);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_ScoutPlayerListDelete,			OnScoutPlayerListDelete);
		
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_ResultMatchRecord,				OnMatchRecord);
		
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_Update_FacilityStadium,    		OnUpdateFacilityStadium);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_Update_FacilitySub,    			OnUpdateFacilitySub);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_YouthPlayerResult,	    		OnYouthPlayerResult);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_MatchReward,						OnMatchReward);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_NoticeAddNews,					OnNewsRefresh);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_NewsList,						OnNewsList);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_MatchSkipResult,		    	OnMatchSkipResult);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_BuyItemResult,					OnBuyItemResult);      

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_ShopVersion,						OnShopVersion);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_ShopVersionAndList,				OnShopVersionAndList);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_FinanceIncomeUpdate,				OnFinanceIncomeUpdate);
        MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_ProvideGift,						OnProvideGift);   

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_MarketList,						OnMarketList);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_MarketMyBidList,					OnMarketMyBidList);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_MarketMySellList,					OnMarketMySellList);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_MarketRegister,					OnMarketRegister);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_MarketBid,						OnMarketBid);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_MarketGetMoney,					OnMarketGetMoney);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_MarketGetPlayer,					OnMarketGetPlayer);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_MarketRedeemPlayer,				OnMarketRedeemPlayer);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_MarketRedeemMoney,				OnMarketRedeemMoney);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_MarketWeeklyPrice,				OnMarketWeeklyPrice);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_MarketPlayerInfo,					OnMarketPlayerInfo);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_MarketConstValueInfo,				OnMarketConstValueInfo);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_CheckChangedDate,					OnCheckChangedDate);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_UpdateStamina,					OnUpdateStamina);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_ClubHistoryList,		    		OnClubHistory);
        MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_UpdateClubItem,					OnUpdateClubItem);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_SeasonReward,						OnSeasonReward);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_UpdateAchievement_201412,			OnUpdateAchievement);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_UpdateAchievementReward,			OnUpdateAchievementReward);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_GetAchievementRewardItem,			OnGetAchievementRewardItem);         

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_AchievementList,					OnAchievementList);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_EventList,						OnEventList);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_EventReward,						OnEventReward);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_EventTicket,						OnEventTicket);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_NoticeList,						OnNoticeList);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_UpdateFreeData,					OnUpdateFreeData);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_InitializeFPCooltime,				OnInitializeFPCooltime);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_NowPlayingLeagueInfo,				OnNowPlayingResult);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_YouthPlayerListUpdate,			OnYouthPlayerListUpdate);
        MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_ErrorCode,						OnErrorCode);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_IndividualEXPTraining,             OnUpdateIndividualEXPTraining);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_ResultIndividualEXPTraining,       OnResultIndividualEXPTraining);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_ResultSkipIndividualEXPTraining,   OnResultSkipIndividualEXPTraining);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_ResultBuyIndividualEXPTrainingRoom, OnResultBuyIndividualEXPTraining);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_RecyclePlayerResponse,			OnRecyclePlayersResponse);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_NewUpdateGift,					OnUpdateGift);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_NewUpdateGiftReceived,			OnUpdateGiftReceived);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_NewCheckBuyCashResult,			OnCheckBuyCashResult);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_NewCheckRedeemResult,				OnCheckRedeemResult);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_ChangeClubNameResult,				OnResultChangeClubName);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_RosterVersionChanged,				OnRosterVersionChanged);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_ChangeNationalityResult,			OnResultChangeNationality);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_DailyLogin,						OnDailyLoginPopup);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_DailyLoginRewardList,			OnDailyLoginRewardList);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_LanguageInfoList,					OnLanguageInfoList);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_LeagueMadeNotice,					OnLeagueMade);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_LeagueMakingNotice,				OnLeagueMaking);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_ShopBuyPopupPackageList,			OnShopPackageList);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_NewTrophyListResult,				OnTrophyList);
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_NewOtherInfo,						OnMgrInfoResult);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_TFSetting,			            OnTFSetting);

		// IC_UseItem is not handled in this class. The inventory manager's own method is
		// registered directly, bound to the inventoryManager instance that exists at construction
		// time.
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_UseItem,			                Singleton<UserManager>.UniqueInstance.inventoryManager.OnUseItem);

		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_FriendlyMatchResultUpdate,		OnFriendlyMatchResultUpdate);   
		
		MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(EINTERCLIENT.IC_AppsFlyerPurchaseResult,			OnAppsFlyerPurchaseResult);              
	} 
	
	int nGetMyLeagueInfo
	{
		get;
		set;
	}
	
	public void Init()
	{
	}

	/// <summary>
	/// Replaces the whole feature set: RemoveAll runs first, then the handler adds a ushort count
	/// of 2-byte feature codes. A packet with count 0 leaves no features registered. Duplicate
	/// codes are passed to AddFeature as they come.
	/// </summary>
	public void OnFeatureList(InPacket iPacket)
	{
		Singleton<FeatureManager>.UniqueInstance.RemoveAll();
		
		ushort nCount = iPacket.Decode2();
		for(int i = 0; i < nCount; ++i)
		{
			Feature eFeature = (Feature)iPacket.Decode2();
			Singleton<FeatureManager>.UniqueInstance.AddFeature(eFeature);
		}
	}
	
	/// <summary>
	/// The single string carries two values joined by '|': first the login server address, then the
	/// download URI. For "hostA|pathB", Config.loginServerIp becomes "hostA" and Config.dlcUri
	/// becomes "pathB". Text after a second '|' is ignored. The '|' must be present, because
	/// reading the second element of a one-element array throws IndexOutOfRangeException.
	/// </summary>
	public void OnServerInfo(InPacket iPacket)
	{
		string strLoginIpDlcUri					= iPacket.DecodeStr();
		string[] strSplitIpDlcUri				= strLoginIpDlcUri.Split('|');
		Config.loginServerIp					= strSplitIpDlcUri[0];
		Config.dlcUri							= strSplitIpDlcUri[1];
	}
	
	/// <summary>
	/// Three result codes force an update: invalid platform, invalid version and major change. For
	/// these both the OK and the close callbacks go to OnGoToWeb, so the user cannot continue. A
	/// minor change offers OK to update or Cancel to continue through OnConnected. Any other code
	/// connects straight away.
	/// </summary>
	public void OnVersionCheck(InPacket iPacket)
	{
        var eReturn = (VersionDefine.E_VERSION_RESULT)iPacket.Decode1();
        if(eReturn == VersionDefine.E_VERSION_RESULT.E_INALID_PLATFORM || eReturn == VersionDefine.E_VERSION_RESULT.E_INVALID_VERSION || eReturn == VersionDefine.E_VERSION_RESULT.E_MAJOR_CHANGED)
        {
            F1Logger.Logger.Log("Need to update");
            Util.AddMessageBox("Can’t connect to server due to old version of client.\nPlease update your client.", MessageBox.TYPE.OK, OnGoToWeb, OnGoToWeb);
        }
        else if(eReturn == VersionDefine.E_VERSION_RESULT.E_MINOR_CHANGED)
        {
            Util.AddMessageBox("This is old version of client.\nWould you please update your client?", MessageBox.TYPE.OK_CANCEL, OnGoToWeb, OnConnected);
        }
        else
        {
            OnConnected();
        }
	}
	
	
	/// <summary>
	/// Every version-check outcome that allows play ends here, handing control back to
	/// NetworkManager.OnConnected.
	/// </summary>
	public void OnConnected()
	{
		MonoSingleton<NetworkManager>.UniqueInstance.OnConnected();
	}
    
	/// <summary>
	/// Opens the store page for the platform: Android uses the market scheme and every other
	/// platform uses the itms-apps scheme. It then loads the connect-error scene, so the client
	/// does not proceed to login after this.
	/// </summary>
	public void OnGoToWeb()
	{
        if (Application.platform == RuntimePlatform.Android)
        {
            Application.OpenURL("market://details?id=APP_PACKAGE_ID");
        }
        else
        {
            Application.OpenURL("itms-apps://itunes.com/apps/APP_STORE_NAME");
        }

        Util.LoadLevelConnectError();
	}

	/// <summary>
	/// Branches on the leading result byte, and each branch reads a different payload, so the field
	/// order in each branch must match the server. Success stores the CSN and waits for later
	/// packets. A missing user stores the CSN, reads the shop data and opens a create-team scene
	/// chosen by account type. A guest-only account opens the account-link popup. The remaining
	/// codes show a message and disconnect.
	/// </summary>
	public void OnLogin(InPacket iPacket)
	{
        // Tracking is sent before anything is decoded, so a response is counted even when the
        // login fails.
        MonoSingleton<EventTrackingManager>.UniqueInstance.SendTracking(EventTrackingManager.eEventType.LoginServerResponse);
        var bRet = (ERRORCODE)iPacket.Decode1();

        //캐릭정보
        if ( bRet == ERRORCODE.RC_Success )
        {    
            string strID = iPacket.DecodeStr();   //아이디
            uint nCSN = iPacket.Decode4();                  // 캐릭터 고유번호

			MonoSingleton<NetworkManager>.UniqueInstance.CSN = nCSN;

			F1Logger.Logger.Log("인증완료.. 캐릭터 정보를 가져오고 있습니다. ID = " + strID + " , CSN = " + nCSN);			
        }

        //캐릭없음
        else if (bRet == ERRORCODE.RC_UserNotExist)
        {
            F1Logger.Logger.Log("캐릭터 생성창으로 넘어갑니다");
            
            // Only E_FACEBOOK and E_GUESTLOGIN have a creation scene. For any other account type
            // the CSN and shop data are still stored, but the current scene stays loaded.
            Constant.E_ACCOUNT_TYPE eAccountType = (Constant.E_ACCOUNT_TYPE)iPacket.Decode1();
            uint nCSN = iPacket.Decode4();      
            F1Logger.Logger.Log(string.Format("[PacketHandler::OnLogin] bRet[{0}] eAccountType[{1}] nCSN[{2}]", bRet, eAccountType, nCSN));
			MonoSingleton<NetworkManager>.UniqueInstance.CSN = nCSN;
            
            // The shop list sits in this reply after the account type and CSN, so it has to be
            // decoded here to keep the read position aligned with the server's layout.
            Singleton<ShopManager>.UniqueInstance.DecodeFrom(iPacket);
            
            MonoSingleton<EventTrackingManager>.UniqueInstance.SendTracking(EventTrackingManager.eEventType.MoveToCreateTeam);
            if (eAccountType == Constant.E_ACCOUNT_TYPE.E_FACEBOOK)
            {
                Util.LoadLevel("CreateUser");
            }
            else if (eAccountType == Constant.E_ACCOUNT_TYPE.E_GUESTLOGIN)
            {
                Util.LoadLevel("CreateUserGuestLogin");
            }
        }

        else if ( bRet == ERRORCODE.RC_UserNotExistGuestExist )
        {
            GuestUserSimpleInfo guestUserInfo = new GuestUserSimpleInfo();
            guestUserInfo.DecodeFrom(iPacket);
            F1Logger.Logger.Log(string.Format("[PacketHandler::OnLogin] bRet[{0}] guestUserInfo.nCSN[{1}]", bRet, guestUserInfo.nCSN));   
            // The guest info's CSN is narrowed to uint before it is stored on NetworkManager.
            MonoSingleton<NetworkManager>.UniqueInstance.CSN = (uint)guestUserInfo.nCSN;
            GameObject tempObj = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Popup/M_AccountLinkPopup")) as GameObject;
            tempObj.GetComponent<MoAccountLinkPopup>().SetData(guestUserInfo);
        }
        
        //정지된계정
        else if ( bRet == ERRORCODE.RC_UserBlocked )
        {
			// The block reason is read to advance the read position. The message box shows only
			// the result code and the block end date.
			int nBlockReason = (int)iPacket.Decode4();
            DateTime dtBlockEndDate = iPacket.DecodeDateTime(true);

            Util.AddMessageBox(string.Format("{0}, Util - {1}", bRet, dtBlockEndDate), MessageBox.TYPE.OK);
            MonoSingleton<NetworkManager>.UniqueInstance.Disconnect();
        }
        //운영자에 의한 강제 접속 종료.
        else if ( bRet == ERRORCODE.RC_ConnectionClosedByAdminTool )
        {
            Util.AddMessageBox(ErrorCode.E_TYPE.CONNECTION_CLOSED_BY_ADMINTOOL);
            MonoSingleton<NetworkManager>.UniqueInstance.Disconnect();
        }
        //GG 계정정보 가져오기 에러
        else if ( bRet == ERRORCODE.RC_ConnectionClosedGGError )
        {
            Util.AddMessageBox("Login error. Can't get GG account information.", MessageBox.TYPE.OK, Util.LoadLevelConnectError);
            MonoSingleton<NetworkManager>.UniqueInstance.Disconnect();
        }
        else if (bRet == ERRORCODE.RC_AccountLinkError)
        {
            Util.AddMessageBox("Account link error.", MessageBox.TYPE.OK, Util.LoadLevelConnectError);
            MonoSingleton<NetworkManager>.UniqueInstance.Disconnect();
        }
        //기타
        else
        {
            Util.AddMessageBox("Invalid Client", MessageBox.TYPE.OK);
            F1Logger.Logger.Log ("로그인에 실패하였습니다. Code = " + bRet);
            MonoSingleton<NetworkManager>.UniqueInstance.Disconnect();        
        }
	}
	
	/// <summary>
	/// Reads the server's DateTime and a 4-byte time zone and hands both to ServerTimer.
	/// OnPostLogin calls this same method on its own packet, so the two packet layouts share this
	/// tail.
	/// </summary>
	public void OnServerTimeSync(InPacket iPacket)
	{
        System.DateTime dtServerStart = iPacket.DecodeDateTime(false);
        int nTimeZone = (int)iPacket.Decode4();
        MonoSingleton<ServerTimer>.UniqueInstance.SetServerTime(dtServerStart, nTimeZone);
	}
	
	/// <summary>
	/// On success the rest of the packet is a time-sync payload, decoded by calling
	/// OnServerTimeSync on the same packet. That call must come before the two Register methods,
	/// because both compute their delays from ServerTimer.Now. On failure the code is logged and
	/// the connection is dropped.
	/// </summary>
	public void OnPostLogin(InPacket iPacket)
	{
		ERRORCODE bRet = (ERRORCODE)iPacket.Decode1();
		
		if( bRet == ERRORCODE.RC_Success )
		{
            OnServerTimeSync(iPacket);

            RegisterCheckChangedDate();
            RegisterPvPSchedule();
		}
		else
		{		
			F1Logger.Logger.Log ("캐릭터 정보 가져오기에 실패하였습니다. Code = " + bRet);
			MonoSingleton<NetworkManager>.UniqueInstance.Disconnect();
		}
	}

    /// <summary>
    /// Schedules UserManager.CheckChangedDate for 23:59:59.999 of the current server day. At
    /// 22:30:00 server time the delay is 5399.999 seconds, and it shrinks toward zero as midnight
    /// approaches. OnCheckChangedDate calls this again after a successful reply, so there is one
    /// check per day.
    /// </summary>
    private void RegisterCheckChangedDate()
    {
        DateTime dtNow = ServerTimer.Now;
        // The target time is built from today's date fields, so the delay is always measured to
        // the end of the same server day, never the next one.
        DateTime dtNowMidnight = new DateTime(dtNow.Year, dtNow.Month, dtNow.Day, 23, 59, 59, 999);
        TimeSpan tsTerm = dtNowMidnight - dtNow;
        MonoSingleton<ServerTimer>.UniqueInstance.SetTimer(TimerElement.E_CODE.CheckChangedDate, tsTerm.TotalSeconds, Singleton<UserManager>.UniqueInstance.CheckChangedDate);
    }

    /// <summary>
    /// The delay is always exactly 60 seconds, because the target is now plus one minute, minus
    /// now. The last SetTimer argument here is true, unlike the 20-second retry timers, which pass
    /// false.
    /// </summary>
    private void RegisterPvPSchedule()
    {
        DateTime dtNow = ServerTimer.Now;
        DateTime dtPlussed = dtNow.AddMinutes(1.0);
        TimeSpan tsTerm = dtPlussed - dtNow;
        MonoSingleton<ServerTimer>.UniqueInstance.SetTimer(TimerElement.E_CODE.PvPSchedule, tsTerm.TotalSeconds, Singleton<UserManager>.UniqueInstance.PvpInfo.UpdatePvPSchedule, true);
    }

	/// <summary>
	/// On a non-success code, or on a zero session key, the user gets a box whose buttons both quit
	/// the application. Otherwise the CSN, the session key and the address are stored on
	/// NetworkManager first, and only then is MoveServer called.
	/// </summary>
	public void OnMigrateOut(InPacket iPacket)
	{
		ERRORCODE bRet = (ERRORCODE)iPacket.Decode1();
		if( bRet != ERRORCODE.RC_Success )
		{
			Util.AddMessageBox ("[Migration Error] error = " + bRet , MessageBox.TYPE.OK , Application.Quit ,  Application.Quit);
			return;
		}
		
		string strIP		= iPacket.DecodeStr();
		// The port is a 2-byte field widened to int, so its value lies between 0 and 65535.
		int nPort			= iPacket.Decode2();
		uint nCSN			= iPacket.Decode4();
        uint uiSessionKey	= iPacket.Decode4();

        // A zero session key is treated like a migration failure: nothing is stored on
        // NetworkManager, and the only way out is to quit.
        if (uiSessionKey == 0)
        {
            Util.AddMessageBox("Session Error! Please restart Again.", MessageBox.TYPE.OK
                , Application.Quit
                , Application.Quit);
            return;
        }
        
        NetworkManager networkMgr = MonoSingleton<NetworkManager>.UniqueInstance;
        networkMgr.CSN = nCSN;
        networkMgr.SESSIONKEY = uiSessionKey;
        networkMgr.SetAddressInfo(strIP, nPort);

		F1Logger.Logger.Log("마이그레이션 성공... , 타겟 = " + strIP + ":" + nPort);
		
		MonoSingleton<NetworkManager>.UniqueInstance.MoveServer();
	}
		
	/// <summary>
	/// Keep-alive: the received code is echoed back unchanged in a CI_AliveAck, so a code of 1234
	/// goes back as 1234. No state is kept between requests.
	/// </summary>
	public void OnAliveReq(InPacket iPacket)
	{
		uint nAliveCode		= iPacket.Decode4();
		
		OutPacket oPacket	= new OutPacket(ECLIENTINTER.CI_AliveAck);
		oPacket.Encode4 (nAliveCode);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, EINTERCLIENT.NUM_IC);
	}
	
	/// <summary>
	/// On failure the create button is re-enabled through SendMessage on the CreateManager's
	/// object, which does nothing if no receiver exists. On success the handler records tracking,
	/// passes the team name stored in UtilObject.strMakedTeamName to
	/// FacebookController.AppointedOpenGraph, and enables Fiksu app tracking.
	/// </summary>
	public void OnNewCharacter(InPacket iPacket)
	{
		ERRORCODE bRet = (ERRORCODE)iPacket.Decode1();
        if (bRet != ERRORCODE.RC_Success)
		{
			F1Logger.Logger.Log("캐릭터 생성에 실패하였습니다 = " + bRet );
            
            CreateManager createManager = UnityEngine.Object.FindObjectOfType(typeof(CreateManager)) as CreateManager; 
            if (createManager != null)
            {
                createManager.gameObject.SendMessage("CreateButtonActive", true, SendMessageOptions.DontRequireReceiver);
            }
		}
		else
		{
			MonoSingleton<EventTrackingManager>.UniqueInstance.SendTracking(EventTrackingManager.eEventType.NewCharFinishGrouping);
			F1Logger.Logger.Log("캐릭터 생성에 성공하였습니다.");
			string teamName = UtilObject.UniqueInstance.strMakedTeamName;
			MonoSingleton<FacebookController>.UniqueInstance.AppointedOpenGraph(teamName);
            Fiksu.SetAppTrackingEnabled(true);
		}
	}
		
	/// <summary>
	/// Decodes the full user dump in one fixed order: user, team, free data, finance, shop, gift
	/// box, options, inventory, then last-season rank. Each decoder reads its own span, so
	/// inserting or reordering a step shifts every later read. After decoding, it sets up
	/// purchases, player search data and market requests, decides whether to start the tutorial,
	/// and arms the stamina timer.
	/// </summary>
	public void OnDBUser(InPacket iPacket)
	{
		F1Logger.Logger.Log("OnDB User Called !!!!!");
		// Progress is pushed to 95 here and to 100 in OnEnterLobby, and only when a Login object
		// is present in the scene.
		Login loginManager = UnityEngine.Object.FindObjectOfType(typeof(Login)) as Login;
		if( loginManager != null )
		{
			loginManager.SetProgress(95);
		}
		
		UserInfo	userInfo	= Singleton<UserManager>.UniqueInstance.GetUserInfo();
		TeamInfo	teamInfo	= Singleton<UserManager>.UniqueInstance.TeamInfo;
        // The UserManager's PVE object is attached to userInfo before any decode step runs.
        userInfo.pPVEInfo = Singleton<UserManager>.UniqueInstance.PveInfo;
        
		userInfo.Decodefrom(iPacket);
		teamInfo.Decodefrom(iPacket);

		Singleton<UserManager>.UniqueInstance.freeDataManager.DecodeFrom(iPacket);
        Singleton<UserManager>.UniqueInstance.financeInfo.Decodefrom(iPacket);
		Singleton<ShopManager>.UniqueInstance.DecodeFrom(iPacket);
        
        // Purchase setup takes the in-app list from ShopManager, so it runs only after
        // ShopManager.DecodeFrom has filled it.
        MonoSingleton<FFMobileInterface>.UniqueInstance.InitPurchase(Singleton<ShopManager>.UniqueInstance.InAppItemList());
        
        // The gift-box section is read here through DecodeFromDummy. The lobby later requests
        // CI_UpdateGift, and its reply is decoded by OnUpdateGift through
        // GiftBoxManager.DecodeFrom.
        Singleton<UserManager>.UniqueInstance.GiftBoxManager.DecodeFromDummy(iPacket);
        Singleton<UserManager>.UniqueInstance.optionManager.DecodeFrom(iPacket);
        // Options take effect as soon as they are decoded, before the inventory and rank sections
        // are read.
        Singleton<UserManager>.UniqueInstance.optionManager.EffectuateOptionPostLogin();
        Singleton<UserManager>.UniqueInstance.inventoryManager.Decodefrom(iPacket);
		Singleton<UserManager>.UniqueInstance.leagueRankLastSeason.DecodeFrom(iPacket);

		F1Logger.Logger.Log(Singleton<UserManager>.UniqueInstance.TeamInfo.m_lPlayerList.Count);
        F1Logger.Logger.Log(PlayerFieldPosition.dictFieldPosition.Count);
        Singleton<TFPermanentData>.UniqueInstance.InitPlayerSearchData();
        Singleton<MarketManager>.UniqueInstance.RequestWeeklyPrice(0);


        FreeData.E_ID freeDataType = FreeData.E_ID.TUTORIAL;
        freeDataType = FreeData.E_ID.TUTORIAL_MOBILE;

        FreeData freeData = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(freeDataType);
        // The tutorial starts when the TUTORIAL_MOBILE entry is missing or its m_nArg1 is 0. Any
        // non-zero value skips it.
        if (freeData == null || freeData.m_nArg1 == 0)
        {
            MonoSingleton<TutorialManager>.UniqueInstance.Create();
        }

        Singleton<MarketManager>.UniqueInstance.RequestMarketMyList();
        RegisterUpdateStamina();
        Singleton<UserManager>.UniqueInstance.UpdateNotifications();
    }

    /// <summary>
    /// Sends an empty CI_NowPlayingLeagueInfo request. The constructor routes the reply,
    /// IC_NowPlayingLeagueInfo, to OnNowPlayingResult.
    /// </summary>
    private void RequestNowPlaying()
    {
        OutPacket oPacket = new OutPacket(ECLIENTINTER.CI_NowPlayingLeagueInfo);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, EINTERCLIENT.NUM_IC);
    }

    /// <summary>
    /// Schedules UserManager.UpdateStamina for three hours after the user's last stamina update
    /// time. With a last update at 09:00 and server time 10:30, the delay is 5400 seconds.
    /// OnUpdateStamina calls this again after a successful reply.
    /// </summary>
    private void RegisterUpdateStamina()
    {
        System.DateTime dtCurr = Singleton<UserManager>.UniqueInstance.UserInfo.StaminaUpdateTime;
        System.DateTime dtAfterHours = dtCurr.AddHours(3);
        System.TimeSpan lastTerm = dtAfterHours - ServerTimer.Now;

        MonoSingleton<ServerTimer>.UniqueInstance.SetTimer(TimerElement.E_CODE.UpdateStamina, lastTerm.TotalSeconds, Singleton<UserManager>.UniqueInstance.UpdateStamina);
    }

	/// <summary>
	/// Completes login. It sets progress to 100 and sends five requests: a news refresh from serial
	/// 0, friend info, the invite list, a gift update with both check flags set, and the trophy
	/// list. It then starts the main BGM, stamps the login time and authenticates with the profile
	/// ID and email. Main is loaded last, after all requests have been sent.
	/// </summary>
	private void OnEnterLobby(InPacket iPacket)
	{
		Login loginManager = UnityEngine.Object.FindObjectOfType(typeof(Login)) as Login;
		if( loginManager != null )
		{
			loginManager.SetProgress(100);
		}
        
        // Tracking is sent only when the lobby is reached from the Login, CreateUser or
        // CreateUserGuestLogin scene.
        if( Application.loadedLevelName == "Login" || Application.loadedLevelName == "CreateUser" || Application.loadedLevelName == "CreateUserGuestLogin")
        {
            MonoSingleton<EventTrackingManager>.UniqueInstance.SendTracking(EventTrackingManager.eEventType.GameServerPlay);
        }

		OutPacket oPacket = new OutPacket(ECLIENTINTER.CI_RequestNewsList);
		// Serial 0 combined with REFRESH asks for the whole list. OnNewsRefresh instead sends ADD
		// with the last received serial.
		oPacket.Encode8(0);
		oPacket.Encode1((byte)ENUM_NEWSLIST_REQ_TYPE.REFRESH);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, EINTERCLIENT.NUM_IC);

		oPacket = new OutPacket(ECLIENTINTER.CI_FriendInfoRequest);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, EINTERCLIENT.NUM_IC);

		oPacket = new OutPacket(ECLIENTINTER.CI_InviteFriendListRequest);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, EINTERCLIENT.NUM_IC);

        bool isCheckBuyCash = true;
        bool isCheckRedeem = true;
        oPacket = new OutPacket(ECLIENTINTER.CI_UpdateGift);
        // Both flags go out as byte 1. OnUpdateGift reads two booleans back in the same order:
        // buy-cash first, then redeem.
        oPacket.Encode1(isCheckBuyCash ? (byte)1 : (byte)0);
        oPacket.Encode1(isCheckRedeem ? (byte)1 : (byte)0);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, EINTERCLIENT.NUM_IC);

		oPacket = new OutPacket(ECLIENTINTER.CI_TrophyList);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, EINTERCLIENT.NUM_IC);

		MonoSingleton<SoundManager>.UniqueInstance.PlaySound(Sound.E_TYPE.BGM, Sound.E_AUDIOCLIP_TYPE.BGM_Main, false);
        
		Singleton<UserManager>.UniqueInstance.UserInfo.dtLoginTime = ServerTimer.Now;
		    
		MonoSingleton<FFTDPManager>.UniqueInstance.GGAuthen(
            MonoSingleton<FacebookController>.UniqueInstance.profile["id"],
            MonoSingleton<FacebookController>.UniqueInstance.profile["email"]);

        FFMobileManager.UniqueInstance.EnableWakeupMode(false);
        //  auto login
        PlayerPrefs.SetInt("autoLogin", (int)MonoSingleton<NetworkManager>.UniqueInstance.GetAccountType());

        // On a lobby entry with app tracking off, tracking is only switched on. When it is already
        // on, a registration event keyed by the CSN as a string is uploaded instead.
        if (!Fiksu.IsAppTrackingEnabled())
        {
            Fiksu.SetAppTrackingEnabled(true);
        }
        else
        {
            Fiksu.UploadRegistrationEvent(Singleton<UserManager>.UniqueInstance.UserInfo.CSN + string.Empty);
        }
        
        // The scene change comes last, so every request above is already sent and the login time
        // is already stamped when Main starts.
        Util.LoadLevel("Main");
	}

    /// <summary>
    /// An open match scene handles the exit itself. Without one, a PVE session in retry state is
    /// put back into the in-game state and Match is reloaded. In every other case no state changes.
    /// OnExitRoomEvent fires afterwards in all cases.
    /// </summary>
    public void OnExitRoom(InPacket iPacket)
    {
        F1Logger.Logger.Log("CheckShow - OnExitRoom");
        
        MatchSceneManager matchManager = UnityEngine.Object.FindObjectOfType(typeof(MatchSceneManager)) as MatchSceneManager;
		if( matchManager != null )
		{
			matchManager.OnExitMatch();
		}
		else if( Singleton<UserManager>.UniqueInstance.PveInfo.State == StateStageSelect.STATE_PVE_RETRY )
		{
			//	PVE에서 에러로 Retry일 경우 다시 로드해 줌.
			Singleton<UserManager>.UniqueInstance.PveInfo.State = StateStageSelect.STATE_PVE_IN_GAME;
			Util.LoadLevel("Match");
		}

		OnExitRoomEvent.Fire();
    }

	/// <summary>
	/// Only logs the join result byte; no state changes.
	/// </summary>
	public void OnJoinRoom(InPacket iPacket)
    {
        byte eJoinResult = iPacket.Decode1();
        F1Logger.Logger.Log("JoinRoom Ack " + eJoinResult);
	}
	
	/// <summary>
	/// The whole packet is handed on, so MoMatchScreenManager.DoSimulate decodes it. When no screen
	/// exists, the packet is dropped with a warning.
	/// </summary>
	public void OnSimulate(InPacket iPacket)
	{
		MoMatchScreenManager screenManager = UnityEngine.Object.FindObjectOfType(typeof(MoMatchScreenManager)) as MoMatchScreenManager;
		if( screenManager != null )
		{
			screenManager.DoSimulate(iPacket);
		}
		else
		{
			F1Logger.Logger.LogWarning("OnSimulate :: MoMatchScreenManager is NULL!");
		}
	}

	/// <summary>
	/// The result byte is read before the screen lookup, so DoChangeInterim receives the packet
	/// positioned just after that byte. Any value other than NONE is cast back to SIMULATION_ERROR
	/// and reported, and the interim data is not decoded.
	/// </summary>
	public void OnSimulateStrategy(InPacket iPacket)
	{
        byte eResult = iPacket.Decode1();

		MoMatchScreenManager screenManager = UnityEngine.Object.FindObjectOfType(typeof(MoMatchScreenManager)) as MoMatchScreenManager;
		if (screenManager == null)
		{
			return;
		}

        if (eResult != (byte)F1SimulationEngine.SIMULATION_ERROR.NONE)
        {
            screenManager.DoChangeInterimError((F1SimulationEngine.SIMULATION_ERROR)eResult);
        }
        else
        {
		    screenManager.DoChangeInterim(iPacket);
        }
	}

	public void OnFailureStrategy(InPacket iPacket)
	{
		MoMatchScreenManager screenManager = UnityEngine.Object.FindObjectOfType(typeof(MoMatchScreenManager)) as MoMatchScreenManager;
		if (screenManager == null)
		{
			return;
		}
	}
	
	/// <summary>
	/// Reads the energy value and then the remaining seconds. The seconds arrive as a 2-byte field,
	/// so they are at most 65535, about 18.2 hours. An EnergySetter in the scene is refreshed
	/// afterwards.
	/// </summary>
	public void OnUpdateEnergy(InPacket iPacket)
	{
        UserInfo userInfo = Singleton<UserManager>.UniqueInstance.GetUserInfo();
        if (userInfo == null)
        {
            return;
        }

        userInfo.Energy				= iPacket.Decode4();
        // The 2-byte value passes through a float and is cast to long for GetCooldownDateTime,
        // which turns it into an absolute time. A value of 600 becomes a time 600 seconds after
        // the server clock's current time.
        float energyRemainSeconds	= iPacket.Decode2(); 

        userInfo.EnergyRemainDateTime = ServerTimer.GetCooldownDateTime((long)energyRemainSeconds);

        EnergySetter ui = UnityEngine.Object.FindObjectOfType(typeof(EnergySetter)) as EnergySetter;
        if (ui)
        {
            ui.Set(true);
        }

	}
	
	/// <summary>
	/// Three 4-byte values in fixed order: cash, point, then friend point. If UserInfo is null, the
	/// packet is left unread.
	/// </summary>
	public void OnUpdateMoney(InPacket iPacket)
	{
        UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
        if (userInfo == null)
        {
            return;
        }

        userInfo.Cash			= iPacket.Decode4();
        userInfo.Point			= iPacket.Decode4();
        userInfo.FriendPoint	= iPacket.Decode4();
	}
	
	/// <summary>
	/// The 8-byte serial is read first; TeamInfo then decodes the rest and reports whether the
	/// player was newly added. The one-shot OnUpdatePlayerAction runs afterwards with the serial,
	/// whichever branch ran.
	/// </summary>
	public void OnUpdatePlayer(InPacket iPacket)
	{
		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
        if (teamInfo == null)
		{
            return;
		}

		long nPlayerSrl	= (long)iPacket.Decode8();

		bool bAdd		= teamInfo.DecodefromUpdatePlayer (nPlayerSrl, iPacket);
		if( bAdd == true )
		{
			_HandleAddPlayer(nPlayerSrl);
		}
		else
		{
			// Updates to an existing player refresh scene UI only outside Main. In TeamManage
			// every squad controller is refreshed. In Training the top menu, both EXP-training
			// player managers and MoTrainingManager are refreshed. Other scenes get nothing.
			if( Application.loadedLevelName != "Main")
            {
                if (Application.loadedLevelName == "TeamManage")
			    {
				    SquadPlayerController[] squadControllers = UnityEngine.Object.FindObjectsOfType(typeof(SquadPlayerController)) as SquadPlayerController[];
				    for(int i = 0; i < squadControllers.Length; ++i)
				    {
					    squadControllers[i].BroadcastMessage("RefreshUI" , SendMessageOptions.DontRequireReceiver );
				    }		
			    }
			    else if( Application.loadedLevelName == "Training" )
			    {
					GameObject tempobj = GameObject.Find("0_Panel_TopMenuButton");
					if(tempobj != null)
						tempobj.SendMessage("OnCompletedPlayerUpdate", nPlayerSrl, SendMessageOptions.DontRequireReceiver);

				    IndividualEXPTrainingPlayerMgr expPlayerMgr = UnityEngine.Object.FindObjectOfType(typeof(IndividualEXPTrainingPlayerMgr)) as IndividualEXPTrainingPlayerMgr;
				    if( expPlayerMgr != null )
				    {
					    expPlayerMgr.InitEXPPlayerList();
				    }

					MoTrainingManager trainingMgr = UnityEngine.Object.FindObjectOfType(typeof(MoTrainingManager)) as MoTrainingManager;
					if( trainingMgr != null )
					{
						trainingMgr.UpdatePlayerInfo(nPlayerSrl);
					}

					MoIndividualEXPTrainingPlayerMgr otherPlayerMgr = UnityEngine.Object.FindObjectOfType(typeof(MoIndividualEXPTrainingPlayerMgr)) as MoIndividualEXPTrainingPlayerMgr;
					if( otherPlayerMgr != null )
					{
						otherPlayerMgr.InitEXPPlayerList();
					}
			    }
            }
		}

        RunPostAction(ref OnUpdatePlayerAction, nPlayerSrl);
    }
	
	/// <summary>
	/// Replaces the whole team from the packet. Afterwards only the Training scene's
	/// MoTrainingManager is told to refresh.
	/// </summary>
	public void OnUpdateTeam(InPacket iPacket)
	{
		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
        if (teamInfo == null)
		{
			return;
		}
		
		teamInfo.Decodefrom(iPacket);
		
		_HandleUpdateTeam();

		Debug.Log("************* Update TEAM ");
	}

	private void _HandleAddPlayer(long _nPlayerSrl)
	{
    }
	
	/// <summary>
	/// Shared UI step for team-wide changes. It does nothing outside the Training scene.
	/// </summary>
	private void _HandleUpdateTeam()
	{

		if(Application.loadedLevelName == "Training")
		{
			MoTrainingManager trainMgr = UnityEngine.Object.FindObjectOfType(typeof(MoTrainingManager)) as MoTrainingManager;
			if(trainMgr != null)
			{
				trainMgr.UpdateTeam();
			}
		}
	}

	/// <summary>
	/// Reads a 1-byte count, so at most 255 players per packet. Each entry has a header with the
	/// player serial, and its body is decoded into the PlayerInfo already in the team.
	/// </summary>
	public void OnAdjustTeamPlayer(InPacket iPacket)
	{
		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
        if (teamInfo == null)
		{
			return;
		}

        Int32 nPlayeridCount = iPacket.Decode1();
        Debug.Log("playercount received = " + nPlayeridCount);
        for(int i = 0; i < nPlayeridCount; ++i)
        {
			int		evitPlayerID	= 0;
			long	nPlayerSrl		= 0;
			// The header is decoded separately so the serial is known before the body is read.
			// That lets the body go into the existing object instead of a new one.
			PlayerInfo.DecodeHeaderFrom(iPacket, out evitPlayerID, out nPlayerSrl);

			PlayerInfo playerInfo = teamInfo.GetPlayerBySrl(nPlayerSrl);
            if (playerInfo == null)
            {
                // A serial not found in the team disconnects and returns at once. The remaining
                // entries stay unread, and both the team UI refresh and OnAdjustTeamPlayerAction
                // are skipped.
                MonoSingleton<NetworkManager>.UniqueInstance.Disconnect();
                return;
            }
            
			playerInfo.DecodeBodyFrom(iPacket);
        }
		
		_HandleUpdateTeam();

		RunPostAction(ref OnAdjustTeamPlayerAction);
	}
	
	/// <summary>
	/// The training ID, result and bonus percent precede the team section, so they are read before
	/// the null check. The result popup opens only in the Training scene, while the open-graph call
	/// runs whichever scene is loaded.
	/// </summary>
	public void OnUpdateTeamTraining(InPacket iPacket)
	{
		F1Logger.Logger.Log("[PacketHandler::OnUpdateTeamTraining] updateteamtraining receive");
		int nTrainingId = (int)iPacket.Decode4();
		TrainingResult result = new TrainingResult();
		result.DecodeFrom(iPacket);
		int nBonusPercent = (int)iPacket.Decode4();

		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
        if (teamInfo == null)
        {
            return;
        }
        
		teamInfo.DecodefromUpdateTeamTraining(iPacket);

		MonoSingleton<FacebookController>.UniqueInstance.TrainingOpenGraph();
		
		if(Application.loadedLevelName == "Training")
		{
            MoTrainingManager manage = UnityEngine.Object.FindObjectOfType(typeof(MoTrainingManager)) as MoTrainingManager;
            if (manage != null)
            {
                manage.CreateTrainingResultPopup( TrainingResultPopup.E_TYPE.TEAM, nTrainingId, result, nBonusPercent);
            }
		}
	}
	
	/// <summary>
	/// Looks up the training by ID in the team's training list. An unknown ID changes no data, but
	/// the Training UI still refreshes. In Training the manager is taken from the object named
	/// "Training".
	/// </summary>
	public void OnResetTeamTrainingResult(InPacket iPacket)
	{
		F1Logger.Logger.Log("OnResetTeamTrainingResult receive");
		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
        if (teamInfo == null)
        {
            return;
        }

		int nID = (int)iPacket.Decode4();
		
		TeamTrainingInfo info = teamInfo.m_lTeamTrainingList.Find( delegate (TeamTrainingInfo item)
																	{
																		return item.TrainingID == nID;
																	});

		if(info != null)
		{
			// Setting the cooldown to the current server time means the cooldown has already run
			// out.
			info.cooldownDateTime = ServerTimer.Now;			
		}

		if(Application.loadedLevelName == "Training")
		{
			MoTrainingManager training = GameObject.Find("Training").GetComponent<MoTrainingManager>();
			if(training)
				training.UpdateCooldown();
		}
	}

	/// <summary>
	/// Same layout and flow as OnUpdateTeamTraining, with the INDIVIDUAL popup type and no
	/// open-graph call.
	/// </summary>
	public void OnUpdateIndividualTraining(InPacket iPacket)
	{
		F1Logger.Logger.Log("updateindividualtraining receive");
		
		int nTrainingId = (int)iPacket.Decode4();
		F1Logger.Logger.Log("[PacketHandeler::OnUpdateIndividualTraining] decode nTrainingId");
		TrainingResult result = new TrainingResult();
		result.DecodeFrom(iPacket);
		F1Logger.Logger.Log("[PacketHandeler::OnUpdateIndividualTraining] decode TrainingResult");
		int nBonusPercent = (int)iPacket.Decode4();
		F1Logger.Logger.Log("[PacketHandeler::OnUpdateIndividualTraining] decode nBonusPercent");
		
		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
        if (teamInfo == null)
        {
            return;
        }
        
		teamInfo.DecodefromUpdateIndividualTraining(iPacket);
		F1Logger.Logger.Log("[PacketHandeler::OnUpdateIndividualTraining] decode TeamInfo");
		
		if(Application.loadedLevelName == "Training")
		{
            MoTrainingManager manage = UnityEngine.Object.FindObjectOfType(typeof(MoTrainingManager)) as MoTrainingManager;
            if (manage != null)
            {
                manage.CreateTrainingResultPopup( TrainingResultPopup.E_TYPE.INDIVIDUAL, nTrainingId, result, nBonusPercent);
            }
		}
	}
    
	/// <summary>
	/// Decodes the whole UserInfo again and refreshes a UserInfoSetter if one is in the scene.
	/// </summary>
	public void OnUpdateManager(InPacket iPacket)
	{	
		F1Logger.Logger.Log("updateteamtraining receive");
		
		UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
		if( userInfo == null )
		{
			return;
		}
		
		userInfo.Decodefrom(iPacket);
		
		UserInfoSetter userInfoSetter = UnityEngine.Object.FindObjectOfType(typeof(UserInfoSetter)) as UserInfoSetter; 
		if(userInfoSetter != null)
        {
            userInfoSetter.UpdateUI();
        }
	}
	
	/// <summary>
	/// Rebuilds the friend list from scratch: clear, decode nCount entries, sort. It then requests
	/// installed friends, invitable friends and the list of pending item requests.
	/// </summary>
	public void OnFriendInfoResult( InPacket iPacket )
    {
		F1Logger.Logger.Log("OnFriendInfoResult");
		
		uint nCount = iPacket.Decode4();

		F1Logger.Logger.Log(string.Format("FRIEND COUNT : {0}", nCount));

        Singleton<UserManager>.UniqueInstance.Friends.Clear();
        for ( uint i = 0 ; i < nCount ; ++i )
        {
            FriendInfo friend = new FriendInfo();
            friend.DecodeFrom( iPacket );

            Singleton<UserManager>.UniqueInstance.Friends.Add( friend );
        }
        Singleton<UserManager>.UniqueInstance.Friends.Sort();

        // The installed-friend result returns to OnInstalledFacebookFriends, which forwards it to
        // the server. The item-request list sent below comes back through
        // OnRequestItemToFriendListResult.
        MonoSingleton<FacebookController>.UniqueInstance.GetInstalledFriends(OnInstalledFacebookFriends);
        MonoSingleton<FacebookController>.UniqueInstance.GetInvitableFriends();

		OutPacket oPacket = new OutPacket(ECLIENTINTER.CI_RequestItemToFriendList);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, EINTERCLIENT.NUM_IC);
    }

    /// <summary>
    /// Sends a 4-byte count followed by each ID string in list order. An empty list sends a count
    /// of 0 and no strings.
    /// </summary>
    public void OnInstalledFacebookFriends(List<string> result)
    {
        OutPacket oPacket = new OutPacket(ECLIENTINTER.CI_InviteFacebookFriendRequest);
        oPacket.Encode4(result.Count);
        for(int i = 0; i < result.Count; ++i)
        {
            oPacket.EncodeStr(result[i]);
        }
        
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, EINTERCLIENT.NUM_IC);
    }
    
    /// <summary>
    /// Two sections in fixed order, sent invites then received invites, each a 4-byte count
    /// followed by its entries. Entries are appended to the existing lists, which are not cleared
    /// first.
    /// </summary>
    public void OnInviteFriendListResult(InPacket iPacket)
    {
        F1Logger.Logger.Log("OnInviteFriendListResult");
		
		uint nCount = iPacket.Decode4();

        for ( uint i = 0 ; i < nCount ; ++i )
        {
            CFriendInviteInfo inviteInfo = new CFriendInviteInfo();
            inviteInfo.DecodeFrom( iPacket );
            Singleton<UserManager>.UniqueInstance.SendInviteFriends.Add( inviteInfo );
        }

        // The second count is read only after every sent-invite entry, so each CFriendInviteInfo
        // decode must consume exactly its own bytes.
        nCount = iPacket.Decode4();
        for(uint i = 0; i < nCount; ++i)
        {
            CFriendInviteInfo inviteInfo = new CFriendInviteInfo();
            inviteInfo.DecodeFrom(iPacket);
            Singleton<UserManager>.UniqueInstance.ReceiveInviteFriends.Add(inviteInfo);
        }

        if (OnInviteFriendListResultAction != null)
        {
            OnInviteFriendListResultAction();
        }
	}

	/// <summary>
	/// Every entry is decoded so the read position stays aligned, but only entries whose DecodeFrom
	/// returns true are kept. In the Friend scene the request UI is then refreshed.
	/// </summary>
	public void OnRequestItemToFriendListResult(InPacket iPacket)
	{
		F1Logger.Logger.Log("OnRequestItemToFriendListResult");
		
		uint nCount = iPacket.Decode4();

        for (uint i = 0; i < nCount; ++i)
        {
            CFriendRequestItem requestItem = new CFriendRequestItem();
			bool isNew = requestItem.DecodeFrom(iPacket);
			if (isNew == true)
			{
				Singleton<UserManager>.UniqueInstance.ReceiveRequestItem.Add(requestItem);
			}
        }

		if (Application.loadedLevelName == "Friend")
		{
			MoFriendUIController ui = UnityEngine.Object.FindObjectOfType(typeof(MoFriendUIController)) as MoFriendUIController;
			ui.UpdateRequestUI();
		}
	}

	/// <summary>
	/// Replaces the first friend with the same CSN by the newly decoded object. An unknown CSN
	/// changes no list entry, but the Friend UI still receives the info and the bottom buttons
	/// still refresh.
	/// </summary>
	public void OnUpdateFriendInfo(InPacket iPacket)
	{
		F1Logger.Logger.Log("OnUpdateFriendInfo");

		FriendInfo info = new FriendInfo();
		info.DecodeFrom(iPacket);

		for(int i = 0 ; i < Singleton<UserManager>.UniqueInstance.Friends.Count ; ++i)
		{
			if(info.m_nCSN == Singleton<UserManager>.UniqueInstance.Friends[i].m_nCSN)
			{
				Singleton<UserManager>.UniqueInstance.Friends[i] = info;
				break;
			}
		}

		if (Application.loadedLevelName == "Friend")
		{	
			MoFriendUIController ui = UnityEngine.Object.FindObjectOfType(typeof(MoFriendUIController)) as MoFriendUIController;
			ui.UpdateFriendListInfo(info);
		}

        MoManagerInfoBottomButtons.UpdateUI();
	}

	/// <summary>
	/// Stores the cooldown seconds on the first friend whose CSN matches. With no match the list is
	/// unchanged, and the values are discarded.
	/// </summary>
	public void OnUpdateFriendlyMatchCooltime(InPacket iPacket)
	{
		F1Logger.Logger.Log("OnUpdateFriendlyMatchCooltime");

		int nCSN = (int)iPacket.Decode4();
		long nCoolTimeSecond = (long)iPacket.Decode8();

        List<FriendInfo> friendList = Singleton<UserManager>.UniqueInstance.Friends;
        for (int i = 0 ; i < friendList.Count ; ++i)
        {
			if (friendList[i].m_nCSN == nCSN)
			{
				friendList[i].m_nFriendlyMatchCool = nCoolTimeSecond;
                break;
            }
        }
	}

	public void OnUpdateFriendlyMatchLimitCount(InPacket iPacket)
	{
		F1Logger.Logger.Log("OnUpdateFriendlyMatchLimitCount");

	}

	/// <summary>
	/// Same lookup as the friendly-match cooldown, but it writes the PVE friend-player cooldown
	/// instead.
	/// </summary>
	public void OnUpdatePVEFriendPlayerCooltime(InPacket iPacket)
	{
		F1Logger.Logger.Log("OnUpdatePVEFriendPlayerCooltime");

		int nCSN = (int)iPacket.Decode4();
		long nCoolTimeSecond = (long)iPacket.Decode8();

        List<FriendInfo> friendList = Singleton<UserManager>.UniqueInstance.Friends;
        for (int i = 0; i < friendList.Count; ++i)
        {
            if (friendList[i].m_nCSN == nCSN)
            {
                friendList[i].m_nPVEFriendPlayerCool = nCoolTimeSecond;
                break;
            }
        }
	}

	public void OnBroadcastToRequestItemToFriend(InPacket iPacket)
	{
		F1Logger.Logger.Log("OnBroadcastToRequestItemToFriend");

		var outData = new CFriendRequestItem();
		// A sender not (yet) in the friends list is dropped: its row would have no friend to show.
		if (outData.DecodeFrom(iPacket) == false)
			return;

		// A sender already in the list ends the method here. That keeps at most one pending
		// request per CSN and raises no second bottom notice.
		for(int i = 0 ; i < Singleton<UserManager>.UniqueInstance.ReceiveRequestItem.Count ; ++i)
		{
			if(outData.m_nCSN	== Singleton<UserManager>.UniqueInstance.ReceiveRequestItem[i].m_nCSN)
			{
                return;
			}
		}
		
		Singleton<UserManager>.UniqueInstance.ReceiveRequestItem.Add(outData);
        
		MonoSingleton<BottomNoticeManager>.UniqueInstance.AddRequestItem(outData);
		if (Application.loadedLevelName == "Friend")
		{
			MoFriendUIController ui = UnityEngine.Object.FindObjectOfType(typeof(MoFriendUIController)) as MoFriendUIController;
			ui.AddRequest(outData);
		}
	}

	/// <summary>
	/// Removes the entries whose CSN matches, then tells the Friend UI to drop that CSN.
	/// </summary>
	public void OnRemoveRequestItemResult(InPacket iPacket)
	{
		F1Logger.Logger.Log("OnRemoveRequestItemResult");

		int nCSN = (int)iPacket.Decode4();

		for (int i = 0; i < Singleton<UserManager>.UniqueInstance.ReceiveRequestItem.Count; ++i)
		{
			if (nCSN == Singleton<UserManager>.UniqueInstance.ReceiveRequestItem[i].m_nCSN)
			{
				Singleton<UserManager>.UniqueInstance.ReceiveRequestItem.RemoveAt(i);
			}
		}

		if (Application.loadedLevelName == "Friend")
		{
			MoFriendUIController ui = UnityEngine.Object.FindObjectOfType(typeof(MoFriendUIController)) as MoFriendUIController;
			ui.RemoveRequest(nCSN);
		}
	}

    /// <summary>
    /// Reads the result byte, then the friend. The first matching CSN is removed from both the sent
    /// and the received pending-invite lists.
    /// </summary>
    public void OnBroadcastInvitedFriend(InPacket iPacket)
    {
        F1Logger.Logger.Log("OnBroadcastInvitedFriend");
		byte bResult = iPacket.Decode1();

		FriendInfo friendInfo = new FriendInfo();
		friendInfo.DecodeFrom(iPacket);

		if (Singleton<UserManager>.UniqueInstance.SendInviteFriends != null)
		{
			for (int i = 0; i < Singleton<UserManager>.UniqueInstance.SendInviteFriends.Count; ++i)
			{
				if (Singleton<UserManager>.UniqueInstance.SendInviteFriends[i].m_nCSN == friendInfo.m_nCSN)
				{
					Singleton<UserManager>.UniqueInstance.SendInviteFriends.RemoveAt(i);
					break;
				}
			}
		}

		if (Singleton<UserManager>.UniqueInstance.ReceiveInviteFriends != null)
		{
			for (int i = 0; i < Singleton<UserManager>.UniqueInstance.ReceiveInviteFriends.Count; ++i)
			{
                if (Singleton<UserManager>.UniqueInstance.ReceiveInviteFriends[i].m_nCSN == friendInfo.m_nCSN)
				{
                    Singleton<UserManager>.UniqueInstance.ReceiveInviteFriends.RemoveAt(i);
					break;
				}
			}
		}

		if (Application.loadedLevelName == "Friend")
		{
			MoFriendUIController ui = UnityEngine.Object.FindObjectOfType(typeof(MoFriendUIController)) as MoFriendUIController;
			ui.RemoveStandby(friendInfo.m_nCSN);

			// The result byte decides whether the friend is added. Here the add happens inside the
			// Friend-scene branch, alongside the UI update.
			if (bResult > 0)
			{				
				Singleton<UserManager>.UniqueInstance.Friends.Add(friendInfo);
	            ui.AddFriendList(friendInfo);
			}
		}
    }

	/// <summary>
	/// Appends the sent invite, shows it as standby in the Friend scene, and updates the bottom
	/// buttons in any scene.
	/// </summary>
	public void OnInviteInGameFriendResult( InPacket iPacket )
	{
		F1Logger.Logger.Log("OnInviteInGameFriendResult");
		CFriendInviteInfo inviteInfo = new CFriendInviteInfo();
		inviteInfo.DecodeFrom(iPacket);
		
		Singleton<UserManager>.UniqueInstance.SendInviteFriends.Add(inviteInfo);

        if (Application.loadedLevelName == "Friend")
        {
            MoFriendUIController ui = UnityEngine.Object.FindObjectOfType(typeof(MoFriendUIController)) as MoFriendUIController;
            ui.AddStandby(inviteInfo);
        }

        MoManagerInfoBottomButtons.UpdateUI_InviteResult();
    }
	
    /// <summary>
    /// The received-side counterpart of OnInviteInGameFriendResult. The invite is appended to
    /// ReceiveInviteFriends and shown as standby in the Friend scene.
    /// </summary>
    public void OnBroadcastToInviteInGameFriend(InPacket iPacket)
    {
        F1Logger.Logger.Log("OnBroadcastToInviteInGameFriend");
        CFriendInviteInfo inviteInfo = new CFriendInviteInfo();
        inviteInfo.DecodeFrom(iPacket);

        Singleton<UserManager>.UniqueInstance.ReceiveInviteFriends.Add(inviteInfo);
		if (Application.loadedLevelName == "Friend")
        {
            MoFriendUIController ui = UnityEngine.Object.FindObjectOfType(typeof(MoFriendUIController)) as MoFriendUIController;
            ui.AddStandby(inviteInfo);
        }
    }
	
    /// <summary>
    /// Removes the first friend and the first pending item request that carry the CSN. The Friend
    /// UI receives the CSN cast to int.
    /// </summary>
    public void OnBroadcastRemoveFriend(InPacket iPacket)
    {
        F1Logger.Logger.Log("OnBroadcastRemoveFriend");
		uint nCSN = iPacket.Decode4();

		for (int i = 0; i < Singleton<UserManager>.UniqueInstance.Friends.Count; ++i)
		{
			if (Singleton<UserManager>.UniqueInstance.Friends[i].m_nCSN == nCSN)
			{
				Singleton<UserManager>.UniqueInstance.Friends.RemoveAt(i);
				break;
			}
		}

		for (int i = 0; i < Singleton<UserManager>.UniqueInstance.ReceiveRequestItem.Count; ++i)
		{
			if (Singleton<UserManager>.UniqueInstance.ReceiveRequestItem[i].m_nCSN == nCSN)
			{
				Singleton<UserManager>.UniqueInstance.ReceiveRequestItem.RemoveAt(i);
				break;
			}
		}

		if(Application.loadedLevelName == "Friend")
        {
            MoFriendUIController ui = UnityEngine.Object.FindObjectOfType(typeof(MoFriendUIController)) as MoFriendUIController;
			ui.RemoveFriendList((int)nCSN);
		}
	}

	/// <summary>
	/// Like OnBroadcastRemoveFriend, but it leaves pending item requests alone and sorts again
	/// after a removal.
	/// </summary>
	public void OnBroadcastToRemoveInGameFriend(InPacket iPacket)
	{
		F1Logger.Logger.Log("OnBroadcastToRemoveInGameFriend");
		uint nCSN = iPacket.Decode4();

		for (int i = 0; i < Singleton<UserManager>.UniqueInstance.Friends.Count; ++i)
		{
			if (Singleton<UserManager>.UniqueInstance.Friends[i].m_nCSN == nCSN)
			{
				Singleton<UserManager>.UniqueInstance.Friends.RemoveAt(i);
                Singleton<UserManager>.UniqueInstance.Friends.Sort();
				break;
			}
		}

		if (Application.loadedLevelName == "Friend")
		{
			MoFriendUIController ui = UnityEngine.Object.FindObjectOfType(typeof(MoFriendUIController)) as MoFriendUIController;
			ui.RemoveFriendList((int)nCSN);
		}
    }

    /// <summary>
    /// Merges the decoded friends by CSN into the list object UserManager already holds. Unlike
    /// OnFriendInfoResult nothing is cleared, so friends absent from this packet remain.
    /// </summary>
    public void OnInviteFacebookFriendResult(InPacket iPacket)
    {
        List<FriendInfo> oldFriends = Singleton<UserManager>.UniqueInstance.Friends;
        F1Logger.Logger.Log("OnInviteFacebookFriendResult");
		
		uint nCount = iPacket.Decode4();
		F1Logger.Logger.Log(string.Format("FRIEND COUNT : {0}", nCount));
        for (uint i = 0; i < nCount; ++i)
        {
            FriendInfo newFried = new FriendInfo();
            newFried.DecodeFrom(iPacket);
            // A matching CSN is replaced in place. Otherwise the friend is appended, so a CSN that
            // appears twice in one packet ends up as a single entry holding the later data.
            int oldIndex = oldFriends.FindIndex(delegate (FriendInfo oldFriend)
                { return oldFriend.m_nCSN == newFried.m_nCSN; } );

            if (oldIndex != -1)
            {
                oldFriends[oldIndex] = newFried;
            }
            else
            {
                oldFriends.Add(newFried);
            }
        }

        // Sorting once after the loop keeps the index lookups inside the loop stable.
        Singleton<UserManager>.UniqueInstance.Friends.Sort();
    }
    
    /// <summary>
    /// The player is always decoded, but it is used only while the PVE flow is in the friend-select
    /// state. There it becomes the friend star, the state advances, and the squad list resets. In
    /// any other state the decoded player is dropped.
    /// </summary>
    public void OnStarPlayerInfoResult(InPacket iPacket)
	{
		F1Logger.Logger.Log("OnStarPlayerInfoResult");
        PlayerInfo playerInfo  = new PlayerInfo();
        playerInfo.DecodeFrom(iPacket);

        F1Logger.Logger.Log(Singleton<UserManager>.UniqueInstance.PveInfo.State);
		if(Singleton<UserManager>.UniqueInstance.PveInfo.State == StateStageSelect.STATE_FRIENDSELECT)
		{
			Singleton<UserManager>.UniqueInstance.TeamInfo.AddFriendStar(playerInfo);
			Singleton<UserManager>.UniqueInstance.PveInfo.TransitionNextState();

			SquadPlayer_UI_Controller squadPlayerControl = GameObject.Find("Squad/Panel_PlayerList/Panel_PlayerList").GetComponent<SquadPlayer_UI_Controller>();
			if( squadPlayerControl != null)
			{
				squadPlayerControl.Reset();
			}
		}
	}

    /// <summary>
    /// One-shot invocation. A null field does nothing.
    /// </summary>
    private static void RunPostAction(ref System.Action _action)
    {
        if (_action == null)
        {
            return;
        }
        
        // The field is copied and nulled before the call. A callback that registers itself again
        // inside the call therefore stays registered for the next packet, and a handler re-entered
        // during the call cannot run the same delegate twice.
        System.Action tempAction = _action;
        _action = null;
        tempAction();
    }

    /// <summary>
    /// Generic form for callbacks that take an argument, with the same clear-before-call order.
    /// </summary>
    private static void RunPostAction<T>(ref System.Action<T> _action, T _arg)
    {
        if (_action == null)
        {
            return;
        }

        System.Action<T> tempAction = _action;
        _action = null;
        tempAction(_arg);
    }
	
	/// <summary>
	/// Decodes the formation, runs the one-shot callback and refreshes general UI.
	/// </summary>
	public void OnUpdateFormation(InPacket iPacket)
	{
		F1Logger.Logger.Log("updateformation receive");
		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
        if (teamInfo == null)
		{
			return;
		}

		teamInfo.DecodefromUpdateFormation(iPacket);

		RunPostAction(ref OnUpdateFormationAction);

        Util.UpdateUI();

		// If a Panel_SaveCancel/Button_Save object exists, its DefaultSaveButton.OnClick is called
		// as though the user had pressed it.
		GameObject obj = GameObject.Find("Panel_SaveCancel/Button_Save");
		if(obj != null)
		{
			DefaultSaveButton btn = obj.GetComponent<DefaultSaveButton>();
			btn.OnClick();
		}
    }

    /// <summary>
    /// Same sequence as OnUpdateFormation, without the Util.UpdateUI call.
    /// </summary>
    public void OnUpdateAutosub(InPacket iPacket)
    {
		F1Logger.Logger.Log("OnUpdateAutosub receive");
		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
        if (teamInfo == null)
        {
            return;
        }

		teamInfo.DecodefromUpdateAutosub(iPacket);

		RunPostAction(ref OnUpdateAutosubAction);

        GameObject obj = GameObject.Find("Panel_SaveCancel/Button_Save");
        if (obj != null)
        {
            DefaultSaveButton btn = obj.GetComponent<DefaultSaveButton>();
            btn.OnClick();
        }
	}
	
	/// <summary>
	/// Decodes the order data and runs OnUpdateOrderAction; no UI is touched here.
	/// </summary>
	public void OnUpdateOrder(InPacket iPacket)
	{
        F1Logger.Logger.Log("OnUpdateAutosub receive");
		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
        if (teamInfo == null)
        {
            return;
        }
		
		teamInfo.DecodefromUpdateOrder(iPacket);

		RunPostAction(ref OnUpdateOrderAction);
	}

	/// <summary>
	/// The header is always read: league ID, league type and a flag byte. InputScheduleArray is
	/// always called with the type.
	/// </summary>
	public void OnMyLeagueInfo(InPacket iPacket)
	{
        uint nLeagueID      = iPacket.Decode4();
		Constant.LEAGUE_TYPE eType = (Constant.LEAGUE_TYPE)iPacket.Decode1();
		byte fRet           = iPacket.Decode1();

        F1Logger.Logger.Log(string.Format("[PacketHandeler::OnMyLeagueInfo] nLeagueID[{0}] fRet[{1}] eType[{2}]", nLeagueID, fRet, eType));

		PVPInfo pvpInfo = Singleton<UserManager>.UniqueInstance.PvpInfo;
		bool bRet = pvpInfo.InputScheduleArray((int)eType);
		// The body is decoded only when the flag is 1 and InputScheduleArray returned false.
		// CheckAllScheduleReceive runs for every packet, including ones whose body was skipped.
		if (fRet == 1 && bRet == false)
		{
		    pvpInfo.DecodeFrom(iPacket);
		}
		
		pvpInfo.CheckAllScheduleReceive();
	}
	
	/// <summary>
	/// Decodes into UserManager's LeagueInfo. In the Prize scene the ranking UI is refreshed
	/// through SendMessage, and UtilObject is notified afterwards.
	/// </summary>
	public void OnLeagueInfo(InPacket iPacket)
	{
		uint nLeagueID          = iPacket.Decode4();
		Constant.LEAGUE_TYPE    eType = (Constant.LEAGUE_TYPE)iPacket.Decode1();
		byte fRet               = iPacket.Decode1();

        F1Logger.Logger.Log(string.Format("[PacketHandeler::OnLeagueInfo] nLeagueID[{0}] fRet[{1}] eType[{2}]", nLeagueID, fRet, eType));

		// A flag of 0 ends handling right after the header: no decode, no UI refresh, no
		// UtilObject notification.
		if (fRet == 0)
		    return;
		
		LeagueInfo pLeagueInfo = Singleton<UserManager>.UniqueInstance.LeagueInfo;
		pLeagueInfo.DecodeFrom(iPacket);
		
		if(Application.loadedLevelName == "Prize")
		{
			GameObject obj = GameObject.Find("Ranking_UI");
			if(obj != null)
			{
				RankingFirstSelectManager rankingFirstSelectManager = obj.GetComponent<RankingFirstSelectManager>();
				
				if(rankingFirstSelectManager != null)
				{
					rankingFirstSelectManager.SendMessage("Refresh");
				}
			}
		}

        UtilObject.UniqueInstance.ReceiveUpdateTendencyPacket();    
	}
	
	/// <summary>
	/// Decodes into UserManager's FriendLeagueInfo; no UI update or callback follows.
	/// </summary>
	public void OnFriendLeagueInfo(InPacket iPacket)
	{
		F1Logger.Logger.Log(" Friend League Info Recv");

        FriendLeagueInfo pFriendLeagueInfo = Singleton<UserManager>.UniqueInstance.FriendLeagueInfo;
        bool bRet = pFriendLeagueInfo.DecodeFrom(iPacket);
    }

    /// <summary>
    /// Decodes the treasure section into PveInfo, then runs the one-shot OnTreasureResultAction.
    /// </summary>
    public void OnTreasureResult(InPacket iPacket)
    {
        F1Logger.Logger.Log(" Treasure Info Recv");

        Singleton<UserManager>.UniqueInstance.PveInfo.DecodeFromTreasure(iPacket);

        RunPostAction(ref OnTreasureResultAction);
    }

    public void OnSavePlayerTendencyResult(InPacket iPacket)
    {
        F1Logger.Logger.Log(" OnSavePlayerTendencyResult Info Recv");

        Singleton<UserManager>.UniqueInstance.TeamInfo.DecodefromSavePlayerTendency(iPacket);

        RunPostAction(ref OnSavePlayerTendencyResultAction);
    }
	
	/// <summary>
	/// Removes the loading effect in the FriendlyMatch scene, then decodes the friend match data
	/// into PVPInfo in any scene.
	/// </summary>
	public void OnResponseFriendlyMatch(InPacket iPacket)
	{
        F1Logger.Logger.Log(" OnSavePlayerTendencyResult Info Recv");

		if(Application.loadedLevelName == "FriendlyMatch")
		{
			Util.DeleteLoadingEffect();
		}

		PVPInfo pvpInfo = Singleton<UserManager>.UniqueInstance.PvpInfo;
		pvpInfo.DecodeFromFriend(iPacket);
	}

    public void OnFriendlyMatchRefresh(InPacket iPacket)
    {
        PVPInfo pvpInfo = Singleton<UserManager>.UniqueInstance.PvpInfo;
        pvpInfo.DecodeFromRefreshFriend(iPacket);
    }

    /// <summary>
    /// Decodes another manager's data into OtherManager and runs OnMgrInfoResultAction.
    /// </summary>
    public void OnMgrInfoResult(InPacket iPacket)
	{
        F1Logger.Logger.Log(" On Other Schedule Request");

		Singleton<OtherManager>.UniqueInstance.DecodeFrom(iPacket);

		RunPostAction(ref OnMgrInfoResultAction);
	}

	/// <summary>
	/// The serial and a result byte are always read. The player is decoded and handed to
	/// OnPlayerInfoResultAction only when that byte is non-zero. On 0 the callback stays
	/// registered.
	/// </summary>
	public void OnPlayerInfoResult(InPacket iPacket)
	{
		long playerSrl = (long)iPacket.Decode8();
		byte retCode = iPacket.Decode1();
		if (retCode > 0)
		{
			PlayerInfo info = new PlayerInfo();
			info.DecodeFrom(iPacket);

			RunPostAction<PlayerInfo>(ref OnPlayerInfoResultAction, info);
		}
	}
	
	/// <summary>
	/// Decodes into the current OtherManagerInfo's league info. The callback runs only when an info
	/// object exists and DecodeFrom returns true; otherwise it stays registered.
	/// </summary>
	public void OnMgrInfoScheduleResult(InPacket iPacket)
	{
		F1Logger.Logger.Log(" MGR INFO SCHEDULE RESULT");

		OtherManagerInfo otherInfo = Singleton<OtherManager>.UniqueInstance.GetOtherInfo();
		if (otherInfo != null)
		{
			bool bRet = otherInfo.FriendLeagueInfo.DecodeFrom(iPacket);
			if (bRet == true)
			{
				RunPostAction(ref OnMgrInfoScheduleResultAction);
			}
		}
	}

    public void OnResultBotManagerInfo(InPacket iPacket)
    {
        F1Logger.Logger.Log("OnResultBotManagerInfo");

        Singleton<OtherManager>.UniqueInstance.DecodeFromBot(iPacket);

        RunPostAction(ref OnBotMgrInfoResultAction);
    }

	/// <summary>
	/// After the full agent update, the Trade scene's trade UI redraws its scouting view with true.
	/// </summary>
	public void OnUpdateFullAgentData(InPacket iPacket)
	{
		F1Logger.Logger.Log(" On OnUpdateFullAgentData Received");

		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		if (teamInfo == null)
		{
			return;
		}

		teamInfo.DecodefromForAgentFullUpdate(iPacket);

		if(Application.loadedLevelName == "Trade")
		{
			MoTradeUIController moTradeController = UnityEngine.Object.FindObjectOfType(typeof(MoTradeUIController)) as MoTradeUIController;
			moTradeController.UpdateScout(true);
		}
	}

	/// <summary>
	/// The agent ID is read before the null check. In Trade only the first ScoutAgent_Setter with
	/// that ID gets CoolTimeReset.
	/// </summary>
	public void OnAgentCoolTimeReset(InPacket iPacket)
	{
		F1Logger.Logger.Log("OnAgentCoolTimeReset Received");

		int nAgentId = (int)iPacket.Decode4();

		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		if (teamInfo == null)
		{
			return;
		}

		// An ID not in the list gets a new CAgent, which is appended first and then decoded. An
		// unknown ID therefore adds an agent.
		CAgent agent = teamInfo.m_lAgentList.Find( delegate (CAgent item) { return item.m_nAgentID == nAgentId; } );
		if (agent == null)
		{
			agent = new CAgent();
			teamInfo.m_lAgentList.Add(agent);
		}

		agent.DecodeFrom(iPacket);

		if(Application.loadedLevelName == "Trade")
		{
			ScoutAgent_Setter[] agents = UnityEngine.Object.FindObjectsOfType(typeof(ScoutAgent_Setter)) as ScoutAgent_Setter[];
			for (int i = 0; i < agents.Length; ++i)
			{
				if (agents[i].agentData.nID == nAgentId)
				{
					agents[i].CoolTimeReset();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Decodes the scouted player through TeamInfo. In Trade the loading effect ends and the UI
	/// redraws with false. In any other scene the player is handed to MarketManager.
	/// </summary>
	public void OnScoutPlayerResult(InPacket iPacket)
	{
		F1Logger.Logger.Log(" On OnScoutPlayerResult Received");

		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		PlayerInfo info = teamInfo.DecodefromForScoutPlayer(iPacket);
	
		if(Application.loadedLevelName == "Trade")
		{
			Util.DeleteLoadingEffect();

            MoTradeUIController moTradeController = UnityEngine.Object.FindObjectOfType(typeof(MoTradeUIController)) as MoTradeUIController;
            moTradeController.UpdateScout(false);
		}
		else
		{
			Singleton<MarketManager>.UniqueInstance.OnScoutPlayerResult(info);
		}
	}
	
	/// <summary>
	/// Only a true flag is acted on: the agent player list is cleared and the scout UI is updated.
	/// A false flag reads nothing more.
	/// </summary>
	private void OnScoutPlayerListDelete(InPacket iPacket)
	{
		bool isAllDelete = iPacket.DecodeBoolean();
		if(isAllDelete == true)
		{
			TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
			teamInfo.m_lAgentPlayerList.Clear();

            MoScoutPlayerUIController moScoutControler = UnityEngine.Object.FindObjectOfType(typeof(MoScoutPlayerUIController)) as MoScoutPlayerUIController;
            if (moScoutControler != null)
            {
                moScoutControler.SendMessage("UpdateUI", false);
            }
		}
	}
	
	/// <summary>
	/// In the Facility scene the special-effect panel is found by a fixed hierarchy path and
	/// activated.
	/// </summary>
	public void OnYouthPlayerResult(InPacket iPacket)
	{
		F1Logger.Logger.Log(" On OnYouthPlayerResult Received");		
		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		teamInfo.DecodeFromForYouthPlayer(iPacket);

		if( Application.loadedLevelName == "Facility" )
		{
			Facility_SpecialEffectSetter setter = GameObject.Find("Anchor/Facility/3_Panel_FacilityInfo/Panel_SpecialEffect").GetComponent<Facility_SpecialEffectSetter>();
			setter.OnPressActive();
		}
	}

	/// <summary>
	/// After the stadium update, up to three Facility scene controllers refresh, each only if it is
	/// present.
	/// </summary>
	public void OnUpdateFacilityStadium(InPacket iPacket)
	{
		F1Logger.Logger.Log(" On OnUpdateFacilityStadium Received");
		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		if (teamInfo == null)
		{
			return;
		}

		teamInfo.DecodefromForFacilityStadiumFullUpdate(iPacket);

		if(Application.loadedLevelName == "Facility")
		{
			Facility_MainController facility = UnityEngine.Object.FindObjectOfType(typeof(Facility_MainController)) as Facility_MainController;
			if(facility != null)
			{
				facility.UpdateUI();
			}
			
			Facility_CenterSetter fc = UnityEngine.Object.FindObjectOfType(typeof(Facility_CenterSetter)) as Facility_CenterSetter;
			if(fc != null)
			{
				fc.UpdateUI();
			}

			Facility_ViewStructContoller fvsc = UnityEngine.Object.FindObjectOfType(typeof(Facility_ViewStructContoller)) as Facility_ViewStructContoller;
			if(fvsc != null)
			{
				fvsc.UpdateUI();
			}
		}
	}

	/// <summary>
	/// Same flow as the stadium update, refreshing only the main controller and the center setter.
	/// </summary>
	public void OnUpdateFacilitySub(InPacket iPacket)
	{
		F1Logger.Logger.Log(" On OnUpdateFacilitySub Received");
		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		if (teamInfo == null)
		{
			return;
		}
		
		teamInfo.DecodefromForFacilitySubFullUpdate(iPacket);
		
		if(Application.loadedLevelName == "Facility")
		{
			Facility_MainController facility = UnityEngine.Object.FindObjectOfType(typeof(Facility_MainController)) as Facility_MainController;
			if(facility != null)
			{
				facility.UpdateUI();
			}

			Facility_CenterSetter fc = UnityEngine.Object.FindObjectOfType(typeof(Facility_CenterSetter)) as Facility_CenterSetter;
			if(fc != null)
			{
				fc.UpdateUI();
			}
		}
	}

	/// <summary>
	/// recordInfo is overwritten only when the flag byte is non-zero. The one-shot callback learns
	/// which case happened.
	/// </summary>
	public void OnMatchRecord(InPacket iPacket)
	{
		byte fRet = iPacket.Decode1();
		if(fRet != 0)
		{
			Singleton<UserManager>.UniqueInstance.recordInfo.DecodeFrom(iPacket);
			F1Logger.Logger.Log(string.Format("OnRewardMatch Received {0} {1}", fRet, Singleton<UserManager>.UniqueInstance.recordInfo.nLeagueID));
		}

		RunPostAction<bool>(ref OnMatchRecordAction, fRet != 0);
	}

	/// <summary>
	/// The reward body stays unread when no subscriber is registered.
	/// </summary>
	public void OnMatchReward(InPacket iPacket)
	{
		F1Logger.Logger.Log("OnRewardMatch Received");

		if (OnMatchRewardAction != null)
		{
			RewardInfo rewardInfo = new RewardInfo();
			rewardInfo.DecodeFrom(iPacket);
			OnMatchRewardAction(rewardInfo);
		}

		// nReceived is reset to false whether or not a reward was decoded.
		Singleton<UserManager>.UniqueInstance.recordInfo.nReceived = false;
	}

	/// <summary>
	/// A server notice triggers a request for news after the last received serial, using ADD, so
	/// only newer items come back through OnNewsList.
	/// </summary>
	public void OnNewsRefresh(InPacket iPacket)
	{		
		OutPacket oPacket = new OutPacket(ECLIENTINTER.CI_RequestNewsList);
		oPacket.Encode8(Singleton<UserManager>.UniqueInstance.NewsInfo.gNewsLastReceiveSrl);
		oPacket.Encode1((byte)ENUM_NEWSLIST_REQ_TYPE.ADD);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, EINTERCLIENT.NUM_IC);
	}

	/// <summary>
	/// The type byte chooses between replacing the list and appending to it. Main then reloads its
	/// news widget, while News rechecks the new icon and reselects the stored tab.
	/// </summary>
	public void OnNewsList(InPacket iPacket)
	{
		F1Logger.Logger.Log("OnNewsList Received");
		
		byte nListType = iPacket.Decode1();

		NewsInfo info = Singleton<UserManager>.UniqueInstance.NewsInfo;
		// Any type other than REFRESH or ADD logs an error and returns before the UI refresh and
		// the one-shot callback.
		if (nListType == (byte)ENUM_NEWSLIST_REQ_TYPE.REFRESH)
		{
			info.DecodeFrom(iPacket);
		}
		else if (nListType == (byte)ENUM_NEWSLIST_REQ_TYPE.ADD)
		{
			info.DecodeFromAdd(iPacket);
		}
		else
		{
			Debug.LogError(" News Receive Type is Error ");
			return;
		}

		if(Application.loadedLevelName == "Main")
		{
			News_UI_Controller news = UnityEngine.Object.FindObjectOfType(typeof(News_UI_Controller)) as News_UI_Controller;
			if(news != null)
			{
				news.InitNewsData();
			}	
		}
		else if (Application.loadedLevelName == "News")
		{
			GameObject obj = GameObject.Find("0_List");
			NewsListManager newMgr = obj.GetComponent<NewsListManager>();
			newMgr.CheckNewIcon();

			GameObject tabObj = GameObject.Find("News_UI/0_Tab");
			TabController tabMgr = tabObj.GetComponent<TabController>();
			tabMgr.OnClickTab(info.gNewsTabIndex);
		}

		RunPostAction(ref OnNewsListAction);
	}
	
	/// <summary>
	/// Decodes the trophy list into TeamInfo; no UI is touched.
	/// </summary>
	public void OnTrophyList(InPacket iPacket)
	{
		F1Logger.Logger.Log("OnTrophyList Received");
		
		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		teamInfo.DecodefromForTrophy(iPacket);
	}
	
	/// <summary>
	/// The decoded state is stored under its type, replacing any earlier state of that type. In
	/// Achievement the controller updates that type and the loading effect ends.
	/// </summary>
	public void OnUpdateAchievement(InPacket iPacket)
	{
		F1Logger.Logger.Log("OnUpdateAchievement Received");

		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		CAchievementState achievementState = new CAchievementState();
		achievementState.DecodeFrom(iPacket);
		teamInfo.m_Achievement.m_mAchievements[achievementState.eType] = achievementState;

		if (Application.loadedLevelName == "Achievement")
		{
			GameObject root = GameObject.Find("AchievementUI");
			if (root)
			{
                MoAchievementController ctrl = root.GetComponent<MoAchievementController>();
                ctrl.UpdateType(achievementState.eType, true);
                Util.DeleteLoadingEffect();
			}
		}
	}

	/// <summary>
	/// nIsInsert 1 adds the reward unless its ID is already present. Any other value copies only
	/// bGetted onto an existing entry and ignores unknown IDs.
	/// </summary>
	public void OnUpdateAchievementReward(InPacket iPacket)
	{
		F1Logger.Logger.Log("OnUpdateAchievementReward Received");
		
		int nIsInsert = (int)iPacket.Decode4();
		CAchievementReward reward = new CAchievementReward();
		reward.DecodeFrom(iPacket);

		// The UI key is the reward ID divided by 100 using integer division. ID 1203 gives 12,
		// which is cast to an achievement type for the refresh.
		int nKey = reward.nID / 100;

		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		if (nIsInsert == 1)
		{
			if (teamInfo.m_Achievement.m_mReceiveReward.ContainsKey(reward.nID) == false)
			{
				teamInfo.m_Achievement.m_mReceiveReward.Add(reward.nID, reward);
			}
		}
		else
		{
			CAchievementReward itemInfo = null;
			if(teamInfo.m_Achievement.m_mReceiveReward.TryGetValue(reward.nID, out itemInfo))
			{
				itemInfo.bGetted = reward.bGetted;
			}
		}
		
		if (Application.loadedLevelName == "Achievement")
		{
			GameObject root = GameObject.Find("AchievementUI");
			if (root)
			{
                MoAchievementController ctrl = root.GetComponent<MoAchievementController>();
				ctrl.UpdateType((Constant.E_ACHIEVEMENT_TYPE)nKey, true);
				Util.DeleteLoadingEffect();
			}
		}
	}
	
	/// <summary>
	/// ITEM_ERROR_CODE_BEGIN is the success code here. Any other code, or an item ID the shop does
	/// not know, changes nothing.
	/// </summary>
	public void OnGetAchievementRewardItem(InPacket iPacket)
    {
        int nItemId = (int)iPacket.Decode4();
        ErrorCode.E_TYPE error = (ErrorCode.E_TYPE)iPacket.Decode4();
        if (error == ErrorCode.E_TYPE.ITEM_ERROR_CODE_BEGIN)
        {
            // 업적 보상으로 받을 수 있는 아이템이 구입제한 품목인 경우 정보가 없으므로 업데이트를 해줍니다.
            ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(nItemId);
            if(itemInfo != null)
            {
                itemInfo.DecodeBuyResultPacket(iPacket);
                // A count-limited item's remaining count drops by one, for example from 3 to 2.
                if (itemInfo.IsCountLimitedItem() == true)
                    itemInfo.UpdateLimitedRemainCount(itemInfo.GetLimitedRemainCount() - 1);
            }
        }
    }
	
	/// <summary>
	/// Reads the result byte and takes no further action.
	/// </summary>
	public void OnMatchSkipResult(InPacket iPacket)
	{
		F1Logger.Logger.Log("OnMatchSkipResult Received");
		byte result = iPacket.Decode1();
	}

	/// <summary>
	/// The shop item is updated first. On success its buy data is decoded, a limited count drops by
	/// one and its success action runs; on failure its fail action runs with the code. An unknown
	/// item ID skips this step.
	/// </summary>
	public void OnBuyItemResult(InPacket iPacket)
	{
		int nItemId = (int)iPacket.Decode4();
		ErrorCode.E_TYPE error = (ErrorCode.E_TYPE)iPacket.Decode4();

		ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(nItemId);
		if (itemInfo != null)
		{
			if (error == ErrorCode.E_TYPE.ITEM_ERROR_CODE_BEGIN)
			{
				itemInfo.DecodeBuyResultPacket(iPacket);
				if (itemInfo.IsCountLimitedItem() == true)
					itemInfo.UpdateLimitedRemainCount(itemInfo.GetLimitedRemainCount() - 1);
				itemInfo.BuyResultSuccessAction();
			}
			else
			{
				itemInfo.BuyResultFailAction(error);
			}
		}
        
		// The one-shot purchase callback gets the ID and code whether or not the item was known.
		if (OnBuyItemResultAction != null)
		{
			System.Action<int,ErrorCode.E_TYPE> ResultAction = OnBuyItemResultAction;
			OnBuyItemResultAction = null;
			ResultAction(nItemId, error);
		}
	}
    
	/// <summary>
	/// Decodes income data into financeInfo, then sends UpdateUI to every component under the
	/// FinanceUIController.
	/// </summary>
	public void OnFinanceIncomeUpdate(InPacket iPacket)
    {
        Singleton<UserManager>.UniqueInstance.financeInfo.DecodeFromIncome(iPacket);

        FinanceUIController controller = UnityEngine.Object.FindObjectOfType(typeof(FinanceUIController)) as FinanceUIController;
        if (controller != null)
        {
            controller.BroadcastMessage("UpdateUI", SendMessageOptions.DontRequireReceiver);
        }
    }
	
    /// <summary>
    /// Two booleans precede the gift list. The list is decoded and the gift count refreshed before
    /// any message is shown.
    /// </summary>
    public void OnUpdateGift(InPacket iPacket)
    {
        F1Logger.Logger.Log("OnUpdateGift Received");

        bool isCheckBuyCash = iPacket.DecodeBoolean();
        bool isCheckRedeem = iPacket.DecodeBoolean();

        Singleton<UserManager>.UniqueInstance.GiftBoxManager.DecodeFrom(iPacket);
        
        Util.UpdateGiftCount();
        // Each true flag adds its own OK/CANCEL box whose OK opens the gift box, so both boxes can
        // appear together.
        if (isCheckBuyCash == true)
        {
            Util.AddMessageBox(Singleton<StringTable>.UniqueInstance.GetString(200062), MessageBox.TYPE.OK_CANCEL, OpenGiftBox);
        }

        if (isCheckRedeem == true)
        {
            Util.AddMessageBox(Singleton<StringTable>.UniqueInstance.GetString(200063), MessageBox.TYPE.OK_CANCEL, OpenGiftBox);
        }

        MoGiftUIController giftUI = UnityEngine.Object.FindObjectOfType(typeof(MoGiftUIController)) as MoGiftUIController;
        if (giftUI != null)
        {
            giftUI.Refresh();
        }
    }

    /// <summary>
    /// Refreshes an open gift UI and asks UtilObject to check for a "Gift" change.
    /// </summary>
    private void OpenGiftBox()
    {
        MoGiftUIController giftUI = UnityEngine.Object.FindObjectOfType(typeof(MoGiftUIController)) as MoGiftUIController;
        if (giftUI != null)
        {
            giftUI.Refresh();
        }
        
        UtilObject.UniqueInstance.CheckChangeInformation("Gift");
    }
    
    /// <summary>
    /// A false flag leaves the gift box unchanged and shows nothing; a true flag decodes the box
    /// and shows the cash-gift message.
    /// </summary>
    public void OnCheckBuyCashResult(InPacket iPacket)
    {
        Debug.Log("OnCheckBuyCashResult");
        bool isBuyCashResult = iPacket.DecodeBoolean();
        if (isBuyCashResult == true)
        {
            Singleton<UserManager>.UniqueInstance.GiftBoxManager.DecodeFrom(iPacket);

            Util.UpdateGiftCount();
            int strUID = 100020;
            Util.AddMessageBox(Singleton<StringTable>.UniqueInstance.GetString(strUID), MessageBox.TYPE.OK_CANCEL, OpenGiftBox);        // cash gift box receive
        }
    }

    public void OnCheckRedeemResult(InPacket iPacket)
    {
        Debug.Log("OnCheckRedeemResult");
        bool isRedeemResult = iPacket.DecodeBoolean();
        if (isRedeemResult == true)
        {
            Singleton<UserManager>.UniqueInstance.GiftBoxManager.DecodeFrom(iPacket);

            Util.UpdateGiftCount();
            int strUID = 100021;
            Util.AddMessageBox(Singleton<StringTable>.UniqueInstance.GetString(strUID), MessageBox.TYPE.OK_CANCEL, OpenGiftBox);  // item gift box receive
        }
    }
    
    /// <summary>
    /// On success the gift is removed from the box and from the gift UI. On failure any receive
    /// popup is hidden, and for non-item gifts the error is shown. The gift count refreshes at the
    /// end either way.
    /// </summary>
    public void OnProvideGift(InPacket iPacket)
    {
        F1Logger.Logger.Log("OnProvideGift Received");
		Util.DeleteLoadingEffect();

        int itemID = (int)iPacket.Decode4();
        Constant.GIFT_TYPE eType = (Constant.GIFT_TYPE)iPacket.Decode4();
        ErrorCode.E_TYPE result = (ErrorCode.E_TYPE)iPacket.Decode4();
        ulong giftSrl = iPacket.Decode8();
        if (result == ErrorCode.E_TYPE.ITEM_ERROR_CODE_BEGIN)
        {
            // gift item
            Singleton<UserManager>.UniqueInstance.GiftBoxManager.DeleteGiftItem(giftSrl);

            MoGiftUIController giftUI = UnityEngine.Object.FindObjectOfType(typeof(MoGiftUIController)) as MoGiftUIController;
            giftUI.DeleteGiftItem(giftSrl);
        }
        else
        {
            GiftReceivePopup receivePopup = UnityEngine.Object.FindObjectOfType(typeof(GiftReceivePopup)) as GiftReceivePopup;
            if (receivePopup != null)
            {
                receivePopup.gameObject.SetActive(false);
            }

            // 아이템은 구매 수령 실패 했을때 팝업을 띄우지 않는다. 구입 팝업 띄워지는 상황에서 처리할 것.
            if (eType != Constant.GIFT_TYPE.E_GIFT_TYPE_ITEM)
            {
                Util.AddMessageBox(result);           
            }
        }

        // Item gifts also update the shop item and answer the one-shot purchase callback. An item
        // gift claim therefore reports through the same path as a purchase.
        if (eType == Constant.GIFT_TYPE.E_GIFT_TYPE_ITEM)
        {
            ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(itemID);
            if (itemInfo != null)
            {
                if (result == ErrorCode.E_TYPE.ITEM_ERROR_CODE_BEGIN)
                {
                    itemInfo.DecodeBuyResultPacket(iPacket);
                }
                else
                {
                    itemInfo.BuyResultFailAction(result);
                }
            }
            
            if (OnBuyItemResultAction != null)
            {
                var tempAction = OnBuyItemResultAction;
                OnBuyItemResultAction = null;
                tempAction(itemID, result);
            }
        }

        Util.UpdateGiftCount();
    }
    
    /// <summary>
    /// Every received gift is added to the box. Open popups and the gift UI are refreshed, and the
    /// gift count updates.
    /// </summary>
    public void OnUpdateGiftReceived(InPacket iPacket)
    {
        GiftData giftData = new GiftData();
        giftData.DecodeFrom(iPacket);

        Singleton<UserManager>.UniqueInstance.GiftBoxManager.AddGiftList(giftData);
        // Only gifts from friends or a GM raise a bottom notice.
        if (giftData.eSenderType == Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_FRIENDS || giftData.eSenderType == Constant.GIFT_SENDER_TYPE.E_GIFT_SENDER_GM)
        {
            MonoSingleton<BottomNoticeManager>.UniqueInstance.AddGift(giftData);
        }

        GiftPopup_UI_Controller ui = UnityEngine.Object.FindObjectOfType(typeof(GiftPopup_UI_Controller)) as GiftPopup_UI_Controller;
        if (ui != null)
        {
            ui.InitGiftPopup();
        }
        Util.UpdateGiftCount();

        MoGiftUIController giftUI = UnityEngine.Object.FindObjectOfType(typeof(MoGiftUIController)) as MoGiftUIController;
        if (giftUI != null)
        {
            giftUI.AddGiftItem(giftData);
        }
    }

    /// <summary>
    /// The payload has two layouts, chosen by the player ID. Either way the decoded list goes to
    /// MarketManager.OnMarketList with the type, player ID and tab.
    /// </summary>
    public void OnMarketList(InPacket iPacket)
    {
        market.E_TYPE eMarketType = (market.E_TYPE)iPacket.Decode4();
        int nPlayerId = (int)iPacket.Decode4();
        int nMarketTab = (int)iPacket.Decode4();

        // ID 0 is a mixed list in which each entry is followed by its own weekly price. With two
        // entries the read order is count, entry, price, entry, price.
        if (nPlayerId == 0)
        {
            int nCount = (int)iPacket.Decode4();

            Debug.Log(string.Format("OnMarketList : MarketType - {0}, PlayerID - {1}, nCount - {2}",
                                    eMarketType,
                                    nPlayerId,
                                    nCount));

            List<MarketPlayer> marketPlayerList = new List<MarketPlayer>();
            for(int i = 0; i < nCount; ++i)
            {
                MarketPlayer market = new MarketPlayer();
                market.DecodeFrom(iPacket);
                marketPlayerList.Add(market);

                // Each price is stored under the player ID taken from the entry just decoded.
                int nWeeklyPrice = (int)iPacket.Decode4();
                Singleton<MarketManager>.UniqueInstance.UpdateWeeklyPrice(eMarketType, market.m_nPlayerId, nWeeklyPrice);
            }
            
            Singleton<MarketManager>.UniqueInstance.OnMarketList(eMarketType, nPlayerId, nMarketTab, marketPlayerList);

        }
        else
        {
            // A non-zero ID carries a single weekly price up front, then entries for that player
            // only.
            int nWeeklyPrice = (int)iPacket.Decode4();
            int nCount = (int)iPacket.Decode4();
            
            Debug.Log(string.Format("OnMarketList : MarketType - {0}, PlayerID - {1}, nWeeklyPrice - {2}, nCount - {3}", 
                                        eMarketType,
                                        nPlayerId,
                                        nWeeklyPrice,
                                        nCount));

            List<MarketPlayer> marketPlayerList = new List<MarketPlayer>();
            for (int i = 0; i < nCount; ++i)
            {
                MarketPlayer market = new MarketPlayer();
                market.DecodeFrom(iPacket);
                marketPlayerList.Add(market);
            }

            Singleton<MarketManager>.UniqueInstance.UpdateWeeklyPrice(eMarketType, nPlayerId, nWeeklyPrice);

            Singleton<MarketManager>.UniqueInstance.OnMarketList(eMarketType, nPlayerId, nMarketTab, marketPlayerList);
        }
    }

    /// <summary>
    /// For every market reply, MARKET_ERROR_CODE_BEGIN means success. Any other code shows a
    /// message and, here, returns before the body is read.
    /// </summary>
    public void OnMarketMyBidList(InPacket iPacket)
    {
        ErrorCode.E_TYPE eResultCode = (ErrorCode.E_TYPE)iPacket.Decode4();
        if (eResultCode != ErrorCode.E_TYPE.MARKET_ERROR_CODE_BEGIN)
        {
            Util.AddMessageBox(eResultCode);
            return;
        }

        market.E_TYPE eMarketType = (market.E_TYPE)iPacket.Decode4();
        List<MyBidMarketPlayer> myBidlist = new List<MyBidMarketPlayer>();

        uint nCount = iPacket.Decode4();
        for(uint i = 0; i < nCount; ++i)
        {
            MyBidMarketPlayer bid = new MyBidMarketPlayer();
            bid.DecodeFrom(iPacket);
            myBidlist.Add(bid);
        }

        Debug.Log(string.Format("OnMarketMyBidList - MarketType {0}", eMarketType));
        Singleton<MarketManager>.UniqueInstance.UpdateMyBidList(eMarketType, myBidlist);

    }

    public void OnMarketMySellList(InPacket iPacket)
    {
        ErrorCode.E_TYPE eResultCode = (ErrorCode.E_TYPE)iPacket.Decode4();
        if(eResultCode != ErrorCode.E_TYPE.MARKET_ERROR_CODE_BEGIN)
        {
            Util.AddMessageBox(eResultCode);
            return;
        }

        market.E_TYPE eMarketType = (market.E_TYPE)iPacket.Decode4();
        List<MarketPlayer> mySellList  = new List<MarketPlayer>();

        uint nCount = iPacket.Decode4();
        for(uint i = 0; i < nCount; ++i)
        {
            MarketPlayer sell = new MarketPlayer();
            sell.DecodeFrom(iPacket);
            mySellList.Add(sell);
        }

        Debug.Log(string.Format("OnMarketMySellList - MarketType {0}", eMarketType));
        Singleton<MarketManager>.UniqueInstance.UpdateMySellList(eMarketType, mySellList);
    }

    /// <summary>
    /// On success the registered player is found by serial in the team and locked as MARKET.
    /// OnMarketRedeemPlayer lifts that lock again.
    /// </summary>
    public void OnMarketRegister(InPacket iPacket)
    {
        ErrorCode.E_TYPE eResultCode = (ErrorCode.E_TYPE)iPacket.Decode4();
        if (eResultCode != ErrorCode.E_TYPE.MARKET_ERROR_CODE_BEGIN)
        {
            Util.AddMessageBox(eResultCode);
            return;
        }

        market.E_TYPE eMarketType = (market.E_TYPE)iPacket.Decode4();
        MarketPlayer marketPlayer = new MarketPlayer();
        marketPlayer.DecodeFrom(iPacket);

        PlayerInfo player = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(marketPlayer.m_nPlayerSrl);
        if (player != null)
        {
            // A serial not in the team still reaches MarketManager, but no lock is set.
            player.ePlayerLock = PlayerInfo.E_LOCK_TYPE.MARKET;
        }

        Debug.Log(string.Format("OnMarketRegister - MarketType {0}, MarketSrl {1}, ExpireTime - {2}, ServerTime - {3}",
                                    eMarketType,
                                    marketPlayer.m_nMarketSrl,
                                    marketPlayer.m_stExprieDate,
                                    ServerTimer.Now));

        Singleton<MarketManager>.UniqueInstance.OnMarketRegister(eMarketType, marketPlayer);
    }

    /// <summary>
    /// The body is decoded whatever the result. A message box appears on any non-success code.
    /// </summary>
    public void OnMarketBid(InPacket iPacket)
    {
        ErrorCode.E_TYPE eResultCode = (ErrorCode.E_TYPE)iPacket.Decode4();
        market.E_TYPE eMarketType = (market.E_TYPE)iPacket.Decode4();
        MyBidMarketPlayer marketPlayer = new MyBidMarketPlayer();
        marketPlayer.DecodeFrom(iPacket);

        if(eResultCode != ErrorCode.E_TYPE.MARKET_ERROR_CODE_BEGIN)
        {
            Util.AddMessageBox(eResultCode);
        }

        Debug.Log(string.Format("OnMarketBid - MarketType {0}, MarketSrl - {1}, MyPrice - {2}",
                                    eMarketType,
                                    marketPlayer.m_nMarketSrl,
                                    marketPlayer.m_nMyPrice));

        // MarketManager is told whenever the decoded bid is valid, even when an error message was
        // shown.
        if(marketPlayer.IsValid() == true)
        {
            Singleton<MarketManager>.UniqueInstance.OnMarketBid(eMarketType, marketPlayer);
        }

        if(eResultCode == ErrorCode.E_TYPE.MARKET_ERROR_CODE_BEGIN)
        {
            // The success notice appears only when a BiddingBtn object exists. It shows the
            // current price with N0 grouping, for example 1500000 as 1,500,000 under a
            // comma-grouping culture.
            GameObject go = GameObject.Find("BiddingBtn");
            if(go != null)
            {
				TradeUIController tradeUI = UnityEngine.Object.FindObjectOfType(typeof(TradeUIController)) as TradeUIController;
                tradeUI.ShowBiddingNotice(go, string.Format("bidding success\n{0:N0}", marketPlayer.m_nCurPrice));
            }
        }
    }

    /// <summary>
    /// The player serial is read and logged only. MarketManager receives the type, the market
    /// serial, the total and the by-myself value.
    /// </summary>
    public void OnMarketGetMoney(InPacket iPacket)
    {
        ErrorCode.E_TYPE eResultCode = (ErrorCode.E_TYPE)iPacket.Decode4();
        if (eResultCode != ErrorCode.E_TYPE.MARKET_ERROR_CODE_BEGIN)
        {
            Util.AddMessageBox(eResultCode);
        }
        else
        {
            market.E_TYPE eMarketType = (market.E_TYPE)iPacket.Decode4();
            long nMarketSrl = (long)iPacket.Decode8();
            long nPlayerSrl = (long)iPacket.Decode8();
            int nTotalPrice = (int)iPacket.Decode4();
            int nByMyself = (int)iPacket.Decode4();

            Debug.Log(string.Format("OnMarketGetMoney - MarketType {0}, MarketSrl - {1}, TotalPrice - {2}, PlayerSrl - {3}",
                                        eMarketType,
                                        nMarketSrl,
                                        nTotalPrice,
                                        nPlayerSrl));

            Singleton<MarketManager>.UniqueInstance.OnMarketGetMoney(eMarketType, nMarketSrl, nTotalPrice, nByMyself);
        }
    }

    /// <summary>
    /// The received player is built as a new PlayerInfo and appended to the team list.
    /// MarketManager is notified afterwards with the type and market serial.
    /// </summary>
    public void OnMarketGetPlayer(InPacket iPacket)
    {
        ErrorCode.E_TYPE eResultCode = (ErrorCode.E_TYPE)iPacket.Decode4();
        if (eResultCode != ErrorCode.E_TYPE.MARKET_ERROR_CODE_BEGIN)
        {
            Util.AddMessageBox(eResultCode);
        }
        else
        {
            market.E_TYPE eMarketType = (market.E_TYPE)iPacket.Decode4();
            long nMarketSrl = (long)iPacket.Decode8();

            PlayerInfo playerInfo = new PlayerInfo();
            playerInfo.DecodeFrom(iPacket);
            playerInfo.pTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
            // The constant attributes are copied from the TFPermanentData player with the same ID,
            // when one exists.
            TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(playerInfo.nPlayerID);
            if (tfPlayer != null)
            {
                playerInfo.caConstAttr = tfPlayer.caConstAttr;
            }
            Singleton<UserManager>.UniqueInstance.TeamInfo.m_lPlayerList.Add(playerInfo);

            Debug.Log(string.Format("OnMarketGetPlayer - MarketType {0}, MarketSrl - {1}",
                                                                eMarketType,
                                                                nMarketSrl));

            Singleton<MarketManager>.UniqueInstance.OnMarketGetPlayer(eMarketType, nMarketSrl);
        }
    }

    /// <summary>
    /// The player is unlocked and reported only if it is in the team and still MARKET-locked.
    /// Otherwise the reply is logged and dropped.
    /// </summary>
    public void OnMarketRedeemPlayer(InPacket iPacket)
    {
        ErrorCode.E_TYPE eResultCode = (ErrorCode.E_TYPE)iPacket.Decode4();
        if (eResultCode != ErrorCode.E_TYPE.MARKET_ERROR_CODE_BEGIN)
        {
            Util.AddMessageBox(eResultCode);
        }
        else
        {
            market.E_TYPE eMarketType = (market.E_TYPE)iPacket.Decode4();
            long nMarketSrl = (long)iPacket.Decode8();
            long nPlayerSrl = (long)iPacket.Decode8();

            Debug.Log(string.Format("OnMarketRedeemPlayer - MarketType {0}, MarketSrl - {1}", 
                                                                        eMarketType,
                                                                        nMarketSrl));

            PlayerInfo player = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(nPlayerSrl);
            if(player != null && player.ePlayerLock == PlayerInfo.E_LOCK_TYPE.MARKET)
            {
                player.ePlayerLock = PlayerInfo.E_LOCK_TYPE.NONE;
                Singleton<MarketManager>.UniqueInstance.OnMarketRedeemPlayer(eMarketType, player, nMarketSrl);
            }
        }
    }

    public void OnMarketRedeemMoney(InPacket iPacket)
    {
        ErrorCode.E_TYPE eResultCode = (ErrorCode.E_TYPE)iPacket.Decode4();
        if (eResultCode != ErrorCode.E_TYPE.MARKET_ERROR_CODE_BEGIN)
        {
            Util.AddMessageBox(eResultCode);
        }
        else
        {
            market.E_TYPE eMarketType = (market.E_TYPE)iPacket.Decode4();
            long nMarketSrl = (long)iPacket.Decode8();
            int nMoney = (int)iPacket.Decode4();

            Debug.Log(string.Format("OnMarketRedeemPlayer - MarketType {0}, MarketSrl - {1}, Money - {2}",
                                                                        eMarketType,
                                                                        nMarketSrl,
                                                                        nMoney));

            Singleton<MarketManager>.UniqueInstance.OnMarketRedeemMoney(eMarketType, nMarketSrl, nMoney);
        }
    }

    /// <summary>
    /// Reads a 4-byte count of pairs, each a player ID and a weekly price, and passes every pair to
    /// MarketManager.
    /// </summary>
    public void OnMarketWeeklyPrice(InPacket iPacket)
    {
        market.E_TYPE eMarketType = (market.E_TYPE)iPacket.Decode4();

        uint nPlayerCount = iPacket.Decode4();
        for (uint i = 0; i < nPlayerCount; ++i)
        {
            int nPlayerID = (int)iPacket.Decode4();
            int nWeeklyPrice = (int)iPacket.Decode4();

            Singleton<MarketManager>.UniqueInstance.UpdateWeeklyPrice(eMarketType, nPlayerID, nWeeklyPrice);
        }
    }

    /// <summary>
    /// Each decoded market player is handed to MarketManager one at a time, in packet order.
    /// </summary>
    public void OnMarketPlayerInfo(InPacket iPacket)
    {
        market.E_TYPE eMarketType = (market.E_TYPE)iPacket.Decode4();

        uint nCount = iPacket.Decode4();
        for (uint i = 0; i < nCount; ++i)
        {
            MarketPlayer marketPlayer = new MarketPlayer();
            marketPlayer.DecodeFrom(iPacket);

            Debug.Log(string.Format("OnMarketPlayerInfo - MarketType {0}, MarketSrl - {1}",
                                                                eMarketType,
                                                                marketPlayer.m_nMarketSrl));
            
            Singleton<MarketManager>.UniqueInstance.OnMarketPlayerInfo(eMarketType, marketPlayer);
        }
    }
    
    /// <summary>
    /// Sets four static market constants, in fixed order: auction fee, trade fee, start price, then
    /// minimum user level.
    /// </summary>
    public void OnMarketConstValueInfo(InPacket iPacket)
    {
        MarketManager.AUCTION_REGISTER_FEE = (int)iPacket.Decode4();
        MarketManager.TRADE_REGISTER_FEE = (int)iPacket.Decode4();
        MarketManager.MARKET_START_PRICE = (int)iPacket.Decode4();
        MarketManager.MARKET_MINIMUM_USER_LEVEL = (int)iPacket.Decode4();
    }

    /// <summary>
    /// A flag of 1 re-arms the next end-of-day check through RegisterCheckChangedDate.
    /// </summary>
    public void OnCheckChangedDate(InPacket iPacket)
    {
        byte successFlag = iPacket.Decode1();

        if (successFlag == 1)
        {
            RegisterCheckChangedDate();
        }
        else
        {
            // Any other flag retries CheckChangedDate after 20 seconds instead of waiting for the
            // end of the day.
            MonoSingleton<ServerTimer>.UniqueInstance.SetTimer(TimerElement.E_CODE.CheckChangedDate, 20.0, Singleton<UserManager>.UniqueInstance.CheckChangedDate, false);
        }        
    }

    /// <summary>
    /// Same pattern for stamina: a flag of 1 re-arms the three-hour timer, and any other value
    /// retries after 20 seconds.
    /// </summary>
    public void OnUpdateStamina(InPacket iPacket)
    {
        byte successFlag = iPacket.Decode1();

        if (successFlag == 1)
        {
            RegisterUpdateStamina();
        }
        else
        {
            MonoSingleton<ServerTimer>.UniqueInstance.SetTimer(TimerElement.E_CODE.UpdateStamina, 20.0, Singleton<UserManager>.UniqueInstance.UpdateStamina, false);
        }
    }

    /// <summary>
    /// The history list is always decoded in full. If a MoClubManager is in the scene it receives
    /// the list, and the method returns.
    /// </summary>
    public void OnClubHistory(InPacket iPacket)
    {
        F1Logger.Logger.Log("OnClubHistory Received");
        List<ClubHistoryData> list = new List<ClubHistoryData>();
        uint nCount = iPacket.Decode4();
        for (int i = 0; i < nCount; ++i)
        {
            ClubHistoryData history = new ClubHistoryData();
            history.DecodeFrom(iPacket);
            list.Add(history);
        }

        MoClubManager moClubManager = UnityEngine.Object.FindObjectOfType(typeof(MoClubManager)) as MoClubManager;
        if (moClubManager != null)
        {
            moClubManager.SetClubHistory(list);
            return;
        }

        // Without a MoClubManager, the ClubMainManager on Panel_ClubBase is handed the packet
        // itself, now positioned after the history list.
        GameObject obj = GameObject.Find("Panel_ClubBase");
        if (obj != null)
        {
            ClubMainManager mgr = obj.GetComponent<ClubMainManager>();
            mgr.DecodeHistory(iPacket);
        }
    }

    /// <summary>
    /// Reads emblem, home jersey and away jersey in that order, then refreshes each club-related UI
    /// present in the scene.
    /// </summary>
    public void OnUpdateClubItem(InPacket iPacket)
    {
        Singleton<UserManager>.UniqueInstance.UserInfo.TeamEmblem = (int)iPacket.Decode4();
        Singleton<UserManager>.UniqueInstance.UserInfo.nHomeJersey = (int)iPacket.Decode4();
        Singleton<UserManager>.UniqueInstance.UserInfo.nAwayJersey = (int)iPacket.Decode4();

        // update jersey popup
        ClubUIJerseyMyInventory popup = UnityEngine.Object.FindObjectOfType(typeof(ClubUIJerseyMyInventory)) as ClubUIJerseyMyInventory;
        if (popup != null)
        {
            popup.BroadcastMessage("UpdateJerseyUI", SendMessageOptions.DontRequireReceiver);
        }

        // update jersey slot
        ClubInventory clubInven = UnityEngine.Object.FindObjectOfType(typeof(ClubInventory)) as ClubInventory;
        if (clubInven != null)
        {
            clubInven.InitClubInventory();
        }

        GameObject go = GameObject.Find("UserInfo");
        if (go)
        {
            go.GetComponent<UserInfoSetter>().UpdateEmblem();
        }

        MoMainScheduleController scheduleUI = UnityEngine.Object.FindObjectOfType(typeof(MoMainScheduleController)) as MoMainScheduleController;
        if (scheduleUI != null)
        {
            scheduleUI.UpdateScheduleUIMyEmblem();
        }

        MoClubManager moClubManager = UnityEngine.Object.FindObjectOfType(typeof(MoClubManager)) as MoClubManager;
        if (moClubManager != null)
        {
            moClubManager.UpdateClubItem();
        }
    }

    /// <summary>
    /// The packet is decoded only in Main, and only when a season-result popup manager is present;
    /// otherwise it is left unread.
    /// </summary>
    public void OnSeasonReward(InPacket iPacket)
    {
        F1Logger.Logger.Log("OnSeasonReward Received");

        if (Application.loadedLevelName == "Main")
        {
            MoSeasonResultPopupMgr mngr = UnityEngine.Object.FindObjectOfType(typeof(MoSeasonResultPopupMgr)) as MoSeasonResultPopupMgr;
            if (mngr)
                mngr.DecodeSeasonReward(iPacket);
        }
    }
	
	/// <summary>
	/// Both lists are decoded completely before anything is stored.
	/// </summary>
	public void OnEventList(InPacket iPacket)
	{
		int nOpenEventCnt = (int)iPacket.Decode4();
		List<TFEvent> eventList = new List<TFEvent>();
		for (int i = 0; i < nOpenEventCnt; i++)
		{
			TFEvent tfEvent = new TFEvent();
			tfEvent.DecodeFrom(iPacket);

			eventList.Add(tfEvent);
		}
        
		int nEventRewardCnt = (int)iPacket.Decode4();
		List<TFEventReward> eventRewardList = new List<TFEventReward>();
		for (int i = 0; i < nEventRewardCnt; i++)
		{
			TFEventReward tfEventReward = new TFEventReward();
			tfEventReward.DecodeFrom(iPacket);

			eventRewardList.Add(tfEventReward);
		}

		//모바일로밍 이벤트 금융 버튼 유무에 사용
		bool isNeedOnOpenClient_Finance = Singleton<TFEventManager>.UniqueInstance.IsChangedEventOpenClient(Constant.EventOpenClientScene.Finance, eventList);
		//모바일로밍 이벤트 상점 유무에 사용
		bool isNeedOnOpenClient_Shop = Singleton<TFEventManager>.UniqueInstance.IsChangedEventOpenClient(Constant.EventOpenClientScene.Shop, eventList);
        
		// The two change checks above run before the manager's lists are replaced, while it still
		// holds the previous lists. Only a changed finance or shop flag refreshes the matching
		// controllers.
		Singleton<TFEventManager>.UniqueInstance.eventList = eventList;
		Singleton<TFEventManager>.UniqueInstance.eventRewardList = eventRewardList;

		//건물 활성화 변경된것이 있으면 갱신
		if(isNeedOnOpenClient_Finance)
		{
			FinanceUIController financeUIController = UnityEngine.Object.FindObjectOfType(typeof(FinanceUIController)) as FinanceUIController;
			if (financeUIController != null)
			{
				financeUIController.RefreshUI();
			}

            MoFinanceUIController moFinanceUIController = UnityEngine.Object.FindObjectOfType(typeof(MoFinanceUIController)) as MoFinanceUIController;
            if (moFinanceUIController != null)
            {
                moFinanceUIController.RefreshUI();
            }
		}
		
		//건물 활성화 변경된것이 있으면 갱신
		if(isNeedOnOpenClient_Shop)
		{
			ShopUIController shopUIController = UnityEngine.Object.FindObjectOfType(typeof(ShopUIController)) as ShopUIController;
			if (shopUIController != null)
			{
				shopUIController.RefreshUI();
			}

			MoShopUIController moShopUIController = UnityEngine.Object.FindObjectOfType(typeof(MoShopUIController)) as MoShopUIController;
			
            if (moShopUIController != null)
            {
                moShopUIController.RefreshUI();
            }
		}

		Debug.Log("EventList Received....");
	}
	
	/// <summary>
	/// Fields in order: event serial, a 1-byte gift type, item ID, count, then a random flag.
	/// </summary>
	public void OnEventReward(InPacket iPacket)
	{
		//본 수령한 보상 결과
		EventRewardReceivedData eventRewardReceivedData = new EventRewardReceivedData();

		eventRewardReceivedData.eventSrl			= (int)iPacket.Decode4();
		eventRewardReceivedData.eType				= (Constant.GIFT_TYPE)iPacket.Decode1();
		eventRewardReceivedData.nItemId				= (int)iPacket.Decode4();
		eventRewardReceivedData.nCnt				= (int)iPacket.Decode4();
        // Only a byte of 1 counts as true; 0, 2 or any other value gives false.
        eventRewardReceivedData.fRandom             = (iPacket.Decode1() == 1) ? true : false;
        
		Singleton<TFEventManager>.UniqueInstance.ReceiveEventReward(eventRewardReceivedData);
	}
    
	/// <summary>
	/// The ticket change goes to the manager's _updateEventTicketCount delegate when one is set;
	/// otherwise it is dropped.
	/// </summary>
	public void OnEventTicket(InPacket iPacket)
	{
		int nEventSrl				= (int)iPacket.Decode4();
		int nTicketId				= (int)iPacket.Decode4();
		int nAmount					= (int)iPacket.Decode4();
        
		if( Singleton<TFEventManager>.UniqueInstance._updateEventTicketCount != null )
		{
			Singleton<TFEventManager>.UniqueInstance._updateEventTicketCount(nEventSrl, nTicketId, nAmount);
		}
	}

	/// <summary>
	/// Expands each notice into consecutive display slots and replaces BannerNoticeManager's list
	/// with the result.
	/// </summary>
	public void OnNoticeList(InPacket iPacket)
	{
        int _noticeSrlCounter = 1;

		List<TFNotice> noticeList = new List<TFNotice>();
		int nNoticeCnt = (int)iPacket.Decode4();		//실행중인 공지사항 갯수
		for (int i = 0 ; i < nNoticeCnt ; ++i)
		{
			TFNotice noticeInfo = new TFNotice();
			noticeInfo.DecodeFrom(iPacket);

            DateTime showStartDateTime = noticeInfo.startDate;
			// A notice from 10:00 to 10:25 with nShowTimeMin 10 yields slots starting at 10:00,
			// 10:10 and 10:20, the last one ending at 10:30. A notice whose start is not before
			// its end yields no slots.
			while (showStartDateTime < noticeInfo.endDate)
			{
				TFNotice tempNotice = noticeInfo.Clone();
                // Serials count from 1 anew for every packet and run across all notices in it, so
                // they are unique within one list only.
                tempNotice.noticeSrl = _noticeSrlCounter++;
				tempNotice.startDate = showStartDateTime;
				tempNotice.endDate = showStartDateTime.AddMinutes(tempNotice.nShowTimeMin);
				noticeList.Add(tempNotice);

                showStartDateTime = showStartDateTime.AddMinutes(tempNotice.nShowTimeMin);
			}
		}

		MonoSingleton<BannerNoticeManager>.UniqueInstance.noticeList = noticeList;
		Debug.Log("NoticeList Received....");
	}

	/// <summary>
	/// Stores the decoded entry in freeDataManager.
	/// </summary>
	public void OnUpdateFreeData(InPacket iPacket)
	{
		FreeData newFreeData = new FreeData();
		newFreeData.DecodeFrom(iPacket);
		Singleton<UserManager>.UniqueInstance.freeDataManager.UpdateFreeData(newFreeData);

        // 선물 보내기 팝업 열린상태에서 횟수 갱신시 팝업 닫기
        if (newFreeData.m_eFreeDataId == FreeData.E_ID.GIVE_GIFT_COUNT_PER_DAY 
            || newFreeData.m_eFreeDataId == FreeData.E_ID.SEND_REQUEST_COUNT_PER_DAY)
        {
            // For the daily gift-count and request-count IDs, any open MoFriendGiftPopup is
            // destroyed and NGUI input is re-enabled.
            MoFriendGiftPopup popup = UnityEngine.Object.FindObjectOfType<MoFriendGiftPopup>();
            if (popup != null)
                UnityEngine.Object.DestroyObject(popup.gameObject);
            Util.EnableInputForNGUI(true);
        }
    }

	public void OnInitializeFPCooltime(InPacket iPacket)
	{
		Singleton<UserManager>.UniqueInstance.freeDataManager.InitializeFPCooltime();
	}

    public void OnNowPlayingResult(InPacket iPacket)
    {
        Singleton<UserManager>.UniqueInstance.PvpInfo.DecodeNowPlayingInfo(iPacket);
    }

    public void OnYouthPlayerListUpdate(InPacket iPacket)
    {
        Singleton<UserManager>.UniqueInstance.TeamInfo.DecodeFromForYouthPlayerFullUpdate(iPacket);
    }

    /// <summary>
    /// Shows the generic message for the 4-byte error code.
    /// </summary>
    public void OnErrorCode(InPacket iPacket)
    {
        ErrorCode.E_TYPE eResultCode = (ErrorCode.E_TYPE)iPacket.Decode4();
        Util.AddMessageBox(eResultCode);
    }
	
	/// <summary>
	/// Reads the match serial, the confirm type and the result byte. The loading effect is removed
	/// in the FriendlyMatch scene.
	/// </summary>
	public void OnFriendlyMatchConfirm(InPacket iPacket)
	{
        int nFriendlyMatchSrl = (int)iPacket.Decode4();
        byte nConfirmType = iPacket.Decode1();
        byte eResultCode = iPacket.Decode1();

		if(Application.loadedLevelName == "FriendlyMatch")
		{
			Util.DeleteLoadingEffect();
		}

        // Confirm type 1 with result 1 shows success and requests league info. Type 0 with result
        // 1 shows cancel success. Result 0 shows an unknown-error message. Any other result value
        // shows nothing.
        if (nConfirmType == 1 && eResultCode == 1)
        {
            Util.AddMessageBox(ErrorCode.E_TYPE.FRIENDLY_MATCH_SUCCESS);
            OutPacket oPacket = new OutPacket(ECLIENTINTER.CI_LeagueInfo);
            MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, EINTERCLIENT.NUM_IC);
        }

        if (nConfirmType == 0 && eResultCode == 1)
        {
            Util.AddMessageBox(ErrorCode.E_TYPE.FRIENDLY_MATCH_CACNCEL_SUCCESS);
        }

        if (eResultCode == 0)
        {
            Util.AddMessageBox(ErrorCode.E_TYPE.FRIENDLY_MATCH_UNKNOWN);
        }

		if(eResultCode == 1 && Application.loadedLevelName == "FriendlyMatch")
		{
			MoFriendlyMatchUIController ui = UnityEngine.Object.FindObjectOfType(typeof(MoFriendlyMatchUIController)) as MoFriendlyMatchUIController;
			if(ui != null)
			{
				ui.Reset();
			}
		}
	}

    /// <summary>
    /// Reads the training type, the reception type and the player serial, and fires
    /// OnRecyclePlayerResponseEvent.
    /// </summary>
    public void OnRecyclePlayersResponse(InPacket packet)
    {     
        uint trainingType = packet.Decode4();
        // The reception type is read only to reach the player serial that follows it.
        uint nReceptionType = packet.Decode4();
        ulong playerSrl = packet.Decode8();

        OnRecyclePlayerResponseEvent.Fire(trainingType, playerSrl);
    }

	public void OnUpdateIndividualEXPTraining(InPacket iPacket)
	{
		TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		teamInfo.DecodeFromUpdateIndividualEXPTraining(iPacket);
	}

	/// <summary>
	/// Success decodes the training ID, result, bonus and EXP training data. Each known error
	/// instead maps to a string ID used in the message below.
	/// </summary>
	public void OnResultIndividualEXPTraining(InPacket iPacket)
	{
		int nError = (int)iPacket.Decode4();
		int nStrUID = 0;
		ErrorCode.E_TYPE resultCode = (ErrorCode.E_TYPE)nError;

		switch (resultCode)
		{
			case ErrorCode.E_TYPE.INDIVIDUAL_EXP_TRAINING_SUCCESS:
				{
                    int nTrainingID = (int)iPacket.Decode4();

					TrainingResult result = new TrainingResult();
					result.DecodeFrom(iPacket);
			
					int nBonusPercent = (int)iPacket.Decode4();

					TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
					if (teamInfo == null)
					{
						return;
					}
					
					teamInfo.DecodeFromUpdateIndividualEXPTraining(iPacket);
										
					if( Application.loadedLevelName == "Training" )
					{
						MoTrainingManager moTrainingManager = UnityEngine.Object.FindObjectOfType(typeof(MoTrainingManager)) as MoTrainingManager;

                        if (moTrainingManager != null)
                        {
                            moTrainingManager.CreateTrainingResultPopup(TrainingResultPopup.E_TYPE.INDIVIDUAL_EXP, nTrainingID, result, nBonusPercent);
                        }
                        // Inside Training the success case opens the result popup and returns.
                        // Outside Training it falls through with a string ID of 0, so no message
                        // is shown.
                        return;
					}
				}break;
			case ErrorCode.E_TYPE.INDIVIDUAL_EXP_TRAINING_NO_PLAYER:
				{
					nStrUID = StringTable.eSTRID.ERRORCODE_12400_1400;
				}break;
			case ErrorCode.E_TYPE.INDIVIDUAL_EXP_TRAINING_INCORRECT_TRAININGID:
				{
					nStrUID = StringTable.eSTRID.ERRORCODE_12400_1401;
				}break;
			case ErrorCode.E_TYPE.INDIVIDUAL_EXP_TRAINING_INCORRECT_PLAYER_STATUS:
				{
					nStrUID = StringTable.eSTRID.ERRORCODE_12400_1402;
				}break;
			case ErrorCode.E_TYPE.INDIVIDUAL_EXP_TRAINING_COOLTIME_LIMIT:
				{
					nStrUID = StringTable.eSTRID.ERRORCODE_12400_1403;
				}break;
			case ErrorCode.E_TYPE.INDIVIDUAL_EXP_TRAINING_NO_TRAINING_ROOM:
				{
					nStrUID = StringTable.eSTRID.ERRORCODE_12400_1404;
				}break;
			case ErrorCode.E_TYPE.INDIVIDUAL_EXP_TRAINING_NOT_ENOUGHT_POINT:
				{
					nStrUID = StringTable.eSTRID.ERRORCODE_12400_1405;
				}break;
			case ErrorCode.E_TYPE.INDIVIDUAL_EXP_TRAINING_NOT_ENOUGHT_CASH:
				{
					nStrUID = StringTable.eSTRID.ERRORCODE_12400_1406;
				}break;
		}

		// Negation keeps 0 at 0, so an unknown code or a plain success still shows no message.
		nStrUID = -nStrUID;
		if (nStrUID != 0)
		{
			Util.AddMessageBox(StringTable.Get(nStrUID), MessageBox.TYPE.OK);
		}
	}

    /// <summary>
    /// Same pattern for skipping: success decodes the EXP data and rebuilds the room, and each
    /// known error maps to a string ID that is negated before StringTable.Get.
    /// </summary>
    public void OnResultSkipIndividualEXPTraining(InPacket iPacket)
    {
        int nError = (int)iPacket.Decode4();
        int nStrUID = 0;
        ErrorCode.E_TYPE resultCode = (ErrorCode.E_TYPE)nError;

        switch (resultCode)
        {
            case ErrorCode.E_TYPE.SKIP_INDIVIDUAL_EXP_TRAINING_SUCCESS:
                {
                    TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
                    teamInfo.DecodeFromUpdateIndividualEXPTraining(iPacket);

                    MoIndividualEXPTrainingRoomMgr mgr = UnityEngine.Object.FindObjectOfType(typeof(MoIndividualEXPTrainingRoomMgr)) as MoIndividualEXPTrainingRoomMgr;
                    if (mgr != null)
                    {
                        mgr.CreateRoom();
                    }
                }break;
            case ErrorCode.E_TYPE.SKIP_INDIVIDUAL_EXP_TRAINING_NO_COOLTIME:
                {
                    nStrUID = StringTable.eSTRID.ERRORCODE_12400_1500;
                }break;
            case ErrorCode.E_TYPE.SKIP_INDIVIDUAL_EXP_TRAINING_INCORRECT_ROOMID:
                {
                    nStrUID = StringTable.eSTRID.ERRORCODE_12400_1501;
                }break;
            case ErrorCode.E_TYPE.SKIP_INDIVIDUAL_EXP_TRAINING_INCORRECT_TRAINING_ID:
                {
                    nStrUID = StringTable.eSTRID.ERRORCODE_12400_1502;
                }break;
            case ErrorCode.E_TYPE.SKIP_INDIVIDUAL_EXP_TRAINING_DB_UPDATE_FAIL:
                {
                    nStrUID = StringTable.eSTRID.ERRORCODE_12400_1503;
                }break;
            case ErrorCode.E_TYPE.SKIP_INDIVIDUAL_EXP_TRAINING_NOT_ENOUGHT_CASH:
                {
                    nStrUID = StringTable.eSTRID.ERRORCODE_12400_1504;
                }break;
        }

        nStrUID = -nStrUID;
        if (nStrUID != 0)
        {
            Util.AddMessageBox(StringTable.Get(nStrUID), MessageBox.TYPE.OK);
        }
    }

    /// <summary>
    /// Same pattern for buying a room: success rebuilds the room, and known errors become negated
    /// string IDs. An unknown code shows nothing.
    /// </summary>
    public void OnResultBuyIndividualEXPTraining(InPacket iPacket)
    {
		int nError = (int)iPacket.Decode4();
		int nStrUID = 0;
		ErrorCode.E_TYPE resultCode = (ErrorCode.E_TYPE)nError;

		switch (resultCode)
		{
			case ErrorCode.E_TYPE.BUY_INDIVIDUAL_EXP_TRAINING_SUCCESS:
				{
					MoIndividualEXPTrainingRoomMgr mgr = UnityEngine.Object.FindObjectOfType(typeof(MoIndividualEXPTrainingRoomMgr)) as MoIndividualEXPTrainingRoomMgr;
					if (mgr != null)
					{
						mgr.CreateRoom();
					}
				}break;
			case ErrorCode.E_TYPE.BUY_INDIVIDUAL_EXP_TRAINING_DUPLICATE:
				{
					nStrUID = StringTable.eSTRID.ERRORCODE_12400_1600;
				}break;
			case ErrorCode.E_TYPE.BUY_INDIVIDUAL_EXP_TRAINING_INCORRECT_ROOMID:
				{
					nStrUID = StringTable.eSTRID.ERRORCODE_12400_1601;
				}break;
			case ErrorCode.E_TYPE.BUY_INDIVIDUAL_EXP_TRAINING_DB_INSERT_FAIL:
				{
					nStrUID = StringTable.eSTRID.ERRORCODE_12400_1602;
				}break;
			case ErrorCode.E_TYPE.BUY_INDIVIDUAL_EXP_TRAINING_NOT_ENOUGHT_CASH:
				{
					nStrUID = StringTable.eSTRID.ERRORCODE_12400_1603;
				}break;
		}

		nStrUID = -nStrUID;
		if (nStrUID != 0)
		{
			Util.AddMessageBox(StringTable.Get(nStrUID), MessageBox.TYPE.OK);
		}
    }
    
	/// <summary>
	/// An empty stored version adopts the new one without any request. A different version while
	/// the Shop scene is loaded asks the server again through SendShopVersion and leaves the stored
	/// version as it was. In other scenes a mismatch is ignored.
	/// </summary>
	public void OnShopVersion(InPacket iPacket)
	{
		string prevVersion = Singleton<ShopManager>.UniqueInstance.Version;
        string newVersion = iPacket.DecodeStr();
        
        Debug.Log(string.Format("OnShopVersion PrevVersion = {0}, NewVersion = {1}", prevVersion, newVersion));

        if (prevVersion == string.Empty)
        {
            Singleton<ShopManager>.UniqueInstance.Version = newVersion;
        }
        else if (prevVersion != newVersion && Application.loadedLevelName == "Shop")
        {
            Singleton<ShopManager>.UniqueInstance.SendShopVersion();
        }
    }

	/// <summary>
	/// Stores the version, then decodes the list, then refreshes both shop controllers if they are
	/// present.
	/// </summary>
	public void OnShopVersionAndList(InPacket iPacket)
	{
		Singleton<ShopManager>.UniqueInstance.Version = iPacket.DecodeStr();
		Singleton<ShopManager>.UniqueInstance.DecodeFrom(iPacket);
    
        // Refresh UI shop package
        ShopUIController controller = UnityEngine.Object.FindObjectOfType(typeof(ShopUIController)) as ShopUIController;
		if (controller != null)
		{
		    controller.RefreshUI();
		}

        MoShopUIController moController = UnityEngine.Object.FindObjectOfType(typeof(MoShopUIController)) as MoShopUIController;
        if (moController != null)
        {
            moController.RefreshUI();
        }

        Debug.Log("OnShopVersionAndList, Version = " + Singleton<ShopManager>.UniqueInstance.Version);
    }

	/// <summary>
	/// Switches on the 4-byte result code. Codes not listed in the switch are ignored.
	/// </summary>
	public void OnResultChangeClubName(InPacket iPacket)
	{
		int eResultCode = (int)iPacket.Decode4();

		switch ((ErrorCode.E_TYPE)eResultCode)
		{
			case ErrorCode.E_TYPE.RECYCLE_WRONG_PLAYERS:
				{
					ChangeClubName s = UnityEngine.Object.FindObjectOfType(typeof(ChangeClubName)) as ChangeClubName;
					if (s != null)
					{
						UnityEngine.Object.DestroyObject(s.gameObject);
					}
					
                    //update for league schedule
                    PVPInfo pvpInfo = Singleton<UserManager>.UniqueInstance.PvpInfo;
                    UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
                    // The RECYCLE_WRONG_PLAYERS branch closes the rename popup and copies the
                    // current team name into every cached league entry where this user is home or
                    // away. It then refreshes three UIs.
                    for (int i = 0; i < pvpInfo.m_lAllLeague.Count; ++i)
                    {
                        if (pvpInfo.m_lAllLeague[i].homeUser.nCSN == userInfo.CSN)
                        {
                            pvpInfo.m_lAllLeague[i].homeUser.strTeamName = userInfo.StrTeamName;
                        }

                        if (pvpInfo.m_lAllLeague[i].awayUser.nCSN == userInfo.CSN)
                        {
                            pvpInfo.m_lAllLeague[i].awayUser.strTeamName = userInfo.StrTeamName;
                        }
                    }

                    MoMainMenuTopUI manageInfo = UnityEngine.Object.FindObjectOfType(typeof(MoMainMenuTopUI)) as MoMainMenuTopUI;
                    if (manageInfo != null)
                    {
                        manageInfo.SendMessage("UpdateClubName", SendMessageOptions.DontRequireReceiver);
                    }

                    MoClubInformation moInfo = UnityEngine.Object.FindObjectOfType(typeof(MoClubInformation)) as MoClubInformation;
                    if (moInfo != null)
                    {
                        moInfo.SendMessage("UpdateClubName", SendMessageOptions.DontRequireReceiver);
                    }

                    MoMainScheduleController moScheduleCtrl = UnityEngine.Object.FindObjectOfType(typeof(MoMainScheduleController)) as MoMainScheduleController;
                    if (moScheduleCtrl != null)
                    {
                        moScheduleCtrl.InitScheduleUI();
                    }
				}break;

            case ErrorCode.E_TYPE.RECYCLE_NOT_ENOUGH_PONT:
                {
                    Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_CASH);
                }break;

			case ErrorCode.E_TYPE.MANAGER_CLUB_NAME_CHANGE_DB_FAIL:
				{
					Util.AddMessageBox(ErrorCode.E_TYPE.MANAGER_CLUB_NAME_CHANGE_DB_FAIL.ToString(), MessageBox.TYPE.OK);
				}break;
		}
	}

	/// <summary>
	/// Reads a count of player ID and level pairs. The popup is filled and shown only when the
	/// count is non-zero.
	/// </summary>
	public void OnRosterVersionChanged(InPacket iPacket)
    {
        int eResultCode = (int)iPacket.Decode4();
        uint nCount = iPacket.Decode4();

        List<RosterUpdateInfo> changedRostors = new List<RosterUpdateInfo>();

        for (uint i = 0; i < nCount; ++i)
        {
            RosterUpdateInfo rosterUpdateInfo = new RosterUpdateInfo();
            rosterUpdateInfo.playerID = (int)iPacket.Decode4();
            rosterUpdateInfo.playerLevel = (int)iPacket.Decode4();

            changedRostors.Add(rosterUpdateInfo);
        }

        if (nCount > 0)
        {
            MonoSingleton<RosterUpdatePopup>.UniqueInstance.setMessage(eResultCode, changedRostors);
            MonoSingleton<RosterUpdatePopup>.UniqueInstance.TryShowRosterUpdatePopup();
		}
    }

	/// <summary>
	/// On success the user's nationality is copied into every cached league entry where the CSN
	/// appears as home or away, and the popup is closed. The top and club UIs are refreshed, and My
	/// Schedule is rebuilt if that popup is currently showing it.
	/// </summary>
	public void OnResultChangeNationality(InPacket iPacket)
	{
		int eResultCode = (int)iPacket.Decode4();

		switch ((ErrorCode.E_TYPE)eResultCode)
		{
			case ErrorCode.E_TYPE.MANAGER_NATIONAL_CHANGE_SUCCESS:
				{
					//update for league schedule
					PVPInfo pvpInfo = Singleton<UserManager>.UniqueInstance.PvpInfo;
                    UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
					for (int i = 0; i < pvpInfo.m_lAllLeague.Count; ++i)
					{
						if (pvpInfo.m_lAllLeague[i].homeUser.nCSN == userInfo.CSN)
						{
							pvpInfo.m_lAllLeague[i].homeUser.nCountry = (uint)userInfo.Nationality;
						}

						if (pvpInfo.m_lAllLeague[i].awayUser.nCSN == userInfo.CSN)
						{
                            pvpInfo.m_lAllLeague[i].awayUser.nCountry = (uint)userInfo.Nationality;
						}
					}

                    MoChangeNationalityPopup popup = UnityEngine.Object.FindObjectOfType(typeof(MoChangeNationalityPopup)) as MoChangeNationalityPopup;
                    if (popup != null)
                    {
                        UnityEngine.Object.DestroyObject(popup.gameObject);
                    }

					MoMainMenuTopUI manageInfo = UnityEngine.Object.FindObjectOfType(typeof(MoMainMenuTopUI)) as MoMainMenuTopUI;
					if (manageInfo != null)
					{
                        manageInfo.SendMessage("UpdateNational", SendMessageOptions.DontRequireReceiver);
					}

					MoClubInformation moInfo = UnityEngine.Object.FindObjectOfType(typeof(MoClubInformation)) as MoClubInformation;
					if (moInfo != null)
					{
                        moInfo.SendMessage("UpdateNational", SendMessageOptions.DontRequireReceiver);
					}

					MoPvPCreateSchedule createSchedulePopup = UnityEngine.Object.FindObjectOfType(typeof(MoPvPCreateSchedule)) as MoPvPCreateSchedule;
					if (createSchedulePopup != null && createSchedulePopup.nowPvPType == MoPvPScheduleManager.PvPType.MySchedule)
					{
						createSchedulePopup.AddSchedule(MoPvPScheduleManager.PvPType.MySchedule);
					}
				}break;

			case ErrorCode.E_TYPE.MANAGER_NATIONAL_CHANGE_NOT_CORRECT_NATION:
				{
					Util.AddMessageBox(ErrorCode.E_TYPE.MANAGER_NATIONAL_CHANGE_NOT_CORRECT_NATION.ToString(), MessageBox.TYPE.OK);
				}break;

			case ErrorCode.E_TYPE.MANAGER_NATIONAL_CHANGE_DB_FAIL:
				{
					Util.AddMessageBox(ErrorCode.E_TYPE.MANAGER_NATIONAL_CHANGE_DB_FAIL.ToString(), MessageBox.TYPE.OK);
				}break;
		}
	}

	public void OnDailyLoginPopup(InPacket iPacket)
    {
        MonoSingleton<DailyLoginManager>.UniqueInstance.RecvDailyLogin();
    }

	public void OnDailyLoginRewardList(InPacket iPacket)
	{
		MonoSingleton<DailyLoginManager>.UniqueInstance.DecodeRewardList(iPacket);
	}

	public void OnLanguageInfoList(InPacket iPacket)
	{
		Singleton<StringTable>.UniqueInstance.DecodeLangugeInfoList(iPacket);
	}

	public void OnLeagueMade(InPacket iPacket)
	{
		int nLeagueID = (int)iPacket.Decode4();
		MonoSingleton<BannerNoticeManager>.UniqueInstance.SetLeagueMadeNotice(nLeagueID);
	}

	public void OnLeagueMaking(InPacket iPacket)
	{
		MonoSingleton<BannerNoticeManager>.UniqueInstance.SetLeagueMaking();
		Singleton<UserManager>.UniqueInstance.PvpInfo.SetLeagueMaking(true);
	}

	public void OnAchievementList(InPacket iPacket)
	{
		Singleton<UserManager>.UniqueInstance.TeamInfo.m_Achievement.DecodeFrom(iPacket);		
	}

	/// <summary>
	/// The first item ID selects the case. Two IDs show a message box keyed by that ID. A third ID
	/// carries a package list, which is cached once per package ID. Any other ID logs a warning.
	/// </summary>
	public void OnShopPackageList(InPacket iPacket)
	{
		int nItemID = (int)iPacket.Decode4();

		if (nItemID == 50000001
			|| nItemID == 50000021)
		{
			Util.AddMessageBox(nItemID, MessageBox.TYPE.OK);
		}
		else if (nItemID == 50000013)
        {
            int nPackageItemID = (int)iPacket.Decode4();

            if (Singleton<ShopManager>.UniqueInstance.m_mPackageInfo.ContainsKey(nPackageItemID) == false)
            {
                int nArrayCount = (int)iPacket.Decode4();
                List<ShopManager.SimplePackageInfo> resultList = new List<ShopManager.SimplePackageInfo>();

                for (int i = 0; i < nArrayCount; ++i)
                {
                    int nItemIDCount = (int)iPacket.Decode4();
                    int nQuantity = (int)iPacket.Decode4();

                    // Entries with a zero ID or a zero quantity are read but left out of the list.
                    if (nItemIDCount != 0 && nQuantity != 0)
                    {
                        ShopManager.SimplePackageInfo item = new ShopManager.SimplePackageInfo();
                        item.nPackageItemID = nItemIDCount;
                        item.nQuantity = nQuantity;
                        resultList.Add(item);
                    }
                }

                int nCash = (int)iPacket.Decode4();
                int nPvpTicket = (int)iPacket.Decode4();

                // Non-zero cash and PvP ticket amounts are appended as extra entries under the
                // fixed item IDs used for them.
                if (nCash != 0)
                {
                    ShopManager.SimplePackageInfo cash = new ShopManager.SimplePackageInfo();
                    cash.nPackageItemID = 80001;
                    cash.nQuantity = nCash;
                    resultList.Add(cash);
                }

                if (nPvpTicket != 0)
                {
                    ShopManager.SimplePackageInfo pvpTicket = new ShopManager.SimplePackageInfo();
                    pvpTicket.nPackageItemID = 90001;
                    pvpTicket.nQuantity = nPvpTicket;
                    resultList.Add(pvpTicket);
                }
                
                // Add would throw on a repeated key, which the ContainsKey check above rules out.
                // A repeated package ID logs a warning and leaves the rest of the packet unread.
                Singleton<ShopManager>.UniqueInstance.m_mPackageInfo.Add(nPackageItemID, resultList);

                MoShopUIBuyPopupPackage moController = UnityEngine.Object.FindObjectOfType(typeof(MoShopUIBuyPopupPackage)) as MoShopUIBuyPopupPackage;
                if (moController != null)
                {
                    moController.OnItemListComplete();
                }

            }
            else
            {
                F1Logger.Logger.LogWarning("Duplicate shop buypopup package id");
            }
        }
        else
        {
            F1Logger.Logger.LogWarning("Wrong ErrorCode");
        }
    }
	
	/// <summary>
	/// Decodes the settings into TFSettingManager and then asks it to refresh its UI.
	/// </summary>
	public void OnTFSetting(InPacket iPacket)
	{
		Singleton<TFSettingManager>.UniqueInstance.DecodeFrom(iPacket);

		Singleton<TFSettingManager>.UniqueInstance.RefreshUI();
	}

	/// <summary>
	/// Sets the win and draw counts and the ID string on the first friend with that CSN. With no
	/// match the values are discarded.
	/// </summary>
	public void OnFriendlyMatchResultUpdate(InPacket iPacket)
	{
		int nCSN = (int)iPacket.Decode4();
		int nWin = (int)iPacket.Decode4();
		int nDraw = (int)iPacket.Decode4();
		string strFacebookID = iPacket.DecodeStr();

        List<FriendInfo> friendList = Singleton<UserManager>.UniqueInstance.Friends;
        for (int i = 0; i < friendList.Count; ++i)
        {
            if (friendList[i].m_nCSN == nCSN)
            {
                friendList[i].SetFrindlyMatchResult(nWin, nDraw, strFacebookID);
                break;
            }
        }
    }

    /// <summary>
    /// Sends one PURCHASE_CASH event for each float in the packet. Each event carries the cash
    /// amount under the "currency" key and the user's CSN under "param_1". A count of 0 sends
    /// nothing.
    /// </summary>
    public void OnAppsFlyerPurchaseResult(InPacket iPacket)
    {
        int nAmount = (int)iPacket.Decode4();
        int usn = Singleton<UserManager>.UniqueInstance.UserInfo.CSN;

        for(int i = 0; i < nAmount; ++i)
        {
            float cash = iPacket.DecodeFloat();
            Dictionary<string, string> appsFlyerData = new Dictionary<string, string>();
            appsFlyerData.Add("content_id", "cash_Purchase");
            appsFlyerData.Add("currency", cash.ToString());
            appsFlyerData.Add("param_1", usn.ToString());

            MonoSingleton<AppsFlyerManager>.UniqueInstance.SendAppsFlyerInfo(AppsFlyerManager.E_APPSFLYER_ID.PURCHASE_CASH, appsFlyerData);
        }

    }
}
