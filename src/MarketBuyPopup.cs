/*
 * Confirmation popup for buying a listed player. Set stores the player, fills in the price, fee
 * and player details, and shows the popup. OK sends a bid packet at the current price and then
 * closes the popup, which clears the stored player.
 */
using UnityEngine;

public class MarketBuyPopup : MonoBehaviour
{
	public MarketPlayerInfo marketPlayerInfo;
	
	public HorizontalLayout priceLayout;
	public UILabel price;
	public HorizontalLayout feeLayout;
	public UILabel fee;

	MarketPlayer marketPlayer;

	public void Set(MarketPlayer _player)
	{
		marketPlayer = _player;

		// The price is formatted with group separators, so 1500000 shows as -1,500,000; the fee
		// string is appended unformatted.
		price.text = "-" + _player.m_nCurPrice.ToString("N0");
		fee.text = "-" + Singleton<MarketManager>.UniqueInstance.GetTradeMarketFee(_player.m_nCurPrice);

		TFPlayer playerInfo = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(_player.m_nPlayerId);
		if (playerInfo != null)
		{
			marketPlayerInfo.SetPlayerInfo(playerInfo, 0);
		}

		gameObject.SetActive(true);

		priceLayout.repositionNow = true;
		feeLayout.repositionNow = true;
	}

	void OnCloseBtnClicked()
	{
		gameObject.SetActive(false);
		marketPlayer = null;
	}

	void OnOkBtnClicked()
	{
		// Guards against a click after closing, since closing nulls the stored player.
		if (marketPlayer == null) return;

		NetworkModule.OutPacket PACKET_SEND = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_MarketBid);
		PACKET_SEND.Encode4( 1 );
		PACKET_SEND.Encode8( marketPlayer.m_nMarketSrl );
		PACKET_SEND.Encode4( marketPlayer.m_nCurPrice );
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(PACKET_SEND, Protocol.EINTERCLIENT.IC_MarketBid);

		OnCloseBtnClicked();
	}
}
