/*
 * Shows the current user's own listings in one market as rows under a grid and keeps them matched
 * to MarketManager events for this list's marketType. A new registration appends a row and
 * re-sorts. Reclaiming a player or collecting money removes the row by market serial, and
 * collecting money also fills the sale popup with the amounts. Player info updates redraw the
 * matching row, which also recomputes its cancel window. Handlers are added in _Awake and removed
 * in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class MarketMyAuctionSellPlayerList : MarketCommonList
{
    public MarketSellSuccessPopup popup;

    #region override
    override protected void _Awake()
    {
        Singleton<MarketManager>.UniqueInstance.onMarketRegister[(int)marketType] += AddPlayer;
        Singleton<MarketManager>.UniqueInstance.onMarketRedeemPlayer[(int)marketType] += RemovePlayer;
        Singleton<MarketManager>.UniqueInstance.onMarketGetMoney[(int)marketType] += OnMarketGetMoney;
        Singleton<MarketManager>.UniqueInstance.onMarketPlayerInfo[(int)marketType] += OnMarketPlayerInfo;
    }

    override protected void _Start()
    {
        // Rows come from the manager's cached sell list for this market type; a null entry leaves
        // the list cleared.
        UpdatePlayerList(Singleton<MarketManager>.UniqueInstance.m_MySellList[(int)marketType]);
    }

    void OnEnable()
    {

    }

    void OnDestroy()
    {
        Singleton<MarketManager>.UniqueInstance.onMarketRegister[(int)marketType] -= AddPlayer;
        Singleton<MarketManager>.UniqueInstance.onMarketRedeemPlayer[(int)marketType] -= RemovePlayer;
        Singleton<MarketManager>.UniqueInstance.onMarketGetMoney[(int)marketType] -= OnMarketGetMoney;
        Singleton<MarketManager>.UniqueInstance.onMarketPlayerInfo[(int)marketType] -= OnMarketPlayerInfo;
    }
    #endregion // override

    public void UpdatePlayerList(List<MarketPlayer> playerList)
    {
        ClearList();

        // Null input ends right after clearing, without calling ResetGrid.
        if (playerList == null)
        {
            return;
        }

        for (int i = 0; i < playerList.Count; ++i)
        {
            _AddPlayer(playerList[i]);
        }
        ResetGrid();
    }

    private void _AddPlayer(MarketPlayer info)
    {
        GameObject eachMarketPlayer = UnityEngine.Object.Instantiate(prefab) as GameObject;
        var component = eachMarketPlayer.GetComponent<MarketMyAuctionSellPlayer>();
        // Named after the market serial, the same way as rows in the buy list.
        component.gameObject.name = (info.m_nMarketSrl).ToString();
        component.transform.parent = _Grid.transform;
        // Reset after parenting so the grid, not the prefab, decides placement.
        component.transform.localPosition = Vector3.zero;
        component.transform.localScale = Vector3.one;
        component.SetMySellMarketPlayer(marketType, info);
        eachMarketPlayer.SetActive(true);
    }

    private void AddPlayer(MarketPlayer info)
    {
        _AddPlayer(info);

        _Grid.Reposition();
        // The new row is appended at the end; ReSort is then called after Reposition to bring it
        // into the current order.
        ReSort();
    }

    /// <summary>
    /// Rows are matched by market serial alone, which is why OnMarketGetMoney can pass null for the
    /// PlayerInfo argument. With no match nothing is removed, but the grid is still repositioned.
    /// </summary>
    private void RemovePlayer(PlayerInfo info, long marketSrl)
    {
        for (int i = 0; i < _Grid.transform.childCount; ++i)
        {
            Transform child = _Grid.transform.GetChild(i);
            MarketMyAuctionSellPlayer component = child.GetComponent<MarketMyAuctionSellPlayer>();
            if (component.marketPlayer.m_nMarketSrl == marketSrl)
            {
                // Unparented before the deferred destroy so Reposition already lays out the grid
                // without it.
                child.parent = null;
                UnityEngine.Object.DestroyObject(child.gameObject);
                break;
            }
        }
        _Grid.Reposition();
    }

    void OnMarketGetMoney(long marketSrl, int sellPrice, int playerID, int totalPrice, int commission)
    {
        // 이미 받은 선수를 리스트에서 뺀다.
        RemovePlayer(null, marketSrl);

        // 팝업으로 보여준다.
        popup.SetData(marketType, playerID, sellPrice, totalPrice, commission);
    }

    void OnMarketPlayerInfo(MarketPlayer player)
    {
        for (int i = 0; i < _Grid.transform.childCount; ++i)
        {
            Transform child = _Grid.transform.GetChild(i);
            MarketMyAuctionSellPlayer comp = child.GetComponent<MarketMyAuctionSellPlayer>();
            if (comp.marketPlayer.m_nMarketSrl == player.m_nMarketSrl)
            {
                // Rerunning SetMySellMarketPlayer recomputes the cancel window and the buttons
                // from the new data, not just the labels.
                comp.SetMySellMarketPlayer(marketType, player);
                break;
            }
        }
    }


    #region sorting

    override protected void OnColumnClicked(MarketCommonList.SortType eType)
    {
        // The getter returns each row's MarketPlayer for the base sort, and the setter redraws a
        // row with the player placed into it, so rows are reused rather than moved.
        _OnColumnClicked(
            eType,
            child => {
                MarketMyAuctionSellPlayer comp = child.GetComponent<MarketMyAuctionSellPlayer>();
                return comp.marketPlayer;
            },
            (child, player) => {
                MarketMyAuctionSellPlayer comp = child.GetComponent<MarketMyAuctionSellPlayer>();
                comp.SetMySellMarketPlayer(marketType, player);
            }
        );
    }

    #endregion // sorting
}
