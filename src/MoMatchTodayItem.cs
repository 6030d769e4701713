/*
 * Builds a list of match rows for one or two selected rounds and adds rows in pages as the user
 * scrolls. OnUpdateData builds a per-round cache of matches once, filters the selected rounds by
 * whether the current user plays in each match, and clears the old rows. ShowChildItem then either
 * creates rows in pages of up to fifteen or re-reveals the rows that already exist. Reaching the
 * end of the vertical scroll bar asks for the next page. fCreateChildItem stops a second page from
 * starting while one is being built, and Update turns rows on or off by their distance from a
 * reference point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoMatchTodayItem : MonoBehaviour
{
	public Constant.LEAGUE_TYPE	LeagueType;

    public GameObject goChildList;
    public UIF1Grid grid;

    public GameObject scheduleTimePrefab;
    public UISprite spriteBackground;

    public float emptyMarginHeight = 0;
    public System.Action<SingleLeague> matchClickDeleate;

    public bool isMine = true;

    F1GridMargin gridMargin;

	public float listHeight = 80;
    const int COUNT_PER_PAGE = 15;
    public float fBottomMargin = 12;
    public float fNextMargin = 50;
    float fPosY;
    bool fCreateChildItem = false;
    System.DateTime dtLastUpdate = default(System.DateTime);
    UIScrollBar scrollbar;
    public Vector3 backSpriteScale = new Vector3(1052, 100, 1);

    public bool HasSchedule
    {
        // True when rows already exist or the filtered selection is not empty, so a list whose
        // rows are not built yet still counts.
        get { return goChildList.transform.childCount != 0 || lSelectedRoundLeague.Count != 0; }
    }
    
    void Awake()
    {
        gridMargin = GetComponent<F1GridMargin>();


        // Needs a UIDraggablePanel above this object that has a vertical scroll bar, or Awake
        // throws.
        scrollbar = NGUITools.FindInParents<UIDraggablePanel>(this.gameObject).verticalScrollBar;
        scrollbar.onChange += OnChangeScroll;

    }
        
    void OnEnable()
    {
        // Stamping the time and raising the flag keeps OnChangeScroll from loading a page while
        // the show coroutine starts.
        dtLastUpdate = ServerTimer.Now;
        fCreateChildItem = true;
        
        // These coroutines are started by name, so they can only be stopped by the same string;
        // stopping all three keeps two row builds from running together.
        StopCoroutine("ShowChildItem");

        StopCoroutine("CreateAndShowChildItem");
        StopCoroutine("HideAndShowChildItem");

        StartCoroutine("ShowChildItem");
    }

    IEnumerator ShowChildItem()
    {
        // Rows are rebuilt from scratch when none exist or the count differs from the selection;
        // for example, 15 rows built for 20 matches are cleared and the first 15 are created
        // again.
        if( goChildList.transform.childCount == 0 || 
            goChildList.transform.childCount != lSelectedRoundLeague.Count )
        {
            ClearChild();

            fCreateChildItem = true;

            yield return StartCoroutine("CreateAndShowChildItem");
        }
        else
        {
            yield return StartCoroutine("HideAndShowChildItem");
        }
    }

    IEnumerator CreateAndShowChildItem()
    {
        int nMatchCount = lSelectedRoundLeague.Count;
        float delayTime = GetChildListDelayTime(nMatchCount);

        int nCurIndex = goChildList.transform.childCount;
        // Creates one page starting after the last existing row; with 40 matches and 15 rows it
        // builds indices 15 to 29.
        int nMaxIndex = Mathf.Min(nMatchCount, nCurIndex + COUNT_PER_PAGE);

        // Every match already has a row, so the guard is released and nothing is built.
        if (nCurIndex >= nMaxIndex)
        {
            fCreateChildItem = false;
            yield break;
        }

        for (int i = nCurIndex; i < nMaxIndex; ++i)
        {
            CreateObject(i, lSelectedRoundLeague[i]);

            // Each row sits listHeight below the one before it; with 80 the rows land at 0, -80
            // and -160.
            fPosY -= listHeight;

            // The background grows with each row; at i = 2 it is 80 * 3 + 12 = 252 tall.
            spriteBackground.transform.localScale = new Vector3(backSpriteScale.x, listHeight * (i + 1) + fBottomMargin, 1);
            grid.F1RepositionNow = true;

            if (0.0f != delayTime)
            {
                yield return new WaitForSeconds(delayTime);
            }
        }
                
        // fPosY is negative after rows are placed, so 15 rows of 80 give -1200 - 50 = -1250.
        gridMargin.mHeight = fPosY - fNextMargin;

        if( goChildList.transform.childCount == 0 )
        {
            gridMargin.mHeight = emptyMarginHeight;
            grid.F1RepositionNow = true;
        }
        
        fCreateChildItem = false;
    }

    void OnChangeScroll(UIScrollBar _sb)
    {
        // A scroll value of 1 means the bar is at its end; a new page loads only when no build is
        // running and more than a second has passed since the last one.
        if (_sb.scrollValue == 1f && !fCreateChildItem)
        {
            if ((ServerTimer.Now - dtLastUpdate).TotalSeconds > 1d && NGUITools.GetActive(this.gameObject) == true)
            {
                dtLastUpdate = ServerTimer.Now;
                fCreateChildItem = true;

                StartCoroutine("CreateAndShowChildItem");
            }
        }
    }

    /// <summary>
    /// Gives the pause between revealing rows: none for two rows or fewer, otherwise 2/30 (about
    /// 0.067) capped to 0.03, so lists longer than two always wait 0.03 seconds per row.
    /// </summary>
    float GetChildListDelayTime(int totalCount)
    {
        if(2 >= totalCount)
        {
            return 0.0f;
        }

        float fPopupTime = 2.0f / 30.0f;

		if (fPopupTime > 0.03f)
		{
			fPopupTime = 0.03f;
		}

        return fPopupTime;
    }

    IEnumerator HideAndShowChildItem()
    {
        float delayTime = GetChildListDelayTime(goChildList.transform.childCount);
        

        // All rows are hidden first and then shown one at a time, with the background stretched to
        // match each step.
        for (int i = 0; i < goChildList.transform.childCount; ++i) 
        {
            goChildList.transform.GetChild(i).gameObject.SetActive(false);
        }

        for (int i = 0; i < goChildList.transform.childCount; ++i)
        {
            goChildList.transform.GetChild(i).gameObject.SetActive(true);
            spriteBackground.transform.localScale = new Vector3(backSpriteScale.x, listHeight * (i + 1) + fBottomMargin, 1);

            yield return new WaitForSeconds(delayTime);            
        }

        grid.F1RepositionNow = true;
    }

    
    void Update()
    {
        // The world origin expressed in this object's local space is the reference point for row
        // visibility.
        Vector3 localTopPosition = transform.InverseTransformPoint(new Vector3(0, 0, 0));

        for (int i = 0; i < goChildList.transform.childCount; ++i)
        {
            Transform objTransform = goChildList.transform.GetChild(i);
            // Rows within 600 units of that point are active and the rest are disabled, so rows
            // far outside the view are not drawn.
            if (Mathf.Abs(localTopPosition.y - objTransform.localPosition.y) < 600)
            {
                objTransform.gameObject.SetActive(true);
            }
            else
            {
                objTransform.gameObject.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// One list per round, indexed by the match's nRound and filled once by InitRoundSchedules.
    /// </summary>
    List<List<SingleLeague>> lDayLeague = new List<List<SingleLeague>>();
    /// <summary>
    /// The matches to display after filtering, in row order; CreateObject takes row i from index i.
    /// </summary>
    List<SingleLeague> lSelectedRoundLeague = new List<SingleLeague>();

    public void OnUpdateData(int nRound1, int nRound2)
    {
        // Coroutines only run on an active object; if it is inactive, OnEnable restarts the show
        // later.
        if (gameObject.activeSelf)
        {
            StopCoroutine("ShowChildItem");
            StopCoroutine("CreateAndShowChildItem");
            StopCoroutine("HideAndShowChildItem");
        }

        InitRoundSchedules();
        
        ClearChild();
        lSelectedRoundLeague.Clear();

        // A missing first round (-1, out of range, or a round with no matches) resets the
        // background and margin and leaves the selection empty. The second round is only added
        // when the first is valid.
        if (lDayLeague.Count == 0 
            || nRound1 == -1 
            || lDayLeague.Count <= nRound1
            || lDayLeague[nRound1].Count == 0)
        {
            spriteBackground.transform.localScale = backSpriteScale;
            gridMargin.mHeight = emptyMarginHeight;
        }
        else
        {
            lSelectedRoundLeague.AddRange(GetRoundLeagueList(nRound1));
            if (nRound2 != -1)
            {
                lSelectedRoundLeague.AddRange(GetRoundLeagueList(nRound2));
            }
        }

        if (gameObject.activeSelf)
        {
            StartCoroutine("ShowChildItem");
        }        
    }

    void ClearChild()
    {
        for (int i = 0; i < goChildList.transform.childCount; ++i)
        {
            Transform objTransform = goChildList.transform.GetChild(i);
            // Destroy takes effect at the end of the frame, so DetachChildren is what brings
            // childCount to zero right away for the following count checks.
            GameObject.DestroyObject(objTransform.gameObject);
        }

        goChildList.transform.DetachChildren();

        fPosY = 0f;
        fCreateChildItem = false;
    }

    /// <summary>
    /// Builds the per-round cache only once; later calls return at once, so league data that
    /// changes afterwards is not picked up. Normal leagues get 30 round slots, while cup and
    /// champions get 13. Each match's nRound is used directly as the slot index.
    /// </summary>
    void InitRoundSchedules()
    {
        if (lDayLeague.Count != 0)
        {
            return;
        }

        LeagueInfo _saveData = Singleton<UserManager>.UniqueInstance.LeagueInfo;

        if(LeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)
        {
            for (int i = 0; i < 30; ++i)
            {
                lDayLeague.Add(new List<SingleLeague>());
            }

            for (int i = 0; i < _saveData.m_lLeagueNormal.Count; ++i)
            {
                lDayLeague[_saveData.m_lLeagueNormal[i].nRound].Add(_saveData.m_lLeagueNormal[i]);
            }   
        }
        else if (LeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
        {
            int nCupRound = 13;

            for (int i = 0; i < nCupRound; ++i)
            {
                lDayLeague.Add(new List<SingleLeague>());
            }

            for(int i = 0; i < _saveData.m_lLeagueCup.Count; ++i )
            {
                lDayLeague[_saveData.m_lLeagueCup[i].nRound].Add(_saveData.m_lLeagueCup[i]);
            }
        }
        else if (LeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
        {
            int nRoundCount = 13;

            for (int i = 0; i < nRoundCount; ++i)
            {
                lDayLeague.Add(new List<SingleLeague>());
            }

            for (int i = 0; i < _saveData.m_lLeagueChamps.Count; ++i)
            {
                lDayLeague[_saveData.m_lLeagueChamps[i].nRound].Add(_saveData.m_lLeagueChamps[i]);
            }
        }

        if (LeagueType != Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
        {
            for (int i = 0; i < lDayLeague.Count; ++i)
            {
                // Champions rounds keep their stored order; the other types are sorted by
                // SingleLeague's own comparison.
                lDayLeague[i].Sort();
            }
        }
    }

    /// <summary>
    /// With isMine set, only matches where the user's CSN is the home or away side are kept;
    /// otherwise only matches without the user are kept. This way two instances split one round
    /// between them.
    /// </summary>
    List<SingleLeague> GetRoundLeagueList(int nRound)
    {
        List<SingleLeague> lReturnValue = new List<SingleLeague>();

        UserInfo _saveData = Singleton<UserManager>.UniqueInstance.UserInfo;

        for (int i = 0; i < lDayLeague[nRound].Count; ++i)
        {
            if (isMine == true)
            {
                if (_saveData.CSN != lDayLeague[nRound][i].homeUser.nCSN &&
                    _saveData.CSN != lDayLeague[nRound][i].awayUser.nCSN)
                {
                    continue;
                }
            }
            else if (_saveData.CSN == lDayLeague[nRound][i].homeUser.nCSN ||
                    _saveData.CSN == lDayLeague[nRound][i].awayUser.nCSN)
            {
                continue;
            }

            lReturnValue.Add(lDayLeague[nRound][i]);
        }

        return lReturnValue;
    }

    void CreateObject(int index, SingleLeague leagueInfo)
    {
        UserInfo _saveData = Singleton<UserManager>.UniqueInstance.UserInfo;

        GameObject timeObject = (GameObject)Instantiate(scheduleTimePrefab);
        // Zero-padded names such as "007" make the rows sort by index.
        timeObject.name = index.ToString("D3");
        timeObject.transform.parent = goChildList.transform;
        timeObject.transform.localScale = new Vector3(1f, 1f, 1f);
        timeObject.transform.localPosition = new Vector3(0f, fPosY, 0f);

        // The prefab must contain children with these exact names, or FindChild returns null and
        // GetComponent throws.
        MoScheduleLeagueTime leagueTimer = timeObject.transform.FindChild("0_LeagueTimer").GetComponent<MoScheduleLeagueTime>();
        leagueTimer.SetLeagueIcon(leagueInfo.nLeagueType);
        // Shown as hours and minutes with two digits each, for example 9:05 becomes "09 : 05".
        leagueTimer.labelTime.text = leagueInfo.stMatchTime.Hour.ToString("D2") + " : " + leagueInfo.stMatchTime.Minute.ToString("D2");

        MoScheduleUserInfo leftInfo = timeObject.transform.FindChild("1_LeftInfo").GetComponent<MoScheduleUserInfo>();
        leftInfo.Set(leagueInfo.homeUser, 0);

        MoScheduleUserInfo rightInfo = timeObject.transform.FindChild("3_RightInfo").GetComponent<MoScheduleUserInfo>();
        rightInfo.Set(leagueInfo.awayUser, 0);

        // The user's own team name is shown in yellow; the home side is checked first.
        if (leagueInfo.homeUser.nCSN == _saveData.CSN)
        {
            leftInfo.labelTeamName.color = Color.yellow;
        }
        else if (leagueInfo.awayUser.nCSN == _saveData.CSN)
        {
            rightInfo.labelTeamName.color = Color.yellow;
        }
        

        MoScheduleCenter centerInfo = timeObject.transform.FindChild("2_CenterInfo").GetComponent<MoScheduleCenter>();
        centerInfo.Set(leagueInfo, _saveData.CSN, matchClickDeleate);

        // New rows start hidden and become visible through Update or the reveal loop.
        timeObject.SetActive(false);
    }
}
