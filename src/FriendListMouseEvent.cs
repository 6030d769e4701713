/*
 * Drives one row of the friendly-match friend list. Each frame it mirrors the manager's selected
 * CSN onto the row's select sprite. For create type 1, it also shows a countdown until the
 * friend's friendly-match cooldown ends and grays the row's labels while the countdown runs. Hover
 * shows a highlight only when the row is neither selected nor cooling down. A click on a ready
 * type-1 row selects that friend in FriendInfoMgr and fills the match root's left, right and top
 * panels; a click on a type-0 row passes the friend's CSN on by SendMessage.
 */
using UnityEngine;

public class FriendListMouseEvent : MonoBehaviour {
    public UISprite spriteSelect;
    public UISprite spriteSelectOver;
    public bool bSelect;

    public FriendInfoMgr        friendInfoMgr;
    public FriendInfoSetting    friendInfoSetting;
    public FriendlyMatchRoot    friendRoot;

    public GameObject goCooltime;
    public UILabel labelTimer;

    public GameObject goPlayerInfo;
    public GameObject goUserInfo;

	// Use this for initialization
	void Start () 
    {
        // OnClick returns early while friendInfoMgr is still null, so a row clicked before Start
        // has run does nothing.
        friendInfoMgr = FriendInfoMgr.instance;

        if (friendInfoMgr != null)
            friendRoot = friendInfoMgr.friendlyMatchRoot;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (friendInfoSetting.iCreateType == 1)
        {
            if (friendInfoSetting.fInfo == null)
            {
                Debug.LogWarning("FriendListMouseEvent::Update FriendInfo is NULL");
                return;
            }

            // 지금 이 데이터가 선택되어 있는지 확인 
            SetSelectSprite( friendInfoMgr.nMgrCSN == friendInfoSetting.fInfo.m_nCSN );

            // 남은 시간 체크 
            long longCoolTime = friendInfoSetting.fInfo.m_nFriendlyMatchCool;
            // The stored cooldown is converted by Util.ToCSharpTime and compared with server time
            // in UTC, so dt is positive while the cooldown end still lies ahead.
            System.DateTime CoolTimeDT = Util.ToCSharpTime(longCoolTime);
            System.DateTime NowDT = ServerTimer.Now.ToUniversalTime();
            System.TimeSpan dt = CoolTimeDT - NowDT;

            // A stored value of 0 means no cooldown, whatever dt is. The label uses the Hours
            // component, so a remaining 1 day 2 h 3 min 4 s shows as 02:03:04.
            if (longCoolTime != 0 && dt.TotalSeconds > 0)
            {
                goCooltime.SetActive(true);
                labelTimer.text = dt.Hours.ToString("D2") + ":" + dt.Minutes.ToString("D2") + ":" + dt.Seconds.ToString("D2");

                Util.SetLabelFontColor(goUserInfo, FontManager.FontColor.darkGray);
                Util.SetLabelFontColor(goPlayerInfo, FontManager.FontColor.darkGray);
            }
            else
            {
                goCooltime.SetActive(false);
                labelTimer.text = string.Empty;
                Util.SetLabelFontColor(goUserInfo, FontManager.FontColor.white);
                Util.SetLabelFontColor(goPlayerInfo, FontManager.FontColor.white);
                // This branch runs on every frame the row is ready, so UpdateData is called each
                // frame and not only once when the cooldown ends.
                friendInfoSetting.UpdateData();
            }
        }

	}

    private void OnHover(bool IsOver)
    {
        // Hover does nothing for other create types or while the cooldown object is shown, and a
        // selected row keeps its select sprite without a hover highlight.
        if (friendInfoSetting.iCreateType == 1 && goCooltime.activeSelf == false)
        {
            if (this.spriteSelect.gameObject.activeSelf == true)
                return;

            if (IsOver)
            {
                this.spriteSelectOver.gameObject.SetActive(true);
            }
            else
            {
                this.spriteSelectOver.gameObject.SetActive(false);
            }
        }
    }

    public void SetSelectSprite(bool bSelect)
    {
        this.bSelect = bSelect;

        // Selecting also hides the hover sprite so the two never show together. Deselecting leaves
        // the hover sprite as it was.
        if (bSelect)
        {
            spriteSelect.gameObject.SetActive(true);
            spriteSelectOver.gameObject.SetActive(false);
        }
        else
        {
            this.spriteSelect.gameObject.SetActive(false);
        }
    }

    void OnClick()
    {
        if (friendInfoMgr == null)
        {
            F1Logger.Logger.Log("FriendInfoMgr is NULL");
            return;
        }
        if (friendInfoSetting == null)
        {
            Debug.LogError("FriendInfoSetting is NULL");
            return;
        }

        // A type-1 row that is cooling down ignores the click, and rows of create types other than
        // 0 and 1 do nothing.
        if (friendInfoSetting.iCreateType == 1 && goCooltime.activeSelf == false)
        {
            friendInfoMgr.SelectFriendInfo(friendInfoSetting.fInfo.m_nCSN);

            if (friendRoot != null)
            {
                friendRoot.leftUserInfo.InitLabel(Singleton<UserManager>.UniqueInstance.UserInfo);
                friendRoot.rightUserInfo.InitLabel(friendInfoSetting.fInfo);
                friendRoot.topInfo.SetFriendMatchInfo(friendInfoSetting.fInfo.m_nWinCount, friendInfoSetting.fInfo.m_nLoseCount, friendInfoSetting.fInfo.m_sRecentMatches);
            }
        }
        else if(friendInfoSetting.iCreateType == 0)
        {
            // SendMessage calls every component on this GameObject that has a method of this name.
            // This class has none.
            this.gameObject.SendMessage("SendMgrInfoPacket", friendInfoSetting.fInfo.m_nCSN);
        }

    }
}
