/*
 * Fills one market search row from a TFPlayer: position, last name, flag, stat sum, preferred
 * foot, age, height and weight, each also given tooltip data through SendMessage. It keeps the
 * player and market type so that the bid button can send the server a market-list request for that
 * player and a name click can open the player information view.
 */
using UnityEngine;

public class MarketSearchPlayer : MonoBehaviour
{
	public UIRole		pos;
	public UILabel 		playerName;
	public FlagUi		flag;
	public UILabel		playerScore;
	public UISprite		foot;
	public UILabel		age;
	public UILabel		height;
	public UILabel		weight;
	public UIImageButton	bg;

	public UILabel 		bidLabel;

	public TFPlayer 	playerInfo;

	market.E_TYPE marketType;

	public void SetPlayerInfo(market.E_TYPE eType, TFPlayer player)
	{
		marketType = eType;
		playerInfo = player;

		pos.Set((Position)player.caConstAttr.nPreferPosition1);

		string playerNameText = player.caConstAttr.sLastName;
		// CheckNameLength takes the name by ref, so it can rewrite the name before it is shown.
		UtilObject.UniqueInstance.CheckNameLength(ref playerNameText, 13, 14);
		playerName.text = playerNameText;
		
		playerName.GetComponent<TooltipSetter>().SetPlayerName(player);

		flag.id = player.caConstAttr.nNationality;
		// DontRequireReceiver lets objects without a SetTooltipData handler ignore the message
		// instead of logging an error.
		flag.SendMessage("SetTooltipData", (int)(player.caConstAttr.nNationality), SendMessageOptions.DontRequireReceiver);

		playerScore.text = player.caVarAttr.GetStatSum().ToString();
		int nFwScore = playerInfo.caVarAttr.GetOffenseStatSum();
		int nDfScore = playerInfo.caVarAttr.GetDefenseStatSum();
		int nMdScore = playerInfo.caVarAttr.GetPMStatSum();
		int nStatScore = playerInfo.caVarAttr.GetStatSum();
		// Joins the offense, defense, PM and total stat sums with dashes, e.g. 40-35-30-210.
		string tooltipString = nFwScore + "-" + nDfScore + "-" + nMdScore + "-" + nStatScore;
		playerScore.SendMessage("SetTooltipData", tooltipString, SendMessageOptions.DontRequireReceiver);

		// EITHER uses the i_foot1 sprite; RIGHT mirrors i_foot by turning it 180° about Y, and
		// LEFT shows it unturned.
		foot.spriteName = (player.caConstAttr.nPreferredFoot == Foot.EITHER) ? "i_foot1" : "i_foot";
		foot.transform.localRotation = (player.caConstAttr.nPreferredFoot == Foot.RIGHT) ? Quaternion.Euler(0f, 180f, 0f) : Quaternion.Euler(0f, 0f, 0f);

		string footStr = null;
		if (player.caConstAttr.nPreferredFoot == Foot.LEFT)
		{
			footStr = Singleton<StringTable>.UniqueInstance.GetString(92000300);
		}
		else if (player.caConstAttr.nPreferredFoot == Foot.RIGHT)
		{
			footStr = Singleton<StringTable>.UniqueInstance.GetString(92000301);
		}
		else if (player.caConstAttr.nPreferredFoot == Foot.EITHER)
		{
			footStr = Singleton<StringTable>.UniqueInstance.GetString(92000302);
		}
		else
		{
			// An unknown foot value logs a warning and falls back to the EITHER text.
			Debug.LogWarning("Foot is wrong Data!");
			footStr = Singleton<StringTable>.UniqueInstance.GetString(92000302);
		}
		foot.SendMessage("SetTooltipData", footStr, SendMessageOptions.DontRequireReceiver);

		age.text = player.caConstAttr.Age.ToString();
		age.SendMessage("SetTooltipData", age.text, SendMessageOptions.DontRequireReceiver);

		height.text = player.caConstAttr.nHeight.ToString();
		height.SendMessage("SetTooltipData", height.text, SendMessageOptions.DontRequireReceiver);

		weight.text = player.caConstAttr.nWeight.ToString();
		weight.SendMessage("SetTooltipData", weight.text, SendMessageOptions.DontRequireReceiver);

		// Other market types leave bidLabel's string id unchanged.
		if (marketType == market.E_TYPE.AUCTION)
		{
			bidLabel.stringId = 114000100;
		}
		else if (marketType == market.E_TYPE.TRADE)
		{
			bidLabel.stringId = 114000101;
		}
	}

	void OnBidBtnClicked()
	{
		// The request carries three Encode4 values in this order: market type, player id and 1.
		NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_MarketList);
		outPacket.Encode4((int)marketType);
		outPacket.Encode4(this.playerInfo.caConstAttr.nPlayerID);
		outPacket.Encode4(1);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);
	}

	void OnNameClicked( GameObject go )
	{
		PlayerInfo.ShowInformation(gameObject, playerInfo.caConstAttr.nPlayerID);
	}
}
