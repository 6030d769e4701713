/*
 * Lays out one month of day buttons and tracks the selected day and today. Build places one button
 * per day by weekday column and week row, hides the spare buttons, sizes the background to the row
 * count and passes the height to the hide button. MarkSchedule reads the match lists for the
 * chosen view, flags days that have matches, then marks today. SetToday measures from the first
 * day stored by Build, so Build must run first. SetCalButtonState keeps one selected button in
 * iSelect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MoCalenderDayMgr : MonoBehaviour {
    public  MoPvPCreateSchedule scheduleCreator;
    
	/// <summary>
	/// Indexed by zero-based day of month. It needs as many entries as the built month has days;
	/// PopulateDays fills it with 31.
	/// </summary>
	public MoCalenderDayButton[] dayButtonS;

    public UISprite background;
    public MoCalenderHideButton hideButton;

	int iMaxDay = 0;
    GameObject goToday;

    /// <summary>
    /// Stays false until MarkSchedule finishes once. While it is false, SetToday also clicks
    /// today's button.
    /// </summary>
    [HideInInspector]
    public bool bCreateObject = false;

    #region DEBUG + Internals

    DateTime    firstDayDate;
    MoCalenderDayButton  todayButton;

    #endregion

    #region hideCalendar

    /// <summary>
    /// Base local y that SlideUp adds its increment to.
    /// </summary>
    public float    fullPostionY    = 225f;
    public float    headerOffset    = 35f;
    
    #endregion

    void Update()
    {
        
    }

    #region Event Outlets

    /// <summary>
    /// -1 means no day is selected yet.
    /// </summary>
    int iSelect = -1;

    /// <summary>
    /// Repeats the selected button's scroll for the new calendar visibility; does nothing when no
    /// day is selected.
    /// </summary>
    public void UpdateSelectedDayButton( bool isCalendarVisible )
    {
        if( iSelect == -1 )
        {
            return;
        }
        
        dayButtonS[iSelect].UpdateClick( isCalendarVisible );
    }

    /// <summary>
    /// A type other than the three shown skips the match marking but still sets today and
    /// bCreateObject.
    /// </summary>
    public void MarkSchedule( MoPvPScheduleManager.PvPType nType, DateTime _today )
    {
        if( nType == MoPvPScheduleManager.PvPType.MySchedule )
        {
            PVPInfo         pvpInfo = Singleton<UserManager>.UniqueInstance.PvpInfo;
            CheckTypeCalender(  pvpInfo.m_lLeagueNormal, pvpInfo.m_lLeagueChamps, pvpInfo.m_lLeagueCup, pvpInfo.m_lFriendlyMatch );
        }
        else if( nType == MoPvPScheduleManager.PvPType.FriendSchedule )
        {
            FriendLeagueInfo    friendInfo = Singleton<UserManager>.UniqueInstance.FriendLeagueInfo;
            CheckTypeCalender( friendInfo.m_lLeagueNormal, friendInfo.m_lLeagueChamps, friendInfo.m_lLeagueCup, friendInfo.m_lFriendlyMatch );
        }
        else if( nType == MoPvPScheduleManager.PvPType.OtherSchedule )
        {
            OtherManagerInfo    otherInfo   = Singleton<OtherManager>.UniqueInstance.GetOtherInfo();
            FriendLeagueInfo    friendInfo  = otherInfo.FriendLeagueInfo;
            CheckTypeCalender( friendInfo.m_lLeagueNormal, friendInfo.m_lLeagueChamps, friendInfo.m_lLeagueCup, friendInfo.m_lFriendlyMatch );
        }

        SetToday(_today);
        
        bCreateObject = true;
    }

    /// <summary>
    /// A day's column is its weekday times the cell width, and the row grows after each Saturday.
    /// The -(week + 0.5) factor centres a cell inside its row. For example, March 2014 starts on
    /// Saturday, so day 1 sits at column 6, row 0, and day 2 at column 0, row 1.
    /// </summary>
    public void Build( System.DateTime _referenceDate )
    {
        int         year    = _referenceDate.Year;
        int         month   = _referenceDate.Month;
        int         day     = System.DateTime.DaysInMonth( year, month );
        // The cell size comes from the background sprite's outer rect in the atlas.
        UIAtlas.Sprite      backSprite  = background.GetAtlasSprite();
        Rect        backRect            = backSprite.outer;
        float       rectWidth           = backRect.width;
        float       rectHeight          = backRect.height;

        firstDayDate            = new System.DateTime(year, month, 1);

        System.DayOfWeek    indexDate       = firstDayDate.DayOfWeek;
        int                 weekCount       = 0;
        for( int i=0; i<day; ++i )
        {
            MoCalenderDayButton dayButton   = dayButtonS[ i ];
            dayButton.gameObject.SetActive( true );
            dayButton.SetDay( i, indexDate, false );
            dayButton.transform.localPosition = new Vector3( (int)indexDate*rectWidth, -(weekCount+0.5f)*rectHeight, 0f );
            if( indexDate < System.DayOfWeek.Saturday )
            {
                indexDate       = indexDate + 1;
            }
            else
            {
                indexDate       = System.DayOfWeek.Sunday;
                ++weekCount;
            }
        }

        for( int i=day; i<dayButtonS.Length; ++i )
        {
            dayButtonS[i].gameObject.SetActive( false );
        }
        
        // SetDay has already cleared the today flag on every active button, so the old reference
        // is simply dropped.
        todayButton     = null;
        
        // The row count rounds up. March 2014 gives 6 + 31 = 37 and (37 + 6) / 7 = 6 rows.
        // February 2015 starts on Sunday, giving 0 + 28 = 28 and 4 rows.
        int             totalCount  = (int)firstDayDate.DayOfWeek + day;
        int             colonCount  = ( totalCount + 7 - 1 )/7;

        Transform       backTransform   = background.transform;
        backTransform.localScale        = new Vector3( rectWidth*7, rectHeight*colonCount, 1f );

        hideButton.calendarHeight       = backTransform.localScale.y + headerOffset;
        //  Force Calendar to shown up
        hideButton.BeginOnCalender( 0 );
    }
    
    /// <summary>
    /// Today's index is the whole number of days since the first of the built month. For example,
    /// 15 March at 10:00 minus 1 March gives a Days value of 14, which is the 15th button. A date
    /// outside the month leaves no today marked.
    /// </summary>
    public void SetToday( DateTime _todayDate )
    {
        // Check to see if a previous today exists
        if( todayButton != null )
        {
            todayButton.isToday = false;
        }
        
        int         _totalDays      = DateTime.DaysInMonth( firstDayDate.Year, firstDayDate.Month ); 
        TimeSpan    _todayTimeSpan  = _todayDate - firstDayDate;
        
        int         difference     = _todayTimeSpan.Days;
        if(0<=difference && difference<_totalDays)
        {
            todayButton             = dayButtonS[difference];
            todayButton.isToday     = true;

            if(!bCreateObject)
            {
                todayButton.OnClick();
            }
        }
    }
 
    /// <summary>
    /// Every day's icons are cleared first. Each match is placed by its day of month alone, without
    /// checking its month, and only counts when both the home and away users are present.
    /// </summary>
    public void CheckTypeCalender(List<SingleLeague> _leagueGameS, List<SingleLeague> _superLeagueGameS, List<SingleLeague> _cupGameS, List<SingleLeague> _friendlyGameS)
    {
        for(int i = 0; i < dayButtonS.Length; ++i)
        {
            dayButtonS[i].dayLeagueImg.ClearChild();
        }
        
        SingleLeague    _leagueInfo         = null;
        int             _index              = 0;

        for(int i = 0; i < _leagueGameS.Count; ++i)
        {
            _leagueInfo     = _leagueGameS[i];
            _index          = _leagueInfo.stMatchTime.Day - 1;
            if(_leagueInfo.awayUser != null && _leagueInfo.homeUser != null)
            {
                dayButtonS[_index].dayLeagueImg.League = true;
            }
        }

        for(int i = 0; i < _superLeagueGameS.Count; ++i)
        {
            _leagueInfo     = _superLeagueGameS[i];
            _index          = _leagueInfo.stMatchTime.Day - 1;
            if(_leagueInfo.awayUser != null && _leagueInfo.homeUser != null)
            {
                dayButtonS[_index].dayLeagueImg.Super = true;
            }
        }

        for(int i = 0; i < _cupGameS.Count; ++i)
        {
            _leagueInfo     = _cupGameS[i];
            _index          = _leagueInfo.stMatchTime.Day - 1;
            if(_leagueInfo.awayUser != null && _leagueInfo.homeUser != null)
            {
                dayButtonS[_index].dayLeagueImg.Cup = true;
            }
        }
        
        // Sprites are created only after all three lists are read, so a day with several kinds of
        // match gets every icon it needs.
        for(int i = 0; i < dayButtonS.Length; ++i)
        {
            dayButtonS[i].dayLeagueImg.SetSprite();
        }
    }
    
    /// <summary>
    /// Selecting the same day does nothing. The first selection only sets its flag. Otherwise the
    /// old button is cleared, which redraws its background, before the new one is flagged.
    /// </summary>
    public void SetCalButtonState(int iClick)
    {
        if( iClick == iSelect )
        {
            return;
        }
        else if( iSelect == -1 )
        {
            iSelect = iClick;
            dayButtonS[ iSelect ].Clicked = true;
        }
        else
        {
            dayButtonS[ iSelect ].Clicked = false;
            dayButtonS[ iClick ].Clicked = true;
            iSelect = iClick;
        }
    }
    
    /// <summary>
    /// Goes through the button so the manager's selection is updated as well.
    /// </summary>
    public void FocusDayButton(int _index)
    {
        dayButtonS[_index].SetSelectBackground(_index);
    }

    public void SlideUp(float _increment)
    {
        transform.SetLocalPositionY( fullPostionY + _increment );
    }
    #endregion
    
    /// <summary>
    /// Editor helper that resizes the first button's parent to 31 children, names them 01 to 31,
    /// rebuilds the array from them and hides them all.
    /// </summary>
    [ContextMenu("��¥ �ø���.")]
    void PopulateDays()
    {
        Transform       parentTransform         = dayButtonS[0].transform.parent;
        parentTransform.ResizeChildren( 31 );
        
        dayButtonS                              = new MoCalenderDayButton[parentTransform.childCount];
        for(int i = 0; i < parentTransform.childCount; ++i )
        {
            Transform       childAtI            = parentTransform.GetChild( i );
            childAtI.name                       = (i+1).ToString("D2");
            dayButtonS[i]                       = childAtI.GetComponent< MoCalenderDayButton >();
            childAtI.gameObject.SetActive( false );
        }
    }
    /// <summary>
    /// Editor helper that hides every day button.
    /// </summary>
    [ContextMenu("�\u07B7� �ʱ�ȭ")]
    void ResetDays()
    {
        foreach( MoCalenderDayButton childAtI in dayButtonS )
        {
            childAtI.gameObject.SetActive( false );
        }
    }
    /// <summary>
    /// Editor helper that builds the grid for the current month.
    /// </summary>
    [ContextMenu("���� �\u07B7� ����.")]
    void BuildWithNowDate()
    {
        DateTime    nowDate     = System.DateTime.Now;
        Build( nowDate );
    }
    /// <summary>
    /// Editor helpers that build from months known to need six rows and four rows, as worked out in
    /// Build.
    /// </summary>
    [ContextMenu("6 �� �\u07B7� ����.")]
    void Build6Rows()
    {
        Build( new DateTime( 2014, 3, 1 ) );
    }
    [ContextMenu("4 �� �\u07B7� ����.")]
    void Build4Rows()
    {
        Build( new DateTime( 2015, 2, 1 ) );
    }
}
