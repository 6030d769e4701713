/*
 * Restyles the squad sub-tab buttons shown in the other user's profile.
 */
using UnityEngine;

public class MgrInfoSquadSelectManager : SquadSelectManager
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// The button needs a child named Label. A selected tab uses squad_tab2_c for every state, with
	/// a black label. An unselected tab uses separate normal and hover sprites, keeps squad_tab2_c
	/// when pressed, and gets a gray label.
	/// </summary>
	protected override void SetTopMenuButtonImage(bool isOn, ref UIImageButton ImageButton, ref UISprite ButtonBack)
	{
		UILabel component = ImageButton.transform.FindChild("Label").GetComponent<UILabel>();
		if (isOn)
		{
			ImageButton.hoverSprite = "squad_tab2_c";
			ImageButton.pressedSprite = "squad_tab2_c";
			ImageButton.normalSprite = "squad_tab2_c";
			ButtonBack.spriteName = "squad_tab2_c";
			component.color = new Color(0f, 0f, 0f);
		}
		else
		{
			ImageButton.hoverSprite = "squad_tab2_1_r_over";
			ImageButton.pressedSprite = "squad_tab2_c";
			ImageButton.normalSprite = "squad_tab2_1_r";
			ButtonBack.spriteName = "squad_tab2_1_r";
			component.color = new Color(0.8509804f, 0.85882354f, 0.87058824f);
		}
		ImageButton.UpdateImage();
	}
}
