/*
 * Shows one owned jersey or emblem in the inventory list, marks whether it is equipped, and
 * reports clicks to the scene's ShopUIJerseyMyInventory, which Awake finds. SetJerseyId draws the
 * picture for the tab type and sets the equip badge. UpdateSelectImage shows the selection frame
 * when this item's id matches the selected one.
 */
using UnityEngine;

public class ShopUIJerseyInventoryItem : MonoBehaviour
{
	public GameObject		object_select;
	public UITexture		tex_icon;	
	public GameObject		object_equip;
	public UIPanel			panelScale;

	private ShopUIJerseyMyInventory			jerseyMyInventory;
	
	private int nJerseyId;
	
	void Awake()
	{
		jerseyMyInventory = FindObjectOfType(typeof(ShopUIJerseyMyInventory)) as ShopUIJerseyMyInventory;
	}
	
	public void SetJerseyId(ShopUIController.E_TAB_TYPE_DETAIL tabType, int _nId)
	{
		Debug.Log(string.Format("[ShopUIJerseyInventoryItem::SetJerseyId] _nId[{0}]", _nId));
		nJerseyId = _nId;

		if(tabType == ShopUIController.E_TAB_TYPE_DETAIL.JERSEY)
		{
			// The 256-unit jersey under the 0.3 panel scale is about 77 units wide (256 × 0.3 =
			// 76.8), close to the 69 × 70 emblem at scale 1.
			panelScale.transform.localScale = new Vector3(0.3f, 0.3f, 1);
			LargeJerseyUi.Build(tex_icon, nJerseyId, null);
			tex_icon.transform.localScale = new Vector3(256, 256, 1);

		}
		else if(tabType == ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM)
		{
			panelScale.transform.localScale = Vector3.one;
			SmallEmblemUi.Build(tex_icon, nJerseyId, null);
			tex_icon.transform.localScale = new Vector3(69, 70, 1);
		}

		int nHomeJerseyId = 0;
		int nAwayJerseyId = 0;
		
		// Jerseys are compared against the home and away jerseys; emblems are compared against the
		// team emblem only, with away left at 0.
		if(tabType == ShopUIController.E_TAB_TYPE_DETAIL.JERSEY)
		{
			nHomeJerseyId = UserManager.UniqueInstance.UserInfo.nHomeJersey;
			nAwayJerseyId = UserManager.UniqueInstance.UserInfo.nAwayJersey;
		}
		else if(tabType == ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM)
		{
			nHomeJerseyId = UserManager.UniqueInstance.UserInfo.TeamEmblem;
			nAwayJerseyId = 0;
		}

		int nStringTableId = 0;
		string sSpriteName = string.Empty;
		// Home is checked first, so an id equal to both home and away gets the home badge.
		if (_nId == nHomeJerseyId)
		{
			object_equip.SetActive(true);
			if(tabType == ShopUIController.E_TAB_TYPE_DETAIL.JERSEY)
			{
				nStringTableId = 200039;
				sSpriteName = "equip_home";
			}
			else
			{
				nStringTableId = 200032;
				sSpriteName = "equip_bg";
			}
		}
		else if (_nId == nAwayJerseyId)
		{
			object_equip.SetActive(true);
			
			nStringTableId = 200040;
			sSpriteName = "equip_away";
		}
		else
		{
			object_equip.SetActive(false);
		}
		
		// The badge text and sprite change only when a match set a string id; the first UILabel
		// and UISprite under the badge are the ones used.
		if (nStringTableId != 0)
		{
			object_equip.GetComponentInChildren<UILabel>().stringId = nStringTableId;
			object_equip.GetComponentInChildren<UISprite>().spriteName = sSpriteName;
		}
	}
	
	void OnClick()
	{
		Debug.Log( string.Format("[ShopUIJerseyInventoryItem::OnClick] nJerseyId[{0}]", nJerseyId));
		jerseyMyInventory.OnClickInventoryButton(nJerseyId);
	}
	
	public void UpdateSelectImage(int _nSelectJerseyId)
	{
		object_select.SetActive(nJerseyId == _nSelectJerseyId);
	}
}
