/*
 * Shows one PvP schedule entry: the match date, both team names and emblems, the league icon, and
 * either the final score or a VS mark. SetScheduleInfo reads the entry at iIndex from the user's
 * PvP league list, and CheckLeagueType maps its league type to an icon name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Schedule_UI_Info : MonoBehaviour {
    public UILabel labelAwayName;
    public UILabel labelAwayScore;
    public UITexture AwayEmblem;

    public UILabel labelHomeName;
    public UILabel labelHomeScore;
    public UITexture HomeEmblem;

    public UILabel labelDate;

    public UILabel labelColon;

    public UISprite spriteVS;

    public UISprite spriteLeagueType;
    public int iLength;
	
	void Start () {
	}
	
	void Update () {
	}

	public void SetScheduleInfo(int iIndex)
	{	
		List<SingleLeague> lLeague = UserManager.UniqueInstance.PvpInfo.m_lAllLeague;
		// An empty list or an index outside 0 to Count-1 logs a warning and leaves the display as
		// it was.
		if (lLeague.Count == 0 || iIndex < 0 || iIndex > ( lLeague.Count - 1 ) )
		{
            F1Logger.Logger.LogWarning(" SCHEDULE_UI WRONG INDEX ");
		    return;
		}
    
		DateTime dt = lLeague[iIndex].stMatchTime;
		// The month has no padding, then come a two-digit day, hour and minute, e.g. 5 March at
		// 09:07 gives "3/05/09:07".
		labelDate.text = dt.Month + "/" + dt.Day.ToString("D2") + "/" + dt.Hour.ToString("D2") + ":" + dt.Minute.ToString("D2");
		// FriendLeague 이고  null 이면 → 
		if( lLeague[iIndex].homeUser != null && lLeague[iIndex].awayUser != null )
		{
		string n = lLeague[iIndex].homeUser.strTeamName;
		string n2 = lLeague[iIndex].awayUser.strTeamName;
		
		Util.ShortenLabelText (labelHomeName,n);
		Util.ShortenLabelText (labelAwayName,n2);
		
		labelHomeScore.text = lLeague[iIndex].nHomeGoal.ToString();
		labelAwayScore.text = lLeague[iIndex].nAwayGoal.ToString();
		spriteLeagueType.spriteName = CheckLeagueType(lLeague[iIndex].nLeagueType);
		spriteLeagueType.gameObject.SetActive(true);


			//엠블렘

			int tempHomeEmblem = (int)lLeague[iIndex].homeUser.nTeamEmblem;
			int tempAwayEmblem = (int)lLeague[iIndex].awayUser.nTeamEmblem;

			// Emblem 0 is replaced by 1 before building, for both teams.
			if(tempHomeEmblem == 0)
				tempHomeEmblem = 1;
			
			if(tempAwayEmblem == 0)
				tempAwayEmblem = 1;

			SmallEmblemUi.Build (HomeEmblem , tempHomeEmblem);
			SmallEmblemUi.Build (AwayEmblem , tempAwayEmblem);

		}
		else
		{
			// Without both users, the names and scores are cleared and the league icon is hidden.
			labelHomeName.text = null;
			labelAwayName.text = null;
			
			labelHomeScore.text = null;
			labelAwayScore.text = null;
			
			spriteLeagueType.gameObject.SetActive(false);

		}

		// Only finished matches show the score with a colon; any other state shows VS and hides
		// the scores.
		if(lLeague[iIndex].eMatchState == MATCHSTATE.MATCH_FINISHED)
		{
			labelColon.gameObject.SetActive(true);
			spriteVS.gameObject.SetActive(false);
			labelHomeScore.gameObject.SetActive(true);
			labelAwayScore.gameObject.SetActive(true);
		}
		else
		{
			labelColon.gameObject.SetActive(false);
			spriteVS.gameObject.SetActive(true);
			labelHomeScore.gameObject.SetActive(false);
			labelAwayScore.gameObject.SetActive(false);
		}
	}
	
	private string CheckLeagueType(Constant.LEAGUE_TYPE lType)
	{
		// Any type other than week, champions or cup, friend included, gets "i_f".
		string strLeagueType = null;
		
		if(lType == Constant.LEAGUE_TYPE.LEAGUETYPE_WEEK)
		{
			strLeagueType = "i_l";
		}
		else if(lType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
		{
			strLeagueType = "i_s";
		}
		else if(lType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
		{
			strLeagueType = "i_c";
		}
		else
		{
			strLeagueType = "i_f";
		}
		return strLeagueType;
	}
}
