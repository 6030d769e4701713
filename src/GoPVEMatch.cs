/*
 * PvE match entry button that acts only when the user manager allows entry. Inside the Match
 * scene, it marks the state as a retry and destroys the MatchSceneManager object; elsewhere it
 * moves on to friend selection.
 */
using UnityEngine;

public class GoPVEMatch : MonoBehaviour {

    public GameObject friendStar;
	
	void OnClick()
	{
		if (Singleton<UserManager>.UniqueInstance.CheckEnterPossiblePvE() == false )
			return;
		
		if (Application.loadedLevelName == "Match")
		{
			Singleton<UserManager>.UniqueInstance.PveInfo.State = StateStageSelect.STATE_PVE_RETRY;
			GameObject objManager = GameObject.Find("MatchSceneManager");
			if (objManager != null)
			{
				GameObject.DestroyObject(objManager);
			}
		}
		else
		{
			GotoFriendSelect();
		}
	}
	
	private void GotoFriendSelect()
	{
		// With no friends, the friend step is skipped and the Match scene-change check runs
		// directly.
		if (Singleton<UserManager>.UniqueInstance.Friends.Count == 0)
		{
			UtilObject.UniqueInstance.CheckChangeInformation("Match");
			return;
		}
		
		Singleton<UserManager>.UniqueInstance.PveInfo.State = StateStageSelect.STATE_FRIENDSELECT;
        friendStar.SetActive(true);
	}
}
