/*
 * Shows how many substitution cards each team has left, using three sprites per side, plus the two
 * team names. Start collects the sprites into arrays, and SetSubstituteCount repaints them.
 */
using UnityEngine;

public class MatchStrategyCount : MonoBehaviour
{
	public UISprite spriteHomeCount1 = null;
	public UISprite spriteHomeCount2 = null;
	public UISprite spriteHomeCount3 = null;

	public UISprite spriteAwayCount1 = null;
	public UISprite spriteAwayCount2 = null;
	public UISprite spriteAwayCount3 = null;

	public UILabel labelHomeTeamName = null;
	public UILabel labelAwayTeamName = null;

	private UISprite[] aHomeCount = null;
	private UISprite[] aAwayCount = null;

	void Start()
	{
		aHomeCount = new UISprite[] { spriteHomeCount1, spriteHomeCount2, spriteHomeCount3 };
		aAwayCount = new UISprite[] { spriteAwayCount1, spriteAwayCount2, spriteAwayCount3 };
	}

	void Update()
	{

	}

	public void SetSubstituteTeamName(string strHomeTeam, string strAwayTeam)
	{
		labelHomeTeamName.text = strHomeTeam;
		labelAwayTeamName.text = strAwayTeam;
	}

	public void SetSubstituteCount(byte nHomeCount, byte nAwayCount)
	{
		SetCountImage(aHomeCount, nHomeCount, "Strategy_home");
		SetCountImage(aAwayCount, nAwayCount, "Strategy_away");
	}

	/// <summary>
	/// Does nothing if called before Start has built the arrays.
	/// </summary>
	private void SetCountImage(UISprite[] aSprite, byte nCount, string strImgName)
	{
		if (aSprite == null)
		{
			return;
		}

		// The first nCount sprites get the team image and the rest get the empty image. A count of
		// 2 fills slots 0 and 1 and leaves slot 2 empty. Any count of 3 or more fills all three.
		for (int i = 0; i < 3; ++i)
		{
			if (i < nCount)
			{
				aSprite[i].spriteName = strImgName;
			}
			else
			{
				aSprite[i].spriteName = "Strategy_non";
			}
		}
	}
}
