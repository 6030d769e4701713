/*
 * Holds an atlas, a sprite name, a scale and a position for a tooltip sprite; the two-argument
 * constructor leaves scale at one and position at zero.
 */
using UnityEngine;
using Constant;

public class TooltipSprite
{
	public UIAtlas TooltipAtlasSprite;
	public string TooltipStrSpriteName;
	
	public Vector3 TooltipVecScaleSprite = new Vector3(1f, 1f, 1f);
	public Vector3 TooltipVecPosSprite = new Vector3(0, 0, 0);

	public TooltipSprite()
	{
	}

	public TooltipSprite(Vector3 vScale, Vector3 vPos, UIAtlas atlas, string strSpriteName)
	{
		TooltipVecScaleSprite = vScale;
		TooltipVecPosSprite = vPos;
		TooltipAtlasSprite = atlas;
		TooltipStrSpriteName = strSpriteName;
	}

	public TooltipSprite(UIAtlas atlas, string strSpriteName)
	{
		TooltipAtlasSprite = atlas;
		TooltipStrSpriteName = strSpriteName;
	}
}
