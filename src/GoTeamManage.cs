/*
 * Navigation button that, immediately and then every second, shows its exclamation mark whenever
 * the team info says it should.
 */
using UnityEngine;

public class GoTeamManage : NavigationButton {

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
            objectExcalmationMark.SetActive(info.IsShowExcalmationMark());
        }
    }
}
