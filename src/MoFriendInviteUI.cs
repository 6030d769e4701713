/*
 * Invite tab of the friend UI. It copies Facebook friends who can be invited into
 * inviteFriendList, filtering by searchName, and binds them to customDragPanel's rows through
 * SetInviteData.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoFriendInviteUI : MoFriendContentUI
{
    public GameObject goInvitedMsgBox;
    public UILabel labelInvitedMsg;
    public UILabel labelInvitedReward;

    [HideInInspector]
  public string invitedFriendName = string.Empty;

    List<FacebookFriend> inviteFriendList = new List<FacebookFriend>();

    public override int _initFriendList()
    {
        inviteFriendList.Clear();
        for(int i = 0, cnt = MonoSingleton<FacebookController>.UniqueInstance.invitableFriends.Count; i < cnt; ++i)
        {
            FacebookFriend friend = MonoSingleton<FacebookController>.UniqueInstance.invitableFriends[i];
            
            if(!string.IsNullOrEmpty(searchName))
            {
                // IndexOf(string) is a case-sensitive, culture-aware substring test: "ann" matches
                // "Joanna" but not "Anna".
                if (friend.name.IndexOf(searchName) == -1)
                {
                    continue;
                }
            }

            inviteFriendList.Add(friend);
        }

        return inviteFriendList.Count;
    }

    public override void _updateUI()
    {
        int nCntInvitable = inviteFriendList.Count;
        // The placeholder appears only when there are no invitable friends at all; a search with
        // no matches keeps the list view so the search can be changed.
        if (nCntInvitable == 0 && string.IsNullOrEmpty(searchName))
        {
            SetEmpty(true);
            return;
        }
        else
        {
            SetEmpty(false);
        }

        // customDragPanel calls the binder for each row it shows, passing the row and the index
        // into inviteFriendList.
        customDragPanel.Init(inviteFriendList.Count, (item, index) =>
        {
            item.Target.GetComponent<MoFriendListItem>().SetInviteData(inviteFriendList[index]);
            item.Target.SetActive(true);
        });
    }

    protected override void _Start()
    {
        customDragPanel.ResetPosition();
        customDragPanel.repositionClipping = true;
    }
    
    protected override void _OnEnable()
    {
        // When the tab is shown again with results, the active search text is written back into
        // bottomUI's input field.
        if(!isEmpty && !string.IsNullOrEmpty(searchName) )
        {
            bottomUI.inputName.text = searchName;
        }
    }
}
