/*
 * Shows one trophy. League type, rank and division choose the trophy sprite; rank alone chooses
 * the badge and season background. It also writes the year and the season month.
 */
using UnityEngine;

public class Trophy_Setter : MonoBehaviour 
{
	public CTrophy pInfo;
	public UISprite spriteBackground;
	public UISprite spriteGrade;
	public UISprite spriteTrophy;
	public UISprite spriteSeasonBack;
	public UILabel labelYear;
	public UILabel labelSeason;
	
	void Start() 
	{
		
	}
	
	void Update() 
	{
		
	}
	
	/// <summary>
	/// Months 8 to 12 map to string IDs 20000 to 20004, and months 1 to 7 map to 20005 to 20011.
	/// Any other value, e.g. 13, is shown as its number.
	/// </summary>
	public string GetMonth(int _nMonth) 
	{
		int nStringID = 0;
		
		switch(_nMonth) 
		{
		case 1:            nStringID = 20005;                    break;
		case 2:            nStringID = 20006;                    break;
		case 3:            nStringID = 20007;                    break;
		case 4:            nStringID = 20008;                    break;
		case 5:            nStringID = 20009;                    break;
		case 6:            nStringID = 20010;                    break;
		case 7:            nStringID = 20011;                    break;
		case 8:            nStringID = 20000;                    break;
		case 9:            nStringID = 20001;                    break;
		case 10:           nStringID = 20002;                    break;
		case 11:           nStringID = 20003;                    break;
		case 12:           nStringID = 20004;                    break;
		}

		string sMonth = null;
		
		if (nStringID == 0)
		{
			sMonth = _nMonth.ToString();
		}
		else
		{
			sMonth = StringTable.Get(nStringID);
		}		
		return sMonth;
	}
	
	public void UpdateUI(CTrophy pData, Constant.LEAGUE_TYPE eType)
	{
		pInfo = pData;
		
		string sSpriteName = null;
		
		switch(eType)
		{
		case Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL:
			sSpriteName = "league_";
			break;
		case Constant.LEAGUE_TYPE.LEAGUETYPE_CUP:
			sSpriteName = "cup_";
			break;
		case Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS:
			sSpriteName = "superleague_";
			break;
		}
		
		string sGradeName = null;
		
		// Ranks other than 1 to 3 leave the badge and background sprites as they were and add
		// nothing for the grade in the sprite name.
		switch(pData.bRanking)
		{
		case 1:
			spriteGrade.spriteName = "trophy_no.1";
			spriteSeasonBack.spriteName = "season_bg1";
			sGradeName = "g_";
			break;
		case 2:
			spriteGrade.spriteName = "trophy_no.2";
			spriteSeasonBack.spriteName = "season_bg2";
			sGradeName = "s_";
			break;
		case 3:
			spriteGrade.spriteName = "trophy_no.3";
			spriteSeasonBack.spriteName = "season_bg3";
			sGradeName = "b_";
			break;
		}
		
		short nDivision = pData.nLeagueLevel;
		
		// Division is capped for the sprite: levels 11 and up use 7, levels 6 to 10 use 6, and
		// lower levels stay. E.g. cup, rank 2, level 12 gives "trophy_cup_s_7".
		if(nDivision >= 11)
		{
			nDivision = 7;
		}
		else if(nDivision >= 6)
		{
			nDivision = 6;
		}
		
		spriteTrophy.spriteName = "trophy_" + sSpriteName + sGradeName + nDivision;
		spriteTrophy.transform.localScale = new Vector3(90,100,1);
		
		// The champions trophy at division 7 sits at y 2; every other trophy sits at y 4.
		if(sSpriteName == "superleague_" && nDivision == 7)
		{
			spriteTrophy.transform.SetLocalPositionY(2f);
		}
		else
		{
			spriteTrophy.transform.SetLocalPositionY(4f);
		}
		
		labelYear.text = pData.nYear + string.Empty;
		// The season label treats nSeasonID as a month number and passes it through GetMonth.
		labelSeason.text = GetMonth(pData.nSeasonID);
	}
}
