/*
 * Floating change indicator. SetData places it at a world position, picks background and icon
 * sprites by sign and type, formats the signed amount, and sizes the background to fit the label.
 * Start fades it out over 2 seconds and destroys it after 2 seconds, while SetData starts a
 * 2-second rise of 50 units.
 */
using UnityEngine;

public class DeltaMoneyEffect : MonoBehaviour {
	[SerializeField]
	private UISprite		spriteBg;
	[SerializeField]
	private UISprite		spriteIcon;
	[SerializeField]
	private UILabel		labelDelta;
	[SerializeField]
	private HorizontalLayout		layout;
	
	void Start () {
		Destroy(gameObject, 2.0f);
		TweenAlpha.Begin(gameObject, 2.0f, 0.0f);
	}
	
	public void SetData(Constant.E_USERINFO_SETTER _eType, int _nDelta, bool _fBig, Vector3 _pos) {
		// _fBig is forced to true, so the small background sprites are never chosen.
		_fBig = true;
		transform.position = _pos;
		// After placement at the world position, the local z is set to -800.
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -800.0f);
		TweenPosition.Begin( gameObject, 2.0f, new Vector3( transform.localPosition.x, transform.localPosition.y + 50.0f, transform.localPosition.z ) );
		
		if(_fBig) {
			if(0 < _nDelta) {
				spriteBg.spriteName = "goods+_bg";
			} else {
				spriteBg.spriteName = "goods-_bg";
			}
		} else {
			if(0 < _nDelta) {
				spriteBg.spriteName = "goods+_s_bg";
			} else {
				spriteBg.spriteName = "goods-_s_bg";
			}
		}
		
		string [] sIcon = 
		{
			"i_c", "i_p", "i_fp", "i_injury", "i_stamina", "i_condition", "i_energy"
		};
		
		// The icon index is the enum's integer value; the table has seven entries, for values 0 to
		// 6.
		spriteIcon.spriteName = sIcon[(int)_eType];
		spriteIcon.MakePixelPerfect();
		
		// Zero takes the negative branch, so it shows "0" in the red tint.
		if(0 < _nDelta) {
			labelDelta.text = string.Format("+{0:N0}", _nDelta);
			labelDelta.color = Util.Color24(0, 255, 255);
		} else {
			labelDelta.text = _nDelta.ToString("N0");
			labelDelta.color = Util.Color24(255, 110, 110);
		}
		
		layout.Reposition();
		// Background width is label width plus 60, so a label 100 wide gives 160; the height is
		// fixed at 57.
		spriteBg.transform.localScale = new Vector3(Util.GetNGUIWidgetSize(labelDelta.gameObject).x + 60.0f, 57.0f, 1.0f);
		spriteBg.MakePixelPerfect();
	}
}
