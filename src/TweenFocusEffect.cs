/*
 * Shows a label on a backing sprite, bounces it up and down, fades it out and then deactivates its
 * GameObject. If the object is not active in the hierarchy, StartEffect defers the coroutine to
 * OnEnable.
 */
using UnityEngine;
using System.Collections;

public class TweenFocusEffect : MonoBehaviour {
	Vector3 originalPos;
	bool loadedOriginalPos = false;

	public float fVisibleTime = 1;

	public UILabel labelContents;
	public UISprite spriteBack;
	public int nLengthLimitValue = 0;
	public float fMovePos = 0;
	bool startEffect = false;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	protected virtual string MakeContentsString( int _nString )
	{
		return string.Format(StringTable.Get(_nString), 3);
	}
	public void InitTweenFocusEffect( int _nString )
	{
		// The id is negated before lookup, so passing 5 looks up string -5.
		_nString *= -1;
		labelContents.text = MakeContentsString(_nString);
		labelContents.lineWidth = nLengthLimitValue;
		// Starting from a base of 34, the back grows 20 units per unit of relativeSize.y above 1,
		// so 2 gives 54.
		spriteBack.transform.SetLocalScaleY(34 + 20 * (labelContents.relativeSize.y-1));
		StartEffect();
	}
	public Vector3 OriginalPos 
	{
		get 
		{ 
			// The first read captures the position, so bounces return there unless the setter
			// replaces it.
			if ( !loadedOriginalPos ) 
			{
				originalPos = transform.localPosition;
				loadedOriginalPos = true; 
			}
			return originalPos; 
		}
		set { originalPos = value; }
	}

	public void StopEffect()
	{
		StopCoroutine("FadeOutPleaseBid");
		gameObject.SetActive(false);
	}
	public void StartEffect()
	{
		gameObject.SetActive(true);
		if (!NGUITools.GetActive(gameObject))
		{
			startEffect = true;
			return;
		}
		StartCoroutine("FadeOutEffect");
	}

	void OnEnable()
	{
		if (startEffect)
			StartCoroutine("FadeOutEffect");
	}
	void OnDisable()
	{
		gameObject.SetActive(false);
	}
	IEnumerator FadeOutEffect()
	{
		TweenAlpha.Begin(gameObject, 0, 1);
		TweenPosition.Begin(gameObject, 0.0f, OriginalPos);
		yield return new WaitForSeconds(0.5f);


		// Two groups of two bounces at 0.3 s each, with a 0.2 s pause after each group, take 0.5 +
		// 2 × 0.8 = 2.1 s before the visible time and the 0.5 s fade.
		for ( int i = 0; i < 2; ++i)
		{
			for ( int k = 0; k < 2; ++k)
			{
				Vector3 targetPos = OriginalPos;
				targetPos.y += fMovePos;
				TweenPosition.Begin(gameObject, 0.15f, targetPos);
				yield return new WaitForSeconds(0.15f);
				TweenPosition.Begin(gameObject, 0.15f, OriginalPos);
				yield return new WaitForSeconds(0.15f);
			}
			yield return new WaitForSeconds(0.2f);
		}
		
		yield return new WaitForSeconds(fVisibleTime);

		TweenAlpha.Begin(gameObject, 0.5f, 0);
		yield return new WaitForSeconds(0.5f);
		gameObject.SetActive(false);
	}
}
