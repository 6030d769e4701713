using UnityEngine;

/// <summary>
/// Sends the back click to the grid, which steps the state back and rebuilds.
/// </summary>
public class TourBackButton : MonoBehaviour {

	public StageSelectGrid grid;
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	private void OnClick()
	{
		grid.OnBack();
	}
}
