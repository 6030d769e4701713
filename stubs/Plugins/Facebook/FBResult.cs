// Stand-in of the Facebook Unity SDK's FBResult: the answer handed to a FacebookDelegate.
using UnityEngine;

public class FBResult
{
	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	public string Error { get; private set; }

	public string Text { get; private set; }

	public Texture2D Texture { get; private set; }
}
