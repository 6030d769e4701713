/*
 * Runs the club screen. It switches between the tabbed club view and the equipment editor,
 * rebinding the main bar's back button each way. It also forwards club item and history updates to
 * its child views. Start shows the tabbed view, fills the info panel and requests the club history
 * for the user's CSN.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoClubManager : MonoBehaviour {
	/// <summary>
	/// Shared colours: homeColor and awayColor tint the cover labels in MoClubEquipItem.
	/// </summary>
	public static Color emblemColor = new Color (1f, ( 213f / 255f), 0f	);	// #ffd500
	public static Color homeColor = new Color (0f	, (192f / 255f)	, 1f);	// #00c0ff
	public static Color awayColor = new Color (1f	, (138f / 255f)	, (91f / 255f));	// #ff8a5b

	public MoClubInformation clubInfo;
	public MoClubEquipController equipController;
	public MoClubHistory clubHistory;

	public GameObject goTab;
	public GameObject goContents;

	#region MonoBehaviour methods
	void Start () {
		// Also hides the editor and sets Back to go to the main screen.
		OnEquipControllerClosed ();
		clubInfo.Set ();

		// 구단 히스토리
		NetworkModule.OutPacket packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_RequestClubHistory);
		packet.Encode4 (Singleton<UserManager>.UniqueInstance.UserInfo.CSN);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);
	}
	#endregion

	#region public
	public void OnMyEquipClicked (Constant.CLUBPOPUP eType) {

		// 뒤로가기 시
		MoMainbarSetter.instance.backButtonListener.onClick = delegate(GameObject go) {
			OnEquipControllerClosed ();
		};

		equipController.Init (eType);

		// 화면 바꾸기
		goTab.SetActive (false);
		goContents.SetActive (false);
	}

	public void OnEquipControllerClosed () {		// 화면 바꾸기
		goTab.SetActive (true);
		goContents.SetActive (true);
		equipController.gameObject.SetActive (false);

		// 뒤로가기 복귀
		MoMainbarSetter.instance.backButtonListener.onClick = MoMainbarSetter.GoMain;
	}

	/// <summary>
	/// Redraws both the info panel and the editor from the user's current data; any unsaved editor
	/// choice is lost.
	/// </summary>
	public void UpdateClubItem () {
		clubInfo.Set ();
		equipController.Refresh ();
	}

	// 구단 히스토리 갱신.
	public void SetClubHistory ( List<ClubHistoryData> _historyList ) {
		clubHistory.SetClubHistory (_historyList);
	}

	#endregion

}
