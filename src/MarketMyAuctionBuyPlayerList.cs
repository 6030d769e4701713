/*
 * Shows the current user's bids in one market as rows under a grid, one row per market serial, and
 * keeps them in step with MarketManager events for this list's marketType. Rows are built from
 * MyBidMarketPlayer records on start. They are refreshed in place when bid or player info events
 * arrive. They are removed when money is redeemed or the player is won, and winning also fills the
 * success popup. On the auction market a please-bid marker is placed beside the first row still
 * open for bids; it is stopped whenever the rows change or the list scrolls, and placed again once
 * they settle. Sorting reuses the existing rows and reassigns their data rather than moving them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Random = UnityEngine.Random;

public class MarketMyAuctionBuyPlayerList : MarketCommonList
{
    /// <summary>
    /// Handed to every row created by _AddMyBidMarketPlayer before the row is filled; the list
    /// itself never calls it.
    /// </summary>
    public MarketGetPlayerPopup popup;
    /// <summary>
    /// Filled with the won player's ID when OnMarketGetPlayer removes a row.
    /// </summary>
    public MarketGetPlayerSuccessPopup successPopup;
    /// <summary>
    /// May be left unassigned; every use goes through StopPleaseBidEffect or StartPleaseBidEffect,
    /// and both check it for null.
    /// </summary>
    public MarketPleaseBid pleaseBid;

    #region override
    /// <summary>
    /// Handlers are added here and removed in OnDestroy, so each list instance stays subscribed to
    /// its marketType slot while it lives.
    /// </summary>
    override protected void _Awake()
    {
        Singleton<MarketManager>.UniqueInstance.onMarketBid[(int)marketType] += OnMarketBid;
        Singleton<MarketManager>.UniqueInstance.onMarketRedeemMoney[(int)marketType] += RemoveMyBidMarketPlayer;
        Singleton<MarketManager>.UniqueInstance.onMarketGetPlayer[(int)marketType] += OnMarketGetPlayer;
        Singleton<MarketManager>.UniqueInstance.onMarketPlayerInfo[(int)marketType] += OnMarketPlayerInfo;

        // The marker's height is taken from a row when it starts, so once the list scrolls it no
        // longer lines up and is stopped; nothing here restarts it.
        _DragPanel.verticalScrollBar.onChange += (sb) =>
        {
            StopPleaseBidEffect();
        };
    }

    override protected void _Start()
    {
        StopPleaseBidEffect();
        // Builds rows from the manager's cached bid list for this market type; a null slot leaves
        // the list empty.
        UpdatePlayerList(Singleton<MarketManager>.UniqueInstance.m_MyBidList[(int)marketType]);
    }

    void OnDestroy()
    {
        // Removes the same four handlers _Awake added, so the manager stops calling into this list
        // once it is destroyed.
        Singleton<MarketManager>.UniqueInstance.onMarketBid[(int)marketType] -= OnMarketBid;
        Singleton<MarketManager>.UniqueInstance.onMarketRedeemMoney[(int)marketType] -= RemoveMyBidMarketPlayer;
        Singleton<MarketManager>.UniqueInstance.onMarketGetPlayer[(int)marketType] -= OnMarketGetPlayer;
        Singleton<MarketManager>.UniqueInstance.onMarketPlayerInfo[(int)marketType] -= OnMarketPlayerInfo;
    }
    #endregion override

    void OnEnable()
    {
        // Runs each time the list is shown again, so the marker goes to whichever row is open at
        // that moment.
        StartPleaseBidEffect();
    }

    private void StopPleaseBidEffect()
    {
        if (pleaseBid != null)
        {
            pleaseBid.StopEffect();
        }
    }

    /// <summary>
    /// Places the please-bid marker beside the first row still open for bids, only on the
    /// auction market; with no such row it stays stopped.
    /// </summary>
    private void StartPleaseBidEffect()
    {
        // Stopped first so that, when no open row is found, no earlier marker is left running.
        StopPleaseBidEffect();

        if (marketType == market.E_TYPE.AUCTION && pleaseBid != null)
        {
            // Scans this object's own children in order and stops at the first one whose buy state
            // is NOT_EXPIRE.
            for (int i = 0; i < transform.childCount; ++i)
            {
                Transform child = transform.GetChild(i);
                var auction = child.GetComponent<MarketMyAuctionBuyPlayer>();
                if (auction.marketPlayer.GetBuyState() == MarketPlayer.E_STATE.NOT_EXPIRE)
                {
                    // Bid버튼의 localPosition에 +30을 하고 World Postion으로 바꾼다.
                    Vector3 bidBtnPos = auction.auctionPart.inputBid.transform.localPosition;
                    bidBtnPos.y += 30f;
                    bidBtnPos = auction.auctionPart.inputBid.transform.TransformPoint(bidBtnPos);

                    // please Bid의 높이를 해당 플레이어의 bid버튼높이에 맞춘다.
                    Vector3 bidPos = pleaseBid.transform.position;
                    // Only the height is copied; the marker keeps its own x and z.
                    bidPos.y = bidBtnPos.y;
                    pleaseBid.transform.position = bidPos;
                    // OriginalPos is refreshed from the moved marker, so it holds the aligned spot
                    // rather than where the marker sat before.
                    pleaseBid.OriginalPos = pleaseBid.transform.localPosition;

                    pleaseBid.StartEffect();
                    break;
                }
            }
        }
    }

    public void UpdatePlayerList(List<MyBidMarketPlayer> playerList)
    {
        // Old rows go first; the marker is stopped because the row it points at is about to be
        // destroyed.
        ClearPlayerList();
        StopPleaseBidEffect();

        // A null list ends with an empty grid and the marker stopped; an empty list still goes on
        // to reset the scroll.
        if (playerList == null)
        {
            return;
        }

        for (int i = 0; i < playerList.Count; ++i)
        {
            _AddMyBidMarketPlayer(playerList[i]);
        }

        // Rows are laid out, the scroll is reset to the top and the scrollbars refreshed before
        // the marker is placed, since its height is read from the rows' final positions.
        _Grid.Reposition();
        _DragPanel.verticalScrollBar.scrollValue = 0;
        _DragPanel.UpdateScrollbars(true);

        StartPleaseBidEffect();
    }

    void OnMarketPlayerInfo(MarketPlayer player)
    {
        // Looks for the row with the same market serial; an update for a serial that isn't shown
        // is ignored.
        for (int i = 0; i < _Grid.transform.childCount; ++i)
        {
            Transform child = _Grid.transform.GetChild(i);
            MarketMyAuctionBuyPlayer marketPlayer = child.GetComponent<MarketMyAuctionBuyPlayer>();
            if (marketPlayer.myBidMarketPlayer.m_nMarketSrl == player.m_nMarketSrl)
            {
                // The row's existing bid record is updated with Clone and then reapplied, so the
                // row redraws with the new values while keeping the same record object.
                marketPlayer.myBidMarketPlayer.Clone(player);
                marketPlayer.SetMyBidMarketPlayer(marketType, marketPlayer.myBidMarketPlayer);
                _Grid.Reposition();
                break;
            }
        }
    }


    private void ClearPlayerList()
    {
        // Destroy is deferred until the end of the frame, so the destroyed children would still
        // sit under the grid; DetachChildren unparents them at once, so later rows and Reposition
        // see only fresh entries.
        for (int i = 0; i < _Grid.transform.childCount; ++i)
        {
            Transform child = _Grid.transform.GetChild(i);
            UnityEngine.Object.DestroyObject(child.gameObject);
        }
        _Grid.transform.DetachChildren();
    }

    private void _AddMyBidMarketPlayer(MyBidMarketPlayer info)
    {
        GameObject eachMarketPlayer = UnityEngine.Object.Instantiate(prefab) as GameObject;
        var component = eachMarketPlayer.GetComponent<MarketMyAuctionBuyPlayer>();
        // Rows are named after the market serial; for example, serial 1052 gives an object named
        // "1052".
        component.gameObject.name = (info.m_nMarketSrl).ToString();
        component.transform.parent = _Grid.transform;
        // Position and scale are reset after parenting so the grid, not the prefab, decides where
        // the row sits.
        component.transform.localPosition = Vector3.zero;
        component.transform.localScale = Vector3.one;
        component.popup = popup;
        component.SetMyBidMarketPlayer(marketType, info);
        eachMarketPlayer.SetActive(true);
    }

    /// <summary>
    /// A row whose market serial matches is refreshed in place, and the method returns without
    /// repositioning or re-sorting.
    /// </summary>
    void OnMarketBid(MyBidMarketPlayer info)
    {
        // 입찰버튼에 의해 리스트에 등록된 애를 찾아
        for (int i = 0; i < _Grid.transform.childCount; ++i)
        {
            Transform child = _Grid.transform.GetChild(i);
            MarketMyAuctionBuyPlayer component = child.GetComponent<MarketMyAuctionBuyPlayer>();
            if (component.marketPlayer.m_nMarketSrl == info.m_nMarketSrl)
            {
                component.SetMyBidMarketPlayer(marketType, info);
                return;
            }
        }

        // 바로 등록되는 애만 해당된다.
        if (info.m_nTopBidderCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN)
        {
            _AddMyBidMarketPlayer(info);
        }

        // 못찾았으면 추가
        _Grid.Reposition();
        // Called after Reposition so that a newly appended row is ordered along with the rest.
        ReSort();
    }

    /// <summary>
    /// Returns the player ID of the removed row, or 0 when no row has that serial; the grid is
    /// repositioned either way.
    /// </summary>
    private int _RemoveMyBidMarketPlayer(long marketSrl)
    {
        int playerId = 0;
        for (int i = 0; i < _Grid.transform.childCount; ++i)
        {
            Transform child = _Grid.transform.GetChild(i);
            MarketMyAuctionBuyPlayer component = child.GetComponent<MarketMyAuctionBuyPlayer>();
            if (component.marketPlayer.m_nMarketSrl == marketSrl)
            {
                playerId = component.marketPlayer.m_nPlayerId;
                // Unparented before the deferred destroy so the Reposition below already lays out
                // the grid without it.
                child.parent = null;
                UnityEngine.Object.DestroyObject(child.gameObject);
                break;
            }
        }
        _Grid.Reposition();

        return playerId;
    }

    private void RemoveMyBidMarketPlayer(long marketSrl)
    {
        _RemoveMyBidMarketPlayer(marketSrl);
    }

    private void OnMarketGetPlayer(long marketSrl)
    {
        // The won player's ID goes to the success popup; it is 0 if no row matched.
        int playerId = _RemoveMyBidMarketPlayer(marketSrl);

        // playerId로 다시그리자..
        successPopup.Set(playerId);
    }


    #region sorting

    override protected void OnColumnClicked(MarketCommonList.SortType eType)
    {
        // The my-price column is sorted here because that value lives on the bid record, not on
        // MarketPlayer; every other column goes through the base sort.
        if (eType == MarketCommonList.SortType.MyPrice)
        {
            SortByMyPrice(eType);
        }
        else
        {
            // Filled by the first callback as the base sort reads each row. The second callback
            // then searches it, so each row gets the bid record whose market serial matches the
            // MarketPlayer placed in it.
            List<MyBidMarketPlayer> bidPlayerList = new List<MyBidMarketPlayer>();
            _OnColumnClicked(
                eType,
                child => {
                    MarketMyAuctionBuyPlayer comp = child.GetComponent<MarketMyAuctionBuyPlayer>();
                    bidPlayerList.Add(comp.myBidMarketPlayer);
                    return comp.marketPlayer;
                },
                (child, player) => {
                    MarketMyAuctionBuyPlayer comp = child.GetComponent<MarketMyAuctionBuyPlayer>();
                    foreach (MyBidMarketPlayer elem in bidPlayerList)
                    {
                        if (elem.m_nMarketSrl == player.m_nMarketSrl)
                        {
                            comp.SetMyBidMarketPlayer(marketType, elem);
                        }
                    }
                }
            );
        }
    }

    private void SortByMyPrice(MarketCommonList.SortType eType)
    {
        // Rows stay where they are; their bid records are collected, sorted and written back in
        // order. For example, prices 300, 100, 200 sorted Up become 100, 200, 300 from the first
        // child down.
        SetSortData(eType);

        List<MyBidMarketPlayer> playerList = new List<MyBidMarketPlayer>();

        for (int i = 0; i < _Grid.transform.childCount; ++i)
        {
            Transform child = _Grid.transform.GetChild(i);
            MarketMyAuctionBuyPlayer comp = child.GetComponent<MarketMyAuctionBuyPlayer>();
            playerList.Add(comp.myBidMarketPlayer);
        }

        // The direction comes from lastSortOrder.
        if (lastSortOrder == MarketCommonList.SortOrder.Up)
        {
            playerList.Sort(SortUpByMyPrice);
        }
        else
        {
            playerList.Sort(SortDownByMyPrice);
        }

        for (int i = 0; i < _Grid.transform.childCount; ++i)
        {
            Transform child = _Grid.transform.GetChild(i);
            MarketMyAuctionBuyPlayer comp = child.GetComponent<MarketMyAuctionBuyPlayer>();
            comp.SetMyBidMarketPlayer(marketType, playerList[i]);
        }
        _Grid.Reposition();
    }

    static public int SortUpByMyPrice(MyBidMarketPlayer a, MyBidMarketPlayer b)
    {
        // Negative when a bid less, so Up sorts ascending: a at 100 and b at 300 give -200, and a
        // comes first.
        return a.m_nMyPrice - b.m_nMyPrice;
    }

    static public int SortDownByMyPrice(MyBidMarketPlayer a, MyBidMarketPlayer b)
    {
        // Arguments are swapped for descending order: a at 100 and b at 300 give 200, so b comes
        // first.
        return b.m_nMyPrice - a.m_nMyPrice;
    }

    #endregion // sorting
}
