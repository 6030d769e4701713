/*
 * Statistics tab with two sub-tabs, new season and total. Each sub-tab recolors both labels and
 * redraws through the contents controller using the stored PlayerInfo. Activate only stores the
 * player and shows the root, while UpdatePlayerInfo also redraws.
 */
using UnityEngine;
public class MoPlayerInfoStatistics : MonoBehaviour {
	[SerializeField] GameObject root;
	[SerializeField] PlayerInformation_ContractStatisticsContoller contents;
	
	[SerializeField] Color enableTabLabelColor;
	[SerializeField] Color disableTabLabelColor;
	
	[System.Serializable]
	public class SubTab
	{
		public MoTabCtrl tab;
		public UILabel	 label;
	}

	private PlayerInfo playerInfo;
	[SerializeField] private SubTab[] subTabS;
	
	/// <summary>
	/// This starts false, so until a tab is checked UpdateUi draws the season figures.
	/// </summary>
	private bool isTotal = false;
	
	//=============================================
	public void Activate( MoPlayerInfoPopup.Message _playerInfoMessage )
	{
		playerInfo = _playerInfoMessage.playerInfo;
		root.SetActive(true);
	}
	
	public void UpdatePlayerInfo( MoPlayerInfoPopup.Message _playerInfoMessage )
	{
		playerInfo = _playerInfoMessage.playerInfo;
		UpdateUi();
	}
	
	//=========================================================
	void Awake () {
		// At least two sub-tabs are needed: index 0 is new season and index 1 is total.
		subTabS[0].tab.onChecked = OnEnableNewSeason;
		subTabS[1].tab.onChecked = OnEnableTotal;
	}

	//==============Statistics 관련 ====================
	void OnEnableNewSeason()
	{
		subTabS[0].label.color = enableTabLabelColor;
		subTabS[1].label.color = disableTabLabelColor;

		isTotal = false;
		UpdateUi();
	}

	void OnEnableTotal()
	{
		subTabS[0].label.color = disableTabLabelColor;
		subTabS[1].label.color = enableTabLabelColor;
		
		isTotal = true;
		UpdateUi();
	}
	
	//==============================================
	void UpdateUi()
	{
		contents.UpdateUI( playerInfo, isTotal );
	}
}
