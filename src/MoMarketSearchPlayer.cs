/*
 * Shows one searched player from the permanent player data (TFPlayer) as a market search row. The
 * search button asks the server for the market listings of that player in the stored market type.
 * The name button opens the player info popup for the same player.
 */
using UnityEngine;

public class MoMarketSearchPlayer : MonoBehaviour
{
	[SerializeField] private MoPreferedRole		role;
	[SerializeField] private UILabel			labelName;
	[SerializeField] private MoFlagUi			moFlagUi;
	[SerializeField] private GradeStar			gradeStar;
	[SerializeField] private PlayerFootUI		playerFoot;
	[SerializeField] private UILabel			labelAge;
	[SerializeField] private UILabel			labelHeight;
	[SerializeField] private UILabel			labelWeight;

	private TFPlayer							playerInfo;
	private market.E_TYPE						marketType;

	public void SetPlayerInfo(market.E_TYPE eType, TFPlayer player)
	{
		marketType = eType;
		playerInfo = player;

		role.SetPosition(player.GetPreferPosition());
		Util.ShortenLabelText(labelName, player.GetFullName(), "...");
		moFlagUi.id = player.GetNationality();
		// Unlike the own-player row, the grade here comes from the player score sum.
		gradeStar.SetGrade(player.GetPlayerScoreSum());
		playerFoot.Set(player.GetFoot(), true);
		labelAge.text = player.GetAge().ToString();
		labelHeight.text = player.GetHeight().ToString();
		labelWeight.text = player.GetWeight().ToString();
	}

	private void OnSearchBtnClicked()
	{
		// The Encode4 calls set the packet layout in order: market type, player id, then the
		// constant 1. Reordering them changes what the server reads.
		NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_MarketList);
		packet.Encode4((int)marketType);
		packet.Encode4(playerInfo.caConstAttr.nPlayerID);
		packet.Encode4(1);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);
	}

	private void OnClickNameButton()
	{
		// The info popup takes a PlayerInfo, so the TFPlayer is wrapped in a new PlayerInfo first.
		PlayerInfo searchInfo = new PlayerInfo(playerInfo);
		MoFullMaskPopup<MoPlayerInfoPopup>.instance.Show(searchInfo, false);
	}
}
