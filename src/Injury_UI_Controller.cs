/*
 * Shows a green or red emergency icon chosen by injury days, using whichever of an image button or
 * a plain sprite sits on the same object.
 */
using UnityEngine;

public class Injury_UI_Controller : MonoBehaviour 
{
	private UIImageButton	imageButtonInjury	 = null;
	private UISprite		spriteInjury		= null;
	
	void Awake()
	{
		// The button is preferred, and the sprite is looked up only when there is no button, so an
		// object with both only ever updates the button.
		imageButtonInjury = GetComponent<UIImageButton>();
		if (imageButtonInjury == null)
			spriteInjury = GetComponent<UISprite>();
	}
	
	public	void	SetInjury ( int _nInduryDays )
	{
		if ( imageButtonInjury != null )
		{
			// Two days or fewer give green and three or more give red, so 2 is green and 3 is red;
			// zero and negative values are also green.
			if (_nInduryDays <= 2) {
				imageButtonInjury.normalSprite   = "History-emergency_green";
				imageButtonInjury.hoverSprite    = "History-emergency_green_over";
				imageButtonInjury.pressedSprite  = "History-emergency_green_down";
			}
			else {
				imageButtonInjury.normalSprite   = "History-emergency_red";
				imageButtonInjury.hoverSprite    = "History-emergency_red_over";
				imageButtonInjury.pressedSprite  = "History-emergency_red_down";
			}
			
			// Redraws the button so the new normal sprite is shown.
			imageButtonInjury.UpdateImage();
		}
		else if ( spriteInjury != null )
		{
			if (_nInduryDays <= 2) {
				spriteInjury.spriteName   = "History-emergency_green";
			}
			else {
				spriteInjury.spriteName   = "History-emergency_red";
			}
		}
	}
}
