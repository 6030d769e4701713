/*
 * Skill tab of the player info popup. Activate shows the root and fills the skill slot from the
 * message. The user-only controls appear only when both the scene check and isUserPlayer are true.
 * The insert button opens a skill insert popup for pInfo, and closing that popup refreshes the
 * slot.
 */
using UnityEngine;

public class MoPlayerInfoSkill : PlayerInformation_SpecSkillController {

	[SerializeField] private GameObject root;
	[SerializeField] private UILabel level;
	[SerializeField] private UILabel exp;
	[SerializeField] private GameObject userPlayerUi;

	#region 스킬슬롯
	public void Activate(MoPlayerInfoPopup.Message _playerInfoMsg){
		root.SetActive(true);
		UpdatePlayerInfo( _playerInfoMsg );
	}
	
	public void UpdatePlayerInfo (MoPlayerInfoPopup.Message _playerInfoMsg) {
		bool isFromUser = MoPlayerInfoPopup.IsCheckScene();
		userPlayerUi.SetActive(isFromUser && _playerInfoMsg.isUserPlayer);
				
		OnSkillUpdate( _playerInfoMsg.playerInfo );
		// A player with no special skill shows level 0 and exp 0% instead of the values from the
		// slot update.
		if ( _playerInfoMsg.playerInfo.nSkillID == (int)SPECIAL_SKILL.NONE) 
		{
			ResetSkillLevelLabelS();
		}
	}
		
	private void ResetSkillLevelLabelS () {
		level.text = "0";
		exp.text = "0%" ;
	}
	
	
	//=========== 스킬 슬롯 등록 & 해제 ==============
	private void OnSkillInsertPopup( PlayerInfo _info )
	{
		MoSkillInsertPopup.Create().Request(pInfo, OnCloseInsertPopup);
	}

	private void OnCloseInsertPopup()
	{
		OnSkillUpdate( pInfo );
		if ( pInfo.nSkillID == (int)SPECIAL_SKILL.NONE )
		{
			ResetSkillLevelLabelS();
		}
	}

	//=========================================================
	void Awake () {
		
		SkillInsertButton.clickDelegate = OnSkillInsertPopup;
	}
	#endregion
	
}
