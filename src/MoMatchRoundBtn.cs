/*
 * One button in the round strip. Selecting it shows the pressed sprite and a black label,
 * deselects every other button under roundRoot, and tells the parent MoMatches to load this round.
 * Deselecting restores the saved normal sprite and a gray label. Pressing only tints the label and
 * notifies MoMatchRound.
 */
using UnityEngine;

public class MoMatchRoundBtn : MonoBehaviour
{
	public Transform roundRoot;

	UIImageButton roundImageBtn;
	string normalSprite;
	string pressedSprite;

	UILabel roundLabel;
	bool isSelected;
	public bool IsSelected
	{
		get { return isSelected; }
		set { SetSelected(value); }
	}

	int round;
	public int Round { set { round = value; } }

	MoMatches matches;
	MoMatchRound matchRound;

	/// <summary>
	/// Saves the sprite names before any selection swaps them.
	/// </summary>
	void Awake()
	{
		roundImageBtn = GetComponent<UIImageButton>();
		normalSprite = roundImageBtn.normalSprite;
		pressedSprite = roundImageBtn.pressedSprite;
		roundLabel = GetComponentInChildren<UILabel>();
	}

	void Start()
	{
		matches = NGUITools.FindInParents<MoMatches>(gameObject);
		matchRound = NGUITools.FindInParents<MoMatchRound>(gameObject);
	}

	/// <summary>
	/// Returns when the state is unchanged, so reselecting the current button does not reload its
	/// data.
	/// </summary>
	void SetSelected(bool state)
	{
		if(isSelected == state)
			return;

		isSelected = state;
		if(isSelected)
		{
			roundImageBtn.normalSprite = pressedSprite;
			roundLabel.color = new Color(0f, 0f, 0f);

			MoMatchRoundBtn[] btns = roundRoot.GetComponentsInChildren<MoMatchRoundBtn>();
			foreach(MoMatchRoundBtn go in btns)
			{
				if(go != this)
					go.SetSelected(false);
			}

			// matches is looked up in Start, so a selection made before Start does not notify.
			if( matches )
				matches.OnChangeData(round);
		}
		else
		{
			roundImageBtn.normalSprite = normalSprite;
			roundLabel.color = FontManager.FontColor.lightGray;
		}

		// Hover copies normal so hovering keeps the current selected or unselected look.
		roundImageBtn.hoverSprite = roundImageBtn.normalSprite;
		roundImageBtn.UpdateImage();
	}

	void OnClick()
	{
        if (enabled)
	    {
			IsSelected = true;
		}
	}

	void OnPress(bool pressed)
	{
		if(!isSelected)
		{
			roundLabel.color = pressed ? new Color(0f, 0f, 0f) : FontManager.FontColor.lightGray;
		}

		if(pressed)
		{
			matchRound.OnRoundBtnPressed();
		}
	}
}
