/*
 * Lets the user choose one of their own players, set a start price and open the register popup for
 * the auction or trade market. OnPlayerSelected stores the chosen player and presets the price
 * maker. OnSellBtnClicked runs ordered checks and passes the player, market type and price to
 * MarketAuctionSellPopup, which does the sending. selPlayerInfo stays null until a player is
 * picked, and the handlers return early while it is.
 */
using UnityEngine;

public class MarketAuctionSellInfo : MonoBehaviour
{
    public market.E_TYPE marketType;
    public MarketSell marketSellPanel;
    public MarketPlayerInfo marketPlayerInfo;
    public MarketPriceMaker priceMaker;
    public MarketAuctionSellPopup sellPopup;
    public UILabel auctionFee;
    public UIImageButton btnPlayerInfo;

    PlayerInfo selPlayerInfo;

    void Start()
    {
        // The detail button stays hidden until a player with static data is selected.
        btnPlayerInfo.gameObject.SetActive( false );

        // The register fee shown depends on marketType: the auction fee or the trade fee.
        if ( marketType == market.E_TYPE.AUCTION )
        {
            auctionFee.text = MarketManager.AUCTION_REGISTER_FEE.ToString( "N0" );
        }
        else if ( marketType == market.E_TYPE.TRADE )
        {
            auctionFee.text = MarketManager.TRADE_REGISTER_FEE.ToString( "N0" );
        }
    }

    // MarketSellPlayerList 에서 클릭된 Player
    public void OnPlayerSelected( PlayerInfo player )
    {
        selPlayerInfo = player;

        TFPlayer info = TFPermanentData.UniqueInstance.GetPlayerInfo( player.nPlayerID );
        marketPlayerInfo.SetPlayerInfo( info );

        btnPlayerInfo.gameObject.SetActive( ( info != null ) );

        // Without static data the price maker is cleared. Otherwise it starts at the market start
        // price with its input selected, so the user can sell at that price without typing one.
        if ( null == info )
        {
            priceMaker.Clear();
        }
        else
        {
            // [PD-10208] , [AppdateData-150316] - 판매등록을 했을 때 행운의 숫자를 적어야만 등록되는 문제가 해결되었습니다.
            priceMaker.SetPrice( MarketManager.MARKET_START_PRICE );
            priceMaker.priceNum.selected = true;
        }
    }

    /// <summary>
    /// Checks run in order, and the first failure stops the sale. No selection or a zero price
    /// returns silently. The later checks each show a message: the register fee (Point for auction,
    /// Cash for trade), the sellable player count, the start-player lock, a price below the start
    /// price, and the manager level.
    /// </summary>
    private void OnSellBtnClicked()
    {
        if ( selPlayerInfo == null )
            return;

        // check price error
        if ( priceMaker.Price == 0 )
            return;

        if ( ( marketType == market.E_TYPE.AUCTION && UserManager.UniqueInstance.UserInfo.Point < MarketManager.AUCTION_REGISTER_FEE ) ||
             ( marketType == market.E_TYPE.TRADE && UserManager.UniqueInstance.UserInfo.Cash < MarketManager.TRADE_REGISTER_FEE ) )
        {
            Util.AddMessageBox( ErrorCode.E_TYPE.MARKET_NOT_ENOUGH_REGISTER_FEE );
            return;
        }

        if ( !marketSellPanel.sellPlayerList.CheckSellablePlayerCount() )
        {
            Util.AddMessageBox( ErrorCode.E_TYPE.MARKET_PLAYER_MINIMUM_18 );
            return;
        }

        if ( selPlayerInfo.eUntradeableType == PlayerInfo.E_UNTRADEABLE_TYPE.START )
        {
            Util.AddMessageBox( ErrorCode.E_TYPE.MARKET_UNTRADEABLE_START_PLAYER );
            return;
        }

        if ( priceMaker.Price < MarketManager.MARKET_START_PRICE )
        {
            Util.AddMessageBox( ErrorCode.E_TYPE.MARKET_START_PRICE_ZERO );
            return;
        }

        if (UserManager.UniqueInstance.UserInfo.ManagerLevel < MarketManager.MARKET_MINIMUM_USER_LEVEL )
        {
            Util.AddMessageBox( ErrorCode.E_TYPE.MARKET_NOT_ENOUGH_USER_LEVEL );
            return;
        }

        sellPopup.Set( marketType, selPlayerInfo, priceMaker.Price );
    }

    private void OnPlayerInfoClicked( GameObject go )
    {
        if ( selPlayerInfo == null )
            return;

        // The popup is created first and then found by type. If no controller is found, nothing
        // more happens. objectFrom records this panel as the opener.
        Util.CreatePlayerInfoPopup();

        PlayerInformationController tInfoCtrl = FindObjectOfType( typeof( PlayerInformationController ) ) as PlayerInformationController;
        if ( tInfoCtrl != null )
        {
            tInfoCtrl.UpdateUI( selPlayerInfo, true, true, true, true );
            tInfoCtrl.objectFrom = gameObject;
        }
    }
}
