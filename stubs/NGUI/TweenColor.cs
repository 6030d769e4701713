// Stand-in of NGUI's TweenColor: tweens the colour of the object's widget.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	bool mCached = false;
	UIWidget mWidget;

	/// <summary>
	/// Current color.
	/// </summary>

	public Color color
	{
		get
		{
			if (!mCached) { mCached = true; mWidget = GetComponentInChildren<UIWidget>(); }
			return (mWidget != null) ? mWidget.color : Color.black;
		}
		set
		{
			if (!mCached) { mCached = true; mWidget = GetComponentInChildren<UIWidget>(); }
			if (mWidget != null) mWidget.color = value;
		}
	}

	/// <summary>
	/// Interpolate and update the color.
	/// </summary>

	override protected void OnUpdate (float factor, bool isFinished) { color = Color.Lerp(from, to, factor); }

	/// <summary>
	/// Start the tweening operation.
	/// </summary>

	static public TweenColor Begin (GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;

		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
