/*
 * Base row for the user's own market entries: SetMarketPlayer stores the type and player, fills
 * role, name, grade and price from TFPermanentData, and starts the expiry timer that calls the
 * virtual OnTimerExpired. CheckUpdateTime tells callers when an entry is due for a refresh.
 */
using UnityEngine;
using System;

public class MoMarketMyAuctionPlayer : MonoBehaviour
{
    [SerializeField]
    private MoPreferedRole role;
    [SerializeField]
    private UILabel labelName;
    [SerializeField]
    private GradeStar gradeStar;
    [SerializeField]
    protected UILabel labelNowPrice;
    [SerializeField]
    protected RemainTimeUpdater remainTime;

    public MarketPlayer marketPlayer;
    protected market.E_TYPE marketType = market.E_TYPE.NUM;

    private long lastUpdateTicks;

    public void SetMarketPlayer(market.E_TYPE eType, MarketPlayer player)
    {
        marketType = eType;
        marketPlayer = player;

        TFPlayer info = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(player.m_nPlayerId);
        // With no permanent data for the player ID, labels and timer stay as they were, though
        // type and player are already stored.
        if (info == null) {
            return;
        }

        role.SetPosition(info.GetPreferPosition());
        Util.ShortenLabelText(labelName, info.GetFullName(), "...");

        gradeStar.SetGrade(info.GetPlayerScoreSum());

        labelNowPrice.text = marketPlayer.m_nCurPrice.ToString("N0");

        if (remainTime != null) {
            remainTime.SetExpireTime(player.m_stExprieDate, OnTimerExpired);
        }
    }

    public virtual void OnTimerExpired()
    {
        remainTime.timeLabel.text = "00:00:00";
    }

    public bool CheckUpdateTime()
    {
        if (marketPlayer == null) {
            return false;
        }

        // The reference time is two seconds back, so an entry stays eligible until two seconds
        // after expiry.
        DateTime standardTime = ServerTimer.Now.AddSeconds(-2);
        TimeSpan spanTime = marketPlayer.m_stExprieDate - standardTime;
        if (spanTime.Ticks < 0) {
            return false;
        }

        if (spanTime.Ticks < 3000000000) { // 5분
            return true;
        }

        // Further out than five minutes it is true at most once per 30 seconds; lastUpdateTicks
        // starts at 0, so the first such call is true, then false until standardTime moves
        // 300,000,000 ticks on.
        if ((standardTime.Ticks - lastUpdateTicks) >= 300000000) { // 30초
            lastUpdateTicks = standardTime.Ticks;
            return true;
        }

        return false;
    }
}
