/*
 * Shows the team's players that can be recycled and relays selection between them and the
 * controller. The controller's messages rebuild the list, mark entries selected or locked, and
 * highlight a recycled player. Entry clicks go back to the controller as Select or Deselect, and
 * hovering an entry fills the player-of-interest panel. playerMap ties each PlayerInfo to its
 * entry and is rebuilt on each refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TradeRecycle_PlayerList : MonoBehaviour
{
    public UIGrid               listLayout;
    public UIDraggablePanel     listPanel;
    public GameObject           emptyBg;

    public GameObject playerPrefab;
    public TradeRecycle_PlayerSlotBase playerOfInterest;

    Dictionary<PlayerInfo, TradeRecycle_PlayerBase> playerMap = new Dictionary<PlayerInfo, TradeRecycle_PlayerBase>();
    /// <summary>
    /// Set by OnLinkController, which the controller sends from Awake; RequestSelect and
    /// RequesetDeselect need it.
    /// </summary>
    GameObject controller;

    public void OnLinkController(GameObject aController)
    {
        controller = aController;
    }

    public void OnRefresh(List<PlayerInfo> playerList)
    {
        _RefreshList(playerList);
    }

    public void OnSelected(PlayerInfo playerInfo)
    {
        TradeRecycle_PlayerBase childObject = null;

        if (playerMap.TryGetValue(playerInfo, out childObject))
        {
            childObject.Select();
        }
    }

    public void OnDeselected(PlayerInfo playerInfo)
    {
        TradeRecycle_PlayerBase childObject = null;

        if (playerMap.TryGetValue(playerInfo, out childObject))
        {
            childObject.Deselect();
        }
    }

    public void OnReady()
    {
        foreach (var playerMapElem in playerMap)
        {
            playerMapElem.Value.LockIfDeselected();
        }
    }

    public void OnUnready()
    {
        foreach (var playerMapElem in playerMap)
        {
            playerMapElem.Value.Unlock();
        }
    }

    public void OnRecycled(PlayerInfo playerInfo)
    {
        TradeRecycle_PlayerBase childObject = null;

        if (playerMap.TryGetValue(playerInfo, out childObject))
        {
            childObject.Hilight();

            // reset scroll position
            UIScrollBar vertScrollBar = listPanel.verticalScrollBar;
            if (vertScrollBar.alpha >= 1.0f)
            {
                // The entry's name is its zero-padded list index, so entry "007" of 21 gives 7 /
                // 20 = 0.35. localIndex is a float, so the division keeps its fraction.
                float localIndex = Convert.ToInt32(childObject.gameObject.name);
                float scrollValue = localIndex / (playerMap.Count - 1);
                listPanel.verticalScrollBar.scrollValue = scrollValue;
            }
        }
    }

    public void RequestSelect(PlayerInfo playerInfo)
    {
        controller.SendMessage("Select", playerInfo);
    }

    public void RequesetDeselect(PlayerInfo playerInfo)
    {
        controller.SendMessage("Deselect", playerInfo);
    }

    public void NotifyHover(PlayerInfo playerInfo)
    {
        if (playerOfInterest != null)
        {
            playerOfInterest.playerInfo = playerInfo;
        }
    }

    /// <summary>
    /// Drops the old entries and builds one entry per player whose Position lies strictly between
    /// GOALKEEPER and END. It then lays the grid out, scrolls to the top and clears the
    /// player-of-interest panel.
    /// </summary>
    void _RefreshList(List<PlayerInfo> playerList)
    {
        Transform listLayoutTransform = listLayout.transform;

        // clear original children
        if (playerMap.Count != 0)
        {
            playerMap.Clear();
            listLayoutTransform.RemoveChildren();
        }
        listPanel.ResetPosition();
        listLayoutTransform.localPosition = Vector3.zero;

        // create children
        List<PlayerInfo> validPlayerList = new List<PlayerInfo>();
        for (int index = 0; index < playerList.Count; ++index)
        {
            PlayerInfo playerInfo = playerList[index];
            if ((Position)playerInfo.Position > Position.GOALKEEPER &&
                (Position)playerInfo.Position < Position.END)
            {
                validPlayerList.Add(playerInfo);
            }
        }
        // Sorts by recycle quality, lowest first; e.g. 40 comes before 55.
        validPlayerList.Sort((PlayerInfo left, PlayerInfo right) => { return left.caConstAttr.recycleQuality - right.caConstAttr.recycleQuality; });

        for (int index = 0; index < validPlayerList.Count; ++index)
        {
            PlayerInfo playerInfo = validPlayerList[index];

            GameObject playerItemObj = GameObject.Instantiate(playerPrefab) as GameObject;

            if (playerItemObj == null)
                continue;

            TradeRecycle_PlayerBase pItem = playerItemObj.GetComponent<TradeRecycle_PlayerBase>();

            Transform itemTransform = pItem.transform;
            itemTransform.parent = listLayoutTransform;
            itemTransform.localScale = Vector3.one;
            itemTransform.localPosition = Vector3.zero;
            // Zero-padded to three digits so name order follows list order for up to 1000 entries;
            // OnRecycled reads the index back from the name.
            pItem.gameObject.name = index.ToString("D3");
            pItem.gameObject.SetActive(true);
            pItem.Initialize(playerInfo, this);

            playerMap[playerInfo] = pItem;
        }

        listLayout.Reposition();
        // The panel is reset again after Reposition so the new layout starts at its top.
        listPanel.ResetPosition();
        listLayoutTransform.localPosition = Vector3.zero;
        listPanel.verticalScrollBar.scrollValue = 0.0f;

        // The empty background shows only when no player passed the filter.
        emptyBg.SetActive(playerMap.Count == 0);

        if (playerOfInterest != null)
        {
            playerOfInterest.playerInfo = null;
        }
    }
}
