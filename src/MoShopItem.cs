/*
 * Shop tile for one item. InitShopItem fills the name, description, price, tag, icon, limited-sale
 * info and event bonus, and Update refreshes the limited countdown every frame. A click opens a
 * buy popup through MoShopUIController when the item has no sale info id. Otherwise it records the
 * amount and currency with two tracking calls and starts the store purchase for that id.
 */
using UnityEngine;

public class MoShopItem : MonoBehaviour
{
	public UILabel				label_Name;
	public UILabel				label_desc;
	public UISprite				spriteSelected;

	public ShopItemTag			tag;
	public ShopItemPrice		itemPrice;
	public ShopItemLimited		limited;
	public ShopItemEventBonus	eventBonus;
	public UITexture			itemTexture;

	private int nItemId;

	[System.Serializable]
	public class ShopItemTag
	{
		public GameObject	go;
		public UISprite		bg;
		public UILabel		label_tag;

		public void SetTag(ItemInfo itemInfo)
		{
			string strImg		= string.Empty;
			int tagStringId		= 0;

			if (itemInfo.GetTagInfo(ref strImg, ref tagStringId))
			{
				go.SetActive(true);
				bg.spriteName			= strImg;
				label_tag.stringId		= tagStringId;
			}
			else
			{
				go.SetActive(false);
			}
		}
	}

	[System.Serializable]
	public class ShopItemPrice
	{
		public HorizontalLayout priceLayout;
		public GameObject		goDiscount;			// 할인인 경우	활성화
		public UILabel			labelCompleted;		// 구매완료 / 이미 보유하고 있음
		public UILabel			labelPrice;			// 정가
		public UILabel			labelDiscountPrice;	// 할인가
		public UILabel			labelDiscountPercent;
		public UISprite			spriteType;

		// 구매완료임
		public bool PurchaseCompleted
		{
			get
			{
				return labelCompleted.gameObject.activeSelf;
			}
		}

		public void SetPrice(ItemInfo itemInfo)
		{
			// An owned jersey or emblem shows the completed label in place of any price.
			if (CheckPurchaseCompleted(itemInfo))
				return; // 구매완료임

			spriteType.spriteName = itemInfo.GetCostTypeSpriteName();
			spriteType.MakePixelPerfect();

			if (itemInfo.IsDiscountItem())
			{
				goDiscount.SetActive(true);

				labelPrice.text				= itemInfo.nPrice.ToString("N0");
				labelDiscountPrice.text		= itemInfo.GetCost().ToString("N0");
				labelDiscountPercent.text	= string.Format("{0}%", itemInfo.nDiscountPercentage);

				// A discounted price is left-aligned at x -140; a normal price is centred at 0.
				priceLayout.transform.localPosition = new Vector3(-140, 0, 0);
				priceLayout.pivot = UIWidget.Pivot.Left;
				priceLayout.Reposition();
			}
			else
			{
				if (itemInfo.ePriceType == ItemInfo.E_PRICE_TYPE.REAL_MONEY)
				{
					// Language option 3 shows aRealMoneyPrice[1] with no decimals, e.g. 149; other
					// languages show aRealMoneyPrice[0] with two decimals, e.g. 4.99.
					int bLanguage = Singleton<UserManager>.UniqueInstance.optionManager.GetOption(option.E_TYPE.LANGUAGE);
					if(bLanguage == 3)//English:2, Thai:3
						labelPrice.text = itemInfo.aRealMoneyPrice[1].ToString("N0");
					else
						labelPrice.text = itemInfo.aRealMoneyPrice[0].ToString("F2");
				}
				else
				{
					labelPrice.text				= itemInfo.nPrice.ToString("N0");
				}
				goDiscount.SetActive(false);

				priceLayout.transform.localPosition = new Vector3(0, 0, 0);
				priceLayout.pivot = UIWidget.Pivot.Center;
				priceLayout.Reposition();
			}
		}

