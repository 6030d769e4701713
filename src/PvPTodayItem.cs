/*
 * One day in the schedule list. It holds that day's matches and builds one row per match, stacked
 * downward. It sizes its background to fit the rows and writes its height and day number into its
 * grid margin component. Each row gets a center piece chosen by match state and by whether the
 * local user plays in it. SetData places rows starting at the current fPosY, and Clear resets
 * fPosY to 0 before a new fill.
 */
using UnityEngine;
using System.Collections.Generic;

public class PvPTodayItem : MonoBehaviour 
{
    /// <summary>
    /// 달력에서 눈에 표시되는 날짜 UILabel
    /// </summary>
	public UILabel labelDate;
    /// <summary>
    /// 달력에서 눈에 표시되는 요일 UILabel
    /// </summary>
    public UILabel labelDay;
    /// <summary>
    /// 해당 날짜에서, 마지막으로 그려지는 Y값.
    /// </summary>
	public float fPosY;


	/// <summary>
	/// Taken from the same object in Awake; SetData writes the height and day number into it.
	/// </summary>
	public F1GridMargin gridMargin;

    /// <summary>
    /// 달력 아이템 단위
    /// </summary>
    public List<SingleLeague> lDayLeague = new List<SingleLeague>();

    /// <summary>
    /// 달력 아이템 없는거 구분 childSchedule count 0,
    /// </summary>
    public bool isEmpty
    {
        // A day counts as empty when it has no matches, whether or not old rows are still
        // attached.
        get { return lDayLeague.Count == 0; }
    }

    public UISprite spriteCal;
    public int iNum; // 넘버링 1 ~ 31

    /// <summary>
    /// Holds only the rows that SetData makes; Clear and ClearChild destroy just these.
    /// </summary>
    List<GameObject> lChildList = new List<GameObject>();

	// Use this for initialization
	void Start () 
    {
	}

    void Awake()
    {
        gridMargin = gameObject.GetComponent<F1GridMargin>();
    }

    public void ClearChild()
    {
        // Detaches and destroys only the made rows; other children keep their parent.
        for (int i = 0; i < lChildList.Count; ++i)
        {
            lChildList[i].transform.parent = null;
            GameObject.DestroyObject(lChildList[i].gameObject);
        }

        lChildList.Clear();
        fPosY = 0;
    }


