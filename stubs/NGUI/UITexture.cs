// Stand-in of NGUI's UITexture: keeps the texture and its UV rectangle, draws nothing.
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	/// <summary>
	/// UV rectangle used by the texture.
	/// </summary>

	public Rect uvRect
	{
		get { return mRect; }
		set
		{
			if (!mRect.Equals(value))
			{
				mRect = value;
				MarkAsChanged();
			}
		}
	}
}
