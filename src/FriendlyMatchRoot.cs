/*
 * Fills the friendly-match popup. The left panel always shows the local user's own info, the right
 * panel is either cleared or filled with a chosen opponent, and the center panel is reset. Both
 * entry points also ask the shared friend manager to add friends to its friendly-match list if
 * that list has not started yet. The overload that takes an opponent also looks that opponent up
 * in the friend list by CSN. If a match is found, it shows the head-to-head record and selects
 * that friend in the manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendlyMatchRoot : MonoBehaviour {
    /// <summary>
    /// 친선 대결 시작시 왼쪽 사용자의 정보
    /// </summary>
    public FriendlyMatchUserInfo leftUserInfo;
    public FriendlyMatchUserInfo rightUserInfo;
    public FriendlyMatchTopInfo topInfo;
    public FriendlyMatchCenterInfo centerInfo;

    // Use this for initialization
    void Start () {
    
    }
	
	// Update is called once per frame
	void Update () {
    
    }

    /// <summary>
    /// 초기 창 로딩시, 나와 친선 대결을 펼칠 상대방을 선택하소서.
    /// </summary>
    public void InitializeFriendlyPopup() {
        UserInfo userInfo = Singleton<UserManager>.UniqueInstance.GetUserInfo();
        leftUserInfo.InitLabel(userInfo);
        rightUserInfo.InitLabel();

        centerInfo.SetFriendlyCenterInfo();

        FriendInfoMgr friendInfoMgr = FriendInfoMgr.instance;
        if (friendInfoMgr != null) {
            if (!friendInfoMgr.customDragPanelFriendlyMatch.IsStart)
                friendInfoMgr.FriendlyMatchAddFriend(true);
        }
    }

    public void InitializeFriendlyPopup(UserInfo uInfo) {
        UserInfo userInfo = Singleton<UserManager>.UniqueInstance.GetUserInfo();
        leftUserInfo.InitLabel(userInfo);
        rightUserInfo.InitLabel(uInfo);

        centerInfo.SetFriendlyCenterInfo();

        FriendInfoMgr friendInfoMgr = FriendInfoMgr.instance;
        if (friendInfoMgr != null) {
            if (!friendInfoMgr.customDragPanelFriendlyMatch.IsStart)
                friendInfoMgr.FriendlyMatchAddFriend(true);
        }

        List<FriendInfo> friendList = Singleton<UserManager>.UniqueInstance.Friends;
        FriendInfo selectFriend = null;
        for (int i = 0; i < friendList.Count; i++) {
            // The linear search stops at the first friend with the same CSN. If none matches, the
            // top record and selection are left untouched, but the auto flag below is still set.
            if (uInfo.CSN == friendList[i].m_nCSN) {
                selectFriend = friendList[i];
                break;
            }
        }
        Singleton<UserManager>.UniqueInstance.bFriendlyMatchAutoFlag = true;

        if (selectFriend != null) {
            topInfo.SetFriendMatchInfo(selectFriend.m_nWinCount, selectFriend.m_nLoseCount, selectFriend.m_sRecentMatches);
            friendInfoMgr.SelectFriendInfo(selectFriend.m_nCSN);
        }
    }
}
