using UnityEngine;

/// <summary>
/// Shows the invited count and hides the three reward tween objects until they are needed.
/// </summary>
public class Friend_InviteEventController : MonoBehaviour {

	public UILabel				labelInvitedCount;

	public TweenScale			tweenScalePoint;
	public TweenScale			tweenScaleItem;
	public TweenScale			tweenScaleCash;

	// Use this for initialization
	void Start () 
	{
		// All reward tweens start hidden.
		tweenScalePoint.gameObject.SetActive(false);
		tweenScaleCash.gameObject.SetActive(false);
		tweenScaleItem.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
