/*
 * Fills an item tile's texture and name label from the shop's item info. Jerseys, emblems and
 * ordinary items load an icon with TextureDownCallback, which turns the tile back on. Cash and
 * point rewards instead pick a sprite by amount and show the amount in place of a name.
 */
using UnityEngine;
using F1Logger;

public class MoItemTextureSetter : MonoBehaviour
{
	public UITexture				textureItem;
	public UILabel					labelItemName;

	/// <summary>
	/// Row 0 holds the point thresholds and row 1 the cash thresholds, matching aSpriteNames cell
	/// by cell.
	/// </summary>
	int[,] aValues						= new int[,] { { 20000, 450000 }, { 10, 25} };
	string[,] aSpriteNames				= new string[,] { {"point3" , "point4" }, { "cash1", "cash2" } };

	private enum E_VALUE_TYPE
	{
		POINT = 0,
		CASH,
	};

	// Use this for initialization
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update () 
	{
	
	}

	public void InitInfo( int _nItemID, int _nQuantity ){
		ItemInfo pInfo	= Singleton<ShopManager>.UniqueInstance.GetItemInfo(_nItemID);
		// An unknown item id hides the tile.
		if (pInfo == null)
		{
			gameObject.SetActive(false);
			return;	
		}

		if (pInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.JERSEY)
		{
			SmallJerseyUi.Build(textureItem, pInfo.nJerseyEmblemId, TextureDownCallback);
		}
		else if (pInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.EMBLEM)
		{
			SmallEmblemUi.Build(textureItem, pInfo.nJerseyEmblemId, TextureDownCallback);
		}
		else if (pInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.CASH)
		{
			SetDailyItemImage((int)E_VALUE_TYPE.CASH, _nQuantity);
			// Cash and point items return here so the name-and-quantity label below is skipped; N0
			// groups digits, e.g. 1500 gives "1,500".
			labelItemName.text = _nQuantity.ToString("N0") + " " + StringTable.Get(310002);
			return;	
		}
		else if (pInfo.eCategoryType == ItemInfo.E_CATEGORY_TYPE.POINT)
		{
			SetDailyItemImage((int)E_VALUE_TYPE.POINT, _nQuantity);
			labelItemName.text = _nQuantity.ToString("N0") + " " + StringTable.Get(310001);

			return;	
		}
		else
		{
			MoItemUi.Build(textureItem, pInfo.sIconFileName, TextureDownCallback);
		}

		// A quantity of 3 gives "Name x 3"; a quantity of 1 or less shows the bare name.
		if (_nQuantity > 1)
		{
			labelItemName.text = StringTable.Get(pInfo.nNameStringId) + " x " + _nQuantity; 
		}
		else
		{
			labelItemName.text = StringTable.Get(pInfo.nNameStringId);
		}

	}

	/// <summary>
	/// Scans the row from the highest threshold down and builds the first sprite the value reaches.
	/// Points of 500000 give "point4" and 30000 give "point3"; 100 reaches neither, so no sprite is
	/// requested.
	/// </summary>
	void SetDailyItemImage(int _nIdx, int _nValue){
		for (int i = aValues.GetLength(1) - 1; i >= 0; --i)
		{
			if (_nValue >= aValues[_nIdx, i])
			{
				MoItemUi.Build(textureItem, aSpriteNames [_nIdx, i], TextureDownCallback);
				break;
			}
		}
	}


	/// <summary>
	/// Reactivates the tile whatever the load result.
	/// </summary>
	void TextureDownCallback( bool _bOn )
	{
		gameObject.SetActive(true);
	}
}
