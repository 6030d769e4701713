/*
 * Shows the friend list for friendly matches in a recycled drag panel and, once the panel has
 * started, scrolls to and selects the friend the match controller holds. InitFriendList copies
 * UserManager's friends, optionally moving one CSN to the top, and sets bUpdate. Update then waits
 * for customPanel.IsStart before calling SetStartScrollPos, which positions the scroll bar and
 * clicks the matching row.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;

public class MoFriendlyMatchFriendList : MonoBehaviour 
{
    private List<FriendInfo> friendList = new List<FriendInfo>();
	private const int COUNT_PER_PAGE = 15;
    public UIDraggablePanel dragPanel;
    public F1GridHelper grid;
    public GameObject friendPrefab;
    public UIDraggablePanel2 customPanel;
    public bool bUpdate;

    int nSelectedFriendCSN;

    public void InitFriendList(int nFriendCSN)
    {
        // nOut records where nFriendCSN sits in UserManager's list; a value of -1 leaves the order
        // unchanged.
        int nOut = -1;
        for (int i = 0; i < Singleton<UserManager>.UniqueInstance.Friends.Count; i++)
        {
            var item = Singleton<UserManager>.UniqueInstance.Friends[i];
            friendList.Add(item);

            if (item.m_nCSN == nFriendCSN)
                nOut = i;
        }

        if (nOut != -1)
        {
            nSelectedFriendCSN = nFriendCSN;
            var target = friendList[nOut];
            // The chosen friend moves to index 0, so friends A,B,C with B chosen become B,A,C.
            friendList.RemoveAt(nOut);
            friendList.Insert(0, target);
        }

        UpdateUI(true);

        // Scrolling has to wait until the panel reports that it has started, so it is deferred to
        // Update.
        bUpdate = true;
    }

    private void Update()
    {
        if (bUpdate && customPanel.IsStart)
        {
            SetStartScrollPos();
            bUpdate = false;
        }
    }

    public void UpdateUI(bool fInit)
    {
        if (true == fInit)
        {
            grid.RemoveChild();
            // A full rebuild also resets the scroll bar to the top.
            customPanel.verticalScrollBar.scrollValue = 0;
        }
        _updateUI();
    }
 
    private void _updateUI()
    {
        int	  nContentCnt = friendList.Count;

        // An empty list returns before Init, so the panel is not set up at all.
        if (0 == nContentCnt)
            return;
		
		// n개의 friendUI를 공유하여 사용한다.

        customPanel.Init(nContentCnt, delegate(UIListItem item, int index) {

            // Items that lack the row component are logged and left unfilled.
            MoFriendlyMatchFriendInfo ui = item.Target.GetComponent<MoFriendlyMatchFriendInfo>();

            if (ui == null)
            {
                F1Logger.Logger.LogWarning("MoFriendlyMatchFriendList.cs, _updateUI()MoFriendlyMatchFriendInfo is NULL!!! ");
                return;
            }

            ui.SetData(friendList[index]);

            ui.gameObject.SetActive(true);
        });
    }

    public void SetStartScrollPos()
    {
        // 스크롤 위치를 초기화한다.
        MoFriendlyMatchUIController control = FindObjectOfType(typeof(MoFriendlyMatchUIController)) as MoFriendlyMatchUIController;
        if (control == null)
        {
            F1Logger.Logger.LogWarning("SetStartScrollPos Control is NULL!");
            return;
        }

        int nCSN = control.GetSelectedFriendCSN();
        if (nCSN != 0)
        {
            // The position is measured in UserManager's list, not in friendList, which may have
            // had an entry moved to the top.
            var list = Singleton<UserManager>.UniqueInstance.Friends;
            if (list.Count <= 1)
            {
                // With zero or one friend the divisor below would be 0, so the bar stays at the
                // top.
                customPanel.verticalScrollBar.scrollValue = 0;
            }
            else
            {
                int nFind = list.FindIndex(temp => temp.m_nCSN == nCSN);

                // 친구 리스트의 크기를 기표로한 스크롤 바의 크기를 구하고
                // 현재 자신의 위치와 곱해주면 어느 지점에 있는지 구할 수 있다.

                // 스크롤 바의 크기 구하기
                float fFindIndex = nFind;
                float fCount = list.Count - 1;
                // For example, 11 friends with the selected one at index 5 give 5 / 10 = 0.5, the
                // middle of the bar.
                float fScrollBarSize = fFindIndex / fCount;

                customPanel.verticalScrollBar.scrollValue = fScrollBarSize;
            }
            // This ends in the row's OnClick, so a row whose cool-time overlay is showing stays
            // unselected.
            SetSelectFriend(nCSN);
        }
    }
    
    
	// n개의 friendUI를 공유하여 사용할 때 안전하게 쓰기 
	// for 문 돌며 CSN 같은 놈 찾아서 강제적으로 MoFriendlyMatchFriendInfo을 클릭 처리 하도록
	private void SetSelectFriend(int _nCSN)
	{
		// Only rows currently under the grid are searched, and the first row with a matching CSN
		// is clicked.
		for(int i = 0; i < grid.transform.childCount; ++i)
		{
			Transform obj = grid.transform.GetChild(i);
			MoFriendlyMatchFriendInfo script = obj.GetComponent<MoFriendlyMatchFriendInfo>();

			if(script != null && script.friendInfo != null && script.friendInfo.m_nCSN == _nCSN)
			{
				script.OnClick();
				break;
			}
		}
	}

    // 컴포넌트를 갖고 있는 GO 비활성이면 외부에서 찾을 수 없기 때문에 SetActive를 자식 컴포넌트에서 처리 했었는데
    public void SetSelectButton(int _nCSN)
    {
        // Each row is switched on or off, so passing a CSN that no row has, such as Reset's 0,
        // clears every highlight.
        for (int i = 0; i < grid.transform.childCount; ++i)
        {
            Transform obj = grid.transform.GetChild(i);
            MoFriendlyMatchFriendInfo script = obj.GetComponent<MoFriendlyMatchFriendInfo>();

            if (script != null && script.friendInfo != null && script.friendInfo.m_nCSN == _nCSN)
            {
                script.goSelected.SetActive(true);
            }
            else if (script != null)
            {
                script.goSelected.SetActive(false);
            }
        }
    }
}
