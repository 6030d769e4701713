/*
 * Shows flags as sprites from the flag atlas, each sprite named by its numeric id; static helpers
 * set up a bare sprite or update FlagUi and MoFlagUi components on an object.
 */
using UnityEngine;

public class FlagUi : StaticSpriteUiBase
{
	protected override string _GetSpriteName(int id)
	{
		return GetSpriteName(id);
	}

	protected override UIAtlas _GetAtlas()
	{
		return GetAtlas();
	}

	public static void Build(UISprite sprite, int id)
	{
		sprite.atlas = GetAtlas();
		sprite.spriteName = GetSpriteName(id);
	}

	public static string GetSpriteName(int id)
	{
		// For example, id 7 gives sprite name "7".
		return string.Format("{0}", id);
	}

	public static UIAtlas GetAtlas()
	{
		return Resources.Load( "Atlas/Flag Atlas", typeof(UIAtlas)) as UIAtlas;
	}
	
	public static void SetFlagUi(GameObject go, int _id)
	{
		// FlagUi가 있으면 id만 세팅해준다
		FlagUi ui = go.GetComponent<FlagUi>();
		if ( ui != null )
		{
			ui.id = _id;
		}
		
		// MoFlagUi가 있으면 Build 해준다
		MoFlagUi ui2 = go.GetComponent<MoFlagUi>();
		if ( ui2 != null )
		{
			MoFlagUi.Build( ui2.uiTexture, _id);
		}
	}
}
