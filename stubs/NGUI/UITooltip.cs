// Stand-in of NGUI's UITooltip: shows the tooltip text on its label, or hides it for empty text.
using UnityEngine;

public class UITooltip : MonoBehaviour
{
	static UITooltip mInstance;

	public UILabel text;

	void Awake () { mInstance = this; }

	void OnDestroy () { if (mInstance == this) mInstance = null; }

	/// <summary>
	/// Set the tooltip's text to the specified string.
	/// </summary>

	void SetText (string tooltipText)
	{
		if (text != null)
		{
			bool show = !string.IsNullOrEmpty(tooltipText);
			text.text = show ? tooltipText : "";
			NGUITools.SetActive(text.gameObject, show);
		}
	}

	/// <summary>
	/// Show a tooltip with the specified text; null or empty text hides it.
	/// </summary>

	static public void ShowText (string tooltipText)
	{
		if (mInstance != null)
		{
			mInstance.SetText(tooltipText);
		}
	}
}
