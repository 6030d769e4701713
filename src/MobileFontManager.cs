using UnityEngine;

/// <summary>
/// Mobile counterpart of WebFontManager, on the M_MobileFontManager prefab: switches the dynamic
/// TTF behind the mobile UIFonts. ttfFonts is indexed by FontManager.E_TTFFONT.
/// </summary>
public class MobileFontManager : MonoBehaviour
{
	public UIFont[] uiFonts;
	public Font[] ttfFonts = new Font[(int)FontManager.E_TTFFONT.NUM];

	/// <summary>
	/// Returns false when that slot holds no font, so the caller keeps its current index.
	/// </summary>
	public bool ChangeFont(FontManager.E_TTFFONT index)
	{
		if (ttfFonts == null || (int)index >= ttfFonts.Length || ttfFonts[(int)index] == null)
			return false;

		for (int i = 0; i < uiFonts.Length; ++i)
		{
			if (uiFonts[i] != null)
				uiFonts[i].dynamicFont = ttfFonts[(int)index];
		}
		return true;
	}
}
