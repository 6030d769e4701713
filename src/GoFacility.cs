/*
 * Navigation button that checks once a second, starting immediately. It shows the exclamation mark
 * while the count of facilities under construction is below GetAllFaciltyConstructCnt.
 */
using UnityEngine;

public class GoFacility : NavigationButton {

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
            TeamInfo info = Singleton<UserManager>.UniqueInstance.TeamInfo;
            bool bExist = info.GetConstructingFacilityCount() < info.GetAllFaciltyConstructCnt();
            objectExcalmationMark.SetActive(bExist);
        }
    }
}
