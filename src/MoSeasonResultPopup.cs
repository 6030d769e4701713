/*
 * Styles one season result popup. _nType picks the league kind and indexes parallel per-kind
 * arrays of colors, sprite names and background textures, so each array needs an entry for every
 * kind used. The rank picks trophy or point art and the ordinal sprite, and the reward is shown as
 * a grouped number.
 */
using UnityEngine;

public class MoSeasonResultPopup : MonoBehaviour {

	/// <summary>
	/// Filled in the inspector; it needs at least the highest _nType plus one textures.
	/// </summary>
	public Texture[] aTextureBackgroundImg;

	public UILabel			labelLeagueName;
	public UISprite			spriteLeagueType;
	public UISprite			spriteRank;
	public UISprite			spriteTrophy;
	public UISprite			spritePoint;
	public UISprite			spriteLeftEffect;
	public UISprite			spriteRightEffect;

	public HorizontalLayout	RewardLayout;
	public UILabel			labelPoint;
	public UILabel			labelCheckReward;

	public UISprite			spriteCheckReward;
	public UISprite			spriteLineBackground;
	public UITexture		textureLeftBackground;
	public UITexture		textureRightBackground;

	public UISprite			spriteTitleLeftBackground;
	public UISprite			spriteTitleRightBackground;
	
	//				   M        C        S
	private Color[] aColorType = { new Color(0.92941177f, 0.6509804f, 0.627451f), new Color(0.627451f, 0.8235294f, 0.19607843f), new Color(0.40392157f, 0.6862745f, 0.972549f) };

	private string[] aStrTitleImgName			= { "leadue_text bg"		, "cup_text bg"		, "super_league_text_bg"		};
	private string[] aStrRankLineImgName		= { "league_ranking_bg"		, "cup_ranking_bg"	, "super_league_ranking_bg"	};
	private string[] aStrRankLeagueTypeImgName	= { "i_league"				, "i_cup"			, "i_super"						};
	/// <summary>
	/// Eight ordinals, so ranks 1 to 8 are expected.
	/// </summary>
	private string[] aStrRankingName			= { "1st"					, "2nd"				, "3rd"							, "4th", "5th", "6th", "7th", "8th"};
	private string[] aStrLeagueName				= { "League"				, "Cup"				, "Super"						};
	private string[] aStrRewardImgName			= { "league money_bg"		, "cup_money_bg"	, "super_league money_bg"		};
	private string[] aStrEffectImgName			= { "league_icon_effect"	, "cup.s_icon_effect"	, "cup.s_icon_effect"		};

	/// <summary>
	/// Rows follow the league kind and columns follow ranks 1 to 3.
	/// </summary>
	private string[,]aStrTrophyImgName			= {	{ "league_1"			, "league_2"		, "league_3"		},
													{ "cup_1"				, "cup_2"			, "cup_3"			},
													{ "icon_s_League_1"		, "icon_s League_2"	, "icon_s_League_3"	}};

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void SetSeasonResultImg( int _nType ) {
		//Color
		labelCheckReward.color = aColorType[_nType];

		//Precess
		spriteCheckReward.spriteName		= aStrRewardImgName[_nType];
		spriteLineBackground.spriteName		= aStrRankLineImgName[_nType];

		//Background
		textureLeftBackground.mainTexture	= aTextureBackgroundImg[ _nType ];
		// Both halves of the background use the same texture.
		textureRightBackground.mainTexture	= aTextureBackgroundImg[ _nType ];

		//Title
		spriteTitleLeftBackground.spriteName	= aStrTitleImgName[_nType];
		spriteTitleRightBackground.spriteName	= aStrTitleImgName[_nType];
			//Title SP
		spriteLeftEffect.spriteName				= aStrEffectImgName[_nType];
		spriteRightEffect.spriteName			= aStrEffectImgName[_nType];

		labelLeagueName.text					= aStrLeagueName[_nType];
		labelLeagueName.color					= aColorType[_nType];

		//League Type
		spriteLeagueType.spriteName				= aStrRankLeagueTypeImgName[_nType];
		
	}

	/// <summary>
	/// _nRank is 1-based: ranks 1 to 3 show a trophy, and higher ranks show the point sprite.
	/// </summary>
	public void SetRankingImg( int _nType, int _nRank )
	{
		if (_nRank < 4)
		{
			spriteTrophy.gameObject.SetActive(true);
			spritePoint.gameObject.SetActive(false);
			// Type 1 with rank 2 reads row 1, column 1, giving "cup_2".
			spriteTrophy.spriteName				= aStrTrophyImgName[_nType, _nRank-1];
			spriteTrophy.MakePixelPerfect();
		}
		else
		{
			spritePoint.gameObject.SetActive(true);
			spriteTrophy.gameObject.SetActive(false);
		}
		// Rank 2 shows "2nd"; MakePixelPerfect resizes the sprite to its new image.
		spriteRank.spriteName					= aStrRankingName[_nRank-1];
		spriteRank.MakePixelPerfect();
	}

	public void SetRewardValue( int _nReward ){
		// The label's width changes with its digit count, so the layout is repositioned
		// afterwards.
		labelPoint.text	= _nReward.ToString("N0");
		RewardLayout.Reposition();
	}
}
