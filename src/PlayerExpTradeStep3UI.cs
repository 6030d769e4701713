/*
 * Final step of the trade: confirmation, then the result. EnterStep shows the confirm view with
 * both players and the price. EnterResult swaps to the result view and starts the experience
 * animation.
 */
using UnityEngine;

public class PlayerExpTradeStep3UI : MonoBehaviour
{
	[SerializeField]	PlayerExpTradePopup popup;

	[SerializeField]	PlayerExpTradeConfirm goConfirm;
	[SerializeField]	PlayerExpTradeResult goResult;

	[SerializeField]	GameObject goCost;

	[System.Serializable]
	public class PlayerExpTradeConfirm
	{
		public GameObject go;
		public PlayerExpTradeSelectedSourcePlayer sourcePlayer;
		public PlayerExpTradeSelectedTargetPlayer targetPlayer;
		public UILabel labelPrice;
	}

	[System.Serializable]
	public class PlayerExpTradeResult
	{
		public GameObject go;
		public PlayerExpTradeResultPlayer resultPlayer;
	}

	void EnterStep()
	{
		goConfirm.go.SetActive(true);
		goResult.go.SetActive(false);

		goConfirm.sourcePlayer.SetPlayerInfo(popup.sourcePlayerInfo, popup.extractionExp);
		goConfirm.targetPlayer.SetPlayerInfo(popup.targetPlayerInfo, popup.extractionExp);
		// Shows the price as a negative number with group separators, e.g. 12000 becomes "-12,000"
		// in cultures that use commas.
		goConfirm.labelPrice.text = string.Format("-{0}", popup.nItemPrice.ToString("N0"));

		// The cost is hidden for gifts.
		goCost.SetActive(!popup.IsGift);
	}

	void ExitStep()
	{
	}

	protected virtual void EnterResult()
	{
		goConfirm.go.SetActive(false);
		goResult.go.SetActive(true);

		// The result view treats this as the pre-trade snapshot and fetches the updated record
		// from the team by serial, so it must still hold the old values.
		goResult.resultPlayer.SetPlayerInfo(popup.targetPlayerInfo);
	}
}
