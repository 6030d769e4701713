/*
 * Shows three consecutive league schedule entries around a centre date index taken from
 * UserManager's PvP info, and lets the player step that centre left or right. The centre is kept
 * between 1 and count−2 so that the left (index−1) and right (index+1) panels fall inside the
 * league list.
 */
using UnityEngine;

public class Schedule_UI_Schedule : MonoBehaviour
{
    [SerializeField]
    private Schedule_UI_Info leftInfo;
    [SerializeField]
    private Schedule_UI_Info centerInfo;
    [SerializeField]
    private Schedule_UI_Info rightInfo;

    /// <summary>
    /// Set when the league list is empty; it blocks both click handlers.
    /// </summary>
    private bool bFailed = false;
    int iDateIndex;

    void Start ()
    {
        InitScheduleUI();
    }

    public void InitScheduleUI()
    {
        var leagues = Singleton<UserManager>.UniqueInstance.PvpInfo.m_lAllLeague;
        if ( leagues.Count == 0 ) {
            bFailed = true;
            Debug.Log("ALL LEAGUE INFO IS ZERO");

            return;
        }
        
        bFailed = false;

        iDateIndex = Singleton<UserManager>.UniqueInstance.PvpInfo.nDateIndex;

        // Edge dates are pulled inward so that both neighbours exist: with 5 leagues, index 0
        // shows 0, 1, 2 and index 4 shows 2, 3, 4. iDateIndex itself keeps the server value.
        if ( iDateIndex == 0 )
            SetScheduleInfo(iDateIndex + 1);
        else if (iDateIndex >= leagues.Count - 1 )
            SetScheduleInfo(leagues.Count - 2);
        else
            SetScheduleInfo(iDateIndex);
    }

    void SetScheduleInfo( int iIndex )
    {
        leftInfo.SetScheduleInfo(iIndex - 1);
        centerInfo.SetScheduleInfo(iIndex);
        rightInfo.SetScheduleInfo(iIndex + 1);
    }

    public void UpdateScheduleUIMyEmblem()
    {
        var user = Singleton<UserManager>.UniqueInstance.UserInfo;
        var pvpInfo = Singleton<UserManager>.UniqueInstance.PvpInfo;
        var leagues = pvpInfo.m_lAllLeague;
        int csn = user.CSN;

        // Only the user's own entries, matched by CSN on either the home or the away side, take
        // the current team emblem before the panels redraw.
        for (int i = 0; i < leagues.Count; ++i) {
            var league = leagues[i];

            if (league.homeUser.nCSN == csn)
                league.homeUser.nTeamEmblem = (uint)user.TeamEmblem;
            else if(league.awayUser.nCSN == csn)
                league.awayUser.nTeamEmblem = (uint)user.TeamEmblem;
        }

        // Recenters on the server date index, clamped like InitScheduleUI.
        SetScheduleInfo(Mathf.Clamp(pvpInfo.nDateIndex, 1, leagues.Count - 2));
    }

    public void OnLeftClick()
    {
        // Left stops at a centre of 1 and right at count−2, matching the clamp used when centring.
        if ( iDateIndex > 1 && !bFailed ) {
            iDateIndex--;
            SetScheduleInfo(iDateIndex);
        }
        else
            Debug.Log("DECREASE ANYMORE");

    }
    
    public void OnRightClick()
    {
        if( iDateIndex < Singleton<UserManager>.UniqueInstance.PvpInfo.m_lAllLeague.Count - 2 && !bFailed ) {
            iDateIndex++;
            SetScheduleInfo(iDateIndex);
        }
        else
            Debug.Log("INCREASE ANYMORE");
    }

    void SetData()
    {
        InitScheduleUI();
    }
}
