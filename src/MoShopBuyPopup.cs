/*
 * Buy popup for one shop item. InitItemInfo shows the popup, fills it through the virtual
 * RefreshItemInfo and builds the quantity rows; each row calls RefreshItemInfo again when it is
 * selected, which updates nItemId. OnClickBuyButton then buys whatever nItemId holds at that
 * moment.
 */
using UnityEngine;

public class MoShopBuyPopup : MonoBehaviour
{
	public MoShopItem				uiItem;
	public UILabel					labelFunction;
	public UILabel					labelExpirationDate;	// 유효기간
	public MoShopBuyCountCheck[]	countCheck;
	public VerticalLayout			countLayout;			// 구매 수량(AP 추가/VIDEO) 세로 나열 Layout
	public ShopBuyPopupCost			popupCost;				// 비용(가격/할인)

	/// <summary>
	/// Id of the variant currently shown; the buy button acts on this id.
	/// </summary>
	protected int nItemId;	// 선택된 itemID

	[System.Serializable]
	public class ShopBuyPopupCost
	{
		public GameObject	object_cost;				// 할인이 아닌 경우에 활성화
		public UISprite		sprite_costType;			// 할인이 아닌 경우 가격 타입 Icon Sprite
		public UILabel		label_cost;					// 할인이 아닌 경우 가격

		public GameObject	object_cost_discount;		// 할인인 경우에 활성화
		public UISprite[]	sprite_discount_costType;	// 할인인 경우 정가 타입 Icon Sprite
		public UILabel		label_discount_cost;		// 할인인 경우 정가
		public UILabel		label_discount_discount;	// 할인인 경우 할인가
		public UILabel		label_discount_totalCost;	// 할인인 경우 할인가 합계
		public UILabel		label_discount_percentage;	// 할인인 경우 할인

		public void SetCost( ItemInfo _itemInfo )
		{
			// Only one of the two cost groups is active at a time.
			if( _itemInfo.IsDiscountItem() )
			{
				object_cost.SetActive( false );
				object_cost_discount.SetActive( true );

				// Every list-price icon gets the same currency sprite.
				for( int i = 0; i < sprite_discount_costType.Length; i++ )
				{
					sprite_discount_costType[ i ].spriteName = _itemInfo.GetCostTypeSpriteName();
					sprite_discount_costType[ i ].MakePixelPerfect();
				}

				// The list price comes from nPrice, and the total from GetCost.
				label_discount_cost.text		= _itemInfo.nPrice.ToString( "N0");
				label_discount_discount.text	= _itemInfo.GetDiscountCost().ToString( "N0");
				label_discount_totalCost.text	= _itemInfo.GetCost().ToString( "N0");

				label_discount_percentage.text	= string.Format( "{0}%", _itemInfo.nDiscountPercentage );
			}
			else
			{
				object_cost.SetActive( true );
				object_cost_discount.SetActive( false );

				sprite_costType.spriteName	= _itemInfo.GetCostTypeSpriteName();
				sprite_costType.MakePixelPerfect();

				label_cost.text				= _itemInfo.GetCost().ToString( "N0");
			}
		}
	}

	public virtual void InitItemInfo(int _nItemId)
	{
		nItemId		= _nItemId;

		ItemInfo pItemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(nItemId);
		// When no item info is found, nothing changes and the popup keeps its current state.
		if (pItemInfo != null)
		{
			gameObject.SetActive(true);
			RefreshItemInfo(nItemId);
			SetCheckBox(pItemInfo);
		}
	}
	
