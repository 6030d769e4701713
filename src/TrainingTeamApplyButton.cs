/*
 * Handles a click on a team training's apply button. It checks the user's energy and manager level
 * against the training held by Setter. If both are high enough, it sends a squad training request
 * carrying the training id. Otherwise it shows a message box for the first check that fails.
 */
using UnityEngine;

public class TrainingTeamApplyButton : MonoBehaviour
{
	public TrainingTeamDataSetter Setter;
	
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
		UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
		
		if (userInfo.Energy >= Setter.teamTraining.nStamina && userInfo.ManagerLevel >= Setter.teamTraining.nLimitManagerLevel)
		{
            NetworkModule.OutPacket oPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_TrainingSquad);
            oPacket.Encode4(Setter.teamTraining.nTrainingID );		
			MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, Protocol.EINTERCLIENT.NUM_IC);			
		}
		else if (userInfo.Energy < Setter.teamTraining.nStamina)
		{
			Util.AddMessageBoxWithImg(97000000, "energy100", MessageBox.TYPE.OK_CANCEL, OnGotoShopPage, null);
		}
		else if (userInfo.ManagerLevel < Setter.teamTraining.nLimitManagerLevel)
		{
			Util.AddMessageBox(210067, MessageBox.TYPE.OK, null, null, null);
		}
	}
	/// <summary>
	/// OK callback of the energy box; it picks the recovery tab before switching to the shop scene.
	/// </summary>
	void OnGotoShopPage()
	{
		Singleton<ShopManager>.UniqueInstance.eSelectTab = ShopUIController.E_TAB_TYPE_DETAIL.RECOVERY;
		UtilObject.UniqueInstance.CheckChangeInformation( "Shop" );		
	}
}