    //리스트를 받아야 함
    //리스트 받으면,
    public void SetData()
    {
        // Empty day: the background shrinks to one 719 by 39 strip and both labels are blanked.
        if( lDayLeague.Count == 0 )
        {
            Debug.Log("DAY LEAGUE IS NULL");

            UISprite emptySprite = gameObject.transform.Find("Sprite_ScheduleBackground").GetComponent<UISprite>();
            emptySprite.transform.localScale = new Vector3(719.0f, 39.0f, 1.0f);

            //소표짜리 글자를 지운다
            labelDate.text = null;
            labelDay.text = null;
            return;
        }
        //글자 처리 date 에 따른 날짜 및 요일 처리
        labelDate.text = lDayLeague[0].stMatchTime.Month + "/" + lDayLeague[0].stMatchTime.Day;

        string strDay = null;

        switch( lDayLeague[0].stMatchTime.DayOfWeek )
        {
            case System.DayOfWeek.Sunday:
                strDay = "Sunday";
                break;

            case System.DayOfWeek.Monday:
                strDay = "Monday";
                break;

            case System.DayOfWeek.Tuesday:
                strDay = "Tuesday";
                break;

            case System.DayOfWeek.Wednesday:
                strDay = "Wednesday";
                break;

            case System.DayOfWeek.Thursday:
                strDay = "Thursday";
                break;

            case System.DayOfWeek.Friday:
                strDay = "Friday";
                break;

            case System.DayOfWeek.Saturday:
                strDay = "Saturday";
                break;
        };

        labelDay.text = strDay;

        // Uses SingleLeague's own ordering, so rows follow it from top to bottom.
        lDayLeague.Sort();

        //리스트 받으면 list count 만큼 게임오브젝트 childeren 을 생성한다 
        for( int i = 0; i < lDayLeague.Count; ++i )
        {
            // A match is skipped only when both users are missing; row names use the loop index,
            // so a skipped match leaves a gap in the numbering.
            if( lDayLeague[i].homeUser == null && lDayLeague[i].awayUser == null )
            {
                Debug.Log(" Userinfo is NULL");
                continue;
            }

            GameObject goChildSchedule = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/PvP_Prefab/ScheduleTime"));
            goChildSchedule.name = "ScheduleTime" + i;
            goChildSchedule.transform.parent = gameObject.transform;
            goChildSchedule.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            // Each row sits at fPosY, which drops 30 per row: for three matches the rows sit at 0,
            // -30 and -60.
            goChildSchedule.transform.localPosition = new Vector3(0.0f, fPosY, 0.0f);

            ScheduleTimeMgr goChildScheduleScr = goChildSchedule.GetComponent<ScheduleTimeMgr>();

            //literally it will create number 1 ~ 31
            goChildScheduleScr.LeagueTime.iNum = iNum; 

            goChildScheduleScr.SetLeagueTimeInfo( lDayLeague[i].stMatchTime, lDayLeague[i].nLeagueType);
            goChildScheduleScr.SetUserInfo( true,lDayLeague[i].homeUser );
            goChildScheduleScr.SetUserInfo( false,lDayLeague[i].awayUser );

            GameObject myGoCenter = null;
			// Finished matches get the score piece. Simulating, pending and prefinish matches get
			// the view piece if the local user plays home or away, and the VS piece otherwise. Any
			// other state gets the VS piece. Both unfinished branches switch the inner button to
			// the score sprites.
			if (lDayLeague[i].eMatchState == MATCHSTATE.MATCH_FINISHED)
            {     //Done
                CreateCenterPrefab(ref myGoCenter, goChildSchedule, "Prefabs/PvP_Prefab/2_CenterInfo");
                ScheduleScore goCenterScr = myGoCenter.transform.GetComponent<ScheduleScore>();
                goCenterScr.SetScoreInfo( lDayLeague[i] );
            }
			else if (lDayLeague[i].eMatchState == MATCHSTATE.MATCH_SIMULATING ||
					 lDayLeague[i].eMatchState == MATCHSTATE.MATCH_PENDING ||
					 lDayLeague[i].eMatchState == MATCHSTATE.MATCH_PREFINISH)
            {    //GoingOn
                if ( lDayLeague[i].homeUser.nCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN 
                    || lDayLeague[i].awayUser.nCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN)
                { //view
                    CreateCenterPrefab(ref myGoCenter, goChildSchedule, "Prefabs/PvP_Prefab/2_CenterView");
                }
                else
                { //VS

                    CreateCenterPrefab(ref myGoCenter, goChildSchedule, "Prefabs/PvP_Prefab/2_CenterVS");
                }

                UIImageButton testimageButton = myGoCenter.transform.Find("Image Button").GetComponent<UIImageButton>();

                testimageButton.normalSprite = "pvp_list_score";
                testimageButton.hoverSprite = "pvp_list_score_r";
                testimageButton.pressedSprite = "pvp_list_score_c";
                testimageButton.UpdateImage();

            }
            else    //VS
            {   
                CreateCenterPrefab(ref myGoCenter, goChildSchedule, "Prefabs/PvP_Prefab/2_CenterVS");
                UIImageButton imageButton = myGoCenter.transform.Find("Image Button").GetComponent<UIImageButton>();

                imageButton.normalSprite = "pvp_list_score";
                imageButton.hoverSprite = "pvp_list_score_r";
                imageButton.pressedSprite = "pvp_list_score_c";
                imageButton.UpdateImage();
            }


            fPosY = fPosY - 30.0f;

            lChildList.Add(goChildSchedule);
        
        }

        //각 날짜 단위의 sprite 를 한 row 길이에 맞게 늘인다
        float fScaleY = fPosY * -1.0f;
        //현재 Y 값과 scale의 길이가 비율에 맞지 않아서, y 리스케일을 하는 과정에서
        //최대 만큼 할 수 있도록 값을 더해준다.
        //어느 정도 리스케일을 키우기 위한 값
        float fAddRescaleMargin = 9.0f;
		float fHeightMargin		= 34.0f;
		// With three rows fPosY ends at -90, so the background becomes 90 + 9 = 99 tall and
		// mHeight is -90 - 34 = -124; mIndex takes the day number.
		gridMargin.mHeight = fPosY - fHeightMargin;
		gridMargin.mIndex = iNum;
        UISprite sprite = gameObject.transform.Find("Sprite_ScheduleBackground").GetComponent<UISprite>();
        //비율에 맞춰지는 rescale y 값 기본 상수 719.0f, 187.5f ( size width )
        sprite.transform.localScale = new Vector3(719.0f, fScaleY + fAddRescaleMargin, 1.0f);
    }
    /// <summary>
    /// Places the center piece under the row at a fixed offset and hands it back through goCenter.
    /// </summary>
    private void CreateCenterPrefab(ref GameObject goCenter, GameObject goParent, string strPrefabName )
    {
        goCenter = (GameObject)GameObject.Instantiate(Resources.Load(strPrefabName));
        goCenter.transform.parent = goParent.transform;
        goCenter.transform.localScale = new Vector3(1, 1, 1);
        goCenter.transform.localPosition = new Vector3(47.5f, -2.0f, -1.0f);
    }

    /// <summary>
    /// A selected day draws both labels in yellow with the i_calendar1 icon; deselecting restores
    /// white and i_calendar.
    /// </summary>
    public void SetFocusEffect(bool bSelect)
    {
        if (bSelect)
        {
            labelDate.color = new Color(1.0f, 1.0f, 0.0f, 1.0f);
            labelDay.color = new Color(1.0f, 1.0f, 0.0f, 1.0f);

            spriteCal.spriteName = "i_calendar1";
        }
        else
        {
            labelDate.color = new Color(1, 1, 1, 1);
            labelDay.color = new Color(1, 1, 1, 1);

            spriteCal.spriteName = "i_calendar";
        }
    }

    /// <summary>
    /// Like ClearChild, but it also empties the match list, so the day reads as empty afterwards.
    /// </summary>
    public void Clear()
    {
        GameObject tempChild = null;
        for( int i = 0; i < lChildList.Count; i++ )
        {
            tempChild = lChildList[i];
            tempChild.transform.parent = null;
            Destroy(tempChild);
        }

        lChildList.Clear();
        fPosY = 0;
        lDayLeague.Clear();
    }
}
