/*
 * Fills one trophy item. It sets the rank sprites and builds a trophy texture from the league
 * type, the rank and a capped league level. It also sets the year and season labels.
 */
using UnityEngine;

public class MoTrophyItem : MonoBehaviour 
{
	public CTrophy pInfo = null;
	public UISprite spriteBackground = null;
	public UISprite spriteGrade = null;
	public UISprite spriteTrophy = null;
	public UITexture texTrophy = null;

	public UISprite spriteSeasonBack = null;
	public UILabel labelYear = null;
	public UILabel labelSeason = null;

	/// <summary>
	/// Months 1 to 12 map to string table entries; any other value is shown as its number.
	/// </summary>
	private string GetMonth(int _nMonth)
	{
		int nIndex = 0;

		switch(_nMonth)
		{
		case 1:				nIndex = 70020;			break;
		case 2:				nIndex = 70021;			break;
		case 3:				nIndex = 70022;			break;
		case 4:				nIndex = 70023;			break;
		case 5:				nIndex = 70024;			break;
		case 6:				nIndex = 70025;			break;
		case 7:				nIndex = 70026;			break;
		case 8:				nIndex = 70027;			break;
		case 9:				nIndex = 70028;			break;
		case 10:			nIndex = 70029;			break;
		case 11:			nIndex = 70030;			break;
		case 12:			nIndex = 70031;			break;
		}

		string sMonth = null;
		
		if(nIndex == 0)
		{
			sMonth = _nMonth.ToString();
		}
		else
		{
			sMonth = StringTable.Get(nIndex);
		}

		return sMonth;
	}

	public void UpdateUI(CTrophy pData, Constant.LEAGUE_TYPE eType)
	{
		pInfo = pData;
		
		// 리그 트로피
		string sType = null;

		switch(eType)
		{
		case Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL:			sType = "league_";						break;
		case Constant.LEAGUE_TYPE.LEAGUETYPE_CUP:				sType = "cup_";							break;
		case Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS:			sType = "superleague_";					break;
		}

		// 순위 트로피 textrue 파일 경로
		string sRanking = null;

		// Ranks other than 1 to 3 leave the sprites as they are and sRanking null, which adds
		// nothing to the texture name.
		switch (pData.bRanking)
		{
		case 1:
			spriteGrade.spriteName = "trophy_no.1";
			spriteSeasonBack.spriteName = "season_bg1";
			sRanking = "g_";
			break;
		case 2:
			spriteGrade.spriteName = "trophy_no.2";
			spriteSeasonBack.spriteName = "season_bg2";
			sRanking = "s_";
			break;
		case 3:
			spriteGrade.spriteName = "trophy_no.3";
			spriteSeasonBack.spriteName = "season_bg3";
			sRanking = "b_";
			break;
		default:												break;
		}

		// league, cup, superleague의 1~7 더 이상 값이 없음
		short sLeagueLevel = pData.nLeagueLevel;

		// Levels 11 and up become 7 and levels 6 to 10 become 6; lower levels stay as they are.
		if (sLeagueLevel >= 11)
		{
			sLeagueLevel = 7;
		}
		else if (sLeagueLevel >= 6)
		{
			sLeagueLevel = 6;
		}

		// 트로피 texture 이름
		string sTrophy = "trophy_" + sType + sRanking + sLeagueLevel;
		
		// For example, cup, rank 2 and level 8 give trophy_cup_s_6.
		MoTrophyUI.BuildIgnoringUv(texTrophy, sTrophy, null);

		// The fixed size and a y of 10 are applied after the texture is built.
		texTrophy.transform.localScale = new Vector3(136.0f, 163.0f, 1.0f);
		XformExtension.SetLocalPositionY(texTrophy.transform, 10);

		labelYear.text = pData.nYear+"";
		// The season ID is shown through GetMonth.
		labelSeason.text = GetMonth(pData.nSeasonID);
	}

}
