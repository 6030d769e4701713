using UnityEngine;

/// <summary>
/// 달력 버튼 날짜 CalenderDayButton
/// </summary>
public class CalenderDayButton : MonoBehaviour
{
	public bool		bToday  	= false;
	public bool		bClicked	= false;
	public int		iNum		= -1;
	/// <summary>
	/// Holds a float despite the integer-style prefix.
	/// </summary>
	public float 	iAcc	 	= 0;
	public float 	fStrength	= 30;
	public UISprite spriteNone	= null;
	public UILabel	labelDay	= null;

	private UIAtlas atlasTemp 	= null;

	public Schedule_UI_Calender 		calMgr 			= null;
	public PvPCreateSchedule			createSchedule 	= null;
	public CalenderHideButton 			hideButton 		= null;
	public SpringPanel					springPanel		= null;
	public float 						fClipY			= 0.0f;
	public float 						fTransY			= 0.0f;

	public Constant.CALENDER_DAY_TYPE	nDayType;
	
	void Start()
	{
		// Child paths are fixed; renaming Panel_Back or its children breaks lookup.
		spriteNone  	= gameObject.transform.FindChild("Panel_Back/Sprite_None").GetComponent<UISprite>();
		labelDay 		= gameObject.transform.Find("Panel_Back/Label_DayNum").GetComponent<UILabel>();

		atlasTemp = Resources.Load("Atlas/PvP Atlas", typeof(UIAtlas)) as UIAtlas;

		// ManagerInfoPopup에서 Instantiate이기 때문에 찾아야 함.
		Schedule_UI_Calender[] arrayCalender = null;
		// Each lookup first searches inside ManagerInfoPopup; when it is missing, Find returns
		// null and the exception makes the code fall back to the match screen's named objects.
		try
		{
			arrayCalender = GameObject.Find("ManagerInfoPopup").transform.GetComponentsInChildren<Schedule_UI_Calender>();
			calMgr = arrayCalender[0];
		}
		catch(System.Exception e)
		{
			calMgr = GameObject.Find("AlignCalender").GetComponent<Schedule_UI_Calender>();
		}

		SpringPanel[] arraySpringPanel = null;
		try
		{
			arraySpringPanel = GameObject.Find("ManagerInfoPopup").transform.GetComponentsInChildren<SpringPanel>();
			springPanel = arraySpringPanel[0];
		}
		catch(System.Exception e)
		{
			springPanel = GameObject.Find("Schedule_Slider").GetComponent<SpringPanel>();
		}

		try
		{
			UIPanel panelTemp = GameObject.Find("ManagerInfoPopup").transform.FindChild("1_Object").FindChild("3_Schedule").FindChild("PvP_UI").FindChild("1_MySchedule").FindChild("2_Schedule").FindChild("Schedule_Slider").GetComponent<UIPanel>();
			// The clip height w is used when scrolling to the last schedule.
			fClipY = panelTemp.clipRange.w;
		}
		catch(System.Exception e)
		{
			fClipY = GameObject.Find("Schedule_Slider").GetComponent<UIPanel>().clipRange.w;
		}
		
		PvPCreateSchedule[] arrayCreateSchedule = null;
		try
		{
			arrayCreateSchedule = GameObject.Find("ManagerInfoPopup").transform.GetComponentsInChildren<PvPCreateSchedule>();
			createSchedule = arrayCreateSchedule[0];
			fTransY = arrayCreateSchedule[0].transform.localPosition.y;
		}
		catch(System.Exception e)
		{
			createSchedule = GameObject.Find("2_Schedule").GetComponent<PvPCreateSchedule>();
			fTransY = GameObject.Find("2_Schedule").transform.localPosition.y;
		}

		CalenderHideButton[] hideButtonTemp = null;
		try
		{
			hideButtonTemp = GameObject.Find("ManagerInfoPopup").transform.GetComponentsInChildren<CalenderHideButton>();
			hideButton = hideButtonTemp[0];
		}
		catch(System.Exception e)
		{
			hideButtonTemp = GameObject.Find("Anchor").transform.FindChild("PvP_UI").GetComponentsInChildren<CalenderHideButton>();
			hideButton = hideButtonTemp[0];
		}

		// 마지막 날짜에서 CreateObject를 true로 해줌으로서 스크롤바가 내려간 상태에서 시작함
		if(iNum == Singleton<UserManager>.UniqueInstance.PvpInfo.m_lLeagueNormal.Count - 1)
		{
			calMgr.bCreateObject = true;
		}
	}
	
	void Update()
	{
	
	}

	/// <summary>
	/// 버튼에 마우스가 들어가거나 나갔을 때 실행 할 Action
	/// </summary>
	/// <param name="isOver">If set to <c>true</c> is over.</param>
	void OnHover(bool isOver)
	{
		// A selected button keeps its selected background while hovered.
		if( !bClicked )
		{
			// 마우스가 들어가 있으면
			if( isOver )
			{
				spriteNone.atlas = atlasTemp;
			 	spriteNone.spriteName = "calendar_bg_r";
			}
			else
			{
				// 오늘 날짜
				if(bToday)
				{
					spriteNone.spriteName = "calendar_bg_today";
				}
				// 그 외의 날짜
				else
				{
					spriteNone.spriteName = "calendar_bg_empry";
				}
			}
		}
	}
	
