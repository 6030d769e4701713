/*
 * Clickable sort column header. Start sets up a click message to target's functionName carrying
 * this column's sort type as an int. The hover and press handlers swap the background sprite.
 */
using UnityEngine;

public class MarketColumn : MonoBehaviour
{
	public MarketCommonList.SortType sortType;
	
	public GameObject target;
	public string functionName = "OnColumnClicked";
	
	public UISprite bgSprite;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	
	UIButtonMessageEx btn;

	void Start()
	{
		btn = GetComponent<UIButtonMessageEx>();
		if (btn == null)
		{
			btn = gameObject.AddComponent<UIButtonMessageEx>();
		}

		btn.target = target;
		btn.type = UIButtonMessageEx.eMessageType.intType;
		btn.intValue = (int)sortType;
		btn.trigger = UIButtonMessageEx.Trigger.OnClick;
		btn.functionName = functionName;
	}
	
	void OnHover(bool isOver)
	{
		bgSprite.spriteName = (isOver) ? hoverSprite : normalSprite;
	}

	void OnPress(bool pressed)
	{
		if (pressed)
		{
			bgSprite.spriteName = pressedSprite;
		}
		else
		{
			// On release, shows the hover sprite only if the pointer is still over the header.
			bgSprite.spriteName = UICamera.IsHighlighted(gameObject) ? hoverSprite : normalSprite;
		}
	}
}
