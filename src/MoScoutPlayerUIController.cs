/*
 * Shows the player's list of scouted players with a countdown to the list's expiry. Start saves
 * the drag panel's resting position and clip range, so each UpdateUI can scroll back to the top
 * before rebuilding the grid from the team's agent player list. The rebuild adds all rows at once,
 * or one row at a time through the _AddPlayerList animation. checkScoutRemainTime reads the expiry
 * from free data, resizes the list area through the list controller, and runs a once-per-second
 * countdown that notifies the server when time runs out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Protocol;
using NetworkModule;

public class MoScoutPlayerUIController : MonoBehaviour
{
    [SerializeField]
    private UILabel labelRemainTime;
    [SerializeField]
    private MoScoutPlayerUIPlayerListController playerListCotroller;

    public GameObject goEmpty;
    public GameObject goPlayerList;
    public F1GridHelper gridHelper;
    public GameObject playerPrefab;
    public MoScoutPlayerBuyPopup scoutPlayerBuyPopup;
    public UIScrollBar scrollbar;

    private UIDraggablePanel dragPanel;
    private Vector3 dragPanelPos;
    private Vector4 dragPanelClipRange;

    private DateTime dtDeleteTime;
    /// <summary>
    /// True only while _AddPlayerList runs. Deactivation stops that coroutine and leaves the flag
    /// set, which tells OnEnable the list was left incomplete.
    /// </summary>
    private bool isPlayingEffect = false; // 정신이상자 방지 플래그. 이펙트 나오는 중에 밖으로 나갔다가 들어온 버그 예방

    #region Unity
    /// <summary>
    /// Captures the panel's resting position and clip range; UpdateUI restores them on every
    /// rebuild.
    /// </summary>
    void Start()
    {
        dragPanel = gridHelper.transform.parent.GetComponent<UIDraggablePanel>();
        dragPanelPos = dragPanel.transform.localPosition;
        dragPanelClipRange = dragPanel.panel.clipRange;

        UpdateUI();
    }

    //  패널 전환하시면 다시한번 버튼 데이터를 받아옵니다.
    //  한건 밖에 없어서 머신스크립트 만들지 않습니다.(x)
    void OnEnable()
    {
        // OnEnable first runs before Start, when the flag is still false, so UpdateUI is not
        // reached before dragPanel is set.
        if (isPlayingEffect == true)
            UpdateUI();

        checkScoutRemainTime();
    }

    /// <summary>
    /// Restarts the countdown from scratch. It runs only when an expiry entry exists and the list
    /// is non-empty.
    /// </summary>
    private void checkScoutRemainTime()
    {
        StopCoroutine("checkRemainTime");
        if (reloadRemainTime())
        {
            TeamInfo tempTeam = Singleton<UserManager>.UniqueInstance.TeamInfo;
            if (tempTeam.m_lAgentPlayerList.Count > 0)
                StartCoroutine("checkRemainTime");
        }
    }

    private IEnumerator checkRemainTime()
    {
        while (true)
        {
            // When the expiry passes, the server is notified once and the loop ends; the label
            // keeps its last text.
            if (dtDeleteTime < ServerTimer.Now)
            {
                //  서버에 사라졌다고 알림
                OutPacket oPacket = new OutPacket(Protocol.ECLIENTINTER.CI_ScoutPlayerListDelete);
                MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, EINTERCLIENT.NUM_IC);
                break;
            }

            string remainTime = string.Empty;
            TimeSpan ts = (dtDeleteTime - ServerTimer.Now);

            //  24시간 1200분, 820,000초 는 의미있는 시간이 아니라 판단하여 새로운 표기법을 사용합니다.
            if (ts.Days == 0)
            {
                remainTime = string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
            }
            else
            {
                remainTime = string.Format("{0} {1} {2:D2}:{3:D2}:{4:D2}", ts.Days, StringTable.Get(120064), ts.Hours, ts.Minutes, ts.Seconds);
            }

            labelRemainTime.text = string.Format(StringTable.Get(200174), remainTime);
            yield return new WaitForSeconds(1f);
        }
    }
    #endregion

    /// <summary>
    /// Resets the scroll and clears the grid, then rebuilds it from the team list sorted by
    /// preferred position. With fEffect the rows arrive animated through _AddPlayerList; otherwise
    /// all rows are added at once without effects. Finally the countdown is refreshed.
    /// </summary>
    public void UpdateUI(bool fEffect = false) // fEffect 는 ScoutBest 선수들 이펙트 보여주는 여부
    {
        isPlayingEffect = false;

        // Stops any earlier animated fill, so two fills never add rows into the same grid.
        StopCoroutine("_AddPlayerList");

        gridHelper.RemoveChild();
        scrollbar.scrollValue = 0f;
        dragPanel.transform.localPosition = dragPanelPos;
        dragPanel.panel.clipRange = dragPanelClipRange;
        dragPanel.RestrictWithinBounds(true);

        TeamInfo tempTeam = Singleton<UserManager>.UniqueInstance.TeamInfo;
        if (tempTeam.m_lAgentPlayerList.Count > 0)
        {
            goEmpty.SetActive(false);
            goPlayerList.SetActive(true);

            // The sort happens in place on the team's own list.
            tempTeam.m_lAgentPlayerList.Sort(PlayerInfo.SortByPreferPosition);

            if (fEffect == true)
            {
                StartCoroutine("_AddPlayerList");
            }
            else
            {
                for (int i = 0; i < tempTeam.m_lAgentPlayerList.Count; ++i)
                {
                    AddPlayer(i, tempTeam.m_lAgentPlayerList[i], false);
                }

                gridHelper.Reposition();
                dragPanel.RestrictWithinBounds(true);
            }
        }
        else
        {
            goEmpty.SetActive(true);
            goPlayerList.SetActive(false);
        }

        checkScoutRemainTime();
    }

    GameObject AddPlayer(int index, PlayerInfo info, bool _fEffect)
    {
        GameObject playerItemObj = GameObject.Instantiate(playerPrefab) as GameObject;
        playerItemObj.transform.parent = gridHelper.transform;
        playerItemObj.transform.localPosition = Vector3.zero;
        playerItemObj.transform.localScale = Vector3.one;

        // Rows are named by zero-padded index; for example, index 5 becomes "005".
        playerItemObj.name = index.ToString("D3");

        playerItemObj.SetActive(true);

        MoScoutPlayer scoutPlayer = playerItemObj.GetComponent<MoScoutPlayer>();
        scoutPlayer.UpdateUI(info, _fEffect);
        scoutPlayer.onScoutPlayerBuyClick = OnScoutPlayerBuyBtnClick;

        return playerItemObj;
    }

    /// <summary>
    /// Adds one row at a time, sliding each in from x 1280 to its slot over 0.4 s. From the fourth
    /// row on, the panel springs down one cell so the new row stays in view. Best players get a 2 s
    /// pause for their reveal effect, others 0.4 s, and the row count is read once before the loop.
    /// </summary>
    IEnumerator _AddPlayerList()
    {
        isPlayingEffect = true;

        yield return new WaitForSeconds(0.1f);

        UIDraggablePanel dragPanel = gridHelper.transform.parent.GetComponent<UIDraggablePanel>();

        TeamInfo tempTeam = Singleton<UserManager>.UniqueInstance.TeamInfo;
        // Rows step downward by the cell height; for example, a cellHeight of 100 puts row 2 at y
        // -200.
        float height = -gridHelper.grid.cellHeight;

        for (int i = 0, cnt = tempTeam.m_lAgentPlayerList.Count; i < cnt; ++i)
        {
            PlayerInfo playerInfo = tempTeam.m_lAgentPlayerList[i];
            GameObject playerItem = AddPlayer(i, playerInfo, true);

            // 최이상자 방지 플래그
            if (playerItem == null)
                continue;

            TweenPosition.Begin(playerItem, 0f, new Vector3(1280f, i * height, 0f));
            TweenPosition.Begin(playerItem, 0.4f, new Vector3(0f, i * height, 0f));

            if (i > 2)
            {
                Vector3 dragPanelPos = dragPanel.transform.localPosition;
                dragPanelPos.y -= height;
                SpringPanel.Begin(dragPanel.gameObject, dragPanelPos, 13f);
            }

            if (playerInfo.IsScoutBestPlayer())
            {
                yield return new WaitForSeconds(2f);
            }
            else
            {
                yield return new WaitForSeconds(0.4f);
            }
        }

        gridHelper.Reposition();
        dragPanel.RestrictWithinBounds(false);

        isPlayingEffect = false;
    }

    /// <summary>
    /// Checks point and cash here and shows a message for the first shortfall before opening the
    /// buy popup.
    /// </summary>
    void OnScoutPlayerBuyBtnClick(PlayerInfo info)
    {
        UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;

        int nPlayerSaleRatio = 0;
        int nPlayerSaleRatioBal = 0;
        int nPlayerClubSaleRatio = 0;

        if (userInfo.Point < info.GetContractPrice(Constant.CONTRACT_TYPE.CONTRACT_TYPE_30, out nPlayerSaleRatio, out nPlayerSaleRatioBal, out nPlayerClubSaleRatio))
        {
            Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_POINT);
            return;
        }

        if (userInfo.Cash < info.GetScoutCash())
        {
            Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_CASH);
            return;
        }

        scoutPlayerBuyPopup.Show(info);
    }

    /// <summary>
    /// Reads the expiry time from free data, shifts it by the server time offset in minutes and
    /// converts it to local time. It then shows the label and resizes the list area to match. When
    /// no expiry entry exists, it returns false, hides the label and restores the taller list.
    /// </summary>
    private bool reloadRemainTime()
    {
        FreeData tempFreeData = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.SCOUT_PLAYER_DEL_TIME);
        if (tempFreeData != null)
        {
            dtDeleteTime = Util.StrTimeToDateTime(tempFreeData.m_sArg4);
            dtDeleteTime = dtDeleteTime.AddMinutes(MonoSingleton<ServerTimer>.UniqueInstance.iTimeOffset);
            dtDeleteTime = TimeZone.CurrentTimeZone.ToLocalTime(dtDeleteTime);

            labelRemainTime.gameObject.SetActive(true);

            playerListCotroller.UpdateUI(true);

            return true;
        }

        playerListCotroller.UpdateUI(false);

        labelRemainTime.gameObject.SetActive(false);

        return false;
    }
}
