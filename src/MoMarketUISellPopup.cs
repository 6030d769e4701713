/*
 * Lets the user list one of their players on the auction or trade market at a chosen price.
 * SetData fills the player details and weekly price and, by market type, the fee icon, fee amount
 * and price caption; Start sets the price maker to the market start price once the first frame has
 * ended. OK runs its checks in a fixed order, stops at the first failure with a message box, and
 * sends the register packet only when all pass.
 */
using UnityEngine;
using System.Collections;
using Protocol;
using ErrorCode;
using System.Collections.Generic;

public class MoMarketUISellPopup : MonoBehaviour {

	[SerializeField]
	UITexture texPhoto;
	[SerializeField]
	MoPreferedRole role;
	[SerializeField]
	UILabel labelName;
	[SerializeField]
	MoFlagUi moFlagUi;
	[SerializeField]
	UILabel labelNation;
	[SerializeField]
	UILabel labelHeight;
	[SerializeField]
	UILabel labelWeight;
	[SerializeField]
	PlayerFootUI playerFoot;
	[SerializeField]
	UILabel labelAge;
	[SerializeField]
	UILabel labelWeeklyPrice;

	[SerializeField]
	UILabel labelFee_static;
	[SerializeField]
	UILabel labelFee;

	[SerializeField]
	UILabel labelPrice_static;

	[SerializeField]
	UISprite spriteFee;

	[SerializeField]
	MarketPriceMaker priceMaker;

	PlayerInfo playerInfo;
	market.E_TYPE marketType;

	System.Collections.IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		priceMaker.SetPrice(MarketManager.MARKET_START_PRICE);
	}

	public void SetData(market.E_TYPE _marketType, PlayerInfo _playerInfo)
	{
		marketType = _marketType;
		playerInfo = _playerInfo;

		int playerID = playerInfo.GetPlayerId();

		texPhoto.transform.gameObject.SetActive(false);
		SmallPlayerPhotoUi.Build(texPhoto, playerID);

		role.SetPosition(playerInfo.GetPreferPosition());
		labelName.text = playerInfo.GetFullName();

		TFCountry country = Singleton<TFPermanentData>.UniqueInstance.GetCountry(playerInfo.GetNationality());
		moFlagUi.id = playerInfo.GetNationality();
		labelNation.text = (country != null) ? country.sCountryName : string.Empty;

		labelHeight.text = string.Format(StringTable.Get(200119), playerInfo.GetHeight());
		labelWeight.text = string.Format(StringTable.Get(200120), playerInfo.GetWeight());
		playerFoot.Set(playerInfo.GetFoot());

		labelAge.text = playerInfo.GetAge().ToString();

		labelWeeklyPrice.text = Singleton<MarketManager>.UniqueInstance.GetWeeklyPrice(marketType, playerID).ToString("N0");

		// Any type other than AUCTION takes the trade fee, icon and captions.
		if (marketType == market.E_TYPE.AUCTION)
		{
			// contents update
			spriteFee.spriteName = "i_p";
			labelFee_static.stringId = 200131;
			labelFee.text = "-" + MarketManager.AUCTION_REGISTER_FEE.ToString("N0");

			labelPrice_static.stringId = 200109;
		}
		else {
			// contents update
			spriteFee.spriteName = "i_c";
			labelFee_static.stringId = 200175;
			labelFee.text = "-" + MarketManager.TRADE_REGISTER_FEE.ToString("D0");

			labelPrice_static.stringId = 200176;
		}
	}

	// 판매 버튼을 눌렀을 때
	void OnOkBtnClicked()
	{
		// 1. 돈이 충분한지
		if (marketType == market.E_TYPE.AUCTION)
		{
			// Auction fees are checked against points and trade fees against cash; a type that is
			// neither skips the fee check.
			if (Singleton<UserManager>.UniqueInstance.UserInfo.Point < MarketManager.AUCTION_REGISTER_FEE)
			{
				Util.AddMessageBox(E_TYPE.MARKET_NOT_ENOUGH_REGISTER_FEE);
				return;
			}
		}
		else if (marketType == market.E_TYPE.TRADE)
		{
			if (Singleton<UserManager>.UniqueInstance.UserInfo.Cash < MarketManager.TRADE_REGISTER_FEE)
			{
				Util.AddMessageBox(E_TYPE.MARKET_NOT_ENOUGH_REGISTER_FEE);
				return;
			}
		}

		// 2. 판매 불가 선수는 아닌지 (시작 선수를 판매하려고 한다면)
		if (playerInfo.eUntradeableType == PlayerInfo.E_UNTRADEABLE_TYPE.START)
		{
			Util.AddMessageBox(E_TYPE.MARKET_UNTRADEABLE_START_PLAYER);
			return;
		}

		// 3. 판매 금액이 시작 금액보다 작은지
		if (priceMaker.Price < MarketManager.MARKET_START_PRICE)
		{
			// Reached only when the price is below the start price; a price equal to it passes.
			Util.AddMessageBox(E_TYPE.MARKET_START_PRICE_ZERO);
			return;
		}

		// 4. 유저 레벨이 최소 레벨 이상인지
		if (Singleton<UserManager>.UniqueInstance.UserInfo.ManagerLevel < MarketManager.MARKET_MINIMUM_USER_LEVEL)
		{
			Util.AddMessageBox(E_TYPE.MARKET_NOT_ENOUGH_USER_LEVEL);
			return;
		}

		// send register packet!
		SendRegisterPacket();
	}

	/// <summary>
	/// Sends the market type, the player serial as 8 bytes, the player id, the chosen price and a
	/// constant 24, with IC_MarketRegister as the expected reply, and destroys the popup without
	/// waiting for that reply.
	/// </summary>
	void SendRegisterPacket()
	{
		NetworkModule.OutPacket kPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_MarketRegister);
		kPacket.Encode4((int)marketType);
		kPacket.Encode8(playerInfo.nPlayerSrl);
		kPacket.Encode4(playerInfo.nPlayerID);
		kPacket.Encode4(priceMaker.Price);
		kPacket.Encode4(24);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(kPacket, Protocol.EINTERCLIENT.IC_MarketRegister);

		// close
		Destroy(this.gameObject);
	}

	void OnClickPhoto()
	{		
		// Destroy takes effect at the end of the frame, so the info popup below still opens.
		Destroy(this.gameObject);

		MoFullMaskPopup<MoPlayerInfoPopup>.instance.Show(playerInfo, false);
	}
}
