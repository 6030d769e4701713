/*
 * Friend-list tab. It copies UserManager.Friends into friendList, filtered by the check type
 * selected in bottomUI, and binds the entries to customDragPanel's rows through SetListData. The
 * placeholder appears only for an empty, unfiltered list. UpdateFriendInfo and RemoveFriend keep
 * friendList and the visible rows in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoFriendListUI : MoFriendContentUI
{
    MoFriendBottomUI.CheckType checkType;
    List<FriendInfo> friendList = new List<FriendInfo>();

    public override int _initFriendList()
    {
        friendList.Clear();

        // The filter is saved here, so a later AddNewFriend call uses the filter from the last
        // rebuild.
        checkType = bottomUI.CurrentCheckType;

        List<FriendInfo> friends = Singleton<UserManager>.UniqueInstance.Friends;
        int size = friends.Count;

        for (int i = 0; i < size; ++i)
        {
            FriendInfo info = friends[i];

            AddNewFriend(info);
        }

        return friendList.Count;
    }

    public override void CheckEmpty()
    {
        int nCntFriend = friendList.Count;
        // A filtered view with no friends shows an empty list instead of the placeholder, so the
        // filter can still be changed. The count sent to bottomUI is the filtered count.
        if (nCntFriend == 0 && checkType == MoFriendBottomUI.CheckType.All )
        {
            SetEmpty(true);
        }
        else
        {
            SetEmpty(false);
            if (bottomUI != null)
            {
                bottomUI.UpdateFriendCnt(nCntFriend);
            }
        }
    }

    public override void _updateUI()
    {
        customDragPanel.Init(friendList.Count, (item, index) =>
        {
            item.Target.GetComponent<MoFriendListItem>().SetListData(friendList[index]);
            item.Target.SetActive(true);
        });
    }

    /// <summary>
    /// Only grid rows currently on screen are searched. The list entry and the row are replaced
    /// only when one of them shows this CSN.
    /// </summary>
    public void UpdateFriendInfo( FriendInfo pInfo )
    {
        for (int i = 0; i < grid.transform.childCount;++i )
        {
            Transform child = grid.transform.GetChild(i);

            MoFriendListItem item = child.GetComponent<MoFriendListItem>();
            if(item.FriendCSN == pInfo.m_nCSN)
            {
                int idx = friendList.FindIndex(temp => temp.m_nCSN == pInfo.m_nCSN);
                friendList[idx] = pInfo; 
                item.SetListData(pInfo);
                
                break;
            }
        }        
    }

    /// <summary>
    /// All accepts any friend, Facebook accepts only Facebook-invited friends, and InGame accepts
    /// only in-game invited friends. No duplicate check is made.
    /// </summary>
    public void AddNewFriend( FriendInfo pInfo )
    {
        if(checkType == MoFriendBottomUI.CheckType.Facebook && pInfo.m_nInveitedType != Constant.INVITE_FRIEND_TYPE.INVITE_FRIEND_TYPE_IN_FACEBOOK)
        {
            return;
        }

        if (checkType == MoFriendBottomUI.CheckType.InGame && pInfo.m_nInveitedType != Constant.INVITE_FRIEND_TYPE.INVITE_FRIEND_TYPE_IN_GAME)
        {
            return;
        }

        friendList.Add(pInfo);
    }

    /// <summary>
    /// Removes the friend from the data first. The base method then drops the matching row and adds
    /// placeholder padding, and UpdateUI(false) runs CheckEmpty to refresh the count and the empty
    /// state.
    /// </summary>
    public override void RemoveFriend(int nFriendCSN)
    {
        int nIndex = friendList.FindIndex(temp => temp.m_nCSN == nFriendCSN);
        if (nIndex != -1)
        {
            friendList.RemoveAt(nIndex);
        }

        base.RemoveFriend(nFriendCSN);
        UpdateUI(false);
    }
}
