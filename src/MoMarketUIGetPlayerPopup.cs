/*
 * Shows the details of a listed market player and, on OK, asks the server to acquire it. SetData
 * must run first: it stores the market type and the listing used by the OK packet, then fills the
 * photo, role, name, flag, nation, height, weight, foot and age from the player's permanent data.
 */
using UnityEngine;
using Protocol;
using ErrorCode;

public class MoMarketUIGetPlayerPopup : MonoBehaviour
{
	MarketPlayer marketPlayer;
	market.E_TYPE marketType;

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

	public void SetData(market.E_TYPE _marketType, MarketPlayer _marketPlayer)
	{
		marketPlayer = _marketPlayer;
		marketType = _marketType;

		TFPlayer aPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(marketPlayer.GetPlayerId());
		// When the player is not found, the labels keep their old values, but the type and listing
		// are already stored for the OK packet.
		if (aPlayer == null)
			return;

		int playerID = aPlayer.GetPlayerId();

		texPhoto.transform.gameObject.SetActive(false);
		SmallPlayerPhotoUi.Build(texPhoto, playerID);

		role.SetPosition(aPlayer.GetPreferPosition());
		labelName.text = aPlayer.GetFullName();

		TFCountry country = Singleton<TFPermanentData>.UniqueInstance.GetCountry(aPlayer.GetNationality());
		moFlagUi.id = aPlayer.GetNationality();
		labelNation.text = (country != null) ? country.sCountryName : string.Empty;

		labelHeight.text = string.Format(StringTable.Get(200119), aPlayer.GetHeight());
		labelWeight.text = string.Format(StringTable.Get(200120), aPlayer.GetWeight());
		playerFoot.Set(aPlayer.GetFoot());

		labelAge.text = aPlayer.GetAge().ToString();
	}

	void OnOkBtnClicked()
	{
		// The packet carries the market type, the listing serial as 8 bytes, the player id and a
		// constant one-byte value, and names IC_MarketGetPlayer as the expected reply; the popup
		// is destroyed at once without waiting for that reply.
		NetworkModule.OutPacket kPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_MarketGetPlayer);
		kPacket.Encode4((int)marketType);
		kPacket.Encode8(marketPlayer.m_nMarketSrl);
		kPacket.Encode4(marketPlayer.m_nPlayerId);
		kPacket.Encode1(30);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(kPacket, Protocol.EINTERCLIENT.IC_MarketGetPlayer);

		// delete Popup;
		Destroy(this.gameObject);
	}

}
