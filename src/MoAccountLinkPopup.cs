/*
 * Shows the Facebook user's photo and name beside the guest account's club emblem and club name,
 * and lets the user link the two or back out. SetData must run before OnClickOk, because OK reads
 * the stored guest info. OK sends the guest's serial to the server and destroys the popup. Close
 * resets the Facebook session, logs out, disconnects and returns to the login UI.
 */
using UnityEngine;

public class MoAccountLinkPopup : MonoBehaviour {
	[SerializeField] private UITexture userPhoto;
	[SerializeField] private UILabel labelFacebookName;
	[SerializeField] private LargeEmblemUi teamEmblem;
	[SerializeField] private UILabel labelClubName;

	private GuestUserSimpleInfo guestUserInfo;
	
	public void SetData(GuestUserSimpleInfo _guestUserInfo)
	{
		guestUserInfo = _guestUserInfo;
		
		// set userphoto
		userPhoto.mainTexture = MonoSingleton<FacebookController>.UniqueInstance.UserTexture;

		// set user name
		labelFacebookName.text = MonoSingleton<FacebookController>.UniqueInstance.Username;
				
		// The emblem object is deactivated before its id is assigned, and nothing in this method
		// reactivates it.
		teamEmblem.gameObject.SetActive(false);
		teamEmblem.id = guestUserInfo.nEmblemId;
		labelClubName.text = guestUserInfo.sClubName;
	}

	
	void OnClickOk()
	{
		NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_AccountLinkGuestUser );
		// Only the guest's serial goes into the packet, encoded as a 4-byte value.
		packet.Encode4(guestUserInfo.nCSN);

		NetworkManager manager = MonoSingleton<NetworkManager>.UniqueInstance;
		manager.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);		

		Destroy(gameObject);
	}

	void OnClickClose()
	{
		// set facebook reset to not login
		FacebookController pFacebookController = MonoSingleton<FacebookController>.UniqueInstance;
		pFacebookController.Reset();		

		Util.Logout();
		MonoSingleton<NetworkManager>.UniqueInstance.Disconnect();
		
		// The login button is re-shown only outside debug builds, but the debug login panel is
		// told to stop waiting in every build where one exists.
		if( Debug.isDebugBuild != true )
		{
			Login pLogin = GameObject.FindObjectOfType(typeof(Login)) as Login;
			if( pLogin != null ){
				pLogin.ShowLoginBtn(true);
			}
		}

		DebugLoginUi DebugLogin = GameObject.FindObjectOfType(typeof(DebugLoginUi)) as DebugLoginUi;
		if(DebugLogin != null){
			DebugLogin.gameObject.SendMessage("_EndWaiting");
		}
		Destroy(gameObject);
	}
}
