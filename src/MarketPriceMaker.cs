/*
 * Keeps a price field formatted. Each frame, text that differs from the last formatted string goes
 * through Util.GetOnlyNumber, and SetPrice writes it back with N0 group separators, e.g. 1234567
 * becomes 1,234,567 under an English culture.
 */
using UnityEngine;

public class MarketPriceMaker : MonoBehaviour
{
	public UIInput priceNum;
	
	UILabel _price;	
	string strPrice;

	public int Price
	{
		get { return GetInputPrice(); }
	}

	void Start()
	{
		Clear();
		priceNum.onSubmit = OnSubmitPrice;
	}

	void Update()
	{
		if (strPrice != priceNum.text) {
			OnSubmitPrice(priceNum.text);
		}
	}

	public void Clear()
	{
		SetPrice(0);
	}
	
	private void OnSubmitPrice(string inputString)
	{
		SetPrice(GetInputPrice());
	}

	public void SetPrice(int nPrice)
	{
		// Negative or int.MaxValue values restore the last accepted text, which also stops Update
		// from processing it again.
		if( nPrice < 0 || nPrice == int.MaxValue )
		{
			priceNum.text = strPrice;
			return;
		}

		string tempStr = nPrice.ToString("N0");
		priceNum.text = tempStr;
		strPrice = tempStr;
	}

	private int GetInputPrice()
	{
		if (string.IsNullOrEmpty(priceNum.text)) {
			return 0;
		}

		return Util.GetOnlyNumber(priceNum.text);
	}	
}
