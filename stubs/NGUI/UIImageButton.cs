// Stand-in of NGUI's UIImageButton: swaps the target sprite's name on hover, press and enable; enabled exactly when its collider is.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	// Not wired by a scene: until set, the first sprite under this object (as the prefab held it, also before the
	// button wakes inside an inactive popup).
	[System.NonSerialized] UISprite mTarget;
	public UISprite target { get { if (mTarget == null) mTarget = GetComponentInChildren<UISprite>(); return mTarget; } set { mTarget = value; } }
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	public bool isEnabled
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
				UpdateImage();
			}
		}
	}

	void OnEnable () { UpdateImage(); }

	/// <summary>
	/// The button's collider. Buttons carry a BoxCollider (as NGUITools.AddWidgetCollider gives them), which a
	/// blank object supplies when asked, as its prefab would have held it.
	/// </summary>

	Collider GetCollider ()
	{
		Collider col = GetComponent<Collider>();
		return (col != null) ? col : GetComponent<BoxCollider>();
	}

	public void UpdateImage ()
	{
		if (target != null)
		{
			if (isEnabled)
			{
				target.spriteName = UICamera.IsHighlighted(gameObject) ? hoverSprite : normalSprite;
			}
			else
			{
				target.spriteName = disabledSprite;
			}
			target.MakePixelPerfect();
		}
	}

	void OnHover (bool isOver)
	{
		if (isEnabled && target != null)
		{
			target.spriteName = isOver ? hoverSprite : normalSprite;
			target.MakePixelPerfect();
		}
	}

	void OnPress (bool pressed)
	{
		if (pressed)
		{
			target.spriteName = pressedSprite;
			target.MakePixelPerfect();
		}
		else UpdateImage();
	}
}
