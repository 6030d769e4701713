/*
 * Shows penalty-shootout goals for both sides, or hides itself when there is nothing to show.
 */
using UnityEngine;

public class PKScore : MonoBehaviour
{
	public UILabel		labelHomePK;
	public UILabel		labelAwayPK;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void SetPKGoal(byte _nHomeGoal, byte _nAwayGoal, bool _bMatching = false)
	{
		// With no match in progress, a 0:0 shootout hides the object. Passing _bMatching as true
		// shows "P : 0" for both sides anyway.
		if (!_bMatching && _nHomeGoal == 0 && _nAwayGoal == 0)
		{
			gameObject.SetActive (false);
		}
		else
		{
			labelHomePK.text = string.Format ("P : {0}", _nHomeGoal);
			labelAwayPK.text = string.Format ("P : {0}", _nAwayGoal);

			gameObject.SetActive (true);

			// Only z is changed, to -3.0; x and y keep their layout positions.
			Vector3 posHome = labelHomePK.transform.localPosition;
			Vector3 posAway = labelAwayPK.transform.localPosition;
			labelHomePK.transform.localPosition = new Vector3 (posHome.x, posHome.y, -3.0f);
			labelAwayPK.transform.localPosition = new Vector3 (posAway.x, posAway.y, -3.0f);
		}
	}
}
