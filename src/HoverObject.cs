/*
 * Shows target while the pointer hovers over this object, either at once or as a short alpha flash
 * (fade in over 0.12s, dim to 0.3, then back to 1). It hides target one frame-end after the hover
 * stops.
 */
using System.Collections;
using UnityEngine;

public class HoverObject : MonoBehaviour 
{	
	public GameObject	target;
	public bool isFlash = false;
	// Use this for initialization
	void Start () 
	{
		if ( target == null )
		{
			Util.DisplayDialog("HoverObject", "target is null");
		}
		
		target.SetActive(false);
	}
	
	void	OnHover(bool isOver)
	{
		// Stopping all coroutines first cancels any pending hide or flash from the previous hover
		// event.
		StopAllCoroutines();
		if( isOver )
		{
			if (isFlash)
			{
				StartCoroutine("_flash");
			}
			else
			{
				target.SetActive(true);
			}
		}
		else
		{
			StartCoroutine( "ActiveFalseWaitForEndOfFrame" );
		}
	}

	IEnumerator _flash()		{

			target.SetActive(true);
			
			// The zero-duration tween starts the target at alpha 0, so the first fade always runs
			// from fully transparent.
			TweenAlpha.Begin	(target, 0 , 0);	
			TweenAlpha.Begin	(target, 0.12f , 1);
			
			yield return new WaitForSeconds( 0.12f );
			
			TweenAlpha.Begin	(target, 0.12f , 0.3f);
			
			yield return new WaitForSeconds( 0.12f );
			
			TweenAlpha.Begin	(target, 0.12f , 1);
	}

		IEnumerator	ActiveFalseWaitForEndOfFrame() {
			yield return new WaitForEndOfFrame();
			target.SetActive(false);
		}
}