	public virtual void RefreshItemInfo(int _nItemId)
	{
		nItemId		= _nItemId;

		ItemInfo pItemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(nItemId);
		if (pItemInfo != null)
		{
			uiItem.InitShopItem(pItemInfo);
			labelFunction.stringId = pItemInfo.nLongDescStringId;

			// Descriptions longer than six lines sit 10 units higher: 7 lines place the label at y
			// 212, and 6 lines at 202.
			string[] aStrList	= labelFunction.text.Split('\n');
			if (aStrList != null && aStrList.Length > 6)
			{
				labelFunction.transform.localPosition = new Vector3(18, 212, -1);
			}
			else
			{
				labelFunction.transform.localPosition = new Vector3(18, 202, -1);
			}

			// Prints the use period as two dates in year/month/day form joined by " ~ ".
			labelExpirationDate.text = string.Format("{0:yyyy/MM/dd} ~ {1:yyyy/MM/dd}", pItemInfo.stUseStartDate, pItemInfo.stUseEndDate);
			popupCost.SetCost( pItemInfo );
		}
	}

	private void SetCheckBox(ItemInfo pItemInfo)
	{
		System.Collections.Generic.List<ItemInfo>		aShopItemInfo = new System.Collections.Generic.List<ItemInfo>();
		// A limited item is offered only on its own. Other items list every non-limited item that
		// shares their category, item code and priority, as separate quantity options.
		if (pItemInfo.IsLimitedItem())
		{
			aShopItemInfo.Add(pItemInfo);
		}
		else
		{
			foreach (var Value in Singleton<ShopManager>.UniqueInstance.m_mItemInfo)
			{
				ItemInfo pSameInfo = Value.Value;
				if (pSameInfo.IsLimitedItem() == false)
				{
					if (pSameInfo.eCategoryType == pItemInfo.eCategoryType && pSameInfo.eItemCode == pItemInfo.eItemCode && pSameInfo.nPriority == pItemInfo.nPriority)
					{
						aShopItemInfo.Add(pSameInfo);
					}
				}
			}
		}

		// Rows past the number of variants are hidden; variants past the number of rows are not
		// shown.
		for (int i = 0; i < countCheck.Length; ++i)
		{
			if (i < aShopItemInfo.Count)
			{
				countCheck[i].gameObject.SetActive(true);
				countCheck[i].Set(aShopItemInfo[i], this);
			}
			else
			{
				countCheck[i].gameObject.SetActive(false);
			}
		}

		// The first row starts checked, and the layout is repositioned so the visible rows close
		// up.
		countCheck[0].checkBox.isChecked = true;
		countLayout.Reposition();
	}

	void OnClickBuyButton()
	{
		ItemInfo pItemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(nItemId);
		if (pItemInfo != null)
		{
			ErrorCode.E_TYPE eResult = Singleton<ShopManager>.UniqueInstance.CanBuyItem(nItemId);
			// The code treats ITEM_ERROR_CODE_BEGIN from CanBuyItem as permission to buy; any
			// other code goes to the item's fail action.
			if (eResult == ErrorCode.E_TYPE.ITEM_ERROR_CODE_BEGIN)
			{
				string strExtraPopupName = pItemInfo.GetExtraPopupName();
				// An empty extra popup name means the buy request is sent straight to the server
				// with the item id.
				if (strExtraPopupName == string.Empty)
				{
					NetworkModule.OutPacket outPkt = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_BuyItem);
					outPkt.Encode4(nItemId);
					MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPkt, Protocol.EINTERCLIENT.NUM_IC);
				}
				else
				{
					// Otherwise the named prefab is loaded from Resources and handed the item id,
					// and this popup hides; SetItemId need not exist on it.
					GameObject extraPopupGO = Instantiate(Resources.Load(strExtraPopupName)) as GameObject;

					if (extraPopupGO != null)
					{
						extraPopupGO.SendMessage("SetItemId", nItemId, SendMessageOptions.DontRequireReceiver);
						gameObject.SetActive(false);
					}
					else
					{
						// If the instantiated object is not a GameObject, a no-info message is
						// shown.
						Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NO_INFO);
					}
				}
			}
			else
			{
				pItemInfo.BuyResultFailAction(eResult);
			}
		}
		else
		{
			Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NO_INFO);
		}
	}
}
