using UnityEngine;
using System.Collections;

/// <summary>
/// Blink input carat.
/// 
/// Change caratChar to '|' and ' ' alternately to make UIInput blinks like carat blink.
/// </summary>
public class BlinkInputCarat : MonoBehaviour
{
	UIInput input;

	/// <summary>
	/// Interval to switch between '|' and ' '
	/// </summary>
	public float interval = 0.5f;

	/// <summary>
	/// StopCoroutine first so re-enabling never leaves two Blink loops toggling the caret out of
	/// step.
	/// </summary>
	void OnEnable()
	{
		if (input == null)
		{
			input = GetComponent<UIInput>();
		}

		if (input != null)
		{
			StopCoroutine("Blink");
			StartCoroutine("Blink");
		}
	}

	IEnumerator Blink()
	{
		while (true)
		{
			// The caret only toggles while the field has focus; otherwise it keeps its last
			// character.
			if (input.selected)
			{
				input.caratChar = (input.caratChar == "|" ? " " : "|");
				// Reassigning the same text makes UIInput rebuild its mesh so the new caret
				// character shows.
				input.text = input.text;	// To update carat mesh.
			}

			yield return new WaitForSeconds(interval);
		}
	}
}
