/*
 * Restores the current formation from its saved original when clicked, then rebuilds the
 * TrainingMgr list in player or skill mode, depending on which sprite the linked tab button shows.
 */
using UnityEngine;

public class TrainingCancelPlayerPosition : MonoBehaviour {
	public TrainingMgr trainingManager;
	public UIImageButton buttonSkillTab;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnClick()
	{
		TeamInfo myTeam = Singleton<UserManager>.UniqueInstance.TeamInfo;
		UserInfo myUser = Singleton<UserManager>.UniqueInstance.UserInfo;
		
		myTeam.m_aFormation[myUser.nCurrentFormationNum] = myTeam.m_aOriginFormation[myUser.nCurrentFormationNum].Clone();
		
		// TrainingTabMgr gives an unselected tab the sprite "tab1", so this branch rebuilds in
		// player mode. Clearing bIsFirst makes TrainingMgr.Update run Reposition once on the next
		// frame.
		if (this.buttonSkillTab.normalSprite == "tab1") {
			this.trainingManager.Reset(false);
			this.trainingManager.bIsFirst = false;
		} else {
			this.trainingManager.Reset(true);
			this.trainingManager.bIsFirst = false;
			this.trainingManager.bFirstUpdateSkill = true;
		}
	}
}
