/*
 * Builds and maintains the scrolling list of MarketBid rows on top of MarketCommonList.
 * UpdatePlayerList replaces all rows from a server page. The lookup methods find a row by market
 * serial and refresh or remove it. CheckExpiredMarketBidPlayers removes rows whose expiry is past
 * server time. A "more" object is placed in the grid when a second page can be requested.
 * marketType and searchPlayerID are remembered from the last list, so the "more" request repeats
 * the same search.
 */
using System.Collections.Generic;
using UnityEngine;
public class MarketBidPlayerList : MarketCommonList
{
    /// <summary>
    /// A full first page is this many rows, and only then is the "more" button offered.
    /// </summary>
    private const int RESULT_CNT_PER_PAGE = 50;
    public MarketBid marketBidPanel;
    public GameObject goMore;
    Transform goMoreParent;
    int searchPlayerID = 0;

    /// <summary>
    /// The "more" object is taken out and the old rows are cleared before new rows are created.
    /// Each row is named by its index and placed under the grid with zero position and unit scale.
    /// Its button message is aimed at the panel, so row clicks reach MarketBid.
    /// </summary>
    public void UpdatePlayerList( market.E_TYPE eType, int nPlayerID, int nPage, List<MarketPlayer> playerList )
    {
        marketType = eType;
        searchPlayerID = nPlayerID;

        ShowMore( false );
        ClearList();

        // Instantiate
        for ( int i = 0; i < playerList.Count; ++i )
        {
            MarketPlayer player = playerList[i];
            GameObject go = GameObject.Instantiate( prefab ) as GameObject;
            MarketBidPlayer sell = go.GetComponent<MarketBidPlayer>();

            sell.gameObject.name = i.ToString();
            sell.transform.parent = _Grid.transform;
            sell.transform.localPosition = Vector3.zero;
            sell.transform.localScale = Vector3.one;

            sell.SetMarketPlayer( eType, player );
            sell.BgBtnMessage.target = marketBidPanel.gameObject;

            go.SetActive( true );
        }

        ResetGrid();
        ReSort();

        // Shown only when page 1 came back full. Example: 50 rows on page 1 shows it, but 49 rows,
        // or any page 2, hides it. So at most two pages can be reached.
        ShowMore( ( nPage == 1 && playerList.Count == RESULT_CNT_PER_PAGE ) );

        _DragPanel.repositionClipping = true;
    }

    /// <summary>
    /// Replaces the first row with the same serial with the new data. If no row has that serial,
    /// nothing happens.
    /// </summary>
    public void UpdateMarketPlayer( market.E_TYPE eType, MarketPlayer info )
    {
        for ( int i = 0; i < _Grid.transform.childCount; ++i )
        {
            Transform child = _Grid.transform.GetChild( i );
            MarketBidPlayer player = child.GetComponent<MarketBidPlayer>();
            if ( player != null && player.marketPlayer.m_nMarketSrl == info.m_nMarketSrl )
            {
                player.SetMarketPlayer( eType, info );
                break;
            }
        }
    }

    /// <summary>
    /// Rebinds the row to its own data, so parts that depend on other state, such as the user's bid
    /// list, are redrawn.
    /// </summary>
    public void UpdateMarketPlayer( market.E_TYPE eType, long marketSrl )
    {
        for ( int i = 0; i < _Grid.transform.childCount; ++i )
        {
            Transform child = _Grid.transform.GetChild( i );
            MarketBidPlayer player = child.GetComponent<MarketBidPlayer>();
            if ( player != null && player.marketPlayer.m_nMarketSrl == marketSrl )
            {
                player.SetMarketPlayer( eType, player.marketPlayer );
                break;
            }
        }
    }

    /// <summary>
    /// The base routine reads each row's listing through the first callback and writes a listing
    /// back into each row through the second. The selected serial is noted while reading, and 0
    /// means none. While writing, the highlight follows that serial. If the serial lands on a
    /// different row, the click is replayed so MarketBid selects the new row.
    /// </summary>
    protected override void OnColumnClicked( MarketCommonList.SortType eType )
    {
        long selectedMarketSrl = 0;
        MarketBidPlayer selPlayer = null;

        _OnColumnClicked( eType, ( Transform child ) => {
            MarketBidPlayer player = child.GetComponent<MarketBidPlayer>();
            if ( player == null )
                return null;
            if ( player.IsSelected )
            {
                selPlayer = player;
                // set selected marketSrl
                selectedMarketSrl = player.marketPlayer.m_nMarketSrl;
            }
            return player.marketPlayer;
        }, ( Transform child, MarketPlayer player ) => {
            MarketBidPlayer sel = child.GetComponent<MarketBidPlayer>();
            sel.SetMarketPlayer( marketType, player );
            sel.SetSelectState( selectedMarketSrl == sel.marketPlayer.m_nMarketSrl );
            if ( selectedMarketSrl == sel.marketPlayer.m_nMarketSrl && selPlayer != sel )
            {
                marketBidPanel.OnPlayerClicked( sel.bg.gameObject );
            }
        } );
    }

    /// <summary>
    /// The original parent of the "more" object is remembered on first use. The object is moved
    /// into the grid to show it and back to that parent to hide it.
    /// </summary>
    private void ShowMore( bool state )
    {
        if ( goMoreParent == null )
            goMoreParent = goMore.transform.parent;

        if ( state )
        {
            goMore.transform.parent = _Grid.transform;
            goMore.SetActive( true );
            ResetGrid();
        }
        else
        {
            goMore.SetActive( false );
            goMore.transform.parent = goMoreParent;
        }
    }

    /// <summary>
    /// Requests page 2 of the same search and market type as the last list.
    /// </summary>
    public void OnMoreBtnClicked( GameObject go )
    {
        NetworkModule.OutPacket packet = new NetworkModule.OutPacket( Protocol.ECLIENTINTER.CI_MarketList );
        packet.Encode4( (int)marketType );
        packet.Encode4( searchPlayerID );
        packet.Encode4( 2 ); // Page

        NetworkManager.UniqueInstance.SendPacket( packet, Protocol.EINTERCLIENT.NUM_IC );
    }

    public void RemoveMarketBidPlayer( long marketSrl )
    {
        for ( int i = 0; i < _Grid.transform.childCount; ++i )
        {
            Transform child = _Grid.transform.GetChild( i );
            MarketBidPlayer bidPlayer = child.GetComponent<MarketBidPlayer>();
            if ( bidPlayer != null && bidPlayer.marketPlayer.m_nMarketSrl == marketSrl )
            {
                // Unity destroys the object only at the end of the frame, so detaching it first
                // keeps the reposition from laying out the row being removed.
                child.parent = null;
                GameObject.DestroyObject( child.gameObject );

                _Grid.Reposition();
                break;
            }
        }
    }

    public void CheckExpiredMarketBidPlayers()
    {
        for ( int i = 0; i < _Grid.transform.childCount; ++i )
        {
            Transform child = _Grid.transform.GetChild( i );
            MarketBidPlayer bidPlayer = child.GetComponent<MarketBidPlayer>();
            // Rows are compared with ServerTimer.Now, so expiry follows server time, not the
            // device clock.
            if ( bidPlayer != null && bidPlayer.marketPlayer.m_stExprieDate < ServerTimer.Now )
            {
                child.parent = null;
                GameObject.DestroyObject( child.gameObject );
            }
        }

        _Grid.Reposition();
    }
}
