/*
 * Fills the tooltip for one league fixture: league icon and title, score, match date and both team
 * emblems. It then fits the fixed-size panel inside the limits given to SetCorrectionPos.
 */
using System;
using UnityEngine;

public class TooltipLeagueInfo : MonoBehaviour
{
	public UISprite spriteLeague;

	public UILabel labelLeague;

	public UITexture HomeEmblem;

	public UITexture AwayEmblem;

	public UILabel labelScore;

	public UILabel labelDate;

	public TooltipCorrectionPos correctionPos;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void SetTooltipData(string strTitle, SingleLeague league)
	{
		// A null league is logged, and the panel keeps whatever it showed before.
		if (league == null)
		{
			Debug.LogWarning(" Tooltip League Data is NULL!");
			return;
		}
		int stringId = 0;
		// Friendly matches set only the icon, so the title string ID stays 0. Any other league
		// type leaves the icon unchanged as well.
		switch (league.nLeagueType)
		{
		case Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL:
			this.spriteLeague.spriteName = "i_league";
			stringId = 91000137;
			break;
		case Constant.LEAGUE_TYPE.LEAGUETYPE_CUP:
			this.spriteLeague.spriteName = "i_cup";
			stringId = 91000138;
			break;
		case Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS:
			this.spriteLeague.spriteName = "i_super";
			stringId = 91000139;
			break;
		case Constant.LEAGUE_TYPE.LEAGUETYPE_FRIEND:
			this.spriteLeague.spriteName = "i_friendlymatch";
			break;
		}
		this.labelLeague.stringId = stringId;
		// The score reads home goals, a colon, then away goals, as in 2 : 1.
		this.labelScore.text = string.Concat(new object[]
		{
			league.nHomeGoal,
			" : ",
			league.nAwayGoal
		});
		int year = league.stMatchTime.Year;
		int month = league.stMatchTime.Month;
		int day = league.stMatchTime.Day;
		DayOfWeek dayOfWeek = league.stMatchTime.DayOfWeek;
		int hour = league.stMatchTime.Hour;
		int minute = league.stMatchTime.Minute;
		string weekdayName = null;
		// Weekday names come from consecutive string-table entries, starting with Sunday.
		switch (dayOfWeek)
		{
		case DayOfWeek.Sunday:
			weekdayName = Singleton<StringTable>.UniqueInstance.GetString(20016);
			break;
		case DayOfWeek.Monday:
			weekdayName = Singleton<StringTable>.UniqueInstance.GetString(20017);
			break;
		case DayOfWeek.Tuesday:
			weekdayName = Singleton<StringTable>.UniqueInstance.GetString(20018);
			break;
		case DayOfWeek.Wednesday:
			weekdayName = Singleton<StringTable>.UniqueInstance.GetString(20019);
			break;
		case DayOfWeek.Thursday:
			weekdayName = Singleton<StringTable>.UniqueInstance.GetString(20020);
			break;
		case DayOfWeek.Friday:
			weekdayName = Singleton<StringTable>.UniqueInstance.GetString(20021);
			break;
		case DayOfWeek.Saturday:
			weekdayName = Singleton<StringTable>.UniqueInstance.GetString(20022);
			break;
		}
		// The date shows day, month, the full year, the weekday in parentheses, then hour and
		// minute. Day, month, hour and minute are zero-padded to two digits, and the hour is on a
		// 24-hour clock.
		this.labelDate.text = string.Concat(new object[]
		{
			day.ToString("D2"),
			"-",
			month.ToString("D2"),
			"-",
			year,
			"(",
			weekdayName,
			") ",
			hour.ToString("D2"),
			":",
			minute.ToString("D2")
		});
		uint nHomeEmblem = league.homeUser.nTeamEmblem;
		uint nAwayEmblem = league.awayUser.nTeamEmblem;
		// The unsigned emblem IDs are cast to int for SmallEmblemUi.Build.
		SmallEmblemUi.Build(this.HomeEmblem, (int)nHomeEmblem, null);
		SmallEmblemUi.Build(this.AwayEmblem, (int)nAwayEmblem, null);
		if (this.correctionPos)
		{
			// The panel is always taken as 221x132, whatever its contents.
			this.correctionPos.SetRectTopLeft(221f, 132f);
			this.correctionPos.CheckIntersectRect(0, 0f, 0f);
		}
	}

	public void SetCorrectionPos(float fLeft, float fTop, float fRight, float fBottom)
	{
		if (this.correctionPos)
		{
			this.correctionPos.SetLimitValue(fLeft, fTop, fRight, fBottom);
		}
	}
}
