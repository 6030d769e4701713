/*
 * Fills one schedule row from the league list in UserManager's PvP info, chosen by index. The
 * index is stored before validation. Then the league time, both teams and the centre panel are
 * set, and the user's own team name is coloured yellow. The centre panel receives _ShowMatchResult
 * as a callback that opens the match result popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoMainScheduleItem : MonoBehaviour
{
    public MoScheduleLeagueTime leagueTime;
    public MoScheduleUserInfo homeInfo;
    public MoScheduleUserInfo awayInfo;
    public MoScheduleCenter centerInfo;
    public int nIndex = 0;
    public SingleLeague league = null;

    public void SetScheduleInfo(int iIndex)
    {
        // Stored before validation, so nIndex holds the requested index even when it turns out
        // invalid.
        nIndex = iIndex;

        List<SingleLeague> leagueList = Singleton<UserManager>.UniqueInstance.PvpInfo.m_lAllLeague;

        // An out-of-range index logs a warning and leaves the row unfilled.
        if(leagueList.Count == 0 || iIndex < 0 || iIndex > leagueList.Count - 1)
        {
            F1Logger.Logger.LogWarning(" SCHEDULE_UI WRONG INDEX ");
            return;
        }

        //: 대전 정보
        if(leagueList[iIndex].homeUser != null && leagueList[iIndex].awayUser != null)
        {
            //: MyInfo
            UserInfo info = Singleton<UserManager>.UniqueInstance.UserInfo;
            // Set only when both users exist; otherwise league keeps its previous value.
            league = leagueList[iIndex];

            //: 리그 정보
            leagueTime.SetLeagueIcon(leagueList[iIndex].nLeagueType);
            // Two-digit hour and minute, so 9:05 becomes "09 : 05".
            leagueTime.labelTime.text = leagueList[iIndex].stMatchTime.Hour.ToString("D2") + " : " + leagueList[iIndex].stMatchTime.Minute.ToString("D2");

            //: 홈 정보
            homeInfo.Set(leagueList[iIndex].homeUser, 0);
            homeInfo.button.isEnabled = true;

            //: 어웨이 정보
            awayInfo.Set(leagueList[iIndex].awayUser, 0);
            awayInfo.button.isEnabled = true;

            //: 나의 정보 노란색 표시
            if (leagueList[iIndex].homeUser.nCSN == info.CSN)
            {
                // Only one side is highlighted; if the user is on neither side, a log line is
                // written instead.
                homeInfo.labelTeamName.color = Color.yellow;
            }
            else if (leagueList[iIndex].awayUser.nCSN == info.CSN)
            {
                awayInfo.labelTeamName.color = Color.yellow;
            }
            else
            {
                Debug.Log("My User Info is NULL!!!");
            }

            //: 대전 경과에 따른 정보
            centerInfo.Set(leagueList[iIndex], info.CSN, _ShowMatchResult);
        }
        else
        {
            return;
        }
    }


    //-----------------------------------
    //: Without Category
    //-----------------------------------

    void _ShowMatchResult(SingleLeague league)
    {
        // Opens the full-mask match result popup for the league the centre panel passes back.
        MoFullMaskPopup<MoMatchResultPopup>.instance.Show(league);
    }
}
