/*
 * One owned-item slot in the club popup inventory, showing a jersey or emblem icon with its name
 * and an equip marker. The inventory assigns the id through SetJerseyId, and clicks are passed
 * back to the inventory. The inventory then calls UpdateSelectImage on each active slot to refresh
 * the borders and markers.
 */
using UnityEngine;

public class ClubUIJerseyInventoryItem : MonoBehaviour
{

	public UISprite 	sprite_Back;
	public UITexture	texture_icon;
	public UISprite 	sprite_EquipJersey;
	public GameObject 	object_equip;

	public UILabel		labelEquip;
	public UILabel 		labelItemName;

	ShopUIController.E_TAB_TYPE_DETAIL tabType;

	private ClubUIJerseyMyInventory jerseyMyInventory;

	private int nJerseyId;

	private void Awake()
	{
		// Takes the first ClubUIJerseyMyInventory found in the scene, and the slot relies on it
		// for clicks and selection state.
		jerseyMyInventory = FindObjectOfType(typeof(ClubUIJerseyMyInventory)) as ClubUIJerseyMyInventory;
	}

	//	Jersey Id 설정
	public void 	SetJerseyId(ShopUIController.E_TAB_TYPE_DETAIL _tabType, int _nId)
	{
		Debug.Log(string.Format("[ShopUIJerseyInventoryItem::SetJerseyId] _nId[{0}]", _nId));
		nJerseyId = _nId;

		tabType = _tabType;
		// For any other tab type the icon and name keep their previous values.
		if(tabType == ShopUIController.E_TAB_TYPE_DETAIL.JERSEY)
		{
			LargeJerseyUi.Build(texture_icon, nJerseyId);
			labelItemName.stringId = Singleton<ShopManager>.UniqueInstance.GetJerseyNameStringId(ShopUIController.E_TAB_TYPE_DETAIL.JERSEY, nJerseyId);
		}
		else if(tabType == ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM)
		{
			LargeEmblemUi.Build(texture_icon, nJerseyId);
			labelItemName.stringId = Singleton<ShopManager>.UniqueInstance.GetJerseyNameStringId(ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM, nJerseyId);
		}
	}

	//	선택
	private void	OnClick()
	{
		Debug.Log(string.Format("[ShopUIJerseyInventoryItem::OnClick] nJerseyId[{0}]", nJerseyId));
		jerseyMyInventory.OnClickInventoryButton(nJerseyId);
	}

	//	테두리 이미지 갱신
	public void 	UpdateSelectImage (int _nSelectJerseyId)
	{
		// The selected item shows the marker of the slot being edited in the current popup.
		if(nJerseyId == _nSelectJerseyId)
		{
			sprite_Back.spriteName = "Jersey_slot_s";
			object_equip.SetActive(true);
			if(jerseyMyInventory.eNowPopup == Constant.CLUBPOPUP.CLUB_EMBLEM)
			{
				labelEquip.stringId = 91005032;
				sprite_EquipJersey.spriteName = "equip";
			}
			else if(jerseyMyInventory.eNowPopup == Constant.CLUBPOPUP.CLUB_HOME)
			{
				labelEquip.stringId = 91005030;
				sprite_EquipJersey.spriteName = "equip_home";
			}
			else if(jerseyMyInventory.eNowPopup == Constant.CLUBPOPUP.CLUB_AWAY)
			{
				labelEquip.stringId = 91005031;
				sprite_EquipJersey.spriteName = "equip_away";
			}
		}
		else if(jerseyMyInventory.nAnotherEquipID == nJerseyId)
		{
			sprite_Back.spriteName = "Jersey_slot_s";
			object_equip.SetActive(true);
			if(jerseyMyInventory.eNowPopup == Constant.CLUBPOPUP.CLUB_EMBLEM)
			{
				labelEquip.stringId = 91005032;
				sprite_EquipJersey.spriteName = "equip";
			}
			else if(jerseyMyInventory.eNowPopup == Constant.CLUBPOPUP.CLUB_HOME)
			{
				labelEquip.stringId = 91005031;
				sprite_EquipJersey.spriteName = "equip_away";
			}
			else if(jerseyMyInventory.eNowPopup == Constant.CLUBPOPUP.CLUB_AWAY)
			{
				labelEquip.stringId = 91005030;
				sprite_EquipJersey.spriteName = "equip_home";
			}
		}
		else
		{
			// Any other item gets the plain border and has its equip marker hidden.
			sprite_Back.spriteName = "Jersey_slot";
			object_equip.SetActive(false);
		}
	}
}
