/*
 * Loads and shows another manager's schedule when Activate is called with that manager's info. It
 * shows a loading effect, hooks OnResponseSchedule to both the packet handler and
 * FriendLeagueInfo's event, and sends the request by CSN. The reply removes the effect and fills
 * the schedule manager as another user's data.
 */
using UnityEngine;

public class MoManagerInfoSchedule : MonoBehaviour
{
    [SerializeField]
    private MoPvPScheduleManager scheduleManager;

    private OtherManagerInfo info;

    public void Activate(OtherManagerInfo _info)
    {
        info = _info;

        scheduleManager.gameObject.SetActive(true);

        RequestSchedule();
    }

   private void RequestSchedule()
    {
        Util.LoadingEffect();

        Singleton<PacketHandler>.UniqueInstance.OnMgrInfoScheduleResultAction = OnResponseSchedule;
        // Removed again in OnDisable so a hidden panel stops receiving replies.
        FriendLeagueInfo.onResponseFriendSchedule += OnResponseSchedule;

        Singleton<OtherManager>.UniqueInstance.SendOtherScheduleInfo(info.UserInfo.CSN);
    }

    void OnDisable()
    {
        FriendLeagueInfo.onResponseFriendSchedule -= OnResponseSchedule;
    }

    void OnResponseSchedule()
    {
        Util.DeleteLoadingEffect();

        if (scheduleManager)
        {
            scheduleManager.SetData(Constant.PVP_RECEIVE_TYPE.RECEIVE_TYPE_OTHER);
        }
    }
}
