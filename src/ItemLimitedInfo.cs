/*
 * Holds the sale limits for one shop item, read from a packet in a fixed order: the time-limited
 * flag, the sale start, the sale end, the limited count and the remaining count.
 */
using UnityEngine;
using System;

public class ItemLimitedInfo
{
    public bool fTimeLimitedItem;
    public DateTime stSaleStartDate;
    public DateTime stSaleEndDate;
    public int nLimitedCount;
    public int nLimitedRemainCount;

    public ItemLimitedInfo()
    {
        fTimeLimitedItem = false;
        stSaleStartDate = DateTime.Now;
        stSaleEndDate = DateTime.Now;
    }

    public void DecodeFrom(NetworkModule.InPacket iPacket)
    {
        fTimeLimitedItem = iPacket.DecodeBoolean();
        stSaleStartDate = iPacket.DecodeDateTime(true);
        stSaleEndDate = iPacket.DecodeDateTime(true);
        nLimitedCount = (int)iPacket.Decode4();
        nLimitedRemainCount = (int)iPacket.Decode4();
    }

    /// <summary>
    /// Both bounds are inclusive and are compared with server time, not device time. Items without
    /// a time limit always pass this check.
    /// </summary>
    public bool CanBuyTimeLimitedItem()
    {
        if (fTimeLimitedItem) {
            return stSaleStartDate <= ServerTimer.Now && ServerTimer.Now <= stSaleEndDate;
        }
        else {
            return true;
        }
    }
}
