/*
 * Base behaviour for market player lists whose rows are children of a grid, with a draggable panel
 * on the parent. Awake runs the subclass hook and then registers an ascending and a descending
 * comparison for each sortable column. A subclass's OnColumnClicked calls _OnColumnClicked with a
 * getter and an applier. The sort state toggles, players are read out of the rows, sorted, written
 * back into the rows in child order, and the grid is repositioned. ReSort reapplies the current
 * column and order, and SendMarketPlayerInfo requests data for rows whose CheckUpdateTime returns
 * true.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
public class MarketCommonList : MonoBehaviour
{
	public enum SortType
	{
		/// <summary>
		/// Values are sent as ints by column buttons and used as dictionary keys; CanSort rejects
		/// any type without a registered comparison pair.
		/// </summary>
		None, Pos, Name, Roles, PS, BidStatus, NowPrice, RemainTime, TradeFee, MyPrice, StartPrice, Nat, Lv, Skill, Foot, Age, Height, Weight, BuyStasus, SellStatus,
	}

	public enum SortOrder
	{
			Up, Down, Num,
	}

	public market.E_TYPE marketType;
	
	public GameObject prefab;
	
	UIDraggablePanel dragPanel;
	protected UIDraggablePanel _DragPanel
	{
		get
		{
			if (dragPanel == null)
			{
				dragPanel = gameObject.transform.parent.GetComponent<UIDraggablePanel>();
			}
			return dragPanel;
		}
	}
	
	UIGrid grid;
	/// <summary>
	/// Uses a UIGrid component if present, otherwise a UIF1Grid, and caches whichever is found.
	/// </summary>
	protected UIGrid _Grid
	{
		get
		{
			if (grid == null)
			{
				grid = GetComponent<UIGrid>();
				if (grid == null) {
					grid = GetComponent<UIF1Grid>();
				}
			}
			return grid;
		}
	}

	/// <summary>
	/// Both start at their default values, None and Up, so the first click on any column sorts
	/// ascending.
	/// </summary>
	protected SortType lastSortType;
	protected SortOrder lastSortOrder;

	void Awake()
	{
		_Awake();
		_InitSortDelegates();
	}
	protected virtual void _Awake() {}

	void Start()
	{
		_Start();
	}
	 
	virtual protected void _Start() {}
	
	protected void ResetGrid()
	{
		_Grid.Reposition();
		// Scrolls back to the top and makes the bar fill its track before the scrollbars are
		// recomputed for the new content.
		_DragPanel.verticalScrollBar.scrollValue = 0f;
		_DragPanel.verticalScrollBar.barSize = 1f;
		_DragPanel.UpdateScrollbars(true);
	}
	
	protected void ClearList()
	{
		for (int i=0; i<_Grid.transform.childCount; ++i)
		{
			Transform target = _Grid.transform.GetChild(i);
			// Destruction is deferred until the frame ends, so the children are also detached
			// below; childCount then drops to zero at once, and new rows are not mixed with the
			// old ones.
			UnityEngine.Object.DestroyObject(target.gameObject);
		}
		_Grid.transform.DetachChildren();
	}

	//----------------------------------------------- Send Packet ---------------------------------------------------

	public void SendMarketPlayerInfo<T>() where T : MarketMyAuctionPlayer
	{
		NetworkModule.OutPacket PACKET_SEND = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_MarketPlayerInfo);
		// Message layout: market type, a row count, then one 8-byte market serial per selected
		// row.
		PACKET_SEND.Encode4((int)marketType);

		// The count is known only after the rows are scanned, so a zero placeholder is written and
		// its offset kept for the backfill below.
		uint offset = PACKET_SEND.Offset;		// save position
		PACKET_SEND.Encode4(0);					// default count is zero

		int count = 0;
		for (int i = 0; i < _Grid.transform.childCount; i++)
		{
			Transform findObject = _Grid.transform.GetChild(i);
			T myPlayer = findObject.GetComponent<T>();
			if (myPlayer.CheckUpdateTime())
			{
				count++;
				PACKET_SEND.Encode8(myPlayer.marketPlayer.m_nMarketSrl);
			}
		}

		// With no row due, nothing is sent and the built packet is dropped.
		if (count == 0)
		{
			return;
		}

		PACKET_SEND.EncodeAt4(count, offset);	// set count

		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(PACKET_SEND, Protocol.EINTERCLIENT.NUM_IC);
	}
	
	/// <summary>
	/// An applier writes a sorted player into a row; a getter reads a row's player, and rows
	/// returning null are left out of the sort.
	/// </summary>
	protected delegate void _onApplay(Transform c, MarketPlayer p);
	protected delegate MarketPlayer _onGet(Transform c);

	// 처리할 sort 는 아래의 mSortDelegate 에 추가해준다.
	protected virtual void _InitSortDelegates()
	{
		// Columns not listed here, such as Pos, Nat or Age, get no entry, so clicks on them do
		// nothing.
		SetSortDelegate(SortType.Roles, SortUpByRole, SortDownByRole);
		SetSortDelegate(SortType.Name, SortUpByName, SortDownByName);
		SetSortDelegate(SortType.PS, SortUpByPlayerScore, SortDownByPlayerScore);
		SetSortDelegate(SortType.BidStatus, SortUpByBidStatus, SortDownByBidStatus);
		SetSortDelegate(SortType.NowPrice, SortUpByNowPrice, SortDownByNowPrice);
		SetSortDelegate(SortType.RemainTime, SortUpByRemainTime, SortDownByRemainTime);
		SetSortDelegate(SortType.TradeFee, SortUpByTradeFee, SortDownByTradeFee);
		SetSortDelegate(SortType.StartPrice, SortUpByStartPrice, SortDownByStartPrice);
		SetSortDelegate(SortType.BuyStasus, SortUpByBuyStatus, SortDownByBuyStatus);
		SetSortDelegate(SortType.SellStatus, SortUpBySellStatus, SortDownBySellStatus);
	}

	private void SetSortDelegate(SortType eType, Comparison<MarketPlayer> _up, Comparison<MarketPlayer> _down)
	{
		// Slot 0 holds the ascending and slot 1 the descending comparison, matching the SortOrder
		// values; registering a type again overwrites the earlier pair.
		mSortDelegate[eType] = new Comparison<MarketPlayer>[2];
		mSortDelegate[eType][(int)SortOrder.Up] = _up;
		mSortDelegate[eType][(int)SortOrder.Down] = _down;
	}

	protected Dictionary<SortType, Comparison<MarketPlayer>[]> mSortDelegate = new Dictionary<SortType, Comparison<MarketPlayer>[]>();
	
	// 현재 소트 타입이 동일하면 UP/DOWN 을 바꾸고, 동일하지 않으면 UP.
	protected void SetSortData(SortType eType)
	{
		// Example: clicking Name twice gives Up, then Down; clicking PS next resets the order to
		// Up.
		if (lastSortType == eType)
		{
			lastSortOrder = (lastSortOrder == SortOrder.Up) ? SortOrder.Down : SortOrder.Up;
		}
		else
		{
			// Coming from None, the order is kept as it is, which lets ReSort reapply the current
			// direction instead of toggling or resetting it.
			if (lastSortType != SortType.None)
			{
				lastSortOrder = SortOrder.Up;
			}
		}
		lastSortType = eType;
	}
	
	/// <summary>
	/// Column buttons call this by name with the sort type; the base version only logs, so each
	/// list must override it to sort.
	/// </summary>
	protected virtual void OnColumnClicked(SortType eType)
	{
		Debug.Log("Do Not Call - OnColumnClicked, Please Override !!!");
	}
	
	protected virtual void ReSort()
	{
		// save type
		SortType eType = lastSortType;
		
		// reset
		lastSortType = SortType.None;
		
		// call column clicked
		OnColumnClicked(eType);
	}
	
	protected void _OnColumnClicked(SortType eType, _onGet OnGet, _onApplay OnApply)
	{
		// Unregistered types return before SetSortData, so the stored sort state is left
		// untouched.
		if (CanSort(eType) == false)
		{
			return;
		}

		SetSortData(eType);

		List<MarketPlayer> _list = new List<MarketPlayer>();

		for (int i = 0; i < _Grid.transform.childCount; i++)
		{
			Transform findObject = _Grid.transform.GetChild(i);
			MarketPlayer _player = OnGet(findObject);
			if (_player != null)
			{
				_list.Add(_player);
			}
		}

		_list.Sort(mSortDelegate[eType][(int)lastSortOrder]);

		// Rows are not reordered: the i-th child receives the i-th sorted player, and only as many
		// rows as there are collected players are rewritten.
		for (int i = 0; i < _list.Count; i++)
		{
			Transform findObject = _Grid.transform.GetChild(i);
			OnApply(findObject, _list[i]);
		}
		// Uses the cached field, which _Grid has filled during the loops above.
		grid.Reposition();
	}

	protected bool CanSort(SortType eType)
	{
		if (mSortDelegate.ContainsKey(eType) == false)
		{
			return false;
		}
		return true;
	}

	//------------------------------------------------------ SORT FUNCTION ------------------------------------------------------

	public static int SortUpByRole(MarketPlayer a, MarketPlayer b)
	{
		TFPlayer playerA = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(a.m_nPlayerId);
		TFPlayer playerB = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(b.m_nPlayerId);
		// If either player's data is missing, the pair counts as equal, and List.Sort, which is
		// not stable, decides their relative order.
		if (playerA == null || playerB == null) return 0;
		// Sorts ascending by preferred position number; the descending variant swaps the operands.
		return playerA.caConstAttr.nPreferPosition1 - playerB.caConstAttr.nPreferPosition1;
	}

	public static int SortDownByRole(MarketPlayer a, MarketPlayer b)
	{
		TFPlayer playerA = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(a.m_nPlayerId);
		TFPlayer playerB = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(b.m_nPlayerId);
		if (playerA == null || playerB == null) return 0;
		return playerB.caConstAttr.nPreferPosition1 - playerA.caConstAttr.nPreferPosition1;
	}

	public static int SortUpByName(MarketPlayer a, MarketPlayer b)
	{
		TFPlayer playerA = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(a.m_nPlayerId);
		TFPlayer playerB = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(b.m_nPlayerId);
		if (playerA == null || playerB == null) return 0;

		// Compares only last names, using culture-sensitive rules; equal last names compare as
		// equal.
		return string.Compare(playerA.caConstAttr.sLastName, playerB.caConstAttr.sLastName);
	}

	public static int SortDownByName(MarketPlayer a, MarketPlayer b)
	{
		TFPlayer playerA = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(a.m_nPlayerId);
		TFPlayer playerB = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(b.m_nPlayerId);
		if (playerA == null || playerB == null) return 0;

		return string.Compare(playerB.caConstAttr.sLastName, playerA.caConstAttr.sLastName);
	}

	public static int SortUpByPlayerScore(MarketPlayer a, MarketPlayer b)
	{
		TFPlayer playerA = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(a.m_nPlayerId);
		TFPlayer playerB = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(b.m_nPlayerId);
		if (playerA == null || playerB == null) return 0;

		return playerA.caVarAttr.GetStatSum() - playerB.caVarAttr.GetStatSum();
	}

	public static int SortDownByPlayerScore(MarketPlayer a, MarketPlayer b)
	{
		TFPlayer playerA = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(a.m_nPlayerId);
		TFPlayer playerB = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(b.m_nPlayerId);
		if (playerA == null || playerB == null) return 0;
		return playerB.caVarAttr.GetStatSum() - playerA.caVarAttr.GetStatSum();
	}

	public static int SortUpByBidStatus(MarketPlayer a, MarketPlayer b)
	{
		int csn = Singleton<UserManager>.UniqueInstance.UserInfo.CSN;
		// Rows where the current user is the top bidder score 1 and all others 0, so ascending
		// order puts rows led by someone else first.
		int valueA = (a.m_nTopBidderCSN == csn) ? 1 : 0;
		int valueB = (b.m_nTopBidderCSN == csn) ? 1 : 0;

		return valueA - valueB;
	}

	public static int SortDownByBidStatus(MarketPlayer a, MarketPlayer b)
	{
		int csn = Singleton<UserManager>.UniqueInstance.UserInfo.CSN;
		int valueA = (a.m_nTopBidderCSN == csn) ? 1 : 0;
		int valueB = (b.m_nTopBidderCSN == csn) ? 1 : 0;

		return valueB - valueA;
	}

	public static int SortUpByNowPrice(MarketPlayer a, MarketPlayer b)
	{
		return a.m_nCurPrice - b.m_nCurPrice;
	}

	public static int SortDownByNowPrice(MarketPlayer a, MarketPlayer b)
	{
		return b.m_nCurPrice - a.m_nCurPrice;
	}

	public static int SortUpByRemainTime(MarketPlayer a, MarketPlayer b)
	{
		// The tick difference is cut to whole seconds, so expiries less than a second apart
		// compare equal: a 1.5 s gap yields 1, and a 0.4 s gap yields 0.
		return (int)((a.m_stExprieDate.Ticks - b.m_stExprieDate.Ticks) / System.TimeSpan.TicksPerSecond);
	}

	public static int SortDownByRemainTime(MarketPlayer a, MarketPlayer b)
	{
		return (int)((b.m_stExprieDate.Ticks - a.m_stExprieDate.Ticks) / System.TimeSpan.TicksPerSecond);
	}

	public static int SortUpByTradeFee(MarketPlayer a, MarketPlayer b)
	{
		int valueA = Singleton<MarketManager>.UniqueInstance.GetTradeMarketFee(a.m_nCurPrice);
		int valueB = Singleton<MarketManager>.UniqueInstance.GetTradeMarketFee(b.m_nCurPrice);
		return valueA - valueB;
	}

	public static int SortDownByTradeFee(MarketPlayer a, MarketPlayer b)
	{
		int valueA = Singleton<MarketManager>.UniqueInstance.GetTradeMarketFee(a.m_nCurPrice);
		int valueB = Singleton<MarketManager>.UniqueInstance.GetTradeMarketFee(b.m_nCurPrice);
		return valueB - valueA;
	}


	public static int SortUpByStartPrice(MarketPlayer a, MarketPlayer b)
	{
		return a.m_nStartPrice - b.m_nStartPrice;
	}

	public static int SortDownByStartPrice(MarketPlayer a, MarketPlayer b)
	{
		return b.m_nStartPrice - a.m_nStartPrice;
	}

	public static int SortUpByBuyStatus(MarketPlayer a, MarketPlayer b)
	{
		// Orders by the numeric value of the buy-state enum; the sell-state pair below works the
		// same way.
		return (int)a.GetBuyState() - (int)b.GetBuyState();
	}

	public static int SortDownByBuyStatus(MarketPlayer a, MarketPlayer b)
	{
		return (int)b.GetBuyState() - (int)a.GetBuyState();
	}

	public static int SortUpBySellStatus(MarketPlayer a, MarketPlayer b)
	{
		return (int)a.GetSellState() - (int)b.GetSellState();
	}

	public static int SortDownBySellStatus(MarketPlayer a, MarketPlayer b)
	{
		return (int)b.GetSellState() - (int)a.GetSellState();
	}
}
