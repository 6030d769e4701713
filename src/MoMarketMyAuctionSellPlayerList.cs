/*
 * Lists the current user's listings for one market type, seeded from MarketManager.m_MySellList
 * and kept current through per-type events subscribed in _Awake. A register event calls
 * myListTab.OnClick, adds the row and flags it, and the next Update while the object is active
 * plays a slide-in on that row. Redeem-player and get-money events remove the row by serial
 * number, the latter also opening a popup with the sale figures. Player-info events re-apply new
 * data to the matching row.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MoMarketMyAuctionSellPlayerList : MarketCommonList
{
    [SerializeField]
    private MoTabCtrl myListTab;
    [SerializeField]
    private UIScrollBar scrollBar;

    /// <summary>
    /// Set by AddPlayer and cleared by Update after ActionNewPlayer runs; the serial picks the row
    /// to animate.
    /// </summary>
    private Boolean newSellPlayerInsert = false;
    private Int64 newSellPlayerMarketSrl = 0;

    protected override void _Awake()
    {
        Singleton<MarketManager>.UniqueInstance.onMarketRegister[(Int32)marketType] += AddPlayer;
        Singleton<MarketManager>.UniqueInstance.onMarketRedeemPlayer[(Int32)marketType] += RemovePlayer;
        Singleton<MarketManager>.UniqueInstance.onMarketGetMoney[(Int32)marketType] += OnMarketGetMoney;
        Singleton<MarketManager>.UniqueInstance.onMarketPlayerInfo[(Int32)marketType] += OnMarketPlayerInfo;
    }

    protected override void _Start()
    {
        UpdatePlayerList(Singleton<MarketManager>.UniqueInstance.m_MySellList[(Int32)marketType]);
    }

    void Update()
    {
        // Waits for the object to be active, so an insert while hidden animates once it is shown.
        if (newSellPlayerInsert && gameObject.active) {
            ActionNewPlayer();
            newSellPlayerInsert = false;
            newSellPlayerMarketSrl = 0;
        }
    }

    public void UpdatePlayerList(List<MarketPlayer> playerList)
    {
        ClearList();

        if (playerList == null) {
            return;
        }

        for (int i = 0; i < playerList.Count; i++) {
            _AddPlayer(playerList[i]);
        }

        ResetGrid();
    }

    private void _AddPlayer(MarketPlayer info)
    {
        GameObject go = (GameObject)Instantiate(prefab);
        MoMarketMyAuctionSellPlayer player = go.GetComponent<MoMarketMyAuctionSellPlayer>();
        player.gameObject.name = info.m_nMarketSrl.ToString();
        player.transform.parent = _Grid.transform;
        player.transform.localPosition = Vector3.zero;
        player.transform.localScale = Vector3.one;
        player.SetMySellMarketPlayer(marketType, info);
        go.SetActive(true);
    }

    private void AddPlayer(MarketPlayer info)
    {
        // myListTab's click handler runs before the row is added.
        myListTab.OnClick();
        _AddPlayer(info);

        _Grid.Reposition();
        ReSort();
        // The animation is left to the next Update instead of running here.
        newSellPlayerInsert = true;
        newSellPlayerMarketSrl = info.m_nMarketSrl;
    }

    /// <summary>
    /// info is never read, which lets OnMarketGetMoney pass null.
    /// </summary>
    private void RemovePlayer(PlayerInfo info, Int64 marketSrl)
    {
        for (int i = 0; i < _Grid.transform.childCount; i++) {
            Transform trTmp = _Grid.transform.GetChild(i);
            MoMarketMyAuctionSellPlayer comRIPlayer = trTmp.GetComponent<MoMarketMyAuctionSellPlayer>();
            if (comRIPlayer.marketPlayer.m_nMarketSrl == marketSrl) {
                trTmp.parent = null;
                DestroyObject(trTmp.gameObject);
                break;
            }
        }

        _Grid.Reposition();
        // The grid's parent must carry a UIDraggablePanel; its position is reset after every
        // removal.
        UIDraggablePanel drag = _Grid.transform.parent.GetComponent<UIDraggablePanel>();
        drag.ResetPosition();
    }

    private void OnMarketGetMoney(Int64 marketSrl, Int32 sellPrice, Int32 playerID, Int32 totalPrice, Int32 commission)
    {
        // The row goes first; the popup takes player ID and prices from the event arguments, not
        // from the row.
        RemovePlayer(null, marketSrl);

        GameObject goPopup = Instantiate(Resources.Load("Prefabs/Popup/M_MarketGetPointPopup")) as GameObject;
        if (goPopup != null) {
            goPopup.GetComponent<MoMarketUIGetPointPopup>().SetData(marketType, playerID, sellPrice, totalPrice, commission);
        } else {
            Util.Error("[MoMarketMyAuctionSellPlayerList::OnMarketGetMoney]", "popup is null");
        }
    }

    private void OnMarketPlayerInfo(MarketPlayer player)
    {
        for (int i = 0; i < _Grid.transform.childCount; i++) {
            Transform trTmp = _Grid.transform.GetChild(i);
            MoMarketMyAuctionSellPlayer comRIPlayer = trTmp.GetComponent<MoMarketMyAuctionSellPlayer>();
            if (comRIPlayer.marketPlayer.m_nMarketSrl == player.m_nMarketSrl) {
                comRIPlayer.SetMySellMarketPlayer(marketType, player);
                break;
            }
        }
    }

    private void ActionNewPlayer()
    {
        Util.EnableInputForNGUI(false);

        // With more than three rows the scroll bar is moved to value 1.
        if (_Grid.transform.childCount > 3) {
            scrollBar.scrollValue = 1;
        }

        for (int i = 0; i < _Grid.transform.childCount; i++) {
            Transform trTmp = _Grid.transform.GetChild(i);
            MoMarketMyAuctionSellPlayer comRIPlayer = trTmp.GetComponent<MoMarketMyAuctionSellPlayer>();
            if (comRIPlayer.marketPlayer.m_nMarketSrl == newSellPlayerMarketSrl) {
                // A 0-second tween places the row at x 1280 at once, and the 0.4-second tween then
                // slides it back to x 0, keeping y and z.
                TweenPosition.Begin(trTmp.gameObject, 0,
                new Vector3(1280, trTmp.localPosition.y, trTmp.localPosition.z));
                TweenPosition.Begin(trTmp.gameObject, 0.4f,
                new Vector3(0, trTmp.localPosition.y, trTmp.localPosition.z));
                break;
            }
        }

        // Input is turned back on in the same call, right after the tweens are started.
        Util.EnableInputForNGUI(true);
    }
}
