/*
 * Confirms buying one more reserve player slot. It shows the current and next slot counts with the
 * cost of shop item 100001, and on OK sends a CI_BuyItem request if the shop allows the purchase.
 */
using UnityEngine;

public class MessageBoxExtendPlayerSlot : MonoBehaviour
{
	[SerializeField] private UILabel			labelNow		= null;
	[SerializeField] private UILabel			labelAfter		= null;
	
	[SerializeField] private UISprite			spriteIcon		= null;
	[SerializeField] private UILabel			labelCost		= null;

	private void Start()
	{
		labelNow.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(200050),
		                              Singleton<UserManager>.UniqueInstance.TeamInfo.GetCurReserveSlotCount());
		labelAfter.text = string.Format(Singleton<StringTable>.UniqueInstance.GetString(200051),
		                                Singleton<UserManager>.UniqueInstance.TeamInfo.GetNextReserveSlotCount());

		int nextPlayerSlotItemID = 100001;
		ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(nextPlayerSlotItemID);
		// Icon and cost keep their prefab values when the shop has no entry for the item.
		if (itemInfo != null)
		{
			spriteIcon.spriteName = itemInfo.GetCostTypeSpriteName();
			spriteIcon.MakePixelPerfect();
			labelCost.text = itemInfo.GetCost().ToString("N0");
		}
	}

	private void OnClickOk()
	{
		int nextPlayerSlotItemID = 100001;
		ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(nextPlayerSlotItemID);
		if (itemInfo != null)
		{
			// ITEM_ERROR_CODE_BEGIN means the item can be bought. Other codes go to the item's own
			// failure handling, and missing item info shows ITEM_NO_INFO.
			ErrorCode.E_TYPE type = Singleton<ShopManager>.UniqueInstance.CanBuyItem(nextPlayerSlotItemID);
			if (type == ErrorCode.E_TYPE.ITEM_ERROR_CODE_BEGIN)
			{
				NetworkModule.OutPacket oPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_BuyItem);
				oPacket.Encode4(nextPlayerSlotItemID);
				MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, Protocol.EINTERCLIENT.NUM_IC);

				// The box closes right after sending, without waiting for the server's answer.
				Destroy(gameObject);
			}
			else
			{
				itemInfo.BuyResultFailAction(type);
			}
		}
		else
		{
			Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NO_INFO);
		}
	}
}
