/*
 * Keeps a local, name-filtered copy of UserManager's received invites and draws it in a recycled
 * drag panel. _initFriendList rebuilds that copy through AddNewStandby, which drops any entry
 * whose manager name does not contain searchName.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoFriendStandbyUI : MoFriendContentUI
{
	private List<CFriendInviteInfo> friendInviteList = new List<CFriendInviteInfo>();

    public override int _initFriendList()
	{
		friendInviteList.Clear();
		int nTotalCnt = Singleton<UserManager>.UniqueInstance.ReceiveInviteFriends.Count;

        for (int i = 0; i < nTotalCnt; i++)
        {
            var item = Singleton<UserManager>.UniqueInstance.ReceiveInviteFriends[i];
			AddNewStandby(item);
        }

		return friendInviteList.Count;
	}
	
    public override void CheckEmpty()
    {
		int nContentCnt = friendInviteList.Count;
		
		// 비어 있을 때
		if (0 == nContentCnt && string.IsNullOrEmpty(searchName))
		{
			// The empty view appears only when no search is active; an empty search result still
			// shows the list and its count.
			SetEmpty(true);
		}
		else
		{
			SetEmpty(false);
			
			// 하단UI 연결
			if (null != bottomUI)
			{
				bottomUI.UpdateFriendCnt(nContentCnt);
			}
		}
    }

    public override void _updateUI()
    {
		customDragPanel.Init(friendInviteList.Count, delegate(UIListItem item, int index) {
			item.Target.GetComponent<MoFriendListItem>().SetStandbyData(friendInviteList[index]);
			item.Target.SetActive(true);
		});
    }
	
	public void AddNewStandby(CFriendInviteInfo info)
    {
		// IndexOf returns -1 when searchName is not a substring, so with searchName "ab" an entry
		// named "xaby" is kept and one named "ba" is skipped.
		if(false == string.IsNullOrEmpty(searchName) && -1 == info.m_strManagerName.IndexOf(searchName))
		{
			return;
		}

		friendInviteList.Add(info);
    }

	public override void RemoveFriend(int nFriendCSN)
	{
        // friendInviteList를 업데이트한다.
		int nResultIndex = friendInviteList.FindIndex((CFriendInviteInfo temp) => temp.m_nCSN == nFriendCSN);
		// A CSN that is not in the local list is skipped here, but it is still passed to the base
		// removal.
		if (-1 != nResultIndex)
		{
			friendInviteList.RemoveAt(nResultIndex);	
		}
		
		base.RemoveFriend(nFriendCSN);
		UpdateUI(false);
	}
}
