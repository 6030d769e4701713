/*
 * Runs a per-frame state machine that chooses which banner the schedule UI shows: a beginner or
 * sleep-user failure notice, a success notice, queued admin notices, a match-in-progress notice,
 * or the plain schedule. Update picks the next state from the current one and from user and match
 * data in UserManager. It then passes the previous and current states to the
 * Schedule_UI_Controller that OnLevelWasLoaded found. Admin notices are taken from noticeList in
 * list order and removed once shown, and their text, type and serial are kept for the getters and
 * DeleteNotice. The league-made and league-making states are entered only through the public
 * setters, and Update leaves them unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class BannerNoticeManager : MonoSingleton<BannerNoticeManager> {
	/// <summary>
	/// Banner states; LEAGUE_MADE and LEAGUE_MAKING have no exit in Update.
	/// </summary>
	public enum E_TYPE 
	{ 
		SCHEDULE=0, MY_LEAGUE_NOTICE=1, ADMIN_NOTICE=2, FAIL_SCHEDULE=3, SUCCESS_SCHEDULE=4, 
		FAIL_SCHEDULE_OLDUSER=5, LEAGUE_MADE=6, LEAGUE_MAKING=7 
	};

	/// <summary>
	/// State before the last transition, passed to ShowBanner alongside curScheduleType.
	/// </summary>
	private E_TYPE prevScheduleType = E_TYPE.SCHEDULE;
	private E_TYPE curScheduleType = E_TYPE.SCHEDULE;
	private string curNoticeMessage = string.Empty;
	private Schedule_UI_Controller scheduleController;
	private byte nNoticeType = 0;
	/// <summary>
	/// Serial of the admin notice last shown; DeleteNotice removes queued entries that match it.
	/// </summary>
	private int curNoticeSrl = 0;
	/// <summary>
	/// Server time when the current admin or success notice started; Update measures the 60 and 3
	/// second timeouts from it.
	/// </summary>
	private System.DateTime dtNotice = new System.DateTime();
	/// <summary>
	/// Set by SetLeagueMadeNotice to now plus the given seconds.
	/// </summary>
	private System.DateTime dtCloseConnect = new System.DateTime();

	[HideInInspector]
	public List<TFNotice> noticeList = new List<TFNotice>();

	public System.DateTime GetCloseConnectTime(){ return dtCloseConnect;}
	/// <summary>
	/// Clears queued notices and the current notice data, but leaves the schedule state and
	/// timestamps as they are.
	/// </summary>
	public void Reset(){
		noticeList.Clear();
		curNoticeMessage = string.Empty;
		nNoticeType = 0;
		curNoticeSrl = 0;
	}

	void OnLevelWasLoaded(){
		// Looked up again after every scene load; if the new scene has none, the field becomes
		// null and transitions are not drawn.
		scheduleController = FindObjectOfType(typeof(Schedule_UI_Controller)) as Schedule_UI_Controller;

		if(scheduleController != null)
		{
			if(IsShowNoticeScene() == true)
			{
				// On load the current state is shown alone, without a previous state.
				scheduleController.ShowBanner(curScheduleType);
			}
			else //로그인 씬이나 매치씬은 공지가 떠서는 안되므로 오브젝트 숨김처리
			{
				scheduleController.gameObject.SetActive(false);
				// Clearing the reference stops Update and the league setters from calling
				// ShowBanner on the hidden controller.
				scheduleController = null;
			}
		}
	}
	
	/// <summary>
	/// Returns the first notice in list order whose IsShowNotice is true, or null; notices that
	/// fail the check stay in the list.
	/// </summary>
	TFNotice GetCurNotice(){
		for(int i = 0 ; i < noticeList.Count ; i++){
			if(noticeList[i].IsShowNotice() == true){
				return noticeList[i];
			}
		}

		return null;
	}
	
	void Update(){
		if(IsShowNoticeScene() == false)
		{
			return;
		}

		// No transition happens in the first second after login, measured in server time.
		if((ServerTimer.Now - Singleton<UserManager>.UniqueInstance.UserInfo.dtLoginTime).TotalSeconds < 1)
		{
			return;
		}

		bool bIsShowBanner = false;

		if(curScheduleType == E_TYPE.SCHEDULE)
		{
			// From the plain schedule the checks run in priority order: beginner failure,
			// sleep-user failure, admin notice, match in progress; the first that holds wins, and
			// if none holds nothing changes.
			if(Singleton<UserManager>.UniqueInstance.UserInfo.fBeginnerScheduleCheck == false
						&& Singleton<UserManager>.UniqueInstance.UserInfo.IsBeginner() == true
						&& Singleton<UserManager>.UniqueInstance.PvpInfo.IsAllLoadMatchResult() == false)
			{
				SetFailSchedule(false);
				bIsShowBanner = true;
			}
			else if(Singleton<UserManager>.UniqueInstance.UserInfo.fBeginnerScheduleCheck == false
						&& Singleton<UserManager>.UniqueInstance.UserInfo.IsSleepUser == true
						&& Singleton<UserManager>.UniqueInstance.PvpInfo.IsAllLoadMatchResult() == false)
			{
				SetFailSchedule(true);
				bIsShowBanner = true;
			}
			else if(GetCurNotice() != null){
				SetNoticeAdmin();
				bIsShowBanner = true;
			}
			else if(IsGamePlaying() == true){
				SetNoticeMatch();
				bIsShowBanner = true;
			}
		}
		else if(curScheduleType == E_TYPE.FAIL_SCHEDULE || curScheduleType == E_TYPE.FAIL_SCHEDULE_OLDUSER)
		{
			// The failure banner stays until all match results are loaded.
			if(Singleton<UserManager>.UniqueInstance.PvpInfo.IsAllLoadMatchResult() == true)
			{
				SetSuccessSchedule();
				bIsShowBanner = true;
			}
		}
		else if(curScheduleType == E_TYPE.SUCCESS_SCHEDULE)
		{
			System.TimeSpan TSCheckTime = ServerTimer.Now - dtNotice;
			// The success banner stays for just over 3 seconds, then returns to the schedule.
			if(TSCheckTime.TotalSeconds > 3)
			{
				SetSchedule();
				bIsShowBanner = true;
			}
		}
		else if(curScheduleType == E_TYPE.MY_LEAGUE_NOTICE)
		{
			if(IsGamePlaying() == false)
			{
				SetSchedule();
				bIsShowBanner = true;
			}
		}
		else if(curScheduleType == E_TYPE.ADMIN_NOTICE)
		{
			System.TimeSpan TSCheckTime = ServerTimer.Now - dtNotice;
			// Each admin notice stays for just over 60 seconds; after that the next showable
			// notice follows, or the schedule if there is none.
			if(TSCheckTime.TotalSeconds > 60)
			{
				if(GetCurNotice() != null){
					SetNoticeAdmin();
				}else{
					SetSchedule();
				}

				bIsShowBanner = true;
			}
		}
		else if(curScheduleType == E_TYPE.LEAGUE_MADE)
		{

		}
		else if(curScheduleType == E_TYPE.LEAGUE_MAKING)
		{

		}
		
		
		// The banner is redrawn only on a transition, and only when a controller exists in the
		// scene.
		if((bIsShowBanner == true) && (scheduleController != null))
		{
			scheduleController.ShowBanner(prevScheduleType, curScheduleType);
		}
	}
	
	void SetSchedule(){
		prevScheduleType = curScheduleType;
		curScheduleType = E_TYPE.SCHEDULE;
	}

	void SetNoticeAdmin(){
		// Both callers check GetCurNotice first, so notice is not null here.
		TFNotice notice = GetCurNotice();

		curNoticeMessage = notice.message;
		nNoticeType = notice.nType;
		curNoticeSrl = notice.noticeSrl;
		dtNotice = ServerTimer.Now;

		// Removing the notice means each admin notice is shown once, and the next call picks the
		// following showable one.
		noticeList.Remove(notice);
		
		prevScheduleType = curScheduleType;
		curScheduleType = E_TYPE.ADMIN_NOTICE;
	}

	void SetNoticeMatch(){
		prevScheduleType = curScheduleType;
		curScheduleType = E_TYPE.MY_LEAGUE_NOTICE;
	}
	
	void SetFailSchedule(bool bOldUser)
	{
		if(bOldUser == true)
		{
			curScheduleType = E_TYPE.FAIL_SCHEDULE_OLDUSER;
		}
		else
		{
			curScheduleType = E_TYPE.FAIL_SCHEDULE;
		}

		// Here prev is assigned after cur, so both hold the failure state and ShowBanner receives
		// the same value twice.
		prevScheduleType = curScheduleType;
	}

	void SetSuccessSchedule()
	{
		prevScheduleType = curScheduleType;
		curScheduleType = E_TYPE.SUCCESS_SCHEDULE;
		dtNotice = ServerTimer.Now;
	}

	public void SetLeagueMadeNotice(int nRemainSec)
	{
		prevScheduleType = curScheduleType;
		curScheduleType = E_TYPE.LEAGUE_MADE;
		// Drawn at once, since Update never leaves this state.
		if(scheduleController != null) {  scheduleController.ShowBanner(prevScheduleType, curScheduleType); }
		// For example, nRemainSec 30 makes GetCloseConnectTime return server now plus 30 seconds.
		dtCloseConnect = ServerTimer.Now.AddSeconds(nRemainSec);
	}
	
	public void SetLeagueMaking()
	{
		prevScheduleType = curScheduleType;
		curScheduleType = E_TYPE.LEAGUE_MAKING;
		if(scheduleController != null) {  scheduleController.ShowBanner(prevScheduleType, curScheduleType); }
	}
	
	// 게임 진행중인지를 체크한다.
	bool IsGamePlaying()
	{
		SingleLeague nextSL = Singleton<UserManager>.UniqueInstance.PvpInfo.GetNextMatch(-5.0f);	// -5 : 4분진행 경기결과보기로 넘어가지 않았으면.
		// With no upcoming match, this reports that no game is playing.
		if( nextSL != null )	// 경기 있음
		{
			return nextSL.IsPlaying();
		}
		
		return false;
	}
	
	public string GetCurNoticeString()
	{
		return curNoticeMessage;
	}

	public byte GetCurNoticeType()
	{
		return nNoticeType;
	}
	
	private bool IsShowNoticeScene()
	{
		//로그인 씬이나 매치씬, 일부 팝업창은 공지가 떠서는 안되므로 오브젝트 숨김처리
		if(Application.loadedLevelName == "Login" 
				|| Application.loadedLevelName == "Match" 
				|| Application.loadedLevelName == "CreateUser" 
				|| Application.loadedLevelName == "ConnectError")
		{
			return false;
		}
		
		return true;
		
	}
	
	/// <summary>
	/// Removes every queued notice that has the current serial, duplicates included; the index only
	/// advances when nothing was removed, so no entry is skipped.
	/// </summary>
	public void DeleteNotice() {
		for(int i = 0 ; i < noticeList.Count ;)
		{
			if (noticeList[i].noticeSrl == curNoticeSrl) 
			{
				noticeList.RemoveAt(i);
			} 
			else 
			{
				i++;
			}
		}
		
		// Moving the start back 60 seconds makes the ADMIN_NOTICE timeout pass on the next frame,
		// so a showing admin notice gives way at once.
		dtNotice = dtNotice.AddSeconds(-60);
	}
	
}
