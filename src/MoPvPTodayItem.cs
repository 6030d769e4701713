/*
 * Builds one day's block in a PvP schedule list. The caller fills DayLeague and sets the day index
 * through Days. Build then writes the date labels and instantiates one scheduleTimePrefab row per
 * match, stacking the rows downward. It sizes the background sprite and the F1GridMargin to the
 * stacked height. ClearSchedule destroys the rows and resets the stacking offset so that Build can
 * run again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoPvPTodayItem : MonoBehaviour {
    public UILabel labelDate;
    public UILabel labelDay;
    public UISprite spriteCal;

    public GameObject scheduleTimePrefab;

    /// <summary>
    /// Vertical offset of the next row; it starts at 0 and drops by listHeight for each row built.
    /// </summary>
    private float fPosY;
    public float fBottomMargin = 12f;
    public float fNextMargin = 50f;

    public Vector3 backSpriteScale = new Vector3( 1052, 100, 1 );
    public float listHeight = 86;

    private F1GridMargin gridMargin;
    private int iNum;

    private List<SingleLeague> lDayLeague = new List<SingleLeague> ();
    private List<GameObject> lChildList = new List<GameObject>();

    /// <summary>
    /// The day index is passed on to every row's timer and to the grid margin's mIndex.
    /// </summary>
    public int Days
    {
        set { iNum = value; }
    }

    public List<SingleLeague> DayLeague
    {
        get { return lDayLeague; }
        set { lDayLeague = value; }
    }

    public bool isEmpty {
        get { return DayLeague.Count == 0; }
    }

    void Awake ()
    {
        gridMargin = gameObject.GetComponent<F1GridMargin>();
    }

    public void ClearSchedule()
    {
        // When no rows were built, this returns at once and leaves DayLeague and fPosY as they
        // are.
        if (lChildList.Count == 0)
            return;

        DayLeague.Clear ();

        for (int i = 0; i < lChildList.Count; i++) {
            // Unparenting first takes the row out of the hierarchy right away, since Unity
            // destroys the object only at the end of the frame.
            lChildList [i].transform.parent = null;
            DestroyObject (lChildList [i]);
        }

        lChildList.Clear ();
        fPosY = 0;
    }

    public void Build(Action<int> _FocusDelegate, bool _UserCanBeClicked, int totalMatchCnt)
    {
        // With no matches, the block keeps only its default background size and blank date labels.
        if( lDayLeague.Count == 0 )
        {
            Debug.Log ("DAY LEAGUE IS NULL");
            Transform trUnitBG = gameObject.transform.Find("Sprite_ScheduleBackground");
            if( trUnitBG != null )
            {
                UISprite uiTS = trUnitBG.GetComponent<UISprite>();
                uiTS.transform.localScale = backSpriteScale;
            }

            labelDate.text = null;
            labelDay.text = null;

            return;
        }

        // The date and weekday come from the first entry, read before the sort below, so all
        // entries are taken to fall on the same day.
        labelDate.text = lDayLeague[0].stMatchTime.Month + "/" + lDayLeague[0].stMatchTime.Day;

        string temp = null;
        switch (lDayLeague[0].stMatchTime.DayOfWeek) {
            case DayOfWeek.Sunday:      temp = "Sunday"; break;
            case DayOfWeek.Monday:      temp = "Monday"; break;
            case DayOfWeek.Tuesday:     temp = "Tuesday"; break;
            case DayOfWeek.Wednesday:   temp = "Wednesday"; break;
            case DayOfWeek.Thursday:    temp = "Thursday"; break;
            case DayOfWeek.Friday:      temp = "Friday"; break;
            case DayOfWeek.Saturday:    temp = "Saturday"; break;
        }

        labelDay.text = temp;

        // Orders the rows by SingleLeague's own comparison, which sets their top-to-bottom order.
        lDayLeague.Sort ();

        for( int nCurrMatch = 0; nCurrMatch < lDayLeague.Count; ++nCurrMatch )
        {
            // Rows are skipped when either side is null, as the rows below read both sides.
            if( lDayLeague[nCurrMatch].homeUser == null || lDayLeague[nCurrMatch].awayUser == null )
            {
                Debug.Log (" Userinfo is NULL");
                continue;
            }

            UserInfo kInfo = Singleton<UserManager>.UniqueInstance.UserInfo;

            GameObject timeInfo = (GameObject)Instantiate( scheduleTimePrefab );
            MoScheduleLeagueTime scheduleLeagueTime = timeInfo.transform.Find("0_LeagueTimer").GetComponent<MoScheduleLeagueTime>();
            scheduleLeagueTime.FocusDelegate = _FocusDelegate;

            timeInfo.name = "ScheduleTime" + nCurrMatch;
            timeInfo.transform.parent = gameObject.transform;
            timeInfo.transform.localScale = new Vector3( 1f, 1f, 1f );
            timeInfo.transform.localPosition = new Vector3( 0, fPosY, 0);
            timeInfo.SetActive( true );

            MoScheduleLeagueTime timer = timeInfo.GetComponentInChildren<MoScheduleLeagueTime>();
            timer.Days = iNum;
            timer.SetLeagueIcon( lDayLeague[nCurrMatch].nLeagueType );
            timer.labelTime.text = lDayLeague[nCurrMatch].stMatchTime.Hour.ToString("D2") + " : " +
                lDayLeague [nCurrMatch].stMatchTime.Minute.ToString("D2");

            MoScheduleUserInfo left = timeInfo.transform.FindChild("1_LeftInfo").GetComponent<MoScheduleUserInfo>();
            left.Set( lDayLeague[nCurrMatch].homeUser, totalMatchCnt );
            left.button.isEnabled = _UserCanBeClicked;

            MoScheduleUserInfo right = timeInfo.transform.FindChild("3_RightInfo").GetComponent<MoScheduleUserInfo>();
            right.Set( lDayLeague[nCurrMatch].awayUser, totalMatchCnt );
            right.button.isEnabled = _UserCanBeClicked;

            // The signed-in user's side, if present, is tinted yellow; the home side is checked
            // first.
            if( lDayLeague[nCurrMatch].homeUser.nCSN == kInfo.CSN )
                left.labelTeamName.color = Color.yellow;
            else if( lDayLeague[nCurrMatch].awayUser.nCSN == kInfo.CSN )
                right.labelTeamName.color = Color.yellow;

            MoScheduleCenter center = timeInfo.transform.FindChild("2_CenterInfo").GetComponent<MoScheduleCenter>();
            center.Set( lDayLeague[nCurrMatch], kInfo.CSN, _ShowMatchResult );

            fPosY -= listHeight;

            lChildList.Add( timeInfo );

            // Any UIPanel on the row is removed so that the row's widgets fall under an enclosing
            // panel.
            UIPanel uiPanel = timeInfo.GetComponent<UIPanel> ();
            if (uiPanel != null)
                UnityEngine.Object.Destroy (uiPanel);
        }

        // Worked example: three rows with listHeight 86 sit at y 0, -86 and -172 and leave fPosY
        // at -258. The background becomes 258 + fBottomMargin 12 = 270 high, and mHeight becomes
        // -258 - fNextMargin 50 = -308.
        float fActualSize = fPosY * -1f;

        gridMargin.mHeight = fPosY - fNextMargin;
        gridMargin.mIndex = iNum;

        Transform trBG = gameObject.transform.Find("Sprite_ScheduleBackground");
        if( trBG != null )
        {
            UISprite uiBG = trBG.GetComponent<UISprite>();
            uiBG.transform.localScale = new Vector3( backSpriteScale.x, fActualSize + fBottomMargin, 1f );
        }
    }

    void _ShowMatchResult(SingleLeague league)
    {
        MoFullMaskPopup<MoMatchResultPopup>.instance.Show (league);
     }

    /// <summary>
    /// Selected days show yellow labels and the i_calendar1 sprite; other days revert to white
    /// labels and i_calendar.
    /// </summary>
    public void SetFocusEffect(bool bSelect)
    {
        if (bSelect) {
            labelDate.color = new Color (1f, 1f, 0f, 1f);
            labelDay.color = new Color (1f, 1f, 0f, 1f);
            spriteCal.spriteName = "i_calendar1";
        } else {
            labelDate.color = new Color (1f, 1f, 1f, 1f);
            labelDay.color = new Color (1f, 1f, 1f, 1f);
            spriteCal.spriteName = "i_calendar";
        }
    }
}
