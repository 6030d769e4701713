/*
 * One slot in the equipment table. Set stores the kind, the id and the owning controller. Id 0
 * shows a placeholder for the kind; any other id builds the item's picture and name. UpdateCover
 * compares the id with the controller's pending ids to mark the slot, and OnClick hands real items
 * back to the controller.
 */
using UnityEngine;
using System;

public class MoClubEquipItem:MonoBehaviour {
	public EquipEmpty goEmpty;
	public GameObject goEquip;
	public UILabel equipName;
	public UITexture equipTexture;
	public GameObject goCover;
	public UISprite textBg;
	public UILabel labelJersey;
	public GameObject spriteSelected;

	Constant.CLUBPOPUP		equipType;
	int				equipId;

	MoClubEquipController		equipController;

	/// <summary>
	/// Picture sizes for the small slot: square for emblems, taller than wide for jerseys.
	/// </summary>
	Vector3		emblemScale = new Vector3 (140f, 140f, 1f);
	Vector3		jerseyScale = new Vector3 (130.5f, 145f, 1f);

	#region public
	public int EquipId {
		get {
			return equipId;
		}
	}

	public void Set ( Constant.CLUBPOPUP eType, int id, MoClubEquipController _equipController) {

		equipType = eType;
		equipId = id;
		equipController = _equipController;

		// 있으면 true, 아니면 false
		if ( id == 0 ) {
			goEquip.SetActive (false);
			goEmpty.go.SetActive (true);

			goEmpty.Set (eType);

		}
		else {
			goEquip.SetActive (true);
			goEmpty.go.SetActive (false);
 
			goCover.SetActive (false);
			equipTexture.gameObject.SetActive (false);

			switch (eType) {
			case Constant.CLUBPOPUP.CLUB_EMBLEM:
				equipTexture.transform.localScale = emblemScale;
				LargeEmblemUi.Build (equipTexture, id);
				equipName.stringId = Singleton<ShopManager>.UniqueInstance.GetJerseyNameStringId(ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM, id);
				break;
			case Constant.CLUBPOPUP.CLUB_HOME:
			case Constant.CLUBPOPUP.CLUB_AWAY:
				equipTexture.transform.localScale = jerseyScale;
				SmallJerseyUi.Build (equipTexture, id);
				equipName.stringId = Singleton<ShopManager>.UniqueInstance.GetJerseyNameStringId(ShopUIController.E_TAB_TYPE_DETAIL.JERSEY, id);
				break;
			}

			UpdateCover ();
		}
	}

	public void UpdateCover() {
		// Empty slots never get a cover.
		if ( equipId == 0 ) {
			goCover.SetActive (false);
			return;
		}

		bool show = false;
		bool isHome = false;
		bool isAway = false;

		switch (equipType) {
		case Constant.CLUBPOPUP.CLUB_EMBLEM:
			show = equipId == equipController.nEmblemId;
			break;
		case Constant.CLUBPOPUP.CLUB_HOME:
		case Constant.CLUBPOPUP.CLUB_AWAY:
			isHome = equipId == equipController.nHomeJerseyId;
			isAway = equipId == equipController.nAwayJerseyId;
			show = isHome || isAway;
			break;
		}

		if ( show == false ) {
			goCover.SetActive (false);
			return;
		}

		goCover.SetActive (true);
		// For an emblem, isHome and isAway stay false, so a match gets the third string, white
		// text and the plain background. Jerseys check home before away.
		labelJersey.stringId = isHome ? 130026 : ( isAway ? 130027 : 130028);
		labelJersey.color = isHome ? MoClubManager.homeColor : ( isAway ? MoClubManager.awayColor : Color.white);
		textBg.spriteName = isHome ? "home text_bg" : ( isAway ? "away text_bg" : "eqip text bg");
	}

	public void OnClick() {
		// Placeholder slots ignore clicks, whether from the user or from the table's automatic
		// first click.
		if ( equipId == 0 ) {
			return;
		}
		equipController.OnEquipItemClicked (this);
	}

	/// <summary>
	/// Shows the pressed highlight only while the slot is held down.
	/// </summary>
	void OnPress (bool fPressed) {
		spriteSelected.SetActive (fPressed);
	}
	#endregion

	#region DataStruct
	[Serializable]
	public class EquipEmpty {
		public GameObject go;
		public UISprite spriteEquipType;

		public void Set (Constant.CLUBPOPUP eType) {
			switch (eType) {
			case Constant.CLUBPOPUP.CLUB_EMBLEM:
				spriteEquipType.spriteName = "emblem_non";
				break;
			case Constant.CLUBPOPUP.CLUB_HOME:
			case Constant.CLUBPOPUP.CLUB_AWAY:
				spriteEquipType.spriteName = "jersey_non";
				break;
			}
			spriteEquipType.MakePixelPerfect ();
		}
	}
	#endregion

}
