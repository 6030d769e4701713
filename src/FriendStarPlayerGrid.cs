using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Fills the friend star list: friends who are free first, then those on cooldown.
/// </summary>
public class FriendStarPlayerGrid : MonoBehaviour {

	[SerializeField]
    GameObject Master;

    [SerializeField]
    UIScrollBar scrollFriend;
    System.DateTime dtLastUpdate;


    [SerializeField]
    UIDraggablePanel2 customDragPanelPvEFriendPlayer;

    private List<GameObject> lGameObject = new List<GameObject>();
    /// <summary>
    /// Unused by the shown code.
    /// </summary>
    private const int COUNT_PER_PAGE = 30;


	void Start () 
	{
        dtLastUpdate = ServerTimer.Now;

        InsertFriend();
        scrollFriend.ForceUpdate();
	}


    // 쿨타임이 있는 친구와 없는 친구를 구분하고
    // 쿨타임이 없는 경우 능력치 순으로 정렬 후 listItem에 넣어줌
    // 쿨타임이 있는 경우 시간이 적게출 순으로 정렬 후 listItem에 넣어줌
    private void InsertFriend()
    {
        // 친구 정보 받아옴
        List<FriendInfo> lFriendInfo = Singleton<UserManager>.UniqueInstance.Friends;
        // 쿨타임이 없는 친구 리스트
        List<FriendInfo> lCooldown = new List<FriendInfo>();
        // 쿨타임이 있는 친구 리스트
        List<FriendInfo> lWaitCooldown = new List<FriendInfo>();

        for (int i = 0; i < lFriendInfo.Count; ++i)
        {
            // 현재 시간
            System.DateTime cur_Time = ServerTimer.Now.ToUniversalTime();

            // 친구의 쿨타임이 있는 시간
            System.DateTime friend_Time = Util.ToCSharpTime(lFriendInfo[i].m_nPVEFriendPlayerCool);

            System.TimeSpan fTimeCool = friend_Time - cur_Time;

            // 쿨타임이 존재하는지 확인
            if (lFriendInfo[i].m_nPVEFriendPlayerCool != 0 && fTimeCool.TotalSeconds > 0.0)
            {
                lWaitCooldown.Add(lFriendInfo[i]);
            }
            // 쿨타임이 없는 경우
            else
            {
                lCooldown.Add(lFriendInfo[i]);
            }
        }

        List<FriendInfo> lOrderbyPS = new List<FriendInfo>();

        // 쿨타임이 없는 경우 능력치 순으로 정렬
        lCooldown.Sort(delegate(FriendInfo first, FriendInfo second)
            {
                // Free friends are ordered strongest first by reversing the comparison.
                return first.m_starPlayer.m_nStats.CompareTo(second.m_starPlayer.m_nStats) * -1;
            });

        lOrderbyPS.AddRange(lCooldown);

        // 쿨타임이 있는 경우 시간으로 정렬 
        lWaitCooldown.Sort(delegate(FriendInfo mine, FriendInfo other)
            {
                // 쿨타임이 있는 시간
                System.DateTime mine_Time = Util.ToCSharpTime(mine.m_nPVEFriendPlayerCool);
                System.DateTime other_Time = Util.ToCSharpTime(other.m_nPVEFriendPlayerCool);

                // 현재 시간
                System.DateTime cur_Time = ServerTimer.Now.ToUniversalTime();

                System.TimeSpan fMineCool = mine_Time - cur_Time;
                System.TimeSpan fOtherCool = other_Time - cur_Time;

                // 내가 남은 시간이 많을때
                if (fMineCool.TotalSeconds > fOtherCool.TotalSeconds)
                {
                    return 1;
                }

                if (fMineCool.TotalSeconds == fOtherCool.TotalSeconds)
                {
                    return 0;
                }

                return -1;
            });



        lOrderbyPS.AddRange(lWaitCooldown);

        // The panel builds rows lazily and reuses them, calling back with the row and its index
        // into lOrderbyPS.
        customDragPanelPvEFriendPlayer.Init(lOrderbyPS.Count, delegate(UIListItem item, int index)
        {
            FriendStarItem cItem = item.Target.GetComponent<FriendStarItem>();

            if (cItem != null)
            {
                cItem.Master = Master;
                cItem.SetFriendInfo(lOrderbyPS[index]);
            }
        });
    }
}
