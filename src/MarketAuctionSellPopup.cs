/*
 * Confirmation popup for registering a player on the market. Set stores the market type, player
 * and start price, fills the labels and activates the popup. OK sends a CI_MarketRegister packet
 * from that stored state and then closes. Close clears the state, so a later OK with nothing set
 * does nothing.
 */
using UnityEngine;

public class MarketAuctionSellPopup : MonoBehaviour
{
    public MarketPlayerInfo marketPlayerInfo;
    public HorizontalLayout priceLayout;
    public UILabel price;
    public UILabel fee;

    // 거래소일 때, 비활성화 시킬 것들
    public GameObject auctionPart;
    public GameObject tradePart;

    market.E_TYPE marketType;
    PlayerInfo playerInfo;
    int startPrice;

    /// <summary>
    /// Must be called before OnOkBtnClicked, because OK reads only the fields saved here. Only the
    /// part for the given market type is shown. The fee for either type is shown with a leading
    /// minus sign.
    /// </summary>
    public void Set( market.E_TYPE eType, PlayerInfo _player, int _price )
    {
        marketType = eType;
        playerInfo = _player;
        startPrice = _price;

        price.text = _price.ToString( "N0" );

        auctionPart.SetActive( marketType == market.E_TYPE.AUCTION );
        tradePart.SetActive( marketType == market.E_TYPE.TRADE );

        if ( marketType == market.E_TYPE.AUCTION )
        {
            fee.text = "-" + MarketManager.AUCTION_REGISTER_FEE.ToString( "N0" );
        }
        else
        {
            fee.text = "-" + MarketManager.TRADE_REGISTER_FEE.ToString( "N0" );
        }

        TFPlayer info = TFPermanentData.UniqueInstance.GetPlayerInfo( _player.nPlayerID );
        if ( info != null )
        {
            // The stat sum comes from this player's own variable attributes, not from the static
            // data.
            int iStatSum = _player.caVarAttr.GetStatSum();
            marketPlayerInfo.SetPlayerInfo( info, iStatSum );
        }

        // The layout is repositioned after activation so the price row is laid out with the new
        // text.
        gameObject.SetActive( true );
        priceLayout.repositionNow = true;
    }

    void OnCloseBtnClicked()
    {
        gameObject.SetActive( false );

        playerInfo = null;
        startPrice = 0;
    }

    /// <summary>
    /// The request is ignored when the popup was closed or the price is 0. The fields go out as
    /// type, 8-byte player serial, player id, start price and the constant 24, in that order.
    /// Closing afterwards clears the state, so a second press sends nothing.
    /// </summary>
    void OnOkBtnClicked()
    {
        if ( playerInfo == null || startPrice == 0 )
            return;

        NetworkModule.OutPacket packet = new NetworkModule.OutPacket( Protocol.ECLIENTINTER.CI_MarketRegister );
        packet.Encode4( (int)marketType );
        packet.Encode8( playerInfo.nPlayerSrl );
        packet.Encode4( playerInfo.nPlayerID );
        packet.Encode4( startPrice );
        packet.Encode4( 24 );
        // 해당 선수를 이적시장에서 24시간 후부터 사용할 수 없음

        NetworkManager.UniqueInstance.SendPacket( packet, Protocol.EINTERCLIENT.IC_MarketRegister );

        OnCloseBtnClicked();
    }
}
