/*
 * Fills one market row from a MarketPlayer plus the player's static record from TFPermanentData.
 * It shows the role, the shortened name, the stat total with its breakdown tooltip and the current
 * price. When a RemainTimeUpdater is attached, it also starts a countdown to expiry.
 * CheckUpdateTime lets callers throttle refreshes by the time left, and OnTimerExpired is virtual
 * so subclasses can change what expiry shows.
 */
using UnityEngine;
using System;

public class MarketMyAuctionPlayer : MonoBehaviour
{
    #region field
    public UIRole role;
    public UILabel playerName;
    public UILabel playerScore;
    public UILabel nowPrice;
    public RemainTimeUpdater remainTime;

    public MarketPlayer marketPlayer;

    protected market.E_TYPE marketType = market.E_TYPE.NUM;
    #endregion // field

    public void SetMarketPlayer(market.E_TYPE eType, MarketPlayer player)
    {
        // Type and player are stored before the lookup, so they are set even when no static record
        // exists; in that case the labels are left untouched.
        marketType = eType;
        marketPlayer = player;

        TFPlayer tfPlayer = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(player.m_nPlayerId);
        if (tfPlayer == null)
        {
            return;
        }

        role.gameObject.SetActive(true);

        role.Set((Position)tfPlayer.caConstAttr.nPreferPosition1);
        string strName = tfPlayer.caConstAttr.sLastName;
        UtilObject.UniqueInstance.CheckNameLength(ref strName, 13, 14);
        playerName.text = strName;
        playerName.GetComponent<TooltipSetter>().SetPlayerName(tfPlayer);

        playerScore.text = tfPlayer.caVarAttr.GetStatSum().ToString();

        int off = tfPlayer.caVarAttr.GetOffenseStatSum();
        int def = tfPlayer.caVarAttr.GetDefenseStatSum();
        int pm = tfPlayer.caVarAttr.GetPMStatSum();
        int sum = tfPlayer.caVarAttr.GetStatSum();
        // Tooltip text is offense-defense-PM-total, for example 40-35-25-100.
        string ps = off + "-" + def + "-" + pm + "-" + sum;

        playerScore.SendMessage("SetTooltipData", ps, SendMessageOptions.DontRequireReceiver);
        // N0 adds group separators and no decimals; for example, 1234567 becomes 1,234,567 under
        // an English culture.
        nowPrice.text = marketPlayer.m_nCurPrice.ToString("N0");

        nowPrice.SendMessage("SetTooltipData", nowPrice.text, SendMessageOptions.DontRequireReceiver);

        if (remainTime != null)
        {
            remainTime.SetExpireTime(player.m_stExprieDate, OnTimerExpired);
        }
    }

    public virtual void OnTimerExpired()
    {
        remainTime.timeLabel.text = "00:00:00";
    }

    void OnNameClicked(GameObject go)
    {
        PlayerInfo.ShowInformation(gameObject, marketPlayer.m_nPlayerId);
    }

    // 만료까지 5분 미만 : 매번 업데이트
    // 그 외 : 30초 간격으로 업데이트
    private long lastUpdateTicks = 0;
    /// <summary>
    /// Ticks are 100 ns, so 3,000,000,000 is 300 s (5 minutes) and 300,000,000 is 30 s. Expired
    /// entries return false, and under five minutes left returns true on every call. Otherwise it
    /// returns true at most once per 30 s, tracked in lastUpdateTicks, which starts at 0 so the
    /// first such call passes.
    /// </summary>
    public bool CheckUpdateTime()
    {
        if (marketPlayer == null)
        {
            return false;
        }

        // now-2 초로 써야 딱딱 맞는다.
        DateTime now = ServerTimer.Now.AddSeconds(-2);
        TimeSpan diff = marketPlayer.m_stExprieDate - now;

        if (diff.Ticks < 0)
        {
            return false;
        }

        if (diff.Ticks < 3000000000)
        {
            return true;
        }

        if ((now.Ticks - lastUpdateTicks) >= 300000000)
        {
            lastUpdateTicks = now.Ticks;
            return true;
        }

        return false;
    }
}
