/*
 * Tints a main menu button's background and icon sprites white while pressed, and returns them to
 * dimmer grey tints otherwise. Awake sorts the object's UIImageButton components by atlas name
 * into the background button and the icon sprite, and OnEnable and OnPress then pick the colors. A
 * press on a disabled background button keeps the normal tint.
 */
using UnityEngine;

public class MoMainMenuIcon : MonoBehaviour {

	private UIImageButton menuBtn;
	private UISprite menuBg;
	private UISprite menuIcon;

	[SerializeField]
	private Color iconNormalColorTint = new Color( 0.8666667f, 0.8666667f, 0.8666667f);
	private Color bgNormalColorTint = new Color( 0.78431374f, 0.78431374f, 0.78431374f);
	private Color selectedColorTint = new Color( 1f, 1f, 1f);

	void Awake(){
		UIImageButton[] imageBtns = gameObject.GetComponents<UIImageButton>();

		for( int i = 0; i < imageBtns.Length; i++ ){
			// The button whose target sprite uses this atlas becomes the background. Every other
			// button's target becomes the icon, so when there are several, the last one wins.
			if( imageBtns[i].target.atlas.name == "M_menu_icon_comp Atlas" ){
				menuBtn = imageBtns[i];
				menuBg = imageBtns[i].target;
			}else{
				menuIcon = imageBtns[i].target;
			}
		}
	}

	void OnEnable(){
		SetColorTint(false);
	}

	void OnPress(bool pressed){
		if( menuBtn.isEnabled ){
			SetColorTint( pressed );
		}else{
			SetColorTint( false );
		}
	}

	private void SetColorTint(bool isSelected){
		if( isSelected ){
			menuBg.color = selectedColorTint;
			menuIcon.color = selectedColorTint;
		}else{
			menuBg.color = bgNormalColorTint;
			menuIcon.color = iconNormalColorTint;
		}
	}
}
