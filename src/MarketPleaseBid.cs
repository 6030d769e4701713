/*
 * Shows a bid prompt that pops in, bobs down and back in two rounds of two, then fades and
 * deactivates itself. StartEffect runs the coroutine at once when the object is active in the
 * hierarchy, and otherwise leaves startEffect set so that OnEnable starts it.
 */
using UnityEngine;

public class MarketPleaseBid : MonoBehaviour
{
	public Vector3 OriginalPos
	{
		get
		{
			// Read once from localPosition, so every bounce returns to that rest point.
			if (loadedOriginalPos == false) {
				originalPos = transform.localPosition;
				loadedOriginalPos = true;
			}
			return originalPos;
		}
		set
		{
			originalPos = value;
		}
	}

	Vector3 originalPos;
	bool loadedOriginalPos;
	bool startEffect;
	
	public void StopEffect()
	{
		StopCoroutine("FadeOutPleaseBid");
		gameObject.SetActive(false);
	}

	public void StartEffect()
	{
		gameObject.SetActive(true);
		if (NGUITools.GetActive(gameObject) == false) {
			startEffect = true;
		}
		else {
			StartCoroutine("FadeOutPleaseBid");
		}
	}

	void OnEnable()
	{
		if (startEffect) {
			StartCoroutine("FadeOutPleaseBid");
		}
	}

	System.Collections.IEnumerator FadeOutPleaseBid()
	{
		TweenAlpha.Begin(gameObject, 0f, 1f);
		TweenPosition.Begin(gameObject, 0f, OriginalPos);
		// The timeline is a 0.5s hold, then 2 × (2 × 0.3s dip of 10 units + 0.2s pause) = 1.6s,
		// then a 0.5s fade: 2.6s in all.
		yield return new WaitForSeconds(0.5f);
		for(int i = 0; i < 2; ++i)
		{
			for(int j = 0; j < 2; ++j )
			{
				Vector3 targetPos = OriginalPos;
				targetPos.y -= 10f;
				TweenPosition.Begin(gameObject, 0.15f, targetPos);
				yield return new WaitForSeconds(0.15f);
				TweenPosition.Begin(gameObject, 0.15f, OriginalPos);
				yield return new WaitForSeconds(0.15f);
			}
			yield return new WaitForSeconds(0.2f);
		}

		TweenAlpha.Begin(gameObject, 0.5f, 0f);
		yield return new WaitForSeconds(0.5f);
		gameObject.SetActive(false);
	}
}
