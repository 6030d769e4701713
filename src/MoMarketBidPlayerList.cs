/*
 * Fills a grid with one MoMarketBidPlayer row per search result and keeps those rows in step with
 * later events. UpdatePlayerList rebuilds the rows and remembers the market type and searched
 * player ID, which OnMoreBtnClicked later sends back to the server. The goMore object is moved
 * into the grid as an extra child only when a first page comes back full, and back to its original
 * parent otherwise. The update and remove methods find rows by market serial number, and
 * CheckExpiredMarketBidPlayers prunes rows whose expiry has passed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MoMarketBidPlayerList : MarketCommonList
{
    /// <summary>
    /// Result count that marks a full page; only a full first page shows goMore.
    /// </summary>
    private const int RESULT_CNT_PER_PAGE = 50;

    public GameObject goMore;
    private Transform goMoreParent = null;
    private int searchPlayerID = 0;

    public void UpdatePlayerList(market.E_TYPE eType, int nPlayerID, int nPage, List<MarketPlayer> playerList)
    {
        marketType = eType;
        searchPlayerID = nPlayerID;
        // goMore goes back to its original parent before ClearList, so the grid holds only result
        // rows while it is rebuilt.
        ShowMore(false);

        ClearList();

        for (int i = 0; i < playerList.Count; i++)
        {
            MarketPlayer player = playerList[i];
            GameObject go = (GameObject)Instantiate(prefab);
            MoMarketBidPlayer playerObj = go.GetComponent<MoMarketBidPlayer>();
            playerObj.gameObject.name = i.ToString();
            playerObj.transform.parent = _Grid.transform;
            playerObj.transform.localPosition = Vector3.zero;
            playerObj.transform.localScale = Vector3.one;

            playerObj.SetMarketPlayer(eType, player);
            go.SetActive(true);
        }

        ResetGrid();
        ReSort();

        // Example: page 1 with 50 results shows goMore; page 1 with 49 results, or any later page,
        // leaves it hidden.
        ShowMore(nPage == 1 && playerList.Count == RESULT_CNT_PER_PAGE);
        _DragPanel.repositionClipping = true;
    }

    #region Update List
    public void UpdateMarketPlayer(market.E_TYPE eType, MarketPlayer info)
    {
        for (int i = 0; i < _Grid.transform.childCount; i++)
        {
            Transform trTmp = _Grid.transform.GetChild(i);
            MoMarketBidPlayer comTmp = trTmp.GetComponent<MoMarketBidPlayer>();
            // goMore carries no MoMarketBidPlayer, so the null check skips it; only the first
            // matching row is updated.
            if (comTmp != null && comTmp.marketPlayer != null && comTmp.marketPlayer.m_nMarketSrl == info.m_nMarketSrl)
            {
                comTmp.SetMarketPlayer(eType, info);
                break;
            }
        }
    }

    public void UpdateMarketPlayer(market.E_TYPE eType, Int64 marketSrl)
    {
        for (int i = 0; i < _Grid.transform.childCount; i++)
        {
            Transform trTmp = _Grid.transform.GetChild(i);
            MoMarketBidPlayer comTmp = trTmp.GetComponent<MoMarketBidPlayer>();
            if (comTmp != null && comTmp.marketPlayer != null && comTmp.marketPlayer.m_nMarketSrl == marketSrl)
            {
                // Re-applies the row's own stored data, refreshing its display without new data.
                comTmp.SetMarketPlayer(eType, comTmp.marketPlayer);
                break;
            }
        }
    }
    #endregion

    private void ShowMore(bool state)
    {
        // The original parent is captured on first use so that hiding can restore it.
        if (goMoreParent == null) {
            goMoreParent = goMore.transform.parent;
        }

        if (state) {
            goMore.transform.parent = _Grid.transform;
            goMore.SetActive(true);
            ResetGrid();
        } else {
            goMore.SetActive(false);
            goMore.transform.parent = goMoreParent;
        }
    }

    public void OnMoreBtnClicked(GameObject go)
    {
        NetworkModule.OutPacket marketList = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_MarketList);
        marketList.Encode4((Int32)marketType);
        marketList.Encode4(searchPlayerID);
        // Fields go out as market type, then the searched player ID from the last
        // UpdatePlayerList, then the constant 2.
        marketList.Encode4(2);

        NetworkManager.UniqueInstance.SendPacket(marketList,
            Protocol.EINTERCLIENT.NUM_IC);
    }

    public void RemoveMarketBidPlayer(Int64 marketSrl)
    {
        for (int i = 0; i < _Grid.transform.childCount; i++)
        {
            Transform trTmp = _Grid.transform.GetChild(i);
            MoMarketBidPlayer comTmp = trTmp.GetComponent<MoMarketBidPlayer>();
            if (comTmp != null && comTmp.marketPlayer != null && comTmp.marketPlayer.m_nMarketSrl == marketSrl)
            {
                // Detaching before DestroyObject keeps the row out of the Reposition that follows,
                // since the destroy itself takes effect later in the frame.
                trTmp.parent = null;
                DestroyObject(trTmp.gameObject);
                _Grid.Reposition();
                break;
            }
        }
    }

    public void CheckExpiredMarketBidPlayers()
    {
        for (int i = 0; i < _Grid.transform.childCount; i++)
        {
            Transform trTmp = _Grid.transform.GetChild(i);
            MoMarketBidPlayer comTmp = trTmp.GetComponent<MoMarketBidPlayer>();
            if (comTmp != null && comTmp.marketPlayer != null && comTmp.marketPlayer.m_stExprieDate < ServerTimer.Now)
            {
                trTmp.parent = null;
                DestroyObject(trTmp.gameObject);
                // Detaching shifts the next child into index i, so i is stepped back to check it;
                // with three expired rows at the front, each is found at index 0.
                i--;
            }
        }
        _Grid.Reposition();
    }
}
