/*
 * Club rename popup: it puts a prompt string into the input, shows the current team name and a
 * cost label, and on submit sends the entered name in a rename packet. Submission stops early with
 * a message or a warning in these cases: the rename item is not found in the shop, the user's cash
 * is below the item's price, the name is unchanged, or Util.CheckInvalidClubName rejects the name.
 */
using UnityEngine;

public class ChangeClubName : MonoBehaviour 
{
	[SerializeField]
	private UILabel		labelNowName;
	[SerializeField]
	private UILabel		labelCost;
	[SerializeField]
	private UIInput		clubName;
	
	
	void Start () 
	{
		InitChangeClubName();
	}
	
	void Update () 
	{
		
	}
	
	private void InitChangeClubName()
	{
		clubName.text = StringTable.Get(/*Input your Team Name*/130103);
		
		labelNowName.text = Singleton<UserManager>.UniqueInstance.UserInfo.StrTeamName;
		// The cost label is the fixed number 120, not the shop item's price that the submit check
		// uses.
		labelCost.text = 120 + "";
	}
	
	void OnSendChangeClubName()
	{
		UserInfo	pUser = Singleton<UserManager>.UniqueInstance.UserInfo;
		
		ItemInfo pClubCost = Singleton<ShopManager>.UniqueInstance.GetItemInfo(101001);	// 구단명변경권
		if(null == pClubCost) 
		{
			F1Logger.Logger.LogWarning("OnSendChangeClubName::pClubCost is NULL!");
			return;
		}
		
		// Cash equal to the price passes this check.
		if(pClubCost.nPrice > pUser.Cash) 
		{
			Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_CASH);
			return;
		}

		if(clubName.text == pUser.StrTeamName) 
		{
			Util.AddMessageBox(130111, MessageBox.TYPE.OK);
			return;
		}
		
		if(!Util.CheckInvalidClubName(clubName.text)) return;
		
		NetworkModule.OutPacket	outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_ChangeClubName);
		outPacket.EncodeStr(clubName.text);	// 팀 이름
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket);

	}
}
