/*
 * Shows a short text notice above a given object. Awake caches the child label and hides the
 * notice. Each SetData call repositions it, sets the text and restarts a fade that hides it again
 * about 1.5 seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MarketBiddingNotice : MonoBehaviour
{
	UILabel label;

	public MarketBiddingNotice()
	{
	}
	
	void Awake()
	{
		label = gameObject.GetComponentInChildren<UILabel>();
		gameObject.SetActive(false);
	}
	
	public void SetData(GameObject _obj, string _s)
	{
		gameObject.SetActive(true);

		// Stopping the running fade first means a new notice gets a full half-second at full alpha
		// before fading.
		StopCoroutine("FadeOut");
		TweenAlpha.Begin(gameObject, 0f, 1f);

		Vector3 v = _obj.transform.position;
		transform.position = new Vector3(v.x, v.y, 0f);
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 50f, 0f);

		label.text = _s;

		StartCoroutine("FadeOut");
	}
	
	IEnumerator FadeOut()
	{
		yield return new WaitForSeconds(0.5f);

		TweenAlpha.Begin(gameObject, 1f, 0f);

		yield return new WaitForSeconds(1f);

		gameObject.SetActive(false);
	}
}
