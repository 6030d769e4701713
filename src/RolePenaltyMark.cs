/*
 * Shows a role penalty mark for a player placed off a preferred position: the penalty level from
 * permanent data indexes a sprite name list, and level 0 hides the sprite.
 */
using System;

using UnityEngine;

[Serializable]
public class RolePenaltyMark
{
	public UISprite sprite;

	

	public void Show(Position preferPos, Position pos)
	{
		var enumeratorLevel = Singleton<TFPermanentData>.UniqueInstance.GetRolePenaltyLevel(preferPos, pos);
		Show(enumeratorLevel);
	}

	public void Show(TFRolePenaltyLevel level)
	{
		string[] markArr = new string[]
		{
			string.Empty,
			"i_formation_mark",
			"i_formation_mark_orange",
			"i_formation_mark_red_red"
		};
		
		if (string.IsNullOrEmpty(markArr[(int)level]))
		{
			sprite.gameObject.SetActive(false);
		}
		else
		{
			sprite.gameObject.SetActive(true);
			sprite.spriteName = markArr[(int)level];
		}
	}

	public bool visible
	{
		set
		{
			if (null == sprite)
				return;

			sprite.gameObject.SetActive(value);
		}
	}
}
