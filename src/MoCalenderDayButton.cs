/*
 * One day cell of the calendar grid. SetDay gives it a zero-based day index, a Sunday flag and a
 * today flag, and ResetBackground draws the plain or today look from those. A click marks the cell
 * selected through MoCalenderDayMgr and focuses the matching date item in the schedule list. It
 * then springs the schedule panel so that item sits at a fixed offset. Awake looks up the owning
 * MoPvPScheduleManager among the parents and caches the panel pieces, so the button only works
 * when placed under that manager.
 */
using UnityEngine;

public class MoCalenderDayButton : MonoBehaviour {

    public UILabel dayNumLabel;
    public UISprite dayBgSprite;
    public UIAtlas dayBgAtlas;
    public MoCalenderDayLeagueImg dayLeagueImg;

    bool bToday;
    /// <summary>
    /// Assigning the current value does nothing; only a real change redraws the background.
    /// </summary>
    public bool isToday{
        set{
            if(bToday == value){
                return;
            }
            bToday = value;
            ResetBackground();
        }
        get{
            return bToday;
        }
    }

    private bool bSunday;
    
    bool bClicked;
    /// <summary>
    /// Only clearing redraws. Setting true leaves the look to SetSelectBackground, which applies
    /// the selected sprite right after the manager sets this flag.
    /// </summary>
    public bool Clicked{
        set{
            bClicked = value;
            if(!bClicked){
                ResetBackground();
            }
        }
    }

    /// <summary>
    /// Stays -1 until SetDay runs. It is used as the index into both the manager's buttons and the
    /// schedule list's date items.
    /// </summary>
    int iNum = -1;

    MoCalenderDayMgr calMgr;             
    private UITable                f1Grid;
    private SpringPanel             schedulePanel;
    private UIDraggablePanel        scheduleDraggablePanel;
    private MoPvPCreateSchedule     scheduleCreator;

    /// <summary>
    /// Subtracted from the item's y so the focused entry lands lower or higher, depending on
    /// whether the calendar is showing.
    /// </summary>
    public float                    scheduleFocusOffsetY_Show   = 208f;
    public float                    scheduleFocusOffsetY_Hide   = 90f;
    private float                   schedulePanelStrength       = 30f;


    /// <summary>
    /// Assumes a MoPvPScheduleManager exists in the parents, with a MoCalenderDayMgr below it and a
    /// scheduleList holding a spring panel and a grid.
    /// </summary>
    private void Awake()
    {
        MoPvPScheduleManager    manager     = NGUITools.FindInParents< MoPvPScheduleManager >( gameObject );
        calMgr                  = manager.GetComponentInChildren<MoCalenderDayMgr>();
        scheduleCreator         = manager.scheduleList;
        schedulePanel           = scheduleCreator.springPanel;
        f1Grid                  = scheduleCreator.goGrid.GetComponent<UITable>();
        scheduleDraggablePanel  = schedulePanel.GetComponent<UIDraggablePanel>();
    }

    public void OnClick()
    {
        UpdateClick( true );
    }

