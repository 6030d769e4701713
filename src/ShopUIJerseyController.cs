/*
 * Receives the jersey panel's InitShopItem message and passes the tab type to the owned-items
 * inventory first, then to the shop list.
 */
using UnityEngine;

public class ShopUIJerseyController : MonoBehaviour
{
	public ShopUIJerseyMyInventory		myInventory;
	public ShopUIJerseyItemsController	shopItemsController;
	
	private void InitShopItem(ShopUIController.E_TAB_TYPE_DETAIL _type)
	{
		Debug.Log(string.Format("[ShopUIJerseyController::InitShopItem] _type[{0}]", _type));
		myInventory.InitShopItem(_type);
		shopItemsController.InitShopItem(_type);
	}
}
