/*
 * Shows one league result panel in a history row. It either fills the rank, record, goal figures
 * and league icon, or uses an empty form that hides the figures and shows only a rank line for cup
 * or champions.
 */
using UnityEngine;

public class ClubHistoryLeagueInfo : MonoBehaviour 
{
	public UILabel	labelRank;
	public UILabel	labelWin;
	public UILabel	labelDraw;
	public UILabel	labelLose;
	public UILabel	labelGF;		
	public UILabel	labelGA;
	
	public UISprite	spriteLeagueIcon;
	public UISprite	spriteWin;
	public UISprite	spriteDraw;
	public UISprite	spriteLose;
	public UISprite	spriteGF;
	public UISprite	spriteGA;
	
	public UILabel	labelStaticGF;
	public UILabel	labelStaticGA;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	/// <summary>
	/// Does nothing for null data. Labels hidden by SetEmptyLeagueInfo are not shown again here.
	/// </summary>
	public void SetHistoryLeagueInfo(ClubHistoryData pData)
	{
		if(pData != null)
		{
			string	sRank	=	Singleton<StringTable>.UniqueInstance.GetString(91005019);
			// A zero rank string ID logs a warning and clears the rank label instead of looking up
			// ID zero.
			if(pData.nRankStringID != 0)
			{
				string	sRankNum	=	Singleton<StringTable>.UniqueInstance.GetString(pData.nRankStringID);
				labelRank.text = sRank + sRankNum;
			}
			else
			{
				F1Logger.Logger.LogWarning("Club Rank String ID is Zero(0)!!!!");
				labelRank.text = string.Empty;
			}
			labelWin.text = pData.nLeagueWin.ToString();
			labelDraw.text = pData.nLeagueDraw.ToString();
			labelLose.text = pData.nLeagueLose.ToString();
			// Goals for and against get "+" and "-" prefixes, e.g. 12 and 7 show as "+12" and
			// "-7".
			labelGF.text = "+"+pData.nLeagueGF.ToString();
			labelGA.text = "-"+pData.nLeagueGA.ToString();
			
			string	sIconName = null;

			switch(pData.eLeagueType)
			{
			case Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS:
				sIconName = "i_super";
				break;
			case Constant.LEAGUE_TYPE.LEAGUETYPE_CUP:
				sIconName = "i_cup";
				break;
				
			case Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL:
				sIconName = "i_league";
				break;	
			}
			
			// A league type outside the three cases leaves the previous icon in place.
			if(sIconName == null) return;
			spriteLeagueIcon.spriteName = sIconName;
		}
	}
	
	public	void SetEmptyLeagueInfo(Constant.LEAGUE_TYPE nLeagueType)
	{
		labelWin.gameObject.SetActive(false);
		labelDraw.gameObject.SetActive(false);
		labelLose.gameObject.SetActive(false);
		labelGF.gameObject.SetActive(false);
		labelGA.gameObject.SetActive(false);

		spriteWin.gameObject.SetActive(false);
		spriteDraw.gameObject.SetActive(false);
		spriteLose.gameObject.SetActive(false);
		spriteGF.gameObject.SetActive(false);
		spriteGA.gameObject.SetActive(false);

		labelStaticGA.gameObject.SetActive(false);
		labelStaticGF.gameObject.SetActive(false);
		
		string	sRank	=	Singleton<StringTable>.UniqueInstance.GetString(91005019);
		int		iRank	=	0;
		// For the normal league iRank stays zero, so the rank label is left untouched.
		if(nLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
			iRank	=	91005015;
		else if(nLeagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
			iRank	=	91005016;
		
		if(iRank != 0)
		{
			string	sRankNum	=	Singleton<StringTable>.UniqueInstance.GetString(iRank);
			labelRank.text	=	sRank + sRankNum;
		}
	}
}