	/// <summary>
	/// 버튼 클릭시 이벤트
	/// </summary>
	public void OnClick()
	{
		SetSelectBackground( iNum ); // 백그라운드 세팅
		createSchedule.SetFocusDateItem( iNum ); // 스케쥴 리스트 일치하는 날짜로 포커스

		// 스크롤 좌표 조정
		UIF1Grid grid = null;
		UIF1Grid[] arrayLocalUiF1 = null;
		UIScrollBar[] uiScrollBar = null;

		try
		{
			// Ensures ManagerInfoPopup exists before the lookups; failures fall back to the match
			// screen grid.
			Util.CreateManagerInfoPopup();
			arrayLocalUiF1 = GameObject.Find("ManagerInfoPopup").transform.GetComponentsInChildren<UIF1Grid>();
			grid = arrayLocalUiF1[0];
			uiScrollBar = GameObject.Find("ManagerInfoPopup").transform.GetComponentsInChildren<UIScrollBar>();
		}
		catch(System.Exception e)
		{
			// 경기 매치 UI의 경우
			// 그리드가 존재하면
			if(GameObject.Find("Grid"))
			{
				grid = GameObject.Find("Grid").GetComponent<UIF1Grid>();
			}
		}

		// 그리드가 널일경우 바로 리턴
		if( grid == null )
		{
			Debug.Log(" Calender Day Buttons Grid is NULL" );
			return;
		}

		// 스크롤바가 존재 하다면
		if(uiScrollBar != null)
		{
			// 그리드의 위치재설정(포스터브 이팩트가 있을시 동작하지 않는 문제 해결)
			grid.Reposition();

			// 스크롤값 강제 리플레쉬
			uiScrollBar[0].scrollValue += 0.001f;
			uiScrollBar[0].scrollValue -= 0.001f;
			uiScrollBar[0].ForceUpdate();
		}

		// 그리드의 총 Y 값
		float fCurrentAccrueY = grid.fPrevAccrueY;

		// 누적값 현재 스크롤 Y위치에서 ClipPanel만큼 -값을 해줌으로서 원활한 스크롤 작동
		if(grid.dictAccScrollValue.ContainsKey(iNum))
		{
			float fAccrue = grid.dictAccScrollValue[iNum];
			// Offset of 135 plus the calendar's margin when the calendar is shrunk.
			float fMarginValue = 135 + hideButton.fMarginPos;
			// 마지막 스케쥴에 도달 했을 경우의 연산
			if(fCurrentAccrueY - fAccrue >= -fMarginValue)
			{
				springPanel.target = new Vector3(-8, -fCurrentAccrueY - (fClipY + fTransY), 0.0f);
			}
			// 처음 일때의 연산
			else if(-fAccrue - fMarginValue < 0 && !hideButton.bVisible)
			{
				springPanel.target = new Vector3(-8, 22.1f, 0.0f);
			}
			// 중간일때 연산
			else
			{
				springPanel.target = new Vector3(-8, -fAccrue - fMarginValue, 0.0f);
			}

			// Spring motion runs only for days that have an entry in dictAccScrollValue.
			springPanel.strength = fStrength; // 스프링 강도
			springPanel.enabled = true; // 스프링패널 활성화
		}
	}

	/// <summary>
	/// 버튼 클릭시 배경 이미지 변경 함수
	/// </summary>
	/// <param name="iNumber">I number.</param>
	public void SetSelectBackground( int iNumber )
	{
		if(spriteNone != null)
		{
			spriteNone.atlas = atlasTemp;	
			calMgr.SetCalButtonState( iNumber );

			spriteNone.spriteName = "calendar_bg_c";

			if(nDayType == Constant.CALENDER_DAY_TYPE.CALENDER_TODAY)
			{
				// Today's selected label turns black for contrast on the selected background.
				labelDay.color = new Color( 0.0f, 0.0f, 0.0f, 1.0f );
			}
		}
	}
	
	/// <summary>
	/// 버튼을 초기화 할때 호출되는 함수 (기본 배경 이미지 설정)
	/// </summary>
	public void ResetBackground()
	{
		// 오늘 날짜
		if(bToday)
		{
			spriteNone.spriteName = "calendar_bg_today";
			labelDay.color = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
		}
		else
		{
			spriteNone.spriteName = "calendar_bg_empry";

			if(nDayType == Constant.CALENDER_DAY_TYPE.CALENDER_WEEKDAY)
			{
				labelDay.color = new Color( 0.36078432f, 0.43137255f, 0.5176471f, 1.0f );
			}
			else if(nDayType == Constant.CALENDER_DAY_TYPE.CALENDER_DAYOFF)
			{
				labelDay.color = new Color( 0.7058f, 0.2509f, 0.0f, 1.0f );
			}
		}
	}

	public void SetFirstPosition()
	{
		// Only today's button acts, focusing the list on today.
		if(bToday)
		{
			OnClick();
		}
	}
}
