/*
 * Relays a click on this button to the SquadSelectManager object as an OnDefensePress message.
 * While the button is hovered it shows a fixed multi-line tooltip, which is cleared by passing
 * null when the hover ends.
 */
using UnityEngine;

public class SquadDefenseButton : MonoBehaviour 
{
	public GameObject SquadSelectManager;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTooltip( bool show )
	{
		if( show )
		{
			UITooltip.ShowText("\n" +
			                   "  SquadDefenseButton  " + "\n" +
			                   "  asdfasdfasdfsadf " + "\n" +
			                   "  asdfasdfasdfas  " + "\n");
		}
		else
		{
			UITooltip.ShowText( null );
		}
	}
	
	void OnClick()
	{
		SquadSelectManager.SendMessage ( "OnDefensePress");
	}
}
