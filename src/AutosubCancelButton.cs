using UnityEngine;

public class AutosubCancelButton : MonoBehaviour
{
	public SquadAutosubController AutosubManager;
	public SquadAutosubOrderController AutosubOrderManager;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void OnClick()
	{
		TeamInfo TeamData = UserManager.UniqueInstance.TeamInfo;		
		UserInfo MyUserData = UserManager.UniqueInstance.UserInfo;	

		// Reverts unsaved autosub edits by copying back the stored original of the current
		// formation; both controllers are then redrawn from it.
		TeamData.m_aFormation[MyUserData.nCurrentFormationNum] = TeamData.m_aOriginFormation[MyUserData.nCurrentFormationNum].Clone(); //Clone 함수를 쓰면 this.대입되지 않음!!
		
		AutosubManager.Reset ();
		AutosubOrderManager.Reset ();
	}
}
