/*
 * One row of the market bid list. SetMarketPlayer stores a listing and fills the role, name, stat
 * score, price, tooltips and remaining time from static player data. It then lets the auction or
 * trade sub-part show its status or fee. SetSelectState and IsSelected both use the active state
 * of the highlight sprite. The click button's message component is found on first use and cached.
 */
using UnityEngine;

public class MarketBidPlayer : MonoBehaviour
{
    public UIRole role;
    public UILabel playerName;
    public UILabel playerScore;
    public UILabel nowPrice;
    public RemainTimeUpdater remainTime;
    public UIImageButton bg; // only for click event
    public UISprite bgSelected;

    public AuctionPart auctionPart;
    public TradePart tradePart;

    public MarketPlayer marketPlayer = null;

    private UIButtonMessage bgBtnMsg;

    /// <summary>
    /// Selection is read from the highlight sprite itself, so it always matches what is shown.
    /// </summary>
    public bool IsSelected
    {
        get { return bgSelected.gameObject.activeSelf; }
    }

    public UIButtonMessage BgBtnMessage
    {
        get
        {
            if ( bgBtnMsg == null )
                bgBtnMsg = bg.GetComponent<UIButtonMessage>();

            return bgBtnMsg;
        }
    }

    /// <summary>
    /// The listing is stored before the static data check. A row whose player has no static data
    /// still keeps its listing for serial lookups, but its labels are left as they were.
    /// </summary>
    public void SetMarketPlayer( market.E_TYPE eType, MarketPlayer player )
    {
        marketPlayer = player;

        TFPlayer info = TFPermanentData.UniqueInstance.GetPlayerInfo( player.m_nPlayerId );
        if ( info == null )
            return;

        role.gameObject.SetActive( true );
        role.Set( (Position)info.caConstAttr.nPreferPosition1 );

        string _lastName = info.caConstAttr.sLastName;
        // The last name is shortened by CheckNameLength with the limits 13 and 14 before it is
        // shown.
        UtilObject.UniqueInstance.CheckNameLength( ref _lastName, 13, 14 );
        playerName.text = _lastName;

        playerName.GetComponent<TooltipSetter>().SetPlayerName( info );

        playerScore.text = info.caVarAttr.GetStatSum().ToString();
        int offense = info.caVarAttr.GetOffenseStatSum();
        int defense = info.caVarAttr.GetDefenseStatSum();
        int physical = info.caVarAttr.GetPMStatSum();
        int overall = info.caVarAttr.GetStatSum();

        // Joined with dashes. Offense 30, defense 25, physical 20 and overall 75 give
        // "30-25-20-75".
        string scoreTooltip = offense + "-" + defense + "-" + physical + "-" + overall;

        // DontRequireReceiver means nothing fails when no tooltip component answers the message.
        playerScore.SendMessage( "SetTooltipData", scoreTooltip, SendMessageOptions.DontRequireReceiver );

        nowPrice.text = marketPlayer.m_nCurPrice.ToString( "N0" );

        nowPrice.SendMessage( "SetTooltipData", nowPrice.text, SendMessageOptions.DontRequireReceiver );

        remainTime.SetExpireTime( player.m_stExprieDate );

        if ( eType == market.E_TYPE.AUCTION )
        {
            auctionPart.Set( player );
        }
        else if ( eType == market.E_TYPE.TRADE )
        {
            tradePart.Set( player );
        }
    }

    public void SetSelectState( bool state )
    {
        if ( state )
        {
            bgSelected.gameObject.SetActive( true );
        }
        else
        {
            bgSelected.gameObject.SetActive( false );
        }
    }

    void OnNameClicked( GameObject go )
    {
        
    }

    // 경매품 정보 설정
    [System.Serializable]
    public class AuctionPart
    {
        public UISprite status;

        /// <summary>
        /// If the user is the top bidder, the highest-bidder mark is shown and the method returns.
        /// Otherwise the mark is hidden unless the user's auction bid list has a nonzero bid on
        /// this same serial, which shows the non-highest mark. The auction list is always searched,
        /// whatever the row's market type.
        /// </summary>
        public void Set( MarketPlayer player )
        {
            // 자신이 최고가 입찰자인 경우: 최고가 입찰!
            int myCSN = UserManager.UniqueInstance.UserInfo.CSN;
            if ( player.m_nTopBidderCSN == myCSN )
            {
                status.gameObject.SetActive( true );
                status.spriteName = "highestbidder";

                string tooltip = StringTable.UniqueInstance.GetString( 92000303 );
                status.SendMessage( "SetTooltipData", tooltip, SendMessageOptions.DontRequireReceiver );
                return;
            }
            
            // 자신이 최고가 입찰자가 아니지만, 입찰한 선수의 경우: 최고가 미입찰
            status.gameObject.SetActive( false );
            foreach ( var bidPlayer in MarketManager.UniqueInstance.m_MyBidList[(int)market.E_TYPE.AUCTION] )
            {
                if ( bidPlayer.m_nMarketSrl == player.m_nMarketSrl && bidPlayer.m_nMyPrice != 0 )
                {
                    status.gameObject.SetActive( true );
                    status.spriteName = "highestbidder_non";

                    string tooltip = StringTable.UniqueInstance.GetString( 92000304 );
                    status.SendMessage( "SetTooltipData", tooltip, SendMessageOptions.DontRequireReceiver );
                    break;
                }
            }
        }
    }

    // 거래소 선수 설정
    [System.Serializable]
    public class TradePart
    {
        public UILabel feeLabel;

        /// <summary>
        /// The fee shown is the trade fee for the current price.
        /// </summary>
        public void Set( MarketPlayer player )
        {
            feeLabel.text = MarketManager.UniqueInstance.GetTradeMarketFee( player.m_nCurPrice ).ToString( "N0" );
        }
    }
}
