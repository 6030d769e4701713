/*
 * Request shows the popup, passes the player to the controller and stores the close callback. On
 * close the callback runs first, and then deactivation destroys the popup through the base
 * OnDisable.
 */
using UnityEngine;

public class MoSkillInsertPopup : MoInstancingPopup<MoSkillInsertPopup> 
{
	[SerializeField] PlayerInformation_InsertSkillPopupController controller;
	System.Action closeDelegate;

	public void Request( PlayerInfo _info, System.Action closeDelegate)
	{
		gameObject.SetActive(true);
		controller.SetInsertSkillData( _info );
		this.closeDelegate = closeDelegate;
	}
	
	private void OnCloseInsertSkillPopup(){
		if( closeDelegate != null)
			closeDelegate();
		
		gameObject.SetActive( false );
	}
}
