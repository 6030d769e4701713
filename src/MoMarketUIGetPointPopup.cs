/*
 * Shows the result of a market sale: the player's role and last name, the sale price, the
 * commission as a negative amount and the total. When the passed commission is below the one
 * MarketManager computes and the active commission events add up to a nonzero percentage, both the
 * full commission and the discounted one are shown.
 */
using UnityEngine;

public class MoMarketUIGetPointPopup : MonoBehaviour
{
	[SerializeField]
	HorizontalLayout playerLayout;

	[SerializeField]
	MoPreferedRole role;

	[SerializeField]
	UILabel playerName;

	[SerializeField]
	SellPopupPrice sellingPrice;

	[SerializeField]
	SellPopupPrice commission;

	[SerializeField]
	SellPopupPrice totalPrice;

	[SerializeField]
	GameObject goEvent;

	[SerializeField]
	UILabel eventPercent;

	[SerializeField]
	UILabel eventCommission;

	[System.Serializable]
	public class SellPopupPrice
	{
		public HorizontalLayout layout;
		public UILabel priceLabel;

		/// <summary>
		/// Formats with thousands separators and flags the layout to reposition, since the label
		/// width changes with the number.
		/// </summary>
		public void Set(int _price)
		{
			priceLabel.text = _price.ToString("N0");

			layout.repositionNow = true;
		}
	}

	public void SetData(market.E_TYPE marketType, int _playerId, int _sellPrice, int _totalPrice, int _commission)
	{
		TFPlayer player = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(_playerId);
		if (player != null) {
			role.SetPosition(player.GetPreferPosition());
			playerName.text = player.caConstAttr.sLastName;
			
			playerLayout.repositionNow = true;
		}
		sellingPrice.Set(_sellPrice);
		totalPrice.Set(_totalPrice);

		bool isFeeSale = false;
		int percent = 0;
		int commissionValue = Singleton<MarketManager>.UniqueInstance.GetCommission(_sellPrice, marketType);

		// Example: a sale of 1000 with a computed commission of 100, a passed commission of 80 and
		// events summing to 20 shows -100 in the commission row and -80 with 20% in the event row;
		// if the events sum to 0, only -80 is shown.
		if (_commission < commissionValue)
		{
			// 수수료 할인 이벤트여부 체크 함 해주자
			System.Collections.Generic.List<TFEvent> events = Singleton<TFEventManager>.UniqueInstance.GetActiveEventList(TFEvent.TFEventType.TFEvent_SalesCommission);
			foreach (TFEvent evt in events)
			{
				percent += evt.arg0;
			}

			if (percent != 0)
			{
				isFeeSale = true;
			}
		}

		if (isFeeSale == true)
		{
			commission.Set(commissionValue * -1);

			goEvent.SetActive(true);
			eventCommission.text = "-" + _commission.ToString("N0");
			eventPercent.text = percent.ToString() + "%";
		}
		else
		{
			goEvent.SetActive(false);
			commission.Set(_commission * -1);
		}
	}

}
