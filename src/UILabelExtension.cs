using System.Runtime.CompilerServices;

using UnityEngine;

public static class UILabelExtension
{
	public static void ShortenNameText(this UILabel label, string firstName, string lastName, string replacingPostfix = "...")
	{
		var name = string.IsNullOrEmpty(firstName) ? lastName : string.Format("{0} {1}", firstName, lastName);
		ShortenText(label, name, replacingPostfix);
	}

	/// <summary>
	/// Drops one character at a time and appends the postfix until the label's processedText equals
	/// its text, meaning nothing was clipped.
	/// </summary>
	public static void ShortenText(this UILabel _label, string _text, string _replacingPostfix = "...")
	{
		// NOTE - processedText가 계산되지 않은 경우, text길이는 항상 _text의 길이와 같음
		//		  따라서 text가 _text 길이랑 같은지 비교 후, 같으면 텍스트를 자른다
		if (string.IsNullOrEmpty(_text))
		{
			_label.text = string.Empty;
			return;
		}

		int max = _text.Length;
		int interval = 1;
		_label.text = _text;

		// The loop stops when max would go below one step, so at worst the label shows only the
		// postfix.
		while (max >= interval && _label.processedText != _label.text)
		{
			max -= interval;
			_label.text = _text.Substring(0, max) + _replacingPostfix;
		}
	}

	/// <summary>
	/// Prefixes the text with a red "#" using NGUI colour markup.
	/// </summary>
	public static void AsHack(this UILabel _label, string _text)
	{
		_label.text = "[FF0000]#[-]" + _text;
	}
}
