using UnityEngine;

/// <summary>
/// Second tab group of the contract page: the statistics sub tabs, new season or career total.
/// Like MoPlayerInfoStatistics on the mobile popup, but driven by button presses.
/// </summary>
public class PlayerInformationContractSecond : MonoBehaviour
{
	public PlayerInformation_ContractStatisticsContoller contents;
	public UIImageButton buttonNewSeason;
	public UIImageButton buttonTotal;

	private PlayerInfo playerInfo;
	private bool isTotal = false;

	public void SetPlayerInfo(PlayerInfo pPlayerInfo)
	{
		playerInfo = pPlayerInfo;
		UpdateUi();
	}

	/// <summary>
	/// Back to the new-season statistics, the default sub tab.
	/// </summary>
	public void OnNewSeasonPress()
	{
		isTotal = false;
		UpdateUi();
	}

	public void OnTotalPress()
	{
		isTotal = true;
		UpdateUi();
	}

	void UpdateUi()
	{
		// The pressed tab's button is the one that can't be pressed again.
		if (buttonNewSeason != null)
			buttonNewSeason.isEnabled = isTotal;
		if (buttonTotal != null)
			buttonTotal.isEnabled = !isTotal;

		if (playerInfo != null && contents != null)
			contents.UpdateUI(playerInfo, isTotal);
	}
}