    /// <summary>
    /// Selection and focus always happen, but an empty date item stops before any scrolling. The
    /// usual target is (0, -itemY - offset); for example, itemY -400 with the calendar visible
    /// gives 400 - 208 = 192.
    /// </summary>
    public void UpdateClick( bool isCalendarVisible )
    {
        SetSelectBackground( iNum );
        scheduleCreator.SetFocusDateItem( iNum );
        
        MoPvPTodayItem  item            = scheduleCreator.GetDateItem( iNum );
        if( item.isEmpty )  return;
        
        UITable         grid            = f1Grid;
        Transform       itemTransform   = item.transform;
        float           itemY           = itemTransform.localPosition.y;
        float           offsetY         = ( isCalendarVisible ) ? scheduleFocusOffsetY_Show : scheduleFocusOffsetY_Hide;

        int             index           = iNum;
        Vector3         result          = Vector3.zero;

        // For the last match day, when the item is shorter than the clip height, the panel's
        // current position is shifted instead of jumping to the item. Lerp with t = 1 returns its
        // second argument, so maxRange is the content's lower bound plus half the clip height.
        // Adding the clip's y minus that value lines the content bottom up with the view bottom.
        if(scheduleCreator.LastMatchDayIndex == index)
        {
            Bounds      panelRange      = scheduleDraggablePanel.bounds;

            Vector4     itemSize        = scheduleDraggablePanel.panel.clipRange;

            Bounds      itemRange       = NGUIMath.CalculateRelativeWidgetBounds(itemTransform);
            
            if(itemRange.size.y < itemSize.w)
            {
                float   differencePos   = itemSize.w * 0.5f;
                float   maxRange        = Mathf.Lerp(panelRange.max.y - differencePos, panelRange.min.y + differencePos, 1f);
                result                  = scheduleDraggablePanel.transform.localPosition;
                result.y               += itemSize.y - maxRange;
            }
            else
            {
                result = new Vector3( 0, -itemY - offsetY, 0 );
            }
        }
        else
        {
            result = new Vector3( 0, -itemY - offsetY, 0 );
        }

        // Animates the panel toward the target at a strength of 30 rather than snapping to it.
        SpringPanel.Begin( schedulePanel.gameObject, result, schedulePanelStrength );
    }

    /// <summary>
    /// When no sprite is set, the whole method is skipped, including the manager notification. The
    /// manager is told first so the previously selected cell resets before this one takes the
    /// selected sprite.
    /// </summary>
    public void SetSelectBackground( int iNumber )
    {
        if( dayBgSprite != null )
        {
            calMgr.SetCalButtonState( iNumber );
            
            dayBgSprite.atlas       = dayBgAtlas;
            dayBgSprite.spriteName  = "calendar_bg_c";
            dayBgSprite.MakePixelPerfect();

            if( bSunday )
            {
                dayNumLabel.color   = new Color(0.7058f, 0.2509f, 0f, 1f);
            }
            else
            {
                dayNumLabel.color   = new Color(0.3607f, 0.4313f, 0.5176f, 1f);           
            }
        }
    }

    /// <summary>
    /// Today gets its own sprite and white text. Any other day has its sprite cleared and goes back
    /// to the Sunday or weekday colour. These colours are repeated in SetSelectBackground and must
    /// stay in step with it.
    /// </summary>
    public void ResetBackground()
    {
        if (bToday)
        {
            dayBgSprite.atlas       = dayBgAtlas;
            dayBgSprite.spriteName  = "calendar_bg_today";
            dayBgSprite.MakePixelPerfect();
            dayNumLabel.color       = new Color( 1f, 1f, 1f );
        }
        else
        {
            dayBgSprite.atlas       = null;
            dayBgSprite.spriteName  = null;
            if( bSunday )
            {
                dayNumLabel.color   = new Color(0.7058f, 0.2509f, 0f, 1f);
            }
            else
            {
                dayNumLabel.color   = new Color(0.3607f, 0.4313f, 0.5176f, 1f);
            }
        }
    }

    /// <summary>
    /// Acts only on today's cell: it clicks it and then sets the creator's GoTodayAtFirst flag.
    /// </summary>
    public void SetFirstPosition()
    {   
        if( bToday )
        {
            OnClick();
            scheduleCreator.GoTodayAtFirst = true;
        }
    }
    
    /// <summary>
    /// Shows the zero-based index as a 1-based number. It writes bToday directly instead of using
    /// the setter, so the background is redrawn even when the flag did not change.
    /// </summary>
    public void SetDay(int _dayIndex, System.DayOfWeek _dayOfWeek, bool _isToday)
    {
        dayNumLabel.text    = (_dayIndex + 1).ToString();
        iNum                = _dayIndex;
        bSunday             = (_dayOfWeek == System.DayOfWeek.Sunday);
        bToday              = _isToday;
        ResetBackground();
    }
}
