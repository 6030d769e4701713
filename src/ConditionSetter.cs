/*
 * Shows a player's condition as one of five sprites. Outside the match scene, a click offers a
 * condition drink: it refuses players whose condition is 80 or more, suggests the shop when no
 * drink is owned, and otherwise opens the use popup. OnClick and UpdateUICondition both look up
 * the player serial stored by the most recent SetSpriteImg call.
 */
using UnityEngine;

public class ConditionSetter : MonoBehaviour 
{
	[SerializeField]
	private	UISprite 	spriteCondition;
	
	private long		nPlayerSrl;

	//컨디션 드링크를 사용할 수 있게 할 것인가 말것인가?
	[SerializeField]
	private bool fEnabledUseDrink = true;
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	// 컨디션에 따라 표시해줄 이미지를 바꾼다.
	public void SetSpriteImg(ushort _nCondition, long _nPlayerSrl = 0)
	{
		nPlayerSrl = _nPlayerSrl;

		// Condition is split into bands of 20: 80 and above gives con1, 60-79 con2, 40-59 con3,
		// 20-39 con4, and below 20 con5. For example, 65 shows con2.
		if( _nCondition >= 80 )
		{
			spriteCondition.spriteName = "con1";
		}			
		else if( _nCondition >= 60 )
		{
			spriteCondition.spriteName = "con2";
		}
		else if( _nCondition >= 40 )
		{
			spriteCondition.spriteName = "con3";
		}
		else if( _nCondition >= 20 )
		{
			spriteCondition.spriteName = "con4";
		}
		else
		{
			spriteCondition.spriteName = "con5";
		}
		// The condition is cast to byte for the tooltip, which keeps only its low 8 bits.
		spriteCondition.SendMessage( "SetTooltipData", (byte)_nCondition, SendMessageOptions.DontRequireReceiver );
	}
			
	private void OnClick()
	{
		// ConditionSetter에서 드링크를 쓸 수 있게 할 것인가?
		if( !fEnabledUseDrink )
		{
			return;
		}
		
		bool matchScene = (Application.loadedLevelName == "Match");		
		if (matchScene)
			return;
		
		
		// Nothing happens if no player on the team matches the stored serial.
		PlayerInfo player = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(nPlayerSrl);
		if( player != null )
		{
			
			// 상태가 좋아서 사용할 수 없다.
			if( player.bCondition >= 80 )
			{
				Util.AddMessageBox( 30108, MessageBox.TYPE.OK );
				return;
			}

			if( Singleton<UserManager>.UniqueInstance.inventoryManager.GetItemCount( ItemCode.E_CODE.CONDITION_DRINK ) == 0 )
			{
				// The dialog's callback is OnGotoShopPage.
				Util.AddMessageBoxWithImg( 30106, "conditiondrink", MessageBox.TYPE.OK_CANCEL, OnGotoShopPage );
				return;
			}

            GameObject goConditionUsePopup = Instantiate(Resources.Load("Prefabs/ConditionUsePopup")) as GameObject;
            goConditionUsePopup.GetComponent<ConditionUsePopup>().SetPlayerSrl(nPlayerSrl, null);

		}
	}
			
	private void UpdateUICondition()
	{
		// Re-reads the player's current condition and redraws the sprite with it.
		PlayerInfo player = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(nPlayerSrl);
		if( player != null )
		{
			SetSpriteImg( player.bCondition, player.nPlayerSrl );
		}	
	}
	
	private void OnGotoShopPage()
	{
		bool matchScene = (Application.loadedLevelName == "Match");		
		if (matchScene)
			return;
		
		// The recovery tab is chosen before the scene change so that the shop opens on it.
		Singleton<ShopManager>.UniqueInstance.eSelectTab	= ShopUIController.E_TAB_TYPE_DETAIL.RECOVERY;
		UtilObject.UniqueInstance.CheckChangeInformation("Shop");
	}
}
