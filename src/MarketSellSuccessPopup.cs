/*
 * Fills in and shows the sale result popup with the player's role and last name looked up by id,
 * the selling price, the total, and the commission as a negative amount. SetData gets the regular
 * commission from the manager. If the passed commission is smaller and the active sales-commission
 * events add up to a nonzero percent, the commission row shows the regular amount and an event row
 * shows the charged amount and the percent. Otherwise the event row is hidden and the passed
 * commission is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MarketSellSuccessPopup : MonoBehaviour
{
    [Serializable]
    public class SellPopupPrice
    {
        public HorizontalLayout layout;
        public UILabel priceLabel;

        /// <summary>
        /// N0 adds group separators and drops decimals, so 1234567 becomes 1,234,567 in a culture
        /// that uses commas. The layout then repositions for the new label width.
        /// </summary>
        public void Set(int _price)
        {
            priceLabel.text = _price.ToString("N0");
            layout.repositionNow = true;
        }
    }

    public HorizontalLayout playerLayout;
    public UIRole pos;
    public UILabel playerName;

    public SellPopupPrice sellingPrice;
    public SellPopupPrice commission;
    public SellPopupPrice totalPrice;

    public GameObject goEvent;

    public UILabel eventPercent;
    public UILabel eventCommission;
    public TooltipColumn eventTooltip;

    void Start()
    {
        // The tooltip starts with -30 in the format; SetData replaces this with the negated event
        // percent when an event applies.
        eventTooltip.SetTooltipData(string.Format(
            Singleton<StringTable>.UniqueInstance.GetString(91001040),
            -30));
    }

    public void SetData(market.E_TYPE marketType, int _playerId, int _sellPrice, int _totalPrice, int _commission)
    {
        TFPlayer player = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(_playerId);
        if (player != null)
        {
            pos.Set((Position)player.caConstAttr.nPreferPosition1);
            playerName.text = player.caConstAttr.sLastName;
            playerLayout.repositionNow = true;
        }

        sellingPrice.Set(_sellPrice);
        totalPrice.Set(_totalPrice);

        bool isEvent = false;

        int percent = 0;

        int commi = Singleton<MarketManager>.UniqueInstance.GetCommission(_sellPrice, marketType);

        // Example: a regular commission of 100, a charged commission of 70, and events of 20 and
        // 10 give a percent of 30. The tooltip then shows -30.
        if (_commission < commi)
        {
            List<TFEvent> TFEventList = Singleton<TFEventManager>.UniqueInstance.
                GetActiveEventList(TFEvent.TFEventType.TFEvent_SalesCommission);
            foreach (TFEvent ev in TFEventList)
            {
                percent += ev.arg0;
            }

            if (percent != 0)
            {
                isEvent = true;
            }
        }

        if (isEvent == true)
        {
            commission.Set(commi * (-1));

            goEvent.SetActive(true);
            eventCommission.text = "-" + _commission.ToString("N0");
            eventPercent.text = percent.ToString() + "%";
            eventTooltip.SetTooltipData(string.Format(
            Singleton<StringTable>.UniqueInstance.GetString(91001040),
                -1 * percent));
        }
        else
        {
            goEvent.SetActive(false);
            commission.Set(_commission * (-1));
        }

        gameObject.SetActive(true);
    }
}
