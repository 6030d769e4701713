/*
 * Shows another manager's profile in a full-screen popup with tabs. Show stores the target CSN on
 * OtherManager and either asks the server, then continues in OnEndLoading from the packet
 * callback, or calls OnReady at once. OnReady reads the info, shows or hides the schedule tab by
 * friend status, opens the popup, fills the overview and sets the bottom buttons. Tab contents
 * that load later reach OnLoadTab through their MoSceneAttacher and receive the same info by
 * SendMessage. RequestShow sends positive CSNs here and negative ones to MoBotManagerInfoPopup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoManagerInfoPopup : MoFullMaskPopup<MoManagerInfoPopup>
{
    [SerializeField]
    private MoTabContent firstTabContent;
    [SerializeField]
    private MoManagerInfoOverview overview;
    [SerializeField]
    private MoSceneAttacher[] loadedTabS;

    [SerializeField]
    private UIGrid tabLayout;
    [SerializeField]
    private UIImageButton[] tabButtonS;

    [SerializeField]
    private MoManagerInfoBottomButtons bottomButtons;

    /// <summary>
    /// Null while data is loading; OnLoadTab ignores tabs that finish loading during that time.
    /// </summary>
    protected OtherManagerInfo info;

    private bool isFriend;

    public virtual void Show(int _csn)
    {
        // Cleared first so a tab loading before the reply doesn't get the previously shown
        // manager.
        info = null;

        var other = Singleton<OtherManager>.UniqueInstance;
        other.nCSN = _csn;
        // When true, OnReady runs later from the packet callback; otherwise it runs right away
        // with data OtherManager already holds.
        if (other.NeedUpdate())
        {
            Util.LoadingEffect();
            Singleton<PacketHandler>.UniqueInstance.OnMgrInfoResultAction = OnEndLoading;
            other.SendOtherInfo(_csn);
        }
        else
        {
            Util.DeleteLoadingEffect();

            OnReady();
        }
    }

    public void Hide()
    {
        // Resets to the first tab so the next open starts there.
        firstTabContent.tabCtrl.isChecked = true;
        firstTabContent.MoveCenter();

        gameObject.SetActive(false);
        _OnHide();
    }

    protected void OnEndLoading()
    {
        Util.DeleteLoadingEffect();

        OnReady();
    }

    protected void OnReady()
    {
        info = Singleton<OtherManager>.UniqueInstance.GetOtherInfo();

        // Runs before the popup is activated, so the tab row already has its final layout when
        // shown.
        CheckScheduleTab();

        gameObject.SetActive(true);
        _OnShow();

        overview.Activate(info);
        
        // Friend buttons for others, inactive buttons for the own profile; both branches
        // skip when bottomButtons is unset.
        if(bottomButtons != null && info.UserInfo.CSN != Singleton<UserManager>.UniqueInstance.UserInfo.CSN) bottomButtons.SetManagerInfoButtons(isFriend);
        else if (bottomButtons != null && info.UserInfo.CSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN) bottomButtons.SetInActiveButtons();
    }

    private void OnLoadTab(GameObject _tabContent)
    {
        if (info == null)
            return;

        // Calls Activate(OtherManagerInfo) on the components of the loaded tab object.
        _tabContent.SendMessage("Activate", info);
    }

    #region Unity

    private void Awake()
    {
        for (int index = 0; index < loadedTabS.Length; ++index)
        {
            // Each attacher calls OnLoadTab with its content once loaded.
            loadedTabS[index].postLoadDelegate = OnLoadTab;
        }
    }

    bool IsMeOrMyFriend()
    {
        int _CSN = info.UserInfo.CSN;

        UserManager userMgr = Singleton<UserManager>.UniqueInstance;

        // True for the user's own profile or for a CSN found in the friend list.
        return (_CSN == userMgr.UserInfo.CSN || userMgr.FindMyFriendList(_CSN));
    }

    void CheckScheduleTab()
    {
        // With a single tab button there is no schedule tab to toggle.
        if (tabButtonS.Length == 1)
            return;

        // The schedule button is tabButtonS[3], and its content sits one index lower, at
        // loadedTabS[2].
        int manageStatusIndex = 3;

        GameObject scheduleTab = tabButtonS[manageStatusIndex].transform.gameObject;
        MoSceneAttacher uiTab = loadedTabS[manageStatusIndex - 1];
        Transform tab = firstTabContent.transform.parent;
        // Moving the schedule content up to this transform takes it out from under the tab
        // container, so it leaves the tab set.
        Transform upperLimitRange = tab.parent;

        this.isFriend = IsMeOrMyFriend();

        // Visible schedule tab uses narrower 180-wide buttons; hidden, the remaining buttons widen
        // to 216.
        if (this.isFriend)
        {
            scheduleTab.SetActive(true);

            //  버튼 테두리 리소스 교체
            ArrangeTab("tab1", "tab1_c", 180.0f);

            //  스케줄 탭 추가
            uiTab.transform.parent = tab;
            uiTab.gameObject.SetActive(true);
        }
        else
        {
            scheduleTab.SetActive(false);

            //  버튼 테두리 리소스 교체
            ArrangeTab("tab2", "tab2_c", 216.0f);

            //  스케줄 탭 제거
            uiTab.transform.parent = upperLimitRange;
            uiTab.gameObject.SetActive(false);
        }
    }

    void ArrangeTab(string _normalSprite, string _pressedSprite, float _spriteLength)
    {
        for (int i = 0; i < tabButtonS.Length; i++)
        {
            var uiSprite = tabButtonS[i];
            uiSprite.normalSprite = uiSprite.hoverSprite = _normalSprite;
            uiSprite.pressedSprite = uiSprite.disabledSprite = _pressedSprite;
            uiSprite.UpdateImage();
        }

        var grid = tabLayout.transform;
        var pos = grid.localPosition;
        // Centers the first cell half a cell right of -537.5: 180 gives -447.5, 216 gives -429.5.
        pos.x = -537.5f + (_spriteLength * 0.5f);
        grid.localPosition = pos;

        tabLayout.cellWidth = _spriteLength;
        // Asks UIGrid to re-lay its children with the new cell width.
        tabLayout.repositionNow = true;
    }
    #endregion

    public static void RequestShow(int nCSN)
    {
        // A CSN of zero opens nothing.
        if (nCSN == 0)
            return;
        if (nCSN > 0)
            MoManagerInfoPopup.instance.Show(nCSN);
        else 
            MoBotManagerInfoPopup.instance.Show(nCSN);        
    }

    #region Editor
    [ContextMenu("Load tabCtrl")]
    private void LoadLabCtrl()
    {
        List<MoTabCtrl> list = new List<MoTabCtrl>(tabLayout.GetComponentsInChildren<MoTabCtrl>(true));
        list.Sort((a, b) => string.Compare(a.name, b.name));

        tabButtonS = new UIImageButton[list.Count];
        for (int i = 0; i < list.Count; ++i)
        {
            tabButtonS[i] = list[i].GetComponent<UIImageButton>();
        }
    }
    #endregion
}
