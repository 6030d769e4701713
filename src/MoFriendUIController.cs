/*
 * Routes friend-related changes to the invite, standby, list and request panels, forwarding each
 * change only once that panel has started. It also keeps the standby-count badge in sync with
 * UserManager.
 */
using UnityEngine;

public class MoFriendUIController : MonoBehaviour
{
    public MoFriendInviteUI inviteUI;
	public MoFriendStandbyUI standbyUI;
    public MoFriendListUI listUI;
	public MoFriendRequestUI requestUI;
    public UILabel labelStandby;

	public void UpdateRequestUI()
    {
		
	}
	
	public void AddRequest(CFriendRequestItem info)
    {
        // 요청 슬롯 ui
		if (requestUI.IsStarted)
			requestUI.AddNewRequest(info);
    }

	public void RemoveRequest(int nFriendCSN)
    {
		// 요청 슬롯 ui
		if (requestUI.IsStarted)
			requestUI.RemoveFriend(nFriendCSN);
    }
	
	public void AddStandby(CFriendInviteInfo info)
    {
        // 친구슬롯 ui
		if (standbyUI.IsStarted)
			standbyUI.AddNewStandby(info);
		
		// This redraw runs whether or not the panel has started, unlike the add call above it.
		standbyUI.UpdateUI(true);
		UpdateStandbyCnt();
    }

	public void RemoveStandby(int nFriendCSN)
    {
		// 친구슬롯 ui
		if (standbyUI.IsStarted)
			standbyUI.RemoveFriend(nFriendCSN);
		
		UpdateStandbyCnt();
    }

    public void UpdateFriendListInfo(FriendInfo info)
    {
		if (listUI.IsStarted)
			listUI.UpdateFriendInfo(info);
    }

    public void AddFriendList(FriendInfo info)
    {
		if (listUI.IsStarted)
        	listUI.AddNewFriend(info);
		
		listUI.UpdateUI(true);
    }

	public void RemoveFriendList(int nFriendCSN)
	{
		if (listUI.IsStarted)
			listUI.RemoveFriend(nFriendCSN);
	}
	
	// Use this for initialization
	void Start () 
	{
	    UpdateStandbyCnt();
	}
	
	
	
	/// <summary>
	/// The badge reflects UserManager's invite list at call time, not the standby panel's filtered
	/// copy.
	/// </summary>
	private void UpdateStandbyCnt()
	{
		int nTotalCnt = Singleton<UserManager>.UniqueInstance.ReceiveInviteFriends.Count;
		
		if (0 == nTotalCnt)
		{
			// With zero invites the label's parent, which is the whole badge, is hidden instead of
			// showing 0.
			labelStandby.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			labelStandby.transform.parent.gameObject.SetActive(true);
			labelStandby.text = nTotalCnt.ToString();
		}
	}

}
