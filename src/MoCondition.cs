/*
 * Button that shows a player's condition as one of five marker sprites and, on click, offers a
 * condition drink for that player. OnClick checks the player and the drink stock, then opens the
 * use popup with _OnUpdatePlayer as its callback. That callback redraws the marker only when the
 * popup reports this button's player serial.
 */
using UnityEngine;

public class MoCondition : MonoBehaviour {
	[SerializeField]
	UIImageButton button;

	[SerializeField]
	UISprite marker;

	public bool buttonEnable
	{
		get
		{
			return button.isEnabled;
		}
		set
		{
			button.isEnabled = value;
			button.UpdateImage();
			button.target.enabled = value;
		}
	}

	public int condition
	{
		set
		{
			// Bands of 20: 80 and up gives con1, 60–79 con2, 40–59 con3, 20–39 con4 and below 20
			// con5; for example, 45 gives con3.
			marker.spriteName
				= value >= 80 ? "con1"
				: value >= 60 ? "con2"
				: value >= 40 ? "con3"
				: value >= 20 ? "con4"
				: "con5"
				;

			marker.MakePixelPerfect();
		}
	}

	public long playerSerial { get; set; }
	
	void OnClick()
	{
		if (button.isEnabled == false)
			return;
		
		PlayerInfo player = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(playerSerial);
		
		if( player != null )
		{
			// A condition of 80 or more, the con1 band, refuses the drink with a message.
			if( player.bCondition >= 80 ) {

				Util.AddMessageBox(10303, MessageBox.TYPE.OK);
				return;
			}
			
			if( Singleton<UserManager>.UniqueInstance.inventoryManager.GetItemCount(ItemCode.E_CODE.CONDITION_DRINK) == 0 ) {

				Util.AddMessageBoxWithImg(10304, "conditiondrink", MessageBox.TYPE.OK_CANCEL, OnGotoShopPage);
				return;
			}
			
			GameObject obj = Instantiate(Resources.Load("Prefabs/Popup/M_ConditionUsePopup")) as GameObject;
			obj.GetComponent<ConditionUsePopup>().SetPlayerSrl (playerSerial, _OnUpdatePlayer);
		}
	}

	void _OnUpdatePlayer(long _playerSerial)
	{
		if (playerSerial == _playerSerial)
		{
	    	TeamInfo		team	= Singleton<UserManager>.UniqueInstance.TeamInfo;
			PlayerInfo		pi		= team.GetPlayerBySrl(_playerSerial);
			condition	= pi.bCondition;
		}
	}

	void OnGotoShopPage()
	{
		Singleton<ShopManager>.UniqueInstance.eSelectTab = ShopUIController.E_TAB_TYPE_DETAIL.RECOVERY;
        UtilObject.UniqueInstance.CheckChangeInformation("Shop");
	}
}
