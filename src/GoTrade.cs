/*
 * Navigation button that polls every second and shows its exclamation mark while the market
 * manager reports expiring players, queried with argument 0.
 */
using UnityEngine;

public class GoTrade : NavigationButton {

    [SerializeField]
    private GameObject objectExcalmationMark;

    public override void Start()
    {
        base.Start();
        InvokeRepeating("_CheckExcalmationMark", 0, 1.0f);
    }

    private void _CheckExcalmationMark()
    {
        if (objectExcalmationMark != null)
        {
            objectExcalmationMark.SetActive(Singleton<MarketManager>.UniqueInstance.ExistExpirePlayer(0));
        }
    }
}
