/*
 * Opens the shop menu manager's more-payment menu when clicked.
 */
using UnityEngine;

public class MoShopLocalItem : MonoBehaviour {
	void OnClick()
	{
		MoShopMenuManager.instance.OpenMorePayment();
	}
}
