/*
 * Drives the bid tab for one market type. Init subscribes its handlers to MarketManager's per-type
 * events. Start clears the selection and asks the server for the first page of all listings.
 * Server events then rebuild the list or refresh single rows, and each update is passed on to
 * MarketAuctionBidInfo. selMarketBidPlayer is the one selected row, and every handler keeps the
 * info panel in step with it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MarketBid : MonoBehaviour
{
    public TabController tabController;
    public int myTabIndex;
    public market.E_TYPE marketType;
    public MarketBidPlayerList bidPlayerList;
    public MarketAuctionBidInfo bidInfo;
    public GameObject[] goNotEmpty;
    public GameObject goEmpty;

    MarketBidPlayer selMarketBidPlayer;

    /// <summary>
    /// Cleared by the first list answer, so a later Start does not send the full-list request
    /// again.
    /// </summary>
    bool needSearchPlayerAll = true;

    MarketPlayer emptyMarketPlayer = new MarketPlayer();

    /// <summary>
    /// Must run before the server events arrive. Each call adds the handlers once more, so calling
    /// it twice makes them run twice.
    /// </summary>
    public void Init()
    {
        MarketManager.UniqueInstance.onMarketList[(int)marketType] += OnMarketList;
        MarketManager.UniqueInstance.onMarketBid[(int)marketType] += OnMarketBid;
        MarketManager.UniqueInstance.onMarketRedeemMoney[(int)marketType] += OnMarketRedeemMoney;
        MarketManager.UniqueInstance.onMarketPlayerInfo[(int)marketType] += OnMarketPlayerInfo;
        MarketManager.UniqueInstance.onMarketRedeemPlayer[(int)marketType] += OnMarketRedeemPlayer;
    }

    void Start()
    {
        selMarketBidPlayer = null;
        bidInfo.OnPlayerSelected( emptyMarketPlayer );

        if ( needSearchPlayerAll )
        {
            NetworkModule.OutPacket packet = new NetworkModule.OutPacket( Protocol.ECLIENTINTER.CI_MarketList );
            packet.Encode4( (int)marketType );
            // Search id 0 asks for every player, and only page 1 is requested here.
            packet.Encode4( 0 ); // Search All
            packet.Encode4( 1 ); // Page

            NetworkManager.UniqueInstance.SendPacket( packet, Protocol.EINTERCLIENT.NUM_IC );
        }
    }

    /// <summary>
    /// The clicked object is a child of the row, so the row component is read from its parent.
    /// Clicking the selected row again deselects it and clears the panel.
    /// </summary>
    public void OnPlayerClicked( GameObject go )
    {
        MarketBidPlayer player = go.transform.parent.GetComponent<MarketBidPlayer>();

        if ( player == selMarketBidPlayer )
        {
            selMarketBidPlayer.SetSelectState( false );
            selMarketBidPlayer = null;
            bidInfo.OnPlayerSelected( emptyMarketPlayer );

            return;
        }

        if ( selMarketBidPlayer != null )
        {
            selMarketBidPlayer.SetSelectState( false );
        }
        selMarketBidPlayer = player;

        player.SetSelectState( true );
        bidInfo.OnPlayerSelected( player.marketPlayer );
    }

    /// <summary>
    /// Every list answer switches to this tab, drops the selection and rebuilds the rows. When
    /// there are no results, the empty marker replaces the list objects.
    /// </summary>
    private void OnMarketList( int nPlayerID, int nPage, List<MarketPlayer> playerList )
    {
        needSearchPlayerAll = false;

        tabController.OnClickTab( myTabIndex );

        if ( selMarketBidPlayer != null )
            selMarketBidPlayer.SetSelectState( false );
        selMarketBidPlayer = null;
        bidInfo.OnPlayerSelected( emptyMarketPlayer );

        bidPlayerList.UpdatePlayerList( marketType, nPlayerID, nPage, playerList );

        bool isEmpty = ( playerList.Count == 0 );
        goEmpty.SetActive( isEmpty );
        for ( int i = 0; i < goNotEmpty.Length; i++ )
            goNotEmpty[i].SetActive( !isEmpty );
    }

    /// <summary>
    /// A bid answer is handled like fresh listing data, since MyBidMarketPlayer is passed where a
    /// MarketPlayer is expected.
    /// </summary>
    private void OnMarketBid( MyBidMarketPlayer player )
    {
        OnMarketPlayerInfo( player );
    }

    /// <summary>
    /// No new data comes with this event, so the selected row and the list row are refreshed from
    /// the data they already hold.
    /// </summary>
    private void OnMarketRedeemMoney( long marketSrl )
    {
        if ( selMarketBidPlayer != null && selMarketBidPlayer.marketPlayer.m_nMarketSrl == marketSrl )
        {
            bidInfo.OnPlayerSelected( selMarketBidPlayer.marketPlayer );
            selMarketBidPlayer.SetMarketPlayer( marketType, selMarketBidPlayer.marketPlayer );
        }

        bidPlayerList.UpdateMarketPlayer( marketType, marketSrl );
    }

    private void OnMarketPlayerInfo( MarketPlayer player )
    {
        if ( selMarketBidPlayer != null && selMarketBidPlayer.marketPlayer.m_nMarketSrl == player.m_nMarketSrl )
        {
            bidInfo.OnPlayerSelected( player );
            selMarketBidPlayer.SetMarketPlayer( marketType, player );
        }

        bidPlayerList.UpdateMarketPlayer( marketType, player );
    }

    /// <summary>
    /// The row is destroyed by RemoveMarketBidPlayer, so only the reference and the panel are
    /// cleared here.
    /// </summary>
    private void OnMarketRedeemPlayer( PlayerInfo info, long marketSrl )
    {
        if ( selMarketBidPlayer != null && selMarketBidPlayer.marketPlayer.m_nMarketSrl == marketSrl )
        {
            bidInfo.OnPlayerSelected( emptyMarketPlayer );
            selMarketBidPlayer = null;
        }

        bidPlayerList.RemoveMarketBidPlayer( marketSrl );
    }

    /// <summary>
    /// Runs every frame. While the selected listing is in any state other than NOT_EXPIRE, the
    /// panel is reset to the placeholder on each frame. Expired rows are then removed from the
    /// list.
    /// </summary>
    void LateUpdate()
    {
        if ( selMarketBidPlayer != null && selMarketBidPlayer.marketPlayer.GetBuyState() != MarketPlayer.E_STATE.NOT_EXPIRE )
        {
            bidInfo.OnPlayerSelected( emptyMarketPlayer );
        }

        bidPlayerList.CheckExpiredMarketBidPlayers();
    }
}
