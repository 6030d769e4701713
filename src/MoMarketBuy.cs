/*
 * Calls Init on the serialized MoMarketBid reference once, in Start.
 */
using UnityEngine;

public class MoMarketBuy : MonoBehaviour
{
    [SerializeField]
    private MoMarketBid marketBid;

    void Start()
    {
        marketBid.Init();
    }
}
