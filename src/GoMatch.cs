/*
 * Click handler that resets the PvE stage-select state to none and loads the Match scene.
 */
using UnityEngine;

public class GoMatch : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnClick()
	{
        Singleton<UserManager>.UniqueInstance.PveInfo.State = StateStageSelect.STATE_NONE;

		Util.LoadLevel("Match");
	}
}
