// Stand-in of NGUI's UILabel (the game's modified copy, with stringId and deep): keeps the text and its style, draws nothing.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
	}

	[SerializeField] UIFont mFont;
	[SerializeField] string mText = "";
	[SerializeField] int mMaxLineWidth = 0;
	[SerializeField] int mMaxLineCount = 0;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Vector2 mEffectDistance = Vector2.one;
	[SerializeField] int mStringId = 0;
	[SerializeField] bool mDeep = false;

	/// <summary>
	/// Set the font used by this label.
	/// </summary>

	public UIFont font { get { return mFont; } set { if (mFont != value) { mFont = value; MarkAsChanged(); } } }

	/// <summary>
	/// Text that's being displayed by the label.
	/// </summary>

	public string text
	{
		get { return mText; }
		set
		{
			if (value == null) value = "";
			if (mText != value)
			{
				mText = value;
				MarkAsChanged();
			}
		}
	}

	/// <summary>
	/// Id of the StringTable entry shown by this label; setting it shows that entry's text.
	/// </summary>

	public int stringId
	{
		get { return mStringId; }
		set
		{
			mStringId = value;
			text = Singleton<StringTable>.UniqueInstance.GetString(value);
		}
	}

	/// <summary>
	/// A label that its scene or prefab gave a string id shows that entry from its start.
	/// </summary>

	void Awake ()
	{
		if (mStringId != 0) stringId = mStringId;
	}

	/// <summary>
	/// Sent down the UI root by OptionManager.ApplyLanguage when the language changes: shows the entry again
	/// in the new language.
	/// </summary>

	void TextLocalize ()
	{
		if (mStringId != 0) stringId = mStringId;
	}

	/// <summary>
	/// Whether the label is drawn in its deep (embossed) look.
	/// </summary>

	public bool deep { get { return mDeep; } set { if (mDeep != value) { mDeep = value; MarkAsChanged(); } } }

	/// <summary>
	/// Maximum width of the label in pixels.
	/// </summary>

	public int lineWidth { get { return mMaxLineWidth; } set { if (mMaxLineWidth != value) { mMaxLineWidth = value; MarkAsChanged(); } } }

	/// <summary>
	/// The max number of lines to be displayed for the label (0 means unlimited).
	/// </summary>

	public int maxLineCount { get { return mMaxLineCount; } set { if (mMaxLineCount != value) { mMaxLineCount = value; MarkAsChanged(); } } }

	/// <summary>
	/// What effect is used by the label.
	/// </summary>

	public Effect effectStyle { get { return mEffectStyle; } set { if (mEffectStyle != value) { mEffectStyle = value; MarkAsChanged(); } } }

	/// <summary>
	/// Color used by the effect, if it's enabled.
	/// </summary>

	public Color effectColor { get { return mEffectColor; } set { if (!mEffectColor.Equals(value)) { mEffectColor = value; if (mEffectStyle != Effect.None) MarkAsChanged(); } } }

	/// <summary>
	/// Effect distance in pixels.
	/// </summary>

	public Vector2 effectDistance { get { return mEffectDistance; } set { if (!mEffectDistance.Equals(value)) { mEffectDistance = value; MarkAsChanged(); } } }

	/// <summary>
	/// Text as it is shown; no glyphs are measured here, so nothing is wrapped or clipped.
	/// </summary>

	public string processedText { get { return mText; } }

	/// <summary>
	/// Size of the text in units of the font size: the longest line (colour markup left out, half a unit per
	/// character, as no glyphs are measured) by the number of lines.
	/// </summary>

	public override Vector2 relativeSize
	{
		get
		{
			string[] lines = StripSymbols(processedText).Split('\n');
			int longest = 0;
			for (int i = 0; i < lines.Length; ++i) if (lines[i].Length > longest) longest = lines[i].Length;
			return new Vector2(Mathf.Max(1, longest) * 0.5f, lines.Length);
		}
	}

	/// <summary>
	/// Text without NGUI's [RRGGBB] and [-] colour markup.
	/// </summary>

	static string StripSymbols (string s)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder(s.Length);
		for (int i = 0; i < s.Length; ++i)
		{
			if (s[i] == '[')
			{
				if (i + 2 < s.Length && s[i + 1] == '-' && s[i + 2] == ']') { i += 2; continue; }
				if (i + 7 < s.Length && s[i + 7] == ']' && IsHex(s, i + 1, 6)) { i += 7; continue; }
			}
			sb.Append(s[i]);
		}
		return sb.ToString();
	}

	static bool IsHex (string s, int start, int count)
	{
		for (int i = start; i < start + count; ++i)
			if (!System.Uri.IsHexDigit(s[i])) return false;
		return true;
	}
}
