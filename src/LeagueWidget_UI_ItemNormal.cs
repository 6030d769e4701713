/*
 * Fills the league-standing panel: it chooses the background and the stat backing sprites by
 * league type, then writes the player's rank, wins, draws, losses, points and goal figures from
 * the league data.
 */
using UnityEngine;

public class LeagueWidget_UI_ItemNormal : MonoBehaviour
{
	[SerializeField]
	private UISprite spriteBg;
	[SerializeField]
	private UISprite spriteLeagueType;
	[SerializeField]
	private UILabel labelRank;
	[SerializeField]
	private UILabel labelWin;
	[SerializeField]
	private UILabel labelDraw;
	[SerializeField]
	private UILabel labelLose;
	[SerializeField]
	private UILabel labelPts;
	[SerializeField]
	private UILabel labelGf;
	[SerializeField]
	private UILabel labelGa;
	[SerializeField]
	private UILabel labelGd;

	[SerializeField]
	private UISprite spriteRank;
	[SerializeField]
	private UISprite spriteWin;
	[SerializeField]
	private UISprite spriteDraw;
	[SerializeField]
	private UISprite spriteLose;
	[SerializeField]
	private UISprite spritePts;
	[SerializeField]
	private UISprite spriteGf;
	[SerializeField]
	private UISprite spriteGa;
	[SerializeField]
	private UISprite spriteGd;


	public void SetData( Constant.LEAGUE_TYPE _eType )
	{
		string[] sprites = new string[]
		{
			"league bg",
			"cup bg",
			"super league bg",
			"tour bg"
		};

		// The numeric enum value indexes the four-entry table, so a type above 3 throws.
		spriteBg.spriteName = sprites[(int)_eType];


		// All eight stat cells share one backing sprite per league type, taken from this second
		// table.
		string[] sprites2 = new string[]
		{
			"league bg_text",
			"cup bg_text",
			"super leagueleague bg_text",
			string.Empty
		};


		// The same entry goes to every stat sprite, so this table and the background table above
		// must stay in the same order.
		spriteRank.spriteName = sprites2[(int)_eType];
		spriteWin.spriteName = sprites2[(int)_eType];
		spriteDraw.spriteName = sprites2[(int)_eType];
		spriteLose.spriteName = sprites2[(int)_eType];
		spritePts.spriteName = sprites2[(int)_eType];
		spriteGf.spriteName = sprites2[(int)_eType];
		spriteGa.spriteName = sprites2[(int)_eType];
		spriteGd.spriteName = sprites2[(int)_eType];

		SetUserInfo( _eType );
	}

	void SetUserInfo( Constant.LEAGUE_TYPE _eType )
	{
		SimpleUserInfo myUserInfo = Singleton<UserManager>.UniqueInstance.LeagueInfo.GetMySimpleUserInfo ( _eType );
		// When no user info exists, the labels keep whatever text they showed before.
		if (myUserInfo != null) {
			// The rank comes from LeagueInfo.GetRank and not from the user record, and
			// Util.GetOrdinalString turns it into text.
			labelRank.text = Util.GetOrdinalString (Singleton<UserManager>.UniqueInstance.LeagueInfo.GetRank (_eType));
			labelWin.text = myUserInfo.GetData (_eType, SimpleUserInfo.E_DATA_TYPE.WIN_COUNT).ToString ();
			labelDraw.text = myUserInfo.GetData (_eType, SimpleUserInfo.E_DATA_TYPE.DRAW_COUNT).ToString ();
			labelLose.text = myUserInfo.GetData (_eType, SimpleUserInfo.E_DATA_TYPE.LOSE_COUNT).ToString ();
			labelPts.text = myUserInfo.GetData (_eType, SimpleUserInfo.E_DATA_TYPE.WIN_POINT).ToString ();
			labelGf.text = myUserInfo.GetData (_eType, SimpleUserInfo.E_DATA_TYPE.GOAL_FIELD_COUNT).ToString ();
			labelGa.text = myUserInfo.GetData (_eType, SimpleUserInfo.E_DATA_TYPE.GOAL_ALLOW_COUNT).ToString ();
			labelGd.text = myUserInfo.GetData (_eType, SimpleUserInfo.E_DATA_TYPE.GOAL_DIFF_COUNT).ToString ();
		}
	}
}
