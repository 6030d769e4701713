/*
 * Shows a hover sprite while the pointer is over this object and a click sprite while it is
 * pressed, driven by NGUI's OnHover and OnPress messages.
 */
using UnityEngine;

public class Friend_InviteEventButton : MonoBehaviour {
	
	public UISprite spriteHover;
	public UISprite spriteClick;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	private void OnHover(bool isOver)
	{
		if(isOver)
		{
			spriteHover.gameObject.SetActive(true);
		}
		else
		{
			spriteHover.gameObject.SetActive(false);
		}
	}
	
	private void OnPress(bool pressed)
	{
		if(pressed)
		{
			spriteClick.gameObject.SetActive(true);
		}
		else
		{
			spriteClick.gameObject.SetActive(false);
		}
	}
}
