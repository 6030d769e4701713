/*
 * A tappable slot for one club item kind: it highlights while pressed and, when clicked, opens the
 * editor for its eType through MoClubManager.
 */
using UnityEngine;

public class MoClubMyEquipment:MonoBehaviour {
	public Constant.CLUBPOPUP eType;

	public UISprite clicked;

	public MoClubManager 		clubManager;

	#region MonoBehaviour methods
	void Start () {
		clicked.gameObject.SetActive (false);
	}
	#endregion

	#region click event
	void OnPress ( bool pressed ) {
		clicked.gameObject.SetActive (pressed);
	}

	void OnClick () {

		clubManager.OnMyEquipClicked (eType);
	}
	#endregion
}
