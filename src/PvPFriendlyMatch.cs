/*
 * Swaps the button sprite between its normal, hover and pressed looks; leaving hover restores the
 * normal look, and no handler here reacts to release.
 */
using UnityEngine;

public class PvPFriendlyMatch : MonoBehaviour {

    public UISprite spriteButton;

    // Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {	
	}

    void OnHover(bool isOver)
    {
        if( isOver )
        {
            spriteButton.spriteName = "History left-bt_over";
        }
        else
        {
            spriteButton.spriteName = "History left-bt_non";
        }
    }

    void OnPress()
    {
        spriteButton.spriteName = "History left-bt_down";
    }
}
