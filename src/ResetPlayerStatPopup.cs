/*
 * Confirms buying one fixed item for one player. SetPlayerInfo must come first, because SetItemId
 * checks the stored player. It then checks the player, the item and purchase eligibility, and
 * closes with a message on any failure. Otherwise it fills the cost and per-category attribute
 * bars. OK sends a buy packet with the item id and the player's serial, then closes.
 */
using System;
using NetworkModule;
using UnityEngine;
using Protocol;

public class ResetPlayerStatPopup : ItemInfoExtraPopup
{
	/// <summary>
	/// SetPlayerInfo always passes this id, and the lookups below use it no matter which id
	/// SetItemId receives.
	/// </summary>
	public const int nItemId = 160001;

	[System.Serializable]
	public class AttributeProgress
	{
		public UISlider varAttr;
		public UISlider constAttr;
		public UILabel labelPoint;
	}
	
	[SerializeField] PlayerAttributeSetter attributeSetter = null;
	[SerializeField] UILabel labelCost = null;
	[SerializeField] AttributeProgress[] attributeProgress = null;
	
	PlayerInfo playerInfo = null;
	
	public void SetPlayerInfo(PlayerInfo _playerInfo)
	{
		playerInfo = _playerInfo;
		SetItemId(ResetPlayerStatPopup.nItemId);
	}
	
	public override void SetItemId(int _nItemId)
	{
		base.SetItemId( _nItemId );
		
		// If SetItemId arrives before SetPlayerInfo, playerInfo is still null and the popup closes
		// here with a message.
		if (playerInfo == null)
		{
			Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_INVALID_USER_PLAYER);
			OnClose();
			return;
		}
		
		TFPlayer constPlayerInfo = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(playerInfo.nPlayerID);
		if (constPlayerInfo == null)
		{
			Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_INVALID_USER_PLAYER);
			OnClose();
			return;
		}
		
		ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(ResetPlayerStatPopup.nItemId);
		if (itemInfo == null)
		{
			Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NO_INFO);
			OnClose();
			return;
		}
		
		ErrorCode.E_TYPE eErRet = Singleton<ShopManager>.UniqueInstance.CanBuyItem(ResetPlayerStatPopup.nItemId);
		// CanBuyItem's callers in this code treat ITEM_ERROR_CODE_BEGIN as the success value.
		if (eErRet != ErrorCode.E_TYPE.ITEM_ERROR_CODE_BEGIN)
		{
			itemInfo.BuyResultFailAction(eErRet);
			OnClose();
			return;
		}
		
		labelCost.text = string.Format("-{0}", itemInfo.GetCost().ToString("N0"));
		
		attributeSetter.Set(playerInfo);
		// The index i is cast to a score category, so the attributeProgress entries must follow
		// that enum's order from 0.
		for (int i = 0; i < attributeProgress.Length; ++i)
		{
			int nSum = playerInfo.caVarAttr.GetCategoryScoreSum((Constant.ESCORE_CATEGORY)i);
			attributeProgress[i].labelPoint.text = nSum.ToString();
			// The slider fraction is the sum divided by 600: 300 gives 0.5, and sums above 600
			// give values above 1.
			attributeProgress[i].varAttr.sliderValue = nSum / 600f;
			
			int nConstSum = constPlayerInfo.caVarAttr.GetCategoryScoreSum((Constant.ESCORE_CATEGORY)i);
			// The second bar of each row shows the same category sum taken from the permanent
			// player data.
			attributeProgress[i].constAttr.sliderValue = nConstSum / 600f;
		}
	}
	
	void OnOKClicked()
	{
		if (playerInfo == null)
		{
			Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_INVALID_USER_PLAYER);
			OnClose();
			return;
		}
		
		NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_BuyItem);
		packet.Encode4(ResetPlayerStatPopup.nItemId);
		packet.Encode8(playerInfo.nPlayerSrl);
		
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);
		
		// The popup closes right after sending and does not wait for a reply.
		OnClose();
	}
	
}