		private bool CheckPurchaseCompleted(ItemInfo itemInfo)
		{
			if (itemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.JERSEY) //유니폼
			{
				bool bOn = Singleton<UserManager>.UniqueInstance.HasJersey(itemInfo.nJerseyEmblemId);
				if (bOn)
				{
					labelCompleted.gameObject.SetActive(true);
					priceLayout.gameObject.SetActive(false);
					goDiscount.SetActive(false);
					return true;
				}
			}
			else if (itemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.EMBLEM) //앰블럼
			{
				bool bOn = Singleton<UserManager>.UniqueInstance.HasEmblem(itemInfo.nJerseyEmblemId);
				if (bOn)
				{
					labelCompleted.gameObject.SetActive(true);
					priceLayout.gameObject.SetActive(false);
					goDiscount.SetActive(false);
					return true;
				}
			}
			
			// Categories other than jersey and emblem always count as not purchased.
			labelCompleted.gameObject.SetActive(false);
			priceLayout.gameObject.SetActive(true);
			return false;
		}
	}

	[System.Serializable]
	public class ShopItemLimited
	{
		public GameObject	go;
		public UISprite		spriteTime;
		public UILabel		labelLimited;
		private int			nItemId;
		private System.DateTime stSaleEndDate;

		/// <summary>
		/// Stores the id, plus the end date for time-limited items, so UpdateUI can redraw the
		/// label every frame.
		/// </summary>
		public void SetLimited(ItemInfo itemInfo)
		{
			if (itemInfo.IsLimitedItem())
			{
				go.SetActive(true);
				nItemId		= itemInfo.nItemId;

				if (itemInfo.IsTimeLimitedItem())
				{
					stSaleEndDate = itemInfo.pLimitedInfo.stSaleEndDate;
					spriteTime.gameObject.SetActive(true);
				}
				else
				{
					spriteTime.gameObject.SetActive(false);
				}
			}
			else
			{
				go.SetActive(false);
			}
		}

		public void UpdateUI()
		{
			// Stays 0 until a limited item has been set, so such tiles skip the lookup.
			if (nItemId == 0)
				return;

			ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(nItemId);
			if (itemInfo != null)
			{
				if (itemInfo.IsTimeLimitedItem())
				{
					System.TimeSpan	ts = (stSaleEndDate - ServerTimer.Now);

					// Time left of 2 days 3 hours shows "2 Day"; 5 h 7 min 9 s shows "5:07:09",
					// with hours past 23 not wrapped.
					if (ts.Days > 0)
					{
						labelLimited.text = string.Format("{0} Day", ts.Days);
					}
					else
					{
						labelLimited.text = string.Format("{0}:{1:00}:{2:00}", ((int)ts.TotalHours), ts.Minutes, ts.Seconds);
					}
				}
				else
				{
					// Count-limited items show the remaining count over the total.
					labelLimited.text = string.Format("{0}/{1} remain", itemInfo.pLimitedInfo.nLimitedRemainCount, itemInfo.pLimitedInfo.nLimitedCount);
				}
			}
		}
	}

	[System.Serializable]
	public class ShopItemEventBonus
	{
		public GameObject	go;
		public UILabel		labelPercent;

		/// <summary>
		/// Shown only for event-sale items priced in real money, and the percent label uses nPrice.
		/// </summary>
		public void SetEventBonus(ItemInfo itemInfo)
		{
			if (itemInfo.eSaleType == ItemInfo.E_SALE_TYPE.EVENT && itemInfo.ePriceType == ItemInfo.E_PRICE_TYPE.REAL_MONEY)
			{
				labelPercent.text = string.Format("{0}%", itemInfo.nPrice);
				go.SetActive(true);
			}
			else
			{
				go.SetActive(false);
			}
		}
	}

	public void InitShopItem(int _itemId)
	{
		// Unknown ids give null, which InitShopItem ignores, leaving the tile unchanged.
		InitShopItem(Singleton<ShopManager>.UniqueInstance.GetItemInfo(_itemId));
	}

