/*
 * Second step of the trade: choosing the target player. EnterStep shows this step's columns, moves
 * the target panel and arrow, and shows the source already chosen. It then loads the target list
 * for that source and extraction and reselects the popup's current target. Selecting and
 * deselecting keep the target preview and the list highlight in step.
 */
using UnityEngine;

public class PlayerExpTradeStep2UI : MonoBehaviour
{
	[SerializeField]	PlayerExpTradePopup popup;

	[SerializeField]	GameObject[] step2Columns;

	[SerializeField]	PlayerExpTradeTargetPlayerList targetPlayerList;

	[SerializeField]	GameObject step2Bottom;

	[SerializeField]	PlayerExpTradeSelectedSourcePlayer sourcePlayerUI;
	[SerializeField]	PlayerExpTradeSelectedTargetPlayer targetPlayerUI;

	[SerializeField]	Transform iTargetPlayer;
	[SerializeField]	Vector3 iTargetPlayerPos;
	[SerializeField]	Transform iArrow;
	[SerializeField]	Vector3 iArrowPos;

	void EnterStep()
	{
		ChangeActive(true);

		iTargetPlayer.localPosition = iTargetPlayerPos;
		iArrow.localPosition = iArrowPos;

		sourcePlayerUI.SetPlayerInfo(popup.sourcePlayerInfo, popup.extractionExp);
		targetPlayerList.LoadTargetPlayerList(popup.sourcePlayerInfo, popup.extractionExp);
		// A null target just clears the preview and highlights nothing.
		SelectTargetPlayer(popup.targetPlayerInfo);
	}

	void ExitStep()
	{
		ChangeActive(false);
	}

	void ChangeActive(bool isActive)
	{
		for(int i=0, end=step2Columns.Length; i<end; ++i)
			step2Columns[i].SetActive(isActive);
	}

	void SelectTargetPlayer(PlayerInfo _playerInfo)
	{
		targetPlayerUI.SetPlayerInfo(_playerInfo, popup.extractionExp);

		if(_playerInfo != null)
			targetPlayerList.OnSelectPlayer(_playerInfo.nPlayerSrl, true);
	}

	void DeselectTargetPlayer(PlayerInfo _playerInfo)
	{
		// The preview is always cleared; the list highlight is removed only when a player is
		// given.
		targetPlayerUI.SetPlayerInfo(null, popup.extractionExp);

		if(_playerInfo != null)
			targetPlayerList.OnSelectPlayer(_playerInfo.nPlayerSrl, false);
	}
}
