/*
 * Renders one shop slot for an item id: name, description, price, tag, icon, limited-sale badge
 * and the buy, owned and info buttons, all read from ShopManager's item info. InitShopItem is the
 * entry point and stores the id that the click handlers use later, so a slot shows and acts on
 * whatever id was set last. Jerseys and emblems are drawn into a texture and checked against the
 * user's collection; other items use a sprite icon and always offer the buy button. Buying opens a
 * popup prefab from Resources, and the info and club handlers pass the id to other controllers
 * found in the scene.
 */
using UnityEngine;

public class ShopUIItem : MonoBehaviour
{
	public UILabel label_Name;
	public UILabel label_desc;
	public ShopUIItemTag uiItemTag;
	public UISprite sprite_item_icon;
	public UITexture tex_jersey_icon;
	public ShopUIItemCost uiItemCost;
	public ShopUIItemLimited uiItemLimited;
	public GameObject object_buyButton;
	public GameObject object_complete;
	public GameObject object_info;

	public UIPanel panelScale;

	private System.DateTime stSaleEndDate;
	
	private int nItemId;
	public void InitShopItem(int _itemId)
	{
		nItemId = _itemId;
		ItemInfo itemInfo = ShopManager.UniqueInstance.GetItemInfo(nItemId);
		// An unknown id leaves every widget as it was, although nItemId has already been replaced.
		if (itemInfo != null)
		{
			// The width is set before ShortenText, so long names are cut to 230 and end with
			// "...".
			label_Name.lineWidth = 230;
			UILabelExtension.ShortenText(label_Name, StringTable.UniqueInstance.GetString(itemInfo.nNameStringId), "...");
			label_desc.stringId = itemInfo.nShortDescStringId;
			uiItemCost.SetItemCost(nItemId);
			uiItemTag.SetTagInfo(nItemId);
			InitItemIcon(itemInfo);
			uiItemLimited.SetLimitedInfo(itemInfo);
			UpdateButton();
			// Only jerseys and emblems get an info button, which matches what
			// ShopUIJerseyInfoPopup can draw.
			object_info.SetActive(itemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.JERSEY
				|| itemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.EMBLEM);
		}
	}
	
