/*
 * Popup for getting a listed player on a 30-day contract. Set reads the contract price and
 * discount and lays out the base and discounted prices. It enables the 30-day button only when the
 * user's points cover the price and the total contract stays within 90 days. On30Day then sends
 * the market get-player request and hides the popup.
 */
using UnityEngine;

public class MarketGetPlayerPopup : MonoBehaviour
{
	public UILabel labelPlayerName;
	public UILabel label30DayMoney;
	public UIImageButton button30Day;
	public UISprite spriteThinArrow;
	public UILabel labelSaledPrice;
	public GameObject objectOrangeDownArrow;
	public UILabel labelOrangeDownArrow;
	public UILabel labelUpPointValue;
	public UISprite spritePointMark;
	
	market.E_TYPE marketType;
	MarketPlayer marketPlayer;

	public void Set(market.E_TYPE eType, MarketPlayer player)
	{
		UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;

		marketType = eType;
		marketPlayer = player;

		TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(player.m_nPlayerId);
		PlayerInfo playerInfo = new PlayerInfo(tfPlayer);
		labelPlayerName.text = tfPlayer.caConstAttr.GetFullName();

		int rawPrice;
		int disRate;
		int disPrice;

		// price30 is the price charged and compared against the user's points; rawPrice is shown
		// as the base price, and disRate drives the discount badge.
		int price30 = playerInfo.GetContractPrice(Constant.CONTRACT_TYPE.CONTRACT_TYPE_30, out rawPrice, out disRate, out disPrice);

		labelUpPointValue.text = rawPrice + string.Empty;

		if (disRate == 0)
		{
			objectOrangeDownArrow.SetActive(false);
		}
		else
		{
			string s = string.Format(Singleton<StringTable>.UniqueInstance.GetString(91001037), disRate, tfPlayer.caConstAttr.Age);
			objectOrangeDownArrow.SendMessage("SetTooltipData", s, SendMessageOptions.DontRequireReceiver);

			objectOrangeDownArrow.SetActive(true);
			labelOrangeDownArrow.text = disRate + "%";
		}

		// With no reduction, only the base price is shown, moved right next to the point mark.
		// Otherwise both prices are shown, and the mark and base price move left to make room.
		if (rawPrice == price30)
		{
			labelSaledPrice.gameObject.SetActive(false);
			spriteThinArrow.gameObject.SetActive(false);

			Vector3 tmpSPMark = spritePointMark.transform.localPosition;
			tmpSPMark.x = -20f;
			spritePointMark.transform.localPosition = tmpSPMark;

			tmpSPMark = labelUpPointValue.transform.localPosition;
			tmpSPMark.x = 0f;
			labelUpPointValue.transform.localPosition = tmpSPMark;
		}
		else
		{
			spriteThinArrow.gameObject.SetActive(true);
			labelSaledPrice.gameObject.SetActive(true);
			labelSaledPrice.text = price30 + string.Empty;

			Vector3 tmpSPMark = spritePointMark.transform.localPosition;
			tmpSPMark.x = -120f;
			spritePointMark.transform.localPosition = tmpSPMark;

			tmpSPMark = labelUpPointValue.transform.localPosition;
			tmpSPMark.x = -100f;
			labelUpPointValue.transform.localPosition = tmpSPMark;
		}

		// Example: 61 remaining days gives 91 and disables the button; 60 gives exactly 90, which
		// is allowed if the points cover price30.
		int remainDays = playerInfo.GetRemainContractDay();

		// 여기에서는 할부가 끼어있을 수 있으니까 남은 기간 + 30일이 90을 넘을 수 없다.
		if (userInfo.Point < price30 || (remainDays + 30) > 90)
		{
			button30Day.isEnabled = false;
		}
		else
		{
			button30Day.isEnabled = true;
		}
	}

	public void On30Day()
	{
		if (!button30Day.isEnabled)
			return;
		OnGetPlayerBtnClicked(30);
	}
	
	void OnGetPlayerBtnClicked(int day)
	{
		if (marketPlayer == null) return;
	
		NetworkModule.OutPacket PACKET_SEND = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_MarketGetPlayer);
		PACKET_SEND.Encode4((int)marketType);
		PACKET_SEND.Encode8(marketPlayer.m_nMarketSrl);
		PACKET_SEND.Encode4(marketPlayer.m_nPlayerId);
		// The contract length is sent as a single byte.
		PACKET_SEND.Encode1((byte)day);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(PACKET_SEND, Protocol.EINTERCLIENT.IC_MarketGetPlayer);
	
		gameObject.SetActive(false);
	}
	
	public void OnClosePopup()
	{
		gameObject.SetActive(false);
	}
}
