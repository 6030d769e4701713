/*
 * Extends the market row for the seller's own listing; on the auction market it also shows the
 * start price. It offers a cancel button only during the first five minutes after listing, and
 * only while nobody has bid. When the auction timer runs out, the row shows either a
 * reclaim-player button (no top bidder, red) or a collect-money button (sold, green). Each button
 * sends one request packet carrying the market type and serial.
 */
using UnityEngine;
using System;

public class MarketMyAuctionSellPlayer : MarketMyAuctionPlayer
{
    #region field

    public UIImageButton cancelBtn;
    public RemainTimeUpdater cancelTime;
    public UIImageButton getPlayerBtn;
    public UIImageButton getPointBtn;

    public UILabel processing;

    /// <summary>
    /// Serializable so the nested part's label can be assigned in the Unity inspector.
    /// </summary>
    [Serializable]
    public class AuctionPart
    {
        public UILabel startPrice;

        public void Set(MarketPlayer player)
        {
            startPrice.text = player.m_nStartPrice.ToString("N0");
        }
    }
    public AuctionPart auctionPart;
    #endregion // field

    public void SetMySellMarketPlayer(market.E_TYPE eType, MarketPlayer player)
    {
        // 판매등록
        if (eType == market.E_TYPE.AUCTION)
        {
            auctionPart.Set(player);
        }

        // cancelBtn
        DateTime afterRegisterTime = player.m_stStartDate.AddMinutes(5);
        if (afterRegisterTime > ServerTimer.Now && player.m_nTopBidderCSN == 0)
        {
            cancelTime.gameObject.SetActive(true);
            cancelBtn.gameObject.SetActive(true);
            processing.gameObject.SetActive(false);

            cancelTime.SetExpireTime(afterRegisterTime, OnCancelTimeExpired);
        }
        else
        {
            cancelBtn.gameObject.SetActive(false);
            cancelTime.gameObject.SetActive(false);
            processing.gameObject.SetActive(true);
        }



        // Both result buttons start hidden; OnTimerExpired reveals one of them.
        getPlayerBtn.gameObject.SetActive(false);
        getPointBtn.gameObject.SetActive(false);

        // commonPlayer...
        SetMarketPlayer(eType, player);
    }

    private void OnCancelTimeExpired()
    {
        cancelTime.gameObject.SetActive(false);
        cancelBtn.gameObject.SetActive(false);
        processing.gameObject.SetActive(true);
    }

    /// <summary>
    /// Replaces the base behaviour of writing zeros into the label; here the cancel parts and
    /// processing label are hidden and the outcome is shown.
    /// </summary>
    public override void OnTimerExpired()
    {
        cancelTime.gameObject.SetActive(false);
        cancelBtn.gameObject.SetActive(false);

        processing.gameObject.SetActive(false);

        remainTime.timeLabel.text = "End";

        if (marketPlayer.m_nTopBidderCSN == 0)
        {
            getPlayerBtn.gameObject.SetActive(true);

            // '유찰'인 경우
            remainTime.timeLabel.color = Color.red;
            nowPrice.color = Color.red;
        }
        else
        {
            getPointBtn.gameObject.SetActive(true);

            // '낙찰'상태.
            remainTime.timeLabel.color = Color.green;
            nowPrice.color = Color.green;
        }
    }


    #region message handler

    void OnGetPlayerBtnClicked(GameObject go)
    {
        NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_MarketRedeemPlayer);
        // The payload is the market type as 4 bytes, then the market serial as 8 bytes; the second
        // SendPacket argument names the expected reply protocol.
        outPacket.Encode4((int)marketType);
        outPacket.Encode8(marketPlayer.m_nMarketSrl);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.IC_MarketRedeemPlayer);
    }

    void OnGetPointBtnClicked(GameObject go)
    {
        NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_MarketGetMoney);
        outPacket.Encode4((int)marketType);
        outPacket.Encode8(marketPlayer.m_nMarketSrl);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.IC_MarketGetMoney);
    }


    #endregion // message handler
}
