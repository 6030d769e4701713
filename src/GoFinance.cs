/*
 * Navigation button that refreshes its exclamation mark once a second, starting immediately, and
 * shows it while the finance info reports that not every sponsor contract is made.
 */
using UnityEngine;

public class GoFinance : NavigationButton
{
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
            objectExcalmationMark.SetActive(!Singleton<UserManager>.UniqueInstance.financeInfo.IsAllSponsorContract());
        }
    }
}
