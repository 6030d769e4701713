/*
 * One row in the source player list. SetPlayerInfo stores the player and fills position, role,
 * name, grade stars and levels. For each score category it also shows the experience this player
 * would give at the trade rate, plus the sum. The click handlers use the stored player. Selecting
 * checks level and market lock before passing the player to the open PlayerExpTradePopup, and the
 * name buttons open player info popups.
 */
using UnityEngine;

public class PlayerExpTradeSourcePlayerListItem : MonoBehaviour
{
	[SerializeField]	GameObject pos;
	[SerializeField]	UILabel labelPlayerName;
	[SerializeField]	GameObject role;
	[SerializeField]	GradeStar labelPS;
	[SerializeField]	UILabel labelPlayerLv;
	/// <summary>
	/// labelLv and labelExtractionExp each need an entry per score category.
	/// </summary>
	[SerializeField]	UILabel[] labelLv;
	[SerializeField]	UILabel[] labelExtractionExp;
	[SerializeField]	UILabel labelTotalExp;
	[SerializeField]	UIImageButton btnSelect;
	[SerializeField]	UILabel labelBtnSelect;
	[SerializeField]	UISprite bgSelected;

	/// <summary>
	/// Set by SetPlayerInfo and read by every handler, so SetPlayerInfo must be called first.
	/// </summary>
	PlayerInfo playerInfo = null;

	/// <summary>
	/// String id of the message shown when a player below level 1 is selected; the inspector can
	/// change it.
	/// </summary>
	[SerializeField]	int nLevelLimitStringId = 91011047;

	public void SetPlayerInfo(PlayerInfo _playerInfo, TFPlayerExpTradeRate _rate)
	{
		playerInfo = _playerInfo;

		pos.SendMessage("Set", playerInfo.Position, SendMessageOptions.DontRequireReceiver);

		UILabelExtension.ShortenText(labelPlayerName, playerInfo.caConstAttr.sLastName, "...");
		// The tooltip is optional; rows without a TooltipSetter keep only the shortened name.
		TooltipSetter labelPlayerNameTooltipSetter = labelPlayerName.GetComponent<TooltipSetter>();
		if(labelPlayerNameTooltipSetter != null)
			labelPlayerNameTooltipSetter.SetPlayerName(playerInfo);


		role.SendMessage("Set", playerInfo.GetPreferPosition(), SendMessageOptions.DontRequireReceiver);
		labelPS.SetGrade(playerInfo.caVarAttr.GetOffenseStatSum(), playerInfo.caVarAttr.GetDefenseStatSum(), playerInfo.caVarAttr.GetPMStatSum(), playerInfo.GetStatSum());
		labelPlayerLv.text = playerInfo.GetPlayerLevel().ToString();

		long extractionPlayerTotalExp = 0;
		for(int i=0, end=(int)Constant.ESCORE_CATEGORY.MAX; i<end; ++i)
		{
			labelLv[i].text = playerInfo.Level[i].ToString();
			// Widened to long before multiplying, so experience times rate cannot overflow int;
			// integer division drops the remainder. Example: 1234 at rate 30 gives 37020 / 100 =
			// 370.
			long exp = ((long)playerInfo.Exp[i] * _rate.nRate[i]) / 100;
			labelExtractionExp[i].text = exp.ToString();

			extractionPlayerTotalExp += exp;
		}
		// The total label is optional in the prefab.
		if(labelTotalExp != null)
			labelTotalExp.text = extractionPlayerTotalExp.ToString();
	}

	public void SetSelected(bool isSelected)
	{
		bgSelected.gameObject.SetActive(isSelected);
	}

	void OnSelectClicked()
	{
		// Players below level 1 cannot be sources.
		if (playerInfo.GetPlayerLevel() < 1)
		{
			Util.AddMessageBox(nLevelLimitStringId);
			return;
		}

		if (playerInfo.ePlayerLock == PlayerInfo.E_LOCK_TYPE.MARKET)
		{
			Util.AddMessageBox( ErrorCode.E_TYPE.ITEM_CANNOT_SELECT_MARKET_PLAYER );
			return;
		}

		// The popup is looked up in the scene at click time rather than held as a reference.
		var popup = FindObjectOfType(typeof(PlayerExpTradePopup)) as PlayerExpTradePopup;
		popup.OnSourcePlayerSelected(playerInfo);
	}

	void OnNameClicked()
	{
		Util.CreatePlayerInfoPopup();
		var controller = FindObjectOfType(typeof(PlayerInformationController)) as PlayerInformationController;
		if(controller != null)
		{
			controller.UpdateUI(playerInfo, true, true, true, true);
			controller.objectFrom = gameObject;
		}
	}

	void OnMoPlayerClicked()
	{
		MoFullMaskPopup<MoPlayerInfoPopup>.instance.Show(playerInfo, true);
	}

	void UpdateUI(PlayerInfo _playerInfo)
	{
		// Refreshes the grade stars from the stored player's stat sums.
		labelPS.SetGrade(playerInfo.caVarAttr.GetOffenseStatSum(), playerInfo.caVarAttr.GetDefenseStatSum(), playerInfo.caVarAttr.GetPMStatSum(), playerInfo.GetStatSum());
	}
}
