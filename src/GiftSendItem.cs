/*
 * One row in the send-gift list. SetGiftData stores the friend and item and fills the name,
 * description and icon from ShopManager's item info. SendGift sends CI_SendGiftToFriend for that
 * pair and closes the send popup.
 */
using UnityEngine;

public class GiftSendItem : MonoBehaviour {
	
	public int nFriendCSN;
	
	public int nItemID;
	
	public UILabel labelItemName;
	
	public UILabel labelContents;
	
	public UISprite	spriteItem;	// 아이템을 Sprite로 고정 IconList를 쓰지 않기 때문
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SetGiftData(int id, int friendCSN)
	{
		nItemID = id;
		nFriendCSN = friendCSN;
		
		SetGiftLabel();
	}
	
	public void SetGiftLabel()
	{
		ItemInfo item = ShopManager.UniqueInstance.GetItemInfo( nItemID );
		
		labelItemName.text = StringTable.UniqueInstance.GetString( item.nNameStringId );
		labelContents.text = StringTable.UniqueInstance.GetString( item.nLongDescStringId );
		spriteItem.spriteName = item.sIconFileName;
	}

	public void SendGift()
	{
		NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_SendGiftToFriend);
		
		// Packet field order: friend CSN and item id as 4 bytes each, a one-byte type of 1, a
		// 4-byte value of 1, then a null string.
		packet.Encode4(nFriendCSN);
		packet.Encode4(nItemID);
		
		packet.Encode1(1); //////////eGiftType
		
		packet.Encode4(1); //////////nValue
		
		string str = null;
		packet.EncodeStr(str);
		
		NetworkManager.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);
		
		// GameObject.Find returns only active objects, so this works only while the send popup is
		// still shown.
		GameObject.Find("Panel_SendGiftPopup").SetActive(false);
		Util.EnableInputForNGUI( false );
	}
}
