/*
 * Navigation button that polls every second and shows its exclamation mark while unread news
 * exists. On click, it resets the news tab index to 0 before the base scene-change check runs.
 */
using UnityEngine;

public class GoNews : NavigationButton {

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
            objectExcalmationMark.SetActive(Singleton<UserManager>.UniqueInstance.NewsInfo.ExistNotReadNews());
        }
    }

    public override void OnClick()
    {
        Singleton<UserManager>.UniqueInstance.NewsInfo.gNewsTabIndex = 0;
        base.OnClick();
    }
}
