/*
 * Shows either a countdown or a remaining-stock count for a limited item, and hides itself for
 * other items, which also stops its per-frame Update. SetLimitedInfo records the item id and end
 * date, and Update recomputes the label every frame from ServerTimer.Now.
 */
using UnityEngine;

public class ShopUIItemLimited : MonoBehaviour
{
	public GameObject				object_TimeLimited;
	public UILabel					label_TimeLimited;
	public GameObject				object_CountLimited;
	public UILabel					label_CountLimited;
	
	private int						nItemId; 
	private System.DateTime			stSaleEndDate;
	
	public void SetLimitedInfo(ItemInfo itemInfo)
	{
		if (itemInfo.IsLimitedItem())
		{
			gameObject.SetActive(true);
			
			nItemId = itemInfo.nItemId;
			
			if (itemInfo.IsTimeLimitedItem())
			{
				stSaleEndDate = itemInfo.pLimitedInfo.stSaleEndDate;
				
				object_TimeLimited.SetActive(true);
				object_CountLimited.SetActive(false);	
			}
			else
			{
				object_TimeLimited.SetActive(false);
				object_CountLimited.SetActive(true);	
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	void Update()
	{
		ItemInfo itemInfo = ShopManager.UniqueInstance.GetItemInfo(nItemId);
		if (itemInfo != null)
		{
			if (itemInfo.IsTimeLimitedItem())
			{
				System.TimeSpan stRemainTime = stSaleEndDate - ServerTimer.Now;
				// Whole days are shown on their own; otherwise the label reads
				// hours:minutes:seconds, with hours taken from TotalHours. Example: 1 day 3 h
				// reads "1 Day", and 5 h 7 min 9 s reads "5:07:09".
				if (stRemainTime.Days > 0)
				{
					label_TimeLimited.text = string.Format("{0} Day", stRemainTime.Days);
				}
				else
				{
					label_TimeLimited.text = string.Format("{0}:{1:00}:{2:00}", (int)stRemainTime.TotalHours, stRemainTime.Minutes, stRemainTime.Seconds);
				}
			}
			else
			{
				// Format string 200015 receives the remaining count first, then the total.
				label_CountLimited.text = string.Format(StringTable.UniqueInstance.GetString(200015), itemInfo.pLimitedInfo.nLimitedRemainCount, itemInfo.pLimitedInfo.nLimitedCount);
			}
		}
	}
}
