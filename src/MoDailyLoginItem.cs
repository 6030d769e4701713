/*
 * Fills one day cell of a daily login reward list. InitDailyItem shows the day number, looks up
 * that day's reward through DailyLoginManager, and hands the reward's type, ID and quantity to
 * SetDailyReward, which writes the name label and picks an icon. Item rewards use shop data and
 * InitItemIcon, while point and cash rewards pick a tiered sprite from the two parallel tables.
 * The received state then toggles the complete mark and the scale tween.
 */
using UnityEngine;

public class MoDailyLoginItem : MonoBehaviour {
    
    [SerializeField]
    private UILabel labelDay;
    [SerializeField]
    private UILabel labelItemName;
    [SerializeField]
    private UITexture texItem;
    [SerializeField]
    private UISprite spriteCompleteMark;
    [SerializeField]
    private TweenScale tweenScale;
    
    /// <summary>
    /// Row 0 holds point thresholds and row 1 holds cash thresholds, indexed by E_DAILY_REWARD.
    /// Each cell pairs with the sprite name in the same cell of aSpriteNames, so both tables must
    /// keep the same shape and ascending order.
    /// </summary>
    private readonly int[,] aValues = { { 1000, 3000, 5000, 10000 }, { 10, 30, 50, 100 } };
    private readonly string[,] aSpriteNames = { { "point1", "point2", "point3", "point4" }, { "cash1", "cash2", "cash3", "cash4" } };
    private enum E_DAILY_REWARD {POINT = 0, CASH} 
    
    void Start() {}
    void Update() {}

    /// <summary>
    /// _eType is cast to Constant.E_DAILY_STATUS, and a value matching no case leaves the mark and
    /// tween as they were. If no reward data exists for the day, only the day label is updated.
    /// </summary>
    public void InitDailyItem(ushort _nDay, int _eType)
    {
        labelDay.text = _nDay.ToString();
        DailyLoginRewardData data = DailyLoginManager.UniqueInstance.GetDailyLoginReward(_nDay);
        if (data == null)
        {
            F1Logger.Logger.LogWarning("DailyLoginItem - TFDailyLoginItem is NULL! ");
            return;
        }
        SetDailyReward(data.nItemType, data.nItemID, data.nQuantity);
        
        switch ((Constant.E_DAILY_STATUS)_eType)
        {
            // 이미 보상을 받은 상태.
            case Constant.E_DAILY_STATUS.ALREADY_RECEIVE:
                tweenScale.enabled = false;
                spriteCompleteMark.gameObject.SetActive(true);
                break;
            // 오늘 보상을 받을 수 있는 상태.
            case Constant.E_DAILY_STATUS.TODAY_RECEIVE:
                tweenScale.enabled = true;
                spriteCompleteMark.gameObject.SetActive(true);
                break;
            // 아직 보상을 받을 수 없는 상태.
            case Constant.E_DAILY_STATUS.YET_RECEIVE:
                // YET_RECEIVE hides the mark but leaves tweenScale in whatever state it already
                // had.
                spriteCompleteMark.gameObject.SetActive(false);
                break;
        }
    }
    
    private void SetDailyReward(int _nType, int _nItemID, int _nQuantity)
    {
        // The icon texture is hidden first. A gift type matching no case, or an item missing from
        // the shop, leaves it hidden and the name label unchanged.
        texItem.gameObject.SetActive(false);
        switch ((Constant.GIFT_TYPE)_nType)
        {
            case Constant.GIFT_TYPE.E_GIFT_TYPE_ITEM: 
                ItemInfo itemInfo = ShopManager.UniqueInstance.GetItemInfo(_nItemID);
                if (itemInfo == null)
                {
                    F1Logger.Logger.LogWarning("DailyLoginItem - ItemInfo is NULL! ");
                    return;
                }
                string strQuantity = string.Empty;
                // A quantity of 1 shows the bare name, while 3 gives the name followed by " x3".
                if (_nQuantity > 1)
                {
                    strQuantity = " x" + _nQuantity;
                }
                labelItemName.text = StringTable.Get(itemInfo.nNameStringId) + strQuantity;
                InitItemIcon(itemInfo);
                break;
            case Constant.GIFT_TYPE.E_GIFT_TYPE_POINT:
                // N0 adds group separators with no decimals, so 5000 shows as 5,000 in a culture
                // that uses commas.
                labelItemName.text = _nQuantity.ToString("N0") + " " + StringTable.Get(310001);
                SetDailyItemImage((int)E_DAILY_REWARD.POINT, _nQuantity);
                break;
            case Constant.GIFT_TYPE.E_GIFT_TYPE_CASH:
                labelItemName.text = _nQuantity.ToString("N0") + " " + StringTable.Get(310002);
                SetDailyItemImage((int)E_DAILY_REWARD.CASH, _nQuantity);
                break;
            case Constant.GIFT_TYPE.E_GIFT_TYPE_FP:
                labelItemName.text = _nQuantity.ToString("N0") + " " + StringTable.Get(310003);
                MoItemUi.Build(texItem, "i_fp_l");
                break;
        }
    }

    /// <summary>
    /// Walks the thresholds from the highest down and builds the first sprite whose threshold is at
    /// most the value. For 4000 points, 10000 and 5000 are too high and 3000 fits, so "point2" is
    /// used. A value below the smallest threshold, such as 500 points, builds no sprite.
    /// </summary>
    private void SetDailyItemImage(int _nIdx, int _nValue) {
        for (int i = aValues.GetLength(1) - 1; i >= 0; i--) {
            if (aValues[_nIdx, i] <= _nValue) {
                MoItemUi.Build(texItem, aSpriteNames[_nIdx, i]);
                break;
            }
        }
    }
    
    /// <summary>
    /// Jersey and emblem icons get a fixed local scale after they are built. Other categories are
    /// built by item ID and keep the texture's current scale.
    /// </summary>
    public void InitItemIcon(ItemInfo itemInfo) {
        if (itemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.JERSEY)
        {
            SmallJerseyUi.Build(texItem, itemInfo.nJerseyEmblemId);
            texItem.transform.localScale = new Vector3(133.4f, 145f, 1f);
        }
        else if (itemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.EMBLEM)
        {
            LargeEmblemUi.Build(texItem, itemInfo.nJerseyEmblemId);
            texItem.transform.localScale = new Vector3(145f, 145f, 1f);
        }
        else
        {            
            MoItemUi.Build(texItem, itemInfo.nItemId);
        }
	}
}
