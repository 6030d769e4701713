/*
 * On click, opens the skip popup and sets it up for this button's skip type. It then calls
 * SkipMenuButton.SetSkipMenu, which toggles the skip menu, so an open menu collapses.
 */
using UnityEngine;

public class SkipButton : MonoBehaviour {

	public GameObject goSkipPopup;
	public SkipPopup skipPopup;
	public SkipMenuButton menuButton;
	public int  iSkipType;

	void Start () {
	}
	
	void Update () {
	}

	void OnClick () {
		goSkipPopup.SetActive(true);
		skipPopup.SetStaticLabel(iSkipType);
		menuButton.SetSkipMenu();

	}
}
