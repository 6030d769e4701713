/*
 * Fills one item slot from an item id and a quantity. It looks up the shop's item info and hides
 * the slot when there is none. Jerseys and emblems are drawn into the texture; other items use the
 * sprite. Cash and point items pick their sprite from quantity thresholds in two parallel tables,
 * and their label shows the formatted quantity with a table string instead of the item name.
 */
using UnityEngine;

public class ItemTextureSetter : MonoBehaviour 
{
    /// <summary>
    /// Quantity thresholds: row 0 is POINT and row 1 is CASH, matching the enum values cast to int.
    /// Each row must be ascending because SetItemImage scans it from the end.
    /// </summary>
    private int[ , ] aValues = new int[ , ] {{ 20000, 450000 }, { 10, 25 }};
    /// <summary>
    /// Sprite names parallel to aValues: the same row and column give the sprite for that
    /// threshold.
    /// </summary>
    private string[ , ] aSpriteNames = new string[ , ] { { "point3", "point4" }, { "cash1", "cash2" } };
    /// <summary>
    /// The enum values index the rows of both tables, so their order must match the row order.
    /// </summary>
    private enum E_VALUE_TYPE
    {
        POINT,
        CASH,
    };

    public UITexture textureItem;
    public UISprite spriteItem;
    public UILabel labelItemName;
    
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void InitInfo(int _nItemID, int _nQuantity)
    {
        ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(_nItemID);
        if (itemInfo == null)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);
        if(itemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.JERSEY)
        {
            SmallJerseyUi.Build(textureItem, itemInfo.nJerseyEmblemId);
            spriteItem.gameObject.SetActive(false);
        }
        else if(itemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.EMBLEM)
        {
            SmallEmblemUi.Build(textureItem, itemInfo.nJerseyEmblemId);
            spriteItem.gameObject.SetActive(false);
        }
        else
        {
            // Cash and point items return early with their own quantity label, so the name label
            // code below never runs for them.
            if (itemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.CASH)
            {
                SetItemImage((int)E_VALUE_TYPE.CASH, _nQuantity);
                textureItem.gameObject.SetActive(false);
                labelItemName.text = _nQuantity.ToString("N0") + " " + StringTable.Get(70010003);
                return;
            }

            if (itemInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.POINT)
            {
                SetItemImage((int)E_VALUE_TYPE.POINT, _nQuantity);
                textureItem.gameObject.SetActive(false);
                labelItemName.text = _nQuantity.ToString("N0") + " " + StringTable.Get(70010002);
                return;
            }

            spriteItem.spriteName = itemInfo.sIconFileName;
            spriteItem.gameObject.SetActive(true);
            textureItem.gameObject.SetActive(false);
        }

        // For example, a quantity of 3 gives "Name x 3", while a quantity of 1 or less shows the
        // bare name.
        if (_nQuantity > 1)
        {
            labelItemName.text = StringTable.Get(itemInfo.nNameStringId) + " x " + _nQuantity; 
        }
        else
        {
            labelItemName.text = StringTable.Get(itemInfo.nNameStringId); 
        }

    }

    /// <summary>
    /// Walks the thresholds from highest to lowest and takes the first one not above the value. For
    /// CASH, 30 matches 25 and gives cash2, and 12 matches 10 and gives cash1. A value of 5 matches
    /// nothing, so the sprite is neither set nor activated.
    /// </summary>
    private void SetItemImage(int _nIdx, int _nValue)
    {
        for (int i = (aValues.GetLength(1) -1); i >= 0; --i) 
        {
            if (aValues[_nIdx,i] <= _nValue)
            {
                spriteItem.spriteName = aSpriteNames[_nIdx,i];
                spriteItem.gameObject.SetActive(true);
                break;
            }
        }
    }
}
