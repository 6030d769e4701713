/*
 * Shows a player's preferred foot as a sprite, and optionally a localized label, taking names from
 * whichever of two sprite name sets the atlas holds.
 */
using UnityEngine;

public class PlayerFootUI : MonoBehaviour
{
	private UISprite	spriteFoot;
	
	[SerializeField]
	private UILabel		labelFoot;

	#region MonoBehaviour
	private void Awake()
	{
		spriteFoot = base.GetComponent<UISprite>();
		if (null == spriteFoot)
		{
			Util.Error("[PlayerFootUI::Awake]", "sprietFoot is null");
		}
	}
	#endregion MonoBehaviour

	public void Set(Foot _foot, bool _big = false)
	{
		string[] spriteArr = new string[3];
		if (spriteFoot.HasSpriteInAtlas("foot_left"))
		{
			string bigPostfix = _big ? "_big" : string.Empty;
			spriteArr[0] = "foot_right" + bigPostfix;
			spriteArr[1] = "foot_left" + bigPostfix;
			spriteArr[2] = "foot" + bigPostfix;
		}
		else if (spriteFoot.HasSpriteInAtlas("icon_left"))
		{
			spriteArr[0] = "icon_light";
			spriteArr[1] = "icon_left";
			spriteArr[2] = "icon_feet";
		}
		else
		{
			Util.Error("[PlayerFootUI::Set]", "sprite error");
			return;
		}

		// The Foot value indexes the arrays directly, so 0, 1 and 2 pick the first, second and
		// third sprite name and text ID; values outside 0 to 2 throw.
		spriteFoot.spriteName = spriteArr[(byte)_foot];
		spriteFoot.MakePixelPerfect();

		if (null != labelFoot)
		{
			int[] textIDArr = new int[] { 260012, 260011, 260013 };
			labelFoot.stringId = textIDArr[(byte)_foot];
		}
	}
}
