/*
 * Plays a short reset effect: Start hides the blue, purple and slide-light objects and plays the
 * reset sound, and FinishStart later runs a coroutine that sweeps them across, fades the whole
 * object out, calls callBack and destroys it.
 */
using UnityEngine;
using System;
using System.Collections;

public class ResetEffect : MonoBehaviour 
{
	/// <summary>
	/// Invoked once, after the fade ends and just before destruction; null means nothing is
	/// notified.
	/// </summary>
	public Action callBack;

	[SerializeField] private GameObject objectBlue;
	[SerializeField] private GameObject objectPurple;
	[SerializeField] private GameObject objectSlideLight;

	// Use this for initialization
	void Start () 
    {
        Debug.Log( "[ResetEffect::Start] start" );
        objectBlue.SetActive( false );
        objectPurple.SetActive( false );
        objectSlideLight.SetActive( false );

        MonoSingleton<SoundManager>.UniqueInstance.PlayEffect( Sound.E_AUDIOCLIP_TYPE.SFX_Training_Reset, false );
	}

	void FinishStart()
	{
		// The coroutine is started by its name string, so renaming _FinishStart breaks this call.
		StartCoroutine ( "_FinishStart" );
	}

    void OnDisable()
    {
        // Any disable, including one mid-sequence, destroys the effect.
        Destroy( gameObject );
    }

	IEnumerator _FinishStart()
	{
		objectBlue.SetActive ( true );
		// The zero-length tween snaps the object to its start, then the 0.5 s tween moves it, so
		// blue sweeps from x 130 to -130 while purple goes the opposite way.
		TweenPosition.Begin ( objectBlue, 0.0f, new Vector3 ( 130, 20, 0 ) );
		TweenPosition.Begin ( objectBlue, 0.5f, new Vector3 ( -130, 20, 0 ) );

		objectPurple.SetActive ( true );
		TweenPosition.Begin ( objectPurple, 0.0f, new Vector3 ( -130, -20, 0 ) );
		TweenPosition.Begin ( objectPurple, 0.5f, new Vector3 ( 130, -20, 0 ) );

		// The light starts 0.2 s after the two bars.
		yield return new WaitForSeconds ( 0.2f );

		objectSlideLight.SetActive ( true );
		TweenPosition.Begin ( objectSlideLight, 0.0f, new Vector3 ( -200, 0, 0 ) );
		TweenPosition.Begin ( objectSlideLight, 0.5f, new Vector3 ( 200, 0, 0 ) );

		yield return new WaitForSeconds ( 1.0f );

		gameObject.TweenAlphaBegin ( 0.5f, 0.0f );
			
		yield return new WaitForSeconds ( 0.5f );

		// The callback runs before DestroyImmediate, while the object still exists.
		if ( callBack != null )
			callBack();
		DestroyImmediate ( gameObject );
	}
}
