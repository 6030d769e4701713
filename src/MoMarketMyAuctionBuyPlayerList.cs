/*
 * Lists the current user's bids for one market type, built from MarketManager.m_MyBidList at
 * start. _Awake subscribes to MarketManager's per-type bid, redeem-money, get-player and
 * player-info events, indexed by marketType, so marketType must hold the right value by then. Bid
 * events update a matching row or add one when the user is top bidder, while redeem-money and
 * get-player events remove the row with that serial number. Rows are named by serial and built by
 * _AddMyBidMarketPlayer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MoMarketMyAuctionBuyPlayerList : MarketCommonList
{
    protected override void _Awake()
    {
        Singleton<MarketManager>.UniqueInstance.onMarketBid[(Int32)marketType] += OnMarketBid;
        Singleton<MarketManager>.UniqueInstance.onMarketRedeemMoney[(Int32)marketType] += RemoveMyBidMarketPlayer;
        Singleton<MarketManager>.UniqueInstance.onMarketGetPlayer[(Int32)marketType] += OnMarketGetPlayer;
        Singleton<MarketManager>.UniqueInstance.onMarketPlayerInfo[(Int32)marketType] += OnMarketPlayerInfo;
    }

    protected override void _Start()
    {
        // The list stored for this market type in MarketManager seeds the rows.
        UpdatePlayerList(Singleton<MarketManager>.UniqueInstance.m_MyBidList[(Int32)marketType]);
    }

    public void UpdatePlayerList(List<MyBidMarketPlayer> playerList)
    {
        ClearPlayerList();

        // Old rows are cleared even for a null list, leaving the list empty.
        if (playerList == null) {
            return;
        }

        for (int i = 0; i < playerList.Count; i++) {
            _AddMyBidMarketPlayer(playerList[i]);
        }

        _Grid.Reposition();

        // Scrolls back to the top after a full rebuild.
        _DragPanel.verticalScrollBar.scrollValue = 0;
        _DragPanel.UpdateScrollbars(true);
    }

    private void ClearPlayerList()
    {
        for (int i = 0; i < _Grid.transform.childCount; i++) {
            Transform trTmp = _Grid.transform.GetChild(i);
            DestroyObject(trTmp.gameObject);
        }
        // DetachChildren empties childCount at once, since destroyed objects stay children until
        // later in the frame.
        _Grid.transform.DetachChildren();
    }

    private void _AddMyBidMarketPlayer(MyBidMarketPlayer info)
    {
        GameObject go = (GameObject)Instantiate(prefab);
        MoMarketMyAuctionBuyPlayer comBidPlayer = go.GetComponent<MoMarketMyAuctionBuyPlayer>();
        comBidPlayer.gameObject.name = info.m_nMarketSrl.ToString();
        comBidPlayer.transform.parent = _Grid.transform;
        comBidPlayer.transform.localPosition = Vector3.zero;
        comBidPlayer.transform.localScale = Vector3.one;
        comBidPlayer.SetMyBidMarketPlayer(marketType, info);
        go.SetActive(true);
    }

    private void OnMarketBid(MyBidMarketPlayer info)
    {
        //리스트에 이미 존재한다면
        for (int i = 0; i < _Grid.transform.childCount; i++) {
            Transform trTmp = _Grid.transform.GetChild(i);
            MoMarketMyAuctionBuyPlayer comBidPlayer = trTmp.GetComponent<MoMarketMyAuctionBuyPlayer>();
            // Every grid child is expected to carry a bid row component; there is no null check.
            if (comBidPlayer.marketPlayer.m_nMarketSrl == info.m_nMarketSrl) {
                comBidPlayer.SetMyBidMarketPlayer(marketType, info);
                return;
            }
        }

        //리스트에 발견할 수 없다
        if (info.m_nTopBidderCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN) {
            // Only added when the user leads the bidding; a bid by someone else on an unlisted
            // item changes nothing but the layout.
            _AddMyBidMarketPlayer(info);
        }


        _Grid.Reposition();
        ReSort();
    }

    private int _RemoveMyBidMarketPlayer(Int64 marketSrl)
    {
        int playerID = 0;
        for (int i = 0; i < _Grid.transform.childCount; i++) {
            Transform trTmp = _Grid.transform.GetChild(i);
            MoMarketMyAuctionBuyPlayer comBidPlayer = trTmp.GetComponent<MoMarketMyAuctionBuyPlayer>();
            if (comBidPlayer.marketPlayer.m_nMarketSrl == marketSrl) {
                // The removed row's player ID is returned, or 0 when no row matches.
                playerID = comBidPlayer.marketPlayer.m_nPlayerId;
                trTmp.parent = null;
                DestroyObject(trTmp.gameObject);
                break;
            }
        }

        _Grid.Reposition();
        return playerID;
    }

    private void RemoveMyBidMarketPlayer(Int64 marketSrl)
    {
        _RemoveMyBidMarketPlayer(marketSrl);
    }

    private void OnMarketGetPlayer(Int64 marketSrl)
    {
        Int32 playerID = _RemoveMyBidMarketPlayer(marketSrl);
    }

    private void OnMarketPlayerInfo(MarketPlayer player)
    {
        for (int i = 0; i < _Grid.transform.childCount; i++) {
            Transform trTmp = _Grid.transform.GetChild(i);
            MoMarketMyAuctionBuyPlayer comBidPlayer = trTmp.GetComponent<MoMarketMyAuctionBuyPlayer>();
            // Matches on the row's myBidMarketPlayer, and Clone copies the incoming data into that
            // same object before it is re-applied, so the row keeps its MyBidMarketPlayer
            // instance.
            if (comBidPlayer.myBidMarketPlayer.m_nMarketSrl == player.m_nMarketSrl) {
                comBidPlayer.myBidMarketPlayer.Clone(player);
                comBidPlayer.SetMyBidMarketPlayer(marketType, comBidPlayer.myBidMarketPlayer);
                _Grid.Reposition();
                break;
            }
        }
    }
}
