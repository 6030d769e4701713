/*
 * Clicking this object creates and initialises the gift popup.
 */
using UnityEngine;

public class GiftBoxPopup : MonoBehaviour
{
	
	void OnClick()
	{
		GiftPopup_UI_Controller guiController = GiftPopup_UI_Controller.CreatePopup();
		guiController.InitGiftPopup();
	}
}
