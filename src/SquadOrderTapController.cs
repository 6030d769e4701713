/*
 * Holds the six order setters and forwards SetData or Reset to each in a fixed order, so one call
 * refreshes the whole order tab.
 */
using UnityEngine;

public class SquadOrderTapController : MonoBehaviour {

	public	SquadOrderTeamMentalitySetter		TeamMentality;
	public	SquadOrderFocusPassingSetter		FocusPassing;
	public	SquadOrderPressingSetter			Pressing;
	public	SquadOrderTacklingSetter			Tackling;
	public	SquadOrderPassingSetter				Passing;
	public	SquadOrderMarkingSetter				Marking;
	
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	/// <summary>
	/// Refreshes every setter from Awake. FocusPassing and Pressing build their marker arrays
	/// inside SetData, so they need no Start beforehand.
	/// </summary>
	void Awake ()
	{
		SetData ();
	}
	
	public	void	SetData ()
	{
		TeamMentality.SetData ();
		FocusPassing.SetData ();
		Pressing.SetData ();
		Tackling.SetData ();
		Passing.SetData ();
		Marking.SetData ();
	}
	
	/// <summary>
	/// FocusPassing, Pressing, Tackling, Passing and Marking implement Reset as a plain SetData
	/// call.
	/// </summary>
	public void Reset ()
	{		
		TeamMentality.Reset ();
		FocusPassing.Reset ();
		Pressing.Reset ();
		Tackling.Reset ();
		Passing.Reset ();
		Marking.Reset ();
	}
}
