/*
 * Renders one day cell of the daily-login reward grid. InitDailyItem shows the day number and
 * looks up that day's reward in DailyLoginManager. SetDailyReward then fills the name label and
 * the icon, and the status decides whether the completion mark and the scale tween are on. Point
 * and cash amounts pick one of four sprites from the parallel threshold and name tables; items use
 * their shop icon or a built jersey or emblem texture.
 */
using UnityEngine;

public class DailyLoginItem : MonoBehaviour {
	
	private enum E_DAILY_REWARD : int {
		POINT = 0,
		CASH
	}
	
	[SerializeField]
	private UILabel						labelDay;
	[SerializeField]
	private UILabel						labelItemName;
	[SerializeField]
	private UITexture					texItem;
	[SerializeField]
	private UISprite					spriteItem;
	[SerializeField]
	private UISprite					spriteCompleteMark;
	[SerializeField]
	private TweenScale					tweenScale;
	
	/// <summary>
	/// Rows are indexed by E_DAILY_REWARD (0 points, 1 cash) and hold ascending thresholds; each
	/// cell pairs with the same cell of aSpriteNames, so both tables must keep the same shape.
	/// </summary>
	private int[,] 						aValues = new int[,] {{ 1000, 3000,  5000, 10000},  
															  {   10,   30,    50,   100}}; 
	
	private string[,] 					aSpriteNames = new string[,] {{"point1", "point2", "point3", "point4"}, 
																	  {  "cash1",   "cash2",   "cash3",   "cash4"}}; 
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void InitDailyItem(ushort _nDay, int _eType) {
		
		labelDay.text = _nDay.ToString();
		
		DailyLoginRewardData 	rewardData	= MonoSingleton<DailyLoginManager>.UniqueInstance.GetDailyLoginReward(_nDay);
		// With no reward for this day the method stops here, so the mark and tween keep whatever
		// state they already had.
		if (rewardData == null)
		{
			F1Logger.Logger.LogWarning("DailyLoginItem - TFDailyLoginItem is NULL! ");
			return;
		}
		
		SetDailyReward(rewardData.nItemType, rewardData.nItemID, rewardData.nQuantity);
		
		// ALREADY_RECEIVE and TODAY_RECEIVE both show the mark and differ only in whether the
		// tween runs; YET_RECEIVE leaves the tween untouched, and any other value changes neither.
		switch ((Constant.E_DAILY_STATUS)_eType)
		{
		case Constant.E_DAILY_STATUS.ALREADY_RECEIVE:
			tweenScale.enabled = false;
			spriteCompleteMark.gameObject.SetActive(true);
			break;
		case Constant.E_DAILY_STATUS.TODAY_RECEIVE:
			tweenScale.enabled = true;
			spriteCompleteMark.gameObject.SetActive(true);
			break;
		case Constant.E_DAILY_STATUS.YET_RECEIVE:
			spriteCompleteMark.gameObject.SetActive(false);
			break;
		}
	}
	
	private void SetDailyReward(int _nType, int _nItemID, int _nQuantity)
	{
		// Hidden first so that only the jersey and emblem paths in InitItemIcon turn the texture
		// back on.
		texItem.gameObject.SetActive(false);
		
		switch ((Constant.GIFT_TYPE)_nType)
		{
		case Constant.GIFT_TYPE.E_GIFT_TYPE_ITEM:
			ItemInfo 			itemInfo	= Singleton<ShopManager>.UniqueInstance.GetItemInfo(_nItemID);
			if (itemInfo == null)
			{
				F1Logger.Logger.LogWarning("DailyLoginItem - ItemInfo is NULL! ");
				return;
			}
			string itemMount = string.Empty;
			// The count suffix appears only above one, e.g. quantity 3 gives " x3" after the name
			// and quantity 1 the bare name.
			if (_nQuantity > 1)
				itemMount = " x" + _nQuantity;
			labelItemName.text = StringTable.Get(itemInfo.nNameStringId) + itemMount;
			InitItemIcon(itemInfo);
			break;
		case Constant.GIFT_TYPE.E_GIFT_TYPE_POINT:
			labelItemName.text = _nQuantity.ToString("N0") + " " + StringTable.Get(70010002);
			SetDailyItemImage((int)E_DAILY_REWARD.POINT, _nQuantity);
			break;
		case Constant.GIFT_TYPE.E_GIFT_TYPE_CASH:
			labelItemName.text = _nQuantity.ToString("N0") + " " + StringTable.Get(70010003);
			SetDailyItemImage((int)E_DAILY_REWARD.CASH, _nQuantity);
			break;
		case Constant.GIFT_TYPE.E_GIFT_TYPE_FP:
			labelItemName.text = _nQuantity.ToString("N0") + " " + StringTable.Get(70010004);
			spriteItem.spriteName = "i_fp";
			spriteItem.MakePixelPerfect();
			break;
		}
	}
	
	private void SetDailyItemImage(int _nIdx, int _nValue)
	{
		// Scans from the largest threshold down and keeps the first one not above the value: 4000
		// points fails 10000 and 5000, matches 3000 and gives point2. A value under the smallest
		// threshold, such as 500 points, sets no sprite name.
		for (int j = aValues.GetLength(1) - 1; j >= 0; --j)
		{
			if (aValues[_nIdx, j] <= _nValue)
			{					
				spriteItem.spriteName = aSpriteNames[_nIdx, j];
				break;
			}
		}
	}
	
	public void InitItemIcon(ItemInfo itemInfo)
	{
		if (itemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.JERSEY)
		{
			texItem.gameObject.SetActive(true);
			spriteItem.gameObject.SetActive(false);
			SmallJerseyUi.Build (texItem, itemInfo.nJerseyEmblemId);
			texItem.transform.localScale = new Vector3 (133.4f, 145f, 1f);
		}
		else if (itemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.EMBLEM)
		{
			texItem.gameObject.SetActive(true);
			spriteItem.gameObject.SetActive(false);
			LargeEmblemUi.Build (texItem, itemInfo.nJerseyEmblemId);
			texItem.transform.localScale = new Vector3 (128f, 128f, 1f);
		}
		else
		{
			spriteItem.spriteName = itemInfo.sIconFileName;
		}
	}
}
