/*
 * Lists received friend requests read directly from UserManager's ReceiveRequestItem and switches
 * to the empty state when there are none; AddNewRequest simply redraws from that list.
 */
using UnityEngine;

public class MoFriendRequestUI : MoFriendContentUI
{
    public override void CheckEmpty()
    {
		int nContentCnt = Singleton<UserManager>.UniqueInstance.ReceiveRequestItem.Count;
		
        // 비어 있을 때
		if (0 == nContentCnt)
		{
			SetEmpty(true);
		}
		else
		{
			SetEmpty(false);
		}
    }

    public override void _updateUI()
    {
		// Each recycled list item is filled from the request at its index.
		customDragPanel.Init(Singleton<UserManager>.UniqueInstance.ReceiveRequestItem.Count, delegate(UIListItem item, int index) {
			item.Target.GetComponent<MoFriendListItem>().SetRequestData(Singleton<UserManager>.UniqueInstance.ReceiveRequestItem[index]);
			item.Target.SetActive(true);
		});
    }
	
	public void AddNewRequest(CFriendRequestItem request)
    {
		// 데이터는 UserManager에 저장되어 있다.
		UpdateUI(true);
    }

}
