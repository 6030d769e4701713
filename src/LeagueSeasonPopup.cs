/*
 * Fills one season-result popup. SetLeagueLabel picks the league's title, colours, background and
 * image prefix from the league type, and shows the points. SetLeagueRank then picks the placing
 * sprite and names the reward and effect sprites from that prefix. The two calls share
 * strNowImgName, so SetLeagueLabel has to run first or the reward names are built without a league
 * prefix.
 */
using UnityEngine;
using Protocol;
using NetworkModule;

public class LeagueSeasonPopup : MonoBehaviour {
    public UISprite spriteBackground;
    public UILabel labelLeagueName;
    public UISprite spriteRank;
    public UISprite spriteReward;
    public UILabel labelPoint;
    public UILabel labelContents;
    public HorizontalLayout horLayout;
    public UISprite spriteEffect;

    /// <summary>
    /// League image prefix that SetLeagueLabel chooses and SetLeagueRank reads to name the reward
    /// and effect sprites.
    /// </summary>
    private string strNowImgName;

    /// <summary>
    /// Each channel is written as a 0–255 value divided by 255 in float, because Unity's Color
    /// takes 0–1; for example 237/255 is about 0.929.
    /// </summary>
    private Color colorNormalLeague = new Color( (float)237/(float)255, (float)166/(float)255, (float)160/(float)255);
    private Color colorNormalContents = new Color( (float)252/(float)255, (float)144/(float)255, (float)137/(float)255);
    private Color colorCupLeague = new Color( (float)161/(float)255, (float)209/(float)255, (float)56/(float)255);
    private Color colorCupContents = new Color( (float)175/(float)255, (float)204/(float)255, (float)61/(float)255);
    private Color colorSuperLeague = new Color( (float)103/(float)255, (float)175/(float)255, (float)248/(float)255);
    private Color colorSuperContents = new Color( (float)161/(float)255, (float)204/(float)255, (float)255/(float)255);
    private string strNormalImgName = "League";
    private string strCupImgName = "cup";
    private string strSuperImgName = "s League";

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetLeagueLabel( Constant.LEAGUE_TYPE _eType, int _nPoint)
    {
        switch (_eType)
        {
            case Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL:
                labelLeagueName.text = "League";
                labelLeagueName.color = colorNormalLeague;
                labelContents.color = colorNormalContents;
                spriteBackground.spriteName = "League_bg";
                strNowImgName = strNormalImgName;
                break;
            case Constant.LEAGUE_TYPE.LEAGUETYPE_CUP:
                labelLeagueName.text = "Cup";
                labelLeagueName.color = colorCupLeague;
                labelContents.color = colorCupContents;
                spriteBackground.spriteName = "cup_bg";
                strNowImgName = strCupImgName;
                break;
            case Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS:
                labelLeagueName.text = "Super League";
                labelLeagueName.color = colorSuperLeague;
                labelContents.color = colorSuperContents;
                spriteBackground.spriteName = "S League_bg";
                strNowImgName = strSuperImgName;
                break;
            // An unlisted league type changes no label, colour or background and leaves
            // strNowImgName as it was, but the point label and layout below are still updated.
            default:
                break;
        }
        // N0 adds group separators and drops decimals, so 12345 shows as 12,345 under a
        // comma-grouping culture. Reposition then lays out the row again, since the text width can
        // change.
        labelPoint.text = _nPoint.ToString("N0");
        horLayout.Reposition();
    }

    public void SetLeagueRank(int _nRank)
    {
        if (_nRank == 1)
        {
            spriteRank.spriteName = "1st";
        }
        else if (_nRank == 2)
        {
            spriteRank.spriteName = "2nd";
        }
        else if (_nRank == 3)
        {
            spriteRank.spriteName = "3rd";
        }
        else if (_nRank == 4)
        {
            spriteRank.spriteName = "4th";
        }
        else if (_nRank == 5)
        {
            spriteRank.spriteName = "5th";
        }
        else if (_nRank == 6)
        {
            spriteRank.spriteName = "6th";
        }
        else if (_nRank == 7)
        {
            spriteRank.spriteName = "7th";
        }
        else if (_nRank == 8)
        {
            spriteRank.spriteName = "8th";
        }
        
        // Ranks 1–3 get their own numbered reward icon. Every other rank that gets here shares the
        // 4~8 icon, including ranks above 8 or below 1, and for ranks outside 1–8 the rank sprite
        // above keeps its previous name.
        if(_nRank <= 3)
        {
            spriteReward.spriteName = Util.GetCombineString(new string[] { "icon_", strNowImgName, "_", _nRank.ToString() });
            spriteEffect.spriteName = Util.GetCombineString(new string[] { strNowImgName, "_1_effect" });
        }
        else
        {
            spriteReward.spriteName = Util.GetCombineString(new string[] { "icon_", strNowImgName, "_4~8" });
            spriteEffect.spriteName = Util.GetCombineString(new string[] { strNowImgName, "_4~8_effect" });
        }        

        // MakePixelPerfect sizes each sprite to the pixel size of the image just assigned to it.
        spriteReward.MakePixelPerfect();
        spriteEffect.MakePixelPerfect();
    }
}
