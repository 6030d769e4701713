using UnityEngine;

/// <summary>
/// No behaviour yet; the click handler is empty.
/// </summary>
public class PvPFriendSchedule : MonoBehaviour 
{
    public GameObject goFriendsSchedule;   

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick()
    {
    }
}
