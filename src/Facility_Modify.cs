/*
 * Rename popup for the facility. It shows the current name, or the default from string 170013 with
 * the team name. On submit it checks that the user holds at least 50 cash. It then sends the typed
 * name to the server in a CI_ChangeFacilityName packet and closes without waiting for a reply.
 */
using UnityEngine;

public class Facility_Modify : MonoBehaviour
{
	public UILabel labelName;
	public UILabel labelNameInputed;
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}

	public void UpdateUI() 
	{
		UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
		if (userInfo.strFacilityName == null || userInfo.strFacilityName == string.Empty)
		{
			string strName = Singleton<StringTable>.UniqueInstance.GetString (170013);
			labelName.text = string.Format(strName, userInfo.StrTeamName);
		}
		else
		{
			labelName.text = userInfo.strFacilityName;
		}
	}
	
	public void OnSendModify()
	{
		UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
		// With less than 50 cash an error box appears, nothing is sent and the popup stays open.
		if (userInfo.Cash < 50)
		{
			Util.AddMessageBox (ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_CASH);
			return;
		}
		
		NetworkModule.OutPacket PacketOut = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_ChangeFacilityName);
		// The label text is sent exactly as typed.
		PacketOut.EncodeStr (labelNameInputed.text);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(PacketOut, Protocol.EINTERCLIENT.NUM_IC);
		
		this.gameObject.SetActive (false);
	}

	public void OnClose ()
	{
		this.gameObject.SetActive (false);
	}

	// 충전소 이동 
	private void OnGotoShopPage()
	{
		Singleton<ShopManager>.UniqueInstance.eSelectTab = ShopUIController.E_TAB_TYPE_DETAIL.MONEY;
		UtilObject.UniqueInstance.CheckChangeInformation ("Shop");
	}
}
