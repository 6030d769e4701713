/*
 * Shows today's league matches on the main screen. InitScheduleUI clears the grid and creates one
 * MoMainScheduleItem prefab per non-friend league whose match falls on the current server date. It
 * then lays them out and sets the title and the empty view. Update calls it again whenever the
 * grid has no children. UpdateScheduleUIMyEmblem writes the user's current team emblem into the
 * shared league list and into the created items, relying on each item's stored index into that
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoMainScheduleController : MonoBehaviour {

    [SerializeField]
    private UILabel                 title;
    [SerializeField]
    private UIGrid                  grid;
    [SerializeField]
    private F1GridHelper            gridHelper;
    [SerializeField]
    private GameObject              objNoSchedule;
    [SerializeField]
    private UIDraggablePanel        dragPanel;

    [SerializeField]
    private GameObject              mainUI;

    /// <summary>
    /// Items created by InitScheduleUI; UpdateScheduleUIMyEmblem reaches their leagues through each
    /// item's nIndex.
    /// </summary>
    private List<MoMainScheduleItem> pItemList = new List<MoMainScheduleItem>();
    void Start ()
    {
        InitScheduleUI();
        MoPopupManager.SetMainUi(new GameObject[] { mainUI });
    }

    private void Update()
    {
        // When today has no matches the grid stays empty, so this rebuild runs every frame.
        if(grid.transform.childCount == 0)
            InitScheduleUI();
    }

    public void InitScheduleUI ()
    {
        gridHelper.RemoveChild();

        List<SingleLeague> leagueList = Singleton<UserManager>.UniqueInstance.PvpInfo.m_lAllLeague;

        int nDayCount = 0;
        if(leagueList.Count > 0)
        {
            for(int i = 0; i < leagueList.Count; ++i)
            {
                if(leagueList[i].nLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_FRIEND)
                    continue;

                // Matches the calendar date (year, month and day) against server time.
                if(ServerTimer.Now.Year == leagueList[i].stMatchTime.Year
                    && ServerTimer.Now.Month == leagueList[i].stMatchTime.Month
                    && ServerTimer.Now.Day == leagueList[i].stMatchTime.Day)
                {
                    ++nDayCount;
                    GameObject resource = Instantiate(Resources.Load("Prefabs/Main/MoMainScheduleItem")) as GameObject;
                    resource.transform.parent = grid.gameObject.transform;
                    resource.name = string.Format("{0}_MoMainScheduleItem", nDayCount);
                    resource.transform.localScale = Vector3.one;
                    resource.transform.localPosition = new Vector3(resource.transform.localPosition.x, resource.transform.localPosition.y, -1.0f);

                    MoMainScheduleItem _Item =  resource.GetComponent<MoMainScheduleItem>();

                    // The item receives index i into the full league list, not the running count,
                    // because it reads the same list itself.
                    _Item.SetScheduleInfo(i);

                    // The prefab's own UIPanel is removed from each instance.
                    var panel = resource.GetComponent<UIPanel>();
                    if(panel != null)
                        Destroy(panel);

                    pItemList.Add(_Item);
                }
            }

            grid.Reposition();

            // Three or fewer items are held inside the panel bounds, and dragging is disabled when
            // they fit.
            if (nDayCount <= 3)
            {
                dragPanel.restrictWithinPanel = true;
                dragPanel.disableDragIfFits = true;
                dragPanel.RestrictWithinBounds(true);
            }

            // The title format receives the number of today's matches.
            title.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(40000),nDayCount);
        }

        // Also reached with an empty league list, which skips the block above.
        if(nDayCount == 0)
        {
            objNoSchedule.SetActive(true);
            title.text = Singleton<StringTable>.UniqueInstance.GetString(40014);
        }
        else
        {
            objNoSchedule.SetActive(false);
        }
    }

    public void UpdateScheduleUIMyEmblem()
    {
        UserInfo info = Singleton<UserManager>.UniqueInstance.UserInfo;
        PVPInfo pvpInfo = Singleton<UserManager>.UniqueInstance.PvpInfo;

        List<SingleLeague> leagueList = pvpInfo.m_lAllLeague;
        int nMyCSN = info.CSN;

        // Only the side whose CSN matches the user is changed; a match where neither side is the
        // user is left alone.
        for(int i = 0; i < leagueList.Count; ++i)
        {
            if(leagueList[i].homeUser.nCSN == nMyCSN)
                leagueList[i].homeUser.nTeamEmblem = (uint)info.TeamEmblem;
            else if(leagueList[i].awayUser.nCSN == nMyCSN)
                leagueList[i].awayUser.nTeamEmblem = (uint)info.TeamEmblem;
        }

        // Items read leagueList[nIndex], so the list must keep the order it had when the items
        // were built.
        for(int i = 0; i < pItemList.Count; ++i)
        {
            int nIdx = pItemList[i].nIndex;
            pItemList[i].homeInfo.moFlagUi.id = (int)leagueList[nIdx].homeUser.nTeamEmblem;
            pItemList[i].awayInfo.moFlagUi.id = (int)leagueList[nIdx].awayUser.nTeamEmblem;
        }
    }
}
