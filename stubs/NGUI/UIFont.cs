// Stand-in of NGUI's UIFont: only the dynamic (TrueType) font settings the game reads.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	[SerializeField] Font mDynamicFont;
	[SerializeField] int mDynamicFontSize = 16;
	[SerializeField] FontStyle mDynamicFontStyle = FontStyle.Normal;

	/// <summary>
	/// Unity font used by this dynamic font.
	/// </summary>

	public Font dynamicFont { get { return mDynamicFont; } set { mDynamicFont = value; } }

	/// <summary>
	/// Dynamic font size used to print the text.
	/// </summary>

	public int dynamicFontSize { get { return mDynamicFontSize; } set { mDynamicFontSize = value; } }

	/// <summary>
	/// Dynamic font style used to print the text.
	/// </summary>

	public FontStyle dynamicFontStyle { get { return mDynamicFontStyle; } set { mDynamicFontStyle = value; } }
}
