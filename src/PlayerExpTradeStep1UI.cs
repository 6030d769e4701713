/*
 * First step of the experience trade: choosing the source player. Init fills the source list using
 * the popup's trade rate and resets the source panel. EnterStep and ExitStep toggle this step's
 * columns, and EnterStep also moves the target panel and arrow into place and redraws the target
 * preview. Selecting and deselecting update the source panel and the list highlight together.
 */
using UnityEngine;

public class PlayerExpTradeStep1UI : MonoBehaviour
{
	[SerializeField]	PlayerExpTradePopup popup;

	[SerializeField]	GameObject[] step1Columns;

	[SerializeField]	PlayerExpTradeSourcePlayerList sourcePlayerList;

	[SerializeField]	GameObject step1Bottom;

	[SerializeField]	PlayerExpTradeSelectedSourcePlayer sourcePlayerUI;
	[SerializeField]	PlayerExpTradeSelectedTargetPlayer targetPlayerUI;

	[SerializeField]	Transform iTargetPlayer;
	[SerializeField]	Vector3 iTargetPlayerPos;
	[SerializeField]	Transform iArrow;
	[SerializeField]	Vector3 iArrowPos;

	public void Init()
	{
		sourcePlayerList.Init(popup.expTradeRate);

		// Passing null clears the source panel without touching any list highlight.
		DeselectSourcePlayer(null);
	}

	void EnterStep()
	{
		ChangeActive(true);

		iTargetPlayer.localPosition = iTargetPlayerPos;
		iArrow.localPosition = iArrowPos;

		// The target preview uses the popup's current extractionExp.
		targetPlayerUI.SetPlayerInfo(popup.targetPlayerInfo, popup.extractionExp);
	}

	void ExitStep()
	{
		ChangeActive(false);
	}

	void ChangeActive(bool isActive)
	{
		for(int i=0, end=step1Columns.Length; i<end; ++i)
			step1Columns[i].SetActive(isActive);
	}

	/// <summary>
	/// Needs a non-null player, since its serial is read directly.
	/// </summary>
	void SelectSourcePlayer(PlayerInfo _playerInfo)
	{
		sourcePlayerUI.SetPlayerInfo(_playerInfo, popup.extractionExp);
		sourcePlayerList.OnSelectPlayer(_playerInfo.nPlayerSrl, true);
		// The target preview is redrawn with the popup's extractionExp after the source changes.
		targetPlayerUI.SetPlayerInfo(popup.targetPlayerInfo, popup.extractionExp);
	}

	void DeselectSourcePlayer(PlayerInfo _playerInfo)
	{
		sourcePlayerUI.SetPlayerInfo(null, popup.extractionExp);

		if(_playerInfo != null)
			sourcePlayerList.OnSelectPlayer(_playerInfo.nPlayerSrl, false);
	}
}
