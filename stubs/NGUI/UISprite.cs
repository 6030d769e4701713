// Stand-in of NGUI's UISprite: keeps the atlas, sprite name, type and fill amount, draws nothing.
using UnityEngine;

public class UISprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled,
	}

	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;
	[SerializeField] Type mType = Type.Simple;
	[SerializeField] float mFillAmount = 1.0f;

	/// <summary>
	/// How the sprite is drawn.
	/// </summary>

	public Type type { get { return mType; } set { if (mType != value) { mType = value; MarkAsChanged(); } } }

	/// <summary>
	/// Atlas used by this widget.
	/// </summary>

	public UIAtlas atlas { get { return mAtlas; } set { if (mAtlas != value) { mAtlas = value; MarkAsChanged(); } } }

	/// <summary>
	/// Sprite within the atlas used to draw this widget.
	/// </summary>

	public string spriteName
	{
		get { return mSpriteName; }
		set
		{
			if (mSpriteName != value)
			{
				mSpriteName = value;
				MarkAsChanged();
			}
		}
	}

	/// <summary>
	/// Filled sprites show only this part (0 to 1) of the sprite.
	/// </summary>

	public float fillAmount
	{
		get { return mFillAmount; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mFillAmount != val)
			{
				mFillAmount = val;
				MarkAsChanged();
			}
		}
	}

	/// <summary>
	/// The atlas' entry of the current sprite, or null.
	/// </summary>

	public UIAtlas.Sprite GetAtlasSprite ()
	{
		return (mAtlas != null && !string.IsNullOrEmpty(mSpriteName)) ? mAtlas.GetSprite(mSpriteName) : null;
	}

	/// <summary>
	/// Sprites get their material from the atlas.
	/// </summary>

	public override Material material { get { return (mAtlas != null) ? mAtlas.spriteMaterial : null; } }
}
