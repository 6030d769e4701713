// Stand-in of NGUI's UIButton: a colour-tweening button that is enabled exactly when its collider is.
using UnityEngine;

public class UIButton : UIButtonColor
{
	/// <summary>
	/// Color that will be applied when the button is disabled.
	/// </summary>

	public Color disabledColor = Color.grey;

	protected override void OnEnable ()
	{
		if (isEnabled) base.OnEnable();
		else UpdateColor(false, true);
	}

	public override void OnHover (bool isOver) { if (isEnabled) base.OnHover(isOver); }
	public override void OnPress (bool isPressed) { if (isEnabled) base.OnPress(isPressed); }

	/// <summary>
	/// Whether the button should be enabled based on whether it has a collider enabled (a disabled collider gets no touches).
	/// </summary>

	public override bool isEnabled
	{
		get
		{
			Collider col = GetCollider();
			return col && col.enabled;
		}
		set
		{
			Collider col = GetCollider();
			if (!col) return;

			if (col.enabled != value)
			{
				col.enabled = value;
				UpdateColor(value, false);
			}
		}
	}

	/// <summary>
	/// The button's collider. Buttons carry a BoxCollider (as NGUITools.AddWidgetCollider gives them), which a
	/// blank object supplies when asked, as its prefab would have held it.
	/// </summary>

	Collider GetCollider ()
	{
		Collider col = GetComponent<Collider>();
		return (col != null) ? col : GetComponent<BoxCollider>();
	}

	/// <summary>
	/// Update the button's color to either enabled or disabled state.
	/// </summary>

	public void UpdateColor (bool shouldBeEnabled, bool immediate)
	{
		if (tweenTarget)
		{
			if (!mStarted)
			{
				mStarted = true;
				Init();
			}

			Color c = shouldBeEnabled ? defaultColor : disabledColor;
			TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, c);

			if (immediate)
			{
				tc.color = c;
				tc.enabled = false;
			}
		}
	}
}
