/*
 * Relays a click on this button to the SquadSelectManager object as an OnStatisticsPress message,
 * which SendMessage delivers to that object's components. While the button is hovered it shows a
 * fixed multi-line tooltip, cleared by passing null when the hover ends.
 */
using UnityEngine;

public class SquadStatisticsButton : MonoBehaviour 
{
	public GameObject SquadSelectManager;
	public UIGrid ListGrid;
	public UIDraggablePanel PlayersDraggablePanel;
	public UIPanel PlayersSliderPanel;
	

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
			                   "  SquadStatisticsButton  " + "\n" +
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
		SquadSelectManager.SendMessage ( "OnStatisticsPress");
	}
}
