using UnityEngine;

public class PvEBackButton : MonoBehaviour
{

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
		// 뒤로가기		
		PVEInfo PveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;
		
		// Leaving is ignored while the mode is idle. An all-star visit re-enters the tour and
		// clears its id; otherwise the state steps back to the tour. Either way the Tour scene is
		// then loaded.
		if( PveInfo.State != StateStageSelect.STATE_NONE)
		{
			if( PveInfo.nAllStarStageID != 0 )
			{
				PveInfo.EnterTour();
				PveInfo.nAllStarStageID = 0;
			}
			else
			{
				PveInfo.GoBackToTour();
			}
			
			Util.LoadLevel("Tour");
		}
	}
}
