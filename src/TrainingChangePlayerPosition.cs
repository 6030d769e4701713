using UnityEngine;

public class TrainingChangePlayerPosition : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Saves the edited formation through TeamInfo.
	/// </summary>
	void OnClick() {

		TeamInfo ti = Singleton<UserManager>.UniqueInstance.TeamInfo;
		ti.CommitFormation();
		
	}
}