	/// <summary>
	/// 초기화 매개변수
	/// </summary>
	/// <param name="itemInfo"></param>
	public void InitShopItem(ItemInfo itemInfo)
	{
		if (itemInfo != null)
		{
			nItemId				= itemInfo.nItemId;

			// Tiles inside a MoUITable get a 330-wide name, others 470, and overlong names are cut
			// with "...".
			label_Name.lineWidth = transform.parent.GetComponent<MoUITable>() ? 330 : 470;
			UILabelExtension.ShortenText(label_Name, Singleton<StringTable>.UniqueInstance.GetString(itemInfo.nNameStringId), "...");
			label_desc.stringId	= itemInfo.nShortDescStringId;

			itemPrice.SetPrice(itemInfo);
			tag.SetTag(itemInfo);

			InitItemIcon(itemInfo);

			limited.SetLimited(itemInfo);
			eventBonus.SetEventBonus(itemInfo);
		}
	}

	public void InitItemIcon(ItemInfo itemInfo)
	{
		// Hidden before each build; each category sets its own display scale, and the builders get
		// no callback here.
		itemTexture.gameObject.SetActive(false);
		if (itemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.JERSEY)
		{
			SmallJerseyUi.Build(itemTexture, itemInfo.nJerseyEmblemId);
			itemTexture.transform.localScale = new Vector3(133.4f, 145, 1);
		}
		else if (itemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.EMBLEM)
		{
			LargeEmblemUi.Build(itemTexture, itemInfo.nJerseyEmblemId);
			itemTexture.transform.localScale = new Vector3(145, 145, 1);
		}
		else 
		{
			MoItemUi.Build(itemTexture, itemInfo.nItemId);
			itemTexture.transform.localScale = new Vector3(128, 128, 1);
		}
	}

	public void UpdateJerseyUI()
	{
		// Re-runs the whole setup with the stored id, so the owned check is evaluated again, e.g.
		// after a jersey is bought.
		InitShopItem(nItemId);
	}

	void Update()
	{
		limited.UpdateUI();
	}

	void OnPress(bool bPressed)
	{
		spriteSelected.gameObject.SetActive(bPressed);
	}

	void OnClick()
	{
		// Owned jerseys and emblems ignore clicks.
		if (itemPrice.PurchaseCompleted)
			return;

		ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(nItemId);
		if (itemInfo == null)
			return;

		if (string.IsNullOrEmpty(itemInfo.sSaleInfoId))	//일반 캐쉬 구입이 아닌 경우
		{
			MoShopUIController pUIController = FindObjectOfType(typeof(MoShopUIController)) as MoShopUIController;
			if(pUIController == null)
			{
				F1Logger.Logger.LogWarning("MoShopUIController is not found");
				return;
			}
			// Packages and player card items use the list popup; everything else uses the plain
			// buy popup.
			if (itemInfo.eItemCode == ItemCode.E_CODE.PACKAGE || Singleton<PlayerCardManager>.UniqueInstance.IsPlayerCardItem((int)itemInfo.eItemCode))
			{
				pUIController.buyPopupList.InitItemInfo(nItemId);
			}
			else
			{
				pUIController.buyPopup.InitItemInfo(nItemId);
			}
		}
		else
		{
			int bLanguage = Singleton<UserManager>.UniqueInstance.optionManager.GetOption(option.E_TYPE.LANGUAGE);
			string bCurrency = "";
			float bAmount = 0;
			// Language option 3 reports aRealMoneyPrice[1] as THB; all others report
			// aRealMoneyPrice[0] as USD.
			if(bLanguage == 3){
				bAmount = itemInfo.aRealMoneyPrice[1];
				bCurrency = "THB";
			}
			else{

				bAmount = itemInfo.aRealMoneyPrice[0];
				bCurrency = "USD";
			}
			Fiksu.UploadPurchase(Fiksu.FiksuPurchaseEvent.EVENT1, bAmount, bCurrency);
			FFMobileManager.SendPatryTrackPayment(itemInfo.sSaleInfoId, bAmount, bCurrency, 1);
			// Both tracking calls run before the purchase is started with the sale info id.
			FFPurchaseController.UniqueInstance.BuyItem(itemInfo.sSaleInfoId);
		}
	}
}
