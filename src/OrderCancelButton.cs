using UnityEngine;

public class OrderCancelButton : MonoBehaviour {

	public	SquadOrderTapController		OrderController;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	/// <summary>
	/// Cancel reloads every slider from the stored team orders through the tab controller.
	/// </summary>
	void OnClick ()
	{
		OrderController.SetData ();
	}
	
}
