/*
 * Sets the background of the empty-record panel by league type, using the enum value as an index
 * into four sprite names.
 */
using UnityEngine;

public class LeagueWidget_UI_ItemNoPlay : MonoBehaviour
{
	[SerializeField]
	private UISprite spriteBg;



	public void SetData( Constant.LEAGUE_TYPE _eLeagueType )
	{
		string[] sprites = new string[]
		{
			"league bg",
			"cup bg",
			"super league bg",
			"tour bg"
		};

		spriteBg.spriteName = sprites[(int)_eLeagueType];
	}
}