	private void UpdateButton()
	{
		const bool IS_OWNED = true;
		
		ItemInfo itemInfo = ShopManager.UniqueInstance.GetItemInfo(nItemId);
		if (itemInfo != null)
		{
			// An owned jersey or emblem hides the buy button and shows the completed mark; the two
			// are always in opposite states.
			if (itemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.JERSEY)
			{
				object_buyButton.SetActive(!UserManager.UniqueInstance.HasJersey(itemInfo.nJerseyEmblemId));
				object_complete.SetActive(UserManager.UniqueInstance.HasJersey(itemInfo.nJerseyEmblemId) == IS_OWNED);
			}
			else if (itemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.EMBLEM)
			{
				object_buyButton.SetActive(!UserManager.UniqueInstance.HasEmblem(itemInfo.nJerseyEmblemId));
				object_complete.SetActive(UserManager.UniqueInstance.HasEmblem(itemInfo.nJerseyEmblemId) == IS_OWNED);
			}
			else
			{
				object_buyButton.SetActive(true);
				object_complete.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Re-runs only the button check, so ownership changes show without redrawing the rest of the
	/// slot.
	/// </summary>
	private void UpdateJerseyUI()
	{
		UpdateButton();
	}
	
	private void SetTexture(Texture _Tex)
	{
		tex_jersey_icon.gameObject.SetActive(true);

		// A material is created only once per texture widget; later calls just replace its main
		// texture.
		if (null == tex_jersey_icon.material)
		{
			tex_jersey_icon.material = new Material(Shader.Find("Unlit/Transparent Colored"));
		}

		tex_jersey_icon.material.mainTexture = _Tex;
	}

	public void InitItemIcon(ItemInfo itemInfo)
	{
		if (itemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.JERSEY)
		{
			sprite_item_icon.gameObject.SetActive(false);

			LargeJerseyUi.Build(tex_jersey_icon, itemInfo.nJerseyEmblemId, null);
			
			// Jerseys are built at 256 units and shrunk by the 0.44 panel scale to about 113 (256
			// × 0.44 = 112.64), close to the 112 × 110 emblem shown at scale 1.
			panelScale.transform.localScale = new Vector3(0.44f, 0.44f, 1);
			tex_jersey_icon.transform.localScale = new Vector3(256, 256, 1);
		}
		else if (itemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.EMBLEM)
		{
			sprite_item_icon.gameObject.SetActive(false);
			
			LargeEmblemUi.Build(tex_jersey_icon, itemInfo.nJerseyEmblemId, null);

			panelScale.transform.localScale = Vector3.one;
			tex_jersey_icon.transform.localScale = new Vector3(112, 110, 1);

		}
		else
		{
			tex_jersey_icon.gameObject.SetActive(false);
			// Items without an icon name show no icon at all.
			if (!string.IsNullOrEmpty(itemInfo.sIconFileName))
			{
				sprite_item_icon.gameObject.SetActive(true);
				sprite_item_icon.spriteName = itemInfo.sIconFileName;
				sprite_item_icon.MakePixelPerfect();
			}
			else
			{
				sprite_item_icon.gameObject.SetActive(false);
			}
		}
	}
	
	private void OnClickBuyButton()
	{
		ItemInfo itemInfo = ShopManager.UniqueInstance.GetItemInfo(nItemId);
		if (itemInfo != null)
		{
			// Packages and player-card items use the image-list popup; every other item uses the
			// plain buy popup.
			if (itemInfo.eItemCode == ItemCode.E_CODE.PACKAGE || PlayerCardManager.UniqueInstance.IsPlayerCardItem((int)itemInfo.eItemCode))
			{
				GameObject popupObject = Instantiate( Resources.Load( "Prefabs/ShopUIBuyPopupImgList" )) as GameObject;
				if(popupObject == null)
				{
					F1Logger.Logger.LogError("ShopUIBuyPopupImgList Resource is Null");
					return;
				}
				ShopUIBuyPopupImgList popupPrefab = popupObject.GetComponent<ShopUIBuyPopupImgList>();
				if(popupPrefab == null)
				{
					F1Logger.Logger.LogError("ShopUIBuyPopupImgList object is Null");
					return;
				}
				
				popupPrefab.InitItemInfo(nItemId);
			}
			else
			{
				GameObject popupObject = Instantiate(Resources.Load("Prefabs/ShopUIBuyPopup")) as GameObject;
				popupObject.GetComponent<ShopUIBuyPopup>().InitItemInfo(nItemId);
			}
		}
	}
	
	private void OnClickInfoButton()
	{
		// The ShopUIController found in the scene opens the jersey info popup for this id.
		ShopUIController shopUIController = FindObjectOfType( typeof(ShopUIController) ) as ShopUIController;
		if (shopUIController != null)
		{
			shopUIController.OnClickInfoButton(nItemId);
		}
	}
		
	private void OnClickClubBuyButton()
	{
		// When this slot is used on club screens, these handlers look up the object named
		// "0_Panel_Shop" and pass the id to its ClubUIJerseyItemsController.
		ClubUIJerseyItemsController shopUIController = GameObject.Find("0_Panel_Shop").GetComponent<ClubUIJerseyItemsController>();
		if (shopUIController != null)
		{
			shopUIController.OpenBuyPopup(nItemId);
		}
	}
	
	private void OnClickClubInfoButton()
	{
		ClubUIJerseyItemsController shopUIController = GameObject.Find("0_Panel_Shop").GetComponent<ClubUIJerseyItemsController>();
		if (shopUIController != null)
		{
			shopUIController.OpenInfoPopup(nItemId);
		}
	}
}
