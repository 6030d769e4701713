using UnityEngine;

public class BottomNoticeContent
{
	public int nId;

	public string sText = string.Empty;

	public BottomNoticeContent(BottomNoticeContent _noticeContent) {
		nId = _noticeContent.nId;
		sText = _noticeContent.sText;

		sMoveScene = _noticeContent.sMoveScene;
		eOpenPopup = _noticeContent.eOpenPopup;
		sIconName = _noticeContent.sIconName;
	}

	//서버에서 데이터를 받아 클라이언트에서 사용시, BottomNoticeContent타입에 담아주는 용도로 사용
	public BottomNoticeContent(BottomNotice _notice) {
		nId = _notice.nId;
		sText = _notice.GetText();
		sMoveScene = _notice.sMoveScene;
		eOpenPopup = _notice.eOpenPopup;
		sIconName = _notice.sIconName;
	}

	public BottomNoticeContent Clone() {
		BottomNoticeContent newContent = new BottomNoticeContent(this);
		return newContent;
	}

	#region add 20130923
	public string sMoveScene = string.Empty;

	public BottomNotice.E_OPEN_POPUP_TYPE eOpenPopup;

	public string sIconName = string.Empty;
	#endregion
}

public class BottomNotice
{
	public enum E_TYPE {
		DEFAULT = 0,
		MATCH,
		FACILITY,
		NO_FINANCE,				// 구단에 돈이 없을때
		NO_FACILITY,			//구단에 시설이 없을때
		MARKET_SELL_SUCCESS,	//선수판매 성공
		MARKET_BUY_SUCCESS,		//선수구입 성공
		REQUEST_GIFT,			// 대전 상대가 선물을 요청함
		RECEIVE_GIFT,			// 얻은 선물
		ACHIEVEMENT_NOT_REWARDED,	// 업적달성 보상을 받지 않은 업적이 있을 때
		EVENT,					// 이벤트 진행 중 일때
		SPECIAL_SPONSOR,				// 특별 후원일때.
		ENERGY_10_OVER,			// 에너지 10 이상일때
		USABLE_TRAINIG,			// 훈련 가능한 선수가 있을 경우
		USABLE_AGENT,			// 에이전트 등록 가능 선수가 있을 경우
		FRIENDLY_MATCH,			// 친선전 활성화 되었을 경우
		NUM
	}
	public enum E_CONDITION {
		NONE = 0,
		MANAGER_LEVEL,
		LEAGUE_LEVEL,
	}

	/// <summary>
	/// 20130923 변경 기획
	/// </summary>
	public enum E_OPEN_POPUP_TYPE {
		NONE = 0,			// 오픈 팝업 없음
		GIFT_BOX = 1,		// 선수 보관 팝업 : 이 처리를 대비해서 오픈 팝업 형식으로 구현해놨념
	}

	public int nId;                //서버 바텀 출력 테이블 Seq
	public BottomNotice.E_TYPE eType;
	
	//위 내용이 반복인지?
	public bool fLoop;             
	//위 내용이 반복이라면 몇 분마다 반복시킬지?
	public int nTermMinute;        
	
	//view되기 전까지 조건 타입
	public BottomNotice.E_CONDITION eCondition;
	//view되기 전까지 조건 타입값 2가지를 보유해야함(ex. 구단 등급조건 5~8)
	public int nStartValue;
	public int nEndValue;
	public int nStringId;          
	public string sText = string.Empty;

	public string sMoveScene = string.Empty; 

	public BottomNotice.E_OPEN_POPUP_TYPE eOpenPopup;  
	public bool fIsDelete;                    
	public string sIconName = string.Empty;

	public float fRemainTermSecond;

	protected string sContentText = string.Empty;

	/// <summary>
	/// Counts the repeat timer down by the frame time, so it must be called once per frame. The
	/// level range check is done through Util.IsInside.
	/// </summary>
	public virtual bool CanShow()
	{
		fRemainTermSecond -= Time.deltaTime;
		fRemainTermSecond = Mathf.Max(fRemainTermSecond, 0);
		
		//repeat
		if (0 < fRemainTermSecond)
		{
			return false;
		}


		//view condition
		switch (eCondition)
		{
		case BottomNotice.E_CONDITION.MANAGER_LEVEL:
			uint nManagerLevel = Singleton<UserManager>.UniqueInstance.UserInfo.ManagerLevel;
			if( Util.IsInside((int)nManagerLevel, nStartValue, nEndValue) == false )
			{
				return false;
			}
			break;
		case BottomNotice.E_CONDITION.LEAGUE_LEVEL:
			uint nLeagueLevel = Singleton<UserManager>.UniqueInstance.UserInfo.LeagueLevel;
			if (Util.IsInside((int)nLeagueLevel, nStartValue, nEndValue) == false)
			{
				return false;
			}
			break;
		}

		return true;
	}

	public string GetText()
	{
		// Text filled in by a subclass at runtime takes priority over the string table and the
		// fixed text.
		if (!string.IsNullOrEmpty(sContentText))
		{
			return sContentText;
		}
		
		if (0 != nStringId)
		{
			return Singleton<StringTable>.UniqueInstance.GetString(nStringId);
		}
		
		return sText;
	}

	public virtual void SetRemainTerm()
	{
		if (fLoop)
		{
			// Only looping notices wait between shows; the value is converted from minutes to
			// seconds.
			fRemainTermSecond = nTermMinute * 60;
		}
	}

	/// <summary>
	/// Format string for subclasses; this one skips sContentText so the text is not formatted
	/// twice.
	/// </summary>
	protected string GetFormat() {
		if (0 != nStringId) {
			return Singleton<StringTable>.UniqueInstance.GetString(nStringId);
		}

		return sText;
	}
}
