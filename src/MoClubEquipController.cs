/*
 * Drives the screen where the user picks a club emblem, home jersey or away jersey. Init sets the
 * kind, and Refresh copies the saved ids from UserInfo into three pending ids. The table then
 * builds one MoClubEquipItem per owned item and clicks the first one. Each click goes to
 * OnEquipItemClicked, which changes the pending ids, has every item redraw its cover from them,
 * and shows Save only when the choice differs from the saved one. OnSaveBtnClicked sends the
 * pending ids to the server.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ArabicSupport;

public class MoClubEquipController:MonoBehaviour {

	/// <summary>
	/// Set by Init; it decides how clicks, covers and the save packet are read.
	/// </summary>
	Constant.CLUBPOPUP			equipType;

	public Title title;
	public NowEquip nowEquip;
	public Buttons buttons;

	public EquipItemTbl equipTbl;

	/// <summary>
	/// These three ids are the pending selection: Refresh fills them from UserInfo, clicks change
	/// them, and MoClubEquipItem.UpdateCover compares against them.
	/// </summary>
	[NonSerialized]
	public int nEmblemId;
	[NonSerialized]
	public int nHomeJerseyId;
	[NonSerialized]
	public int nAwayJerseyId;

	#region public
	public void Init (Constant.CLUBPOPUP eType) {
		gameObject.SetActive (true);
		equipType = eType;
		Refresh ();
	}

	/// <summary>
	/// Re-reads UserInfo, so any unsaved choice is dropped.
	/// </summary>
	public void Refresh () {
		UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
		nEmblemId = userInfo.TeamEmblem;
		nHomeJerseyId = userInfo.nHomeJersey;
		nAwayJerseyId = userInfo.nAwayJersey;

		// 초기화
		title.Init (equipType);
		// The table's Init clicks its first item, which calls OnEquipItemClicked and may show
		// Save. buttons.Init runs afterwards and hides Save again.
		equipTbl.Init (equipType, this);
		buttons.Init ();
	}

	public void OnEquipItemClicked(MoClubEquipItem item) {
		// Re-clicking the selected item does nothing. Rebuilding the table clears selectedItem, so
		// the first item's automatic click still goes through.
		if (equipTbl.selectedItem == item) {
			return;
		}
		// Compared with the saved UserInfo ids, not with the pending ones.
		bool	isChanged = false;

		UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
		switch (equipType) {
		case Constant.CLUBPOPUP.CLUB_EMBLEM:
			isChanged = item.EquipId != userInfo.TeamEmblem;
			nEmblemId = item.EquipId;
			break;
		case Constant.CLUBPOPUP.CLUB_HOME:
			isChanged = item.EquipId != userInfo.nHomeJersey;

			// 체크 할 때 서로 교체
			if ( item.EquipId == userInfo.nAwayJersey ) {
				nHomeJerseyId = userInfo.nAwayJersey;
				nAwayJerseyId = userInfo.nHomeJersey;
			}
			else {
				nHomeJerseyId = item.EquipId;
				nAwayJerseyId = userInfo.nAwayJersey;
			}
			break;
		case Constant.CLUBPOPUP.CLUB_AWAY:
			isChanged = item.EquipId != userInfo.nAwayJersey;

			// 체크 할 때 서로 교체
			if ( item.EquipId == userInfo.nHomeJersey ) {
				nHomeJerseyId = userInfo.nAwayJersey;
				nAwayJerseyId = userInfo.nHomeJersey;
			}
			else {
				nHomeJerseyId = userInfo.nHomeJersey;
				nAwayJerseyId = item.EquipId;
			}
			break;
		}

		// Covers are redrawn from the pending ids that were just set.
		equipTbl.UpdateCover ();

		equipTbl.selectedItem = item;
		nowEquip.Set (equipType, item.EquipId);
		buttons.Set (isChanged);
	}
	#endregion


	#region private
	void OnSaveBtnClicked() {

		NetworkModule.OutPacket packet = new NetworkModule.OutPacket (Protocol.ECLIENTINTER.CI_ChangeClubItem);
		// The edited kind's id goes first and its counterpart second. An emblem has no counterpart
		// and sends 0.
		packet.Encode4 ((int)equipType);

		switch (equipType) {
		case Constant.CLUBPOPUP.CLUB_EMBLEM:
			packet.Encode4 (nEmblemId);
			packet.Encode4 (0);
			break;
		case Constant.CLUBPOPUP.CLUB_HOME:
			packet.Encode4 (nHomeJerseyId);
			packet.Encode4 (nAwayJerseyId);
			break;
		case Constant.CLUBPOPUP.CLUB_AWAY:
			packet.Encode4 (nAwayJerseyId);
			packet.Encode4 (nHomeJerseyId);
			break;
		}
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);
	}
	#endregion

	#region Data Struct
	[Serializable]
	public class Title {
		public UISprite bg;
		public UISprite icon;
		public UILabel labelTitle;
		public HorizontalLayout layout;

		/// <summary>
		/// Sets the sprites and title string for the kind. MakePixelPerfect resizes the icon to its
		/// new sprite, and the layout is then repositioned around that size.
		/// </summary>
		public void Init (Constant.CLUBPOPUP eType) {
			switch ( eType ) {
			case Constant.CLUBPOPUP.CLUB_EMBLEM:
				bg.spriteName = "emblem_bg";
				icon.spriteName = "emblem_icon";
				labelTitle.stringId = 130019;
				break;
			case Constant.CLUBPOPUP.CLUB_HOME:
				bg.spriteName = "Home Jersey_bg";
				icon.spriteName = "home_icon";
				labelTitle.stringId = 130020;
				break;
			case Constant.CLUBPOPUP.CLUB_AWAY:
				bg.spriteName = "away Jersey_bg";
				icon.spriteName = "away_icon";
				labelTitle.stringId = 130021;
				break;
			}
			icon.MakePixelPerfect ();
			layout.Reposition ();
		}
	}
		
	[Serializable]
	public class NowEquip {
		public UILabel name;
		public UITexture equip;
		public UILabel labelBottom;

		public void Set (Constant.CLUBPOPUP eType, int id) {

			equip.gameObject.SetActive (false);

			switch (eType) {
			case Constant.CLUBPOPUP.CLUB_EMBLEM:
				labelBottom.stringId = 130022;
				LargeEmblemUi.Build (equip, id);
				name.stringId = Singleton<ShopManager>.UniqueInstance.GetJerseyNameStringId(ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM, id);
				// Emblems are drawn at 300 by 300, jerseys at 276 by 300.
				equip.transform.localScale = new Vector3 (300f, 300f, 1f);
				break;
			case Constant.CLUBPOPUP.CLUB_HOME:
			case Constant.CLUBPOPUP.CLUB_AWAY:
				labelBottom.stringId = 130023;
				LargeJerseyUi.Build (equip, id);
				name.stringId = Singleton<ShopManager>.UniqueInstance.GetJerseyNameStringId(ShopUIController.E_TAB_TYPE_DETAIL.JERSEY, id);
				equip.transform.localScale = new Vector3 (276f, 300f, 1f);
				break;
			}
		}
	}

	[Serializable]
	public class Buttons {
		public HorizontalLayout layout;
		public UIImageButton saveBtn;
		public UIImageButton closeBtn;

		public void Init () {
			Set (false);
		}
		/// <summary>
		/// Save is visible only while the choice differs from the saved one; the flag asks the
		/// layout to rearrange the buttons that remain.
		/// </summary>
		public void Set (bool isChanged) {
			saveBtn.gameObject.SetActive (isChanged);
			layout.repositionNow = true;
		}
	}

	[Serializable]
	public class EquipItemTbl {
		public UIDraggablePanel dragPanel;
		public MoUITable tbl;
		public GameObject prefab;

		[NonSerialized]
		public MoClubEquipItem selectedItem;

		/// <summary>
		/// Unity's Destroy only takes effect at the end of the frame. DetachChildren empties the
		/// table now, so Reposition and UpdateCover no longer see the old items.
		/// </summary>
		private void ClearEquipList () {
			selectedItem = null;

			for ( int i = 0; i < tbl.transform.childCount; ++i ) {
				Transform child = tbl.transform.GetChild (i);
				UnityEngine.Object.DestroyObject (child.gameObject);
			}
			tbl.transform.DetachChildren ();
		}

		/*
		 * 초기화
		 */
		public void Init (Constant.CLUBPOPUP eType, MoClubEquipController equipController) {
			ClearEquipList ();

			List<int> list = null;

			switch (eType) {
			case Constant.CLUBPOPUP.CLUB_EMBLEM:
				list = Singleton<UserManager>.UniqueInstance.freeDataManager.GetMyEmblemList ();
				break;
			case Constant.CLUBPOPUP.CLUB_HOME:
				list = Singleton<UserManager>.UniqueInstance.freeDataManager.GetMyJerseyList (true);
				break;
			case Constant.CLUBPOPUP.CLUB_AWAY:
				list = Singleton<UserManager>.UniqueInstance.freeDataManager.GetMyJerseyList (false);
				break;
			// Any other kind leaves the table empty.
			default:
				return;
			}

			// 최소 9개는 표시한다
			for ( int i = list.Count; i < 9; ++i ) {
				list.Add (0);
			}

			MoClubEquipItem first = null;
			for ( int i = 0; i < list.Count; ++i ) {
				GameObject newItem = (GameObject)UnityEngine.Object.Instantiate (prefab);
				newItem.transform.parent = tbl.transform;
				newItem.transform.localPosition = Vector3.zero;
				newItem.transform.localScale = Vector3.one;
				// Three-digit names (000, 001, …) keep list order when compared as text.
				newItem.name = i.ToString("D3");
				newItem.SetActive (true);

				MoClubEquipItem item = newItem.GetComponent<MoClubEquipItem> ();
				item.Set (eType, list[i], equipController);

				if ( i == 0 ) {
					first = item;
				}
			}
			tbl.Reposition ();
			// Scrolls back to the top for the new list.
			dragPanel.verticalScrollBar.scrollValue = 0;

			// 첫번째 아이템이 선택된 것으로 보이도록
			if ( first != null ) {
				first.OnClick ();
			}
		}

		/// <summary>
		/// Has every item redraw its cover from the controller's pending ids.
		/// </summary>
		public void UpdateCover() {
			for ( int i = 0; i < tbl.transform.childCount; ++i ) {
				Transform child = tbl.transform.GetChild (i);
				child.GetComponent<MoClubEquipItem> ().UpdateCover ();
			}
		}
	}
	#endregion
}
