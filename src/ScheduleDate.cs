using UnityEngine;

public class ScheduleDate : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        // Each new date slot asks the schedule to lay out again on its Start; this depends on an
        // object named 2_Schedule being present.
        GameObject.Find("2_Schedule").GetComponent<PvPCreateSchedule>().ScheduleReposition();
	}
	
	// Update is called once per frame
	void Update () 
    {
        
	}
}
