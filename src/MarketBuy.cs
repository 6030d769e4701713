using UnityEngine;

/// <summary>
/// Starts the bid list when the buy screen starts.
/// </summary>
public class MarketBuy : MonoBehaviour
{
	public MarketBid marketBid;

	public MarketBuy() {}
	
	// Use this for initialization
	void Start ()
	{
		marketBid.Init();
	}
}
