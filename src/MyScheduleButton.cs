using UnityEngine;

public class MyScheduleButton : MonoBehaviour {
    public GameObject PvPTabMgr;

    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// The tab manager must implement OnMySchedulePress.
    /// </summary>
    void OnClick()
    {
        PvPTabMgr.SendMessage("OnMySchedulePress");
    }
}
