/*
 * Fills one schedule row. SetLeagueTimeInfo writes the match time and picks the time button's
 * sprites by league type. SetUserInfo passes one side's country, emblem, team name and CSN to the
 * home or away ScheduleUserInfo.
 */
using System;
using UnityEngine;

public class ScheduleTimeMgr : MonoBehaviour {

    public ScheduleLeagueTime LeagueTime;
    public ScheduleUserInfo HomeInfo;
    public ScheduleUserInfo AwayInfo;

    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetLeagueTimeInfo(DateTime leagueTime, Constant.LEAGUE_TYPE LeagueType)
    {
        // Hours and minutes are zero-padded to two digits, so 9:05 becomes "09 : 05".
        string strTime = leagueTime.Hour.ToString("D2") + " : " + leagueTime.Minute.ToString("D2");

        // Normal, champions and cup leagues each get their own label sprites; any other league
        // type falls back to the friend label set.
        if (LeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)
        {
            LeagueTime.imgTimeButton.normalSprite = "pvp_list_label_league";
            LeagueTime.imgTimeButton.hoverSprite = "pvp_list_label_league_r";
            LeagueTime.imgTimeButton.pressedSprite = "pvp_list_label_league_c";
        }
        else if (LeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
        {
            LeagueTime.imgTimeButton.normalSprite = "pvp_list_label_super";
            LeagueTime.imgTimeButton.hoverSprite = "pvp_list_label_super_r";
            LeagueTime.imgTimeButton.pressedSprite = "pvp_list_label_super_c";
        }
        else if (LeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
        {
            LeagueTime.imgTimeButton.normalSprite = "pvp_list_label_cup";
            LeagueTime.imgTimeButton.hoverSprite = "pvp_list_label_cup_r";
            LeagueTime.imgTimeButton.pressedSprite = "pvp_list_label_cup_c";
        }
        else
        {
            LeagueTime.imgTimeButton.normalSprite = "pvp_list_label_friend";
            LeagueTime.imgTimeButton.hoverSprite = "pvp_list_label_friend_r";
            LeagueTime.imgTimeButton.pressedSprite = "pvp_list_label_friend_c";
        }

        // Applies the sprite names set by whichever branch ran above.
        LeagueTime.imgTimeButton.UpdateImage();
        LeagueTime.labelTime.text = strTime;
    }

    public void SetUserInfo(bool bHome, SimpleUserInfo userInfo)
    {
        // bHome selects which panel receives the data; the other panel is left unchanged.
        if (bHome)
        {
            HomeInfo.SetFlagImage(userInfo.nCountry);
            HomeInfo.SetLogoImage(userInfo.nTeamEmblem);
            HomeInfo.SetScheduleUserInfo(userInfo.strTeamName, userInfo.nCSN);
        }
        else
        {
            AwayInfo.SetFlagImage(userInfo.nCountry);
            AwayInfo.SetLogoImage(userInfo.nTeamEmblem);
            AwayInfo.SetScheduleUserInfo(userInfo.strTeamName, userInfo.nCSN);
        }
    }
}
