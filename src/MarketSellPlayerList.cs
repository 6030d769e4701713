/*
 * Builds and sorts the grid of the user's players that can be put on the market.
 * LoadSellabePlayerList rebuilds the grid from the team list and keeps only unlocked reserve
 * players. It preselects the row matching the manager's stored first-player serial when the
 * manager's tabs show sell mode for this list's marketType. Selection goes through
 * marketSellPanel.OnPlayerClicked so the sell panel stays in step. Sorting swaps PlayerInfo data
 * among the existing rows instead of reordering the objects, and then moves the selection flag to
 * the row that now holds the selected serial.
 */
using System.Collections.Generic;
using UnityEngine;

public class MarketSellPlayerList : MarketCommonList
{
	/// <summary>
	/// Row background clicks are sent to this panel's object, and rows are selected in code through
	/// its OnPlayerClicked; it must be assigned.
	/// </summary>
	public MarketSell		marketSellPanel	= null;
	
	/// <summary>
	/// For each sort column, a two-element comparison array indexed by SortOrder, filled through
	/// SetSortDelegate.
	/// </summary>
	Dictionary<SortType, System.Comparison<PlayerInfo>[]> _mSortDelegate = new Dictionary<SortType, System.Comparison<PlayerInfo>[]>();
	
	protected override void _Start()
	{
		// Sets the default position sort before the first load; if no delegates are registered for
		// Pos, OnColumnClicked returns without doing anything.
		OnColumnClicked(SortType.Pos);
		LoadSellabePlayerList();
	}
	
	/// <summary>
	/// marketSrl is not used; any get-player event reloads the whole list.
	/// </summary>
	public void RefreshPlayerList(long marketSrl)
	{
		LoadSellabePlayerList();
	}
	
	void LoadSellabePlayerList()
	{
		ClearList();

        // The stored m_nTradeSceneFirstPlayerSrl is used to preselect a row only when this flag is
        // true.
        bool isSelectCurPlayer = (Singleton<MarketManager>.UniqueInstance.m_eTradeSceneSecondTab == TradeUIController.E_SUBTYPE.SELL
			&& ((Singleton<MarketManager>.UniqueInstance.m_eTradeSceneFirstTab == TradeUIController.E_TYPE.AUCTION && marketType == market.E_TYPE.AUCTION)
			|| (Singleton<MarketManager>.UniqueInstance.m_eTradeSceneFirstTab == TradeUIController.E_TYPE.TRADE && marketType == market.E_TYPE.TRADE)));

        MarketMyPlayer selPlayer = null;
		List<PlayerInfo> playerList = Singleton<UserManager>.UniqueInstance.TeamInfo.m_lPlayerList;
		for (int i = 0; i < playerList.Count; ++i)
		{
			bool	isSellAble	= false;
			PlayerInfo	info	= playerList[i];
			
			// Only unlocked reserves are listed; players in the formation cannot be sold.
			if (info.ePlayerLock == PlayerInfo.E_LOCK_TYPE.NONE &&
				(info.Position == Position.RES))
			{
				isSellAble	= true;
			}
			
			if (!isSellAble)
				continue;
			
			MarketMyPlayer op = _AddPlayer(info);

            if (isSelectCurPlayer && op.playerInfo.nPlayerSrl == Singleton<MarketManager>.UniqueInstance.m_nTradeSceneFirstPlayerSrl)
            {
                selPlayer = op;
            }
		}

        // The grid is laid out before the programmatic click; OnColumnClicked later finds the
        // selected row by its serial, so the selection survives a re-sort.
        ResetGrid();
        if (null != selPlayer)
        {
            // The row's bg object is passed because OnPlayerClicked reads MarketMyPlayer from the
            // clicked object's parent.
            marketSellPanel.OnPlayerClicked(selPlayer.bg.gameObject);
        }
		ReSort();
		
		_DragPanel.repositionClipping = true;
	}
	
	/// <summary>
	/// Removes the first row with the given serial, if one exists. Unparenting takes it out of the
	/// grid's children at once, so Reposition no longer lays it out, because DestroyObject only
	/// destroys at the end of the frame.
	/// </summary>
	public void RemovePlayer(long playerSrl)
	{
		for (int i = 0; i < _Grid.transform.childCount; i++)
		{
			Transform child = _Grid.transform.GetChild(i);
			MarketMyPlayer playerGO = child.GetComponent<MarketMyPlayer>();
			
			if (playerGO.playerInfo.nPlayerSrl == playerSrl)
			{			
				child.parent = null;
				DestroyObject(child.gameObject);
				break;
			}
		}
		
		_Grid.Reposition();
	}
	
	/// <summary>
	/// The caller must reposition and sort afterward. Each row gets the serial as its object name,
	/// reset local position and scale, and button messages routed to marketSellPanel.
	/// </summary>
	MarketMyPlayer _AddPlayer(PlayerInfo info)
	{
		GameObject		obj				= (GameObject)Instantiate(prefab);
		MarketMyPlayer	marketPlayer	= obj.GetComponent<MarketMyPlayer>();
	
		obj.name								= info.nPlayerSrl.ToString();
		obj.transform.parent					= _Grid.transform;
		obj.transform.localPosition				= Vector3.zero;
		obj.transform.localScale				= Vector3.one;
		
		marketPlayer.SetPlayerInfo(info);
		marketPlayer.BgBtnMessage.target = marketSellPanel.gameObject;
		return marketPlayer;
	}
    

    /// <summary>
    /// This overload matches the redeem-player event signature; marketSrl is not used.
    /// </summary>
    public void AddPlayer(PlayerInfo info, long marketSrl)
    {
        AddPlayer(info);
    }

    /// <summary>
    /// Used for scout results and redeems. It adds one row without the reserve and lock filter that
    /// LoadSellabePlayerList applies.
    /// </summary>
    public void AddPlayer(PlayerInfo info)
    {
        _AddPlayer(info);
        _Grid.Reposition();
		ReSort();
    }
	
	/// <summary>
	/// Works in three passes: collect each row's PlayerInfo while noting the selected row and its
	/// serial, sort that list, and write the sorted infos back to the rows in child order.
	/// </summary>
	protected override void OnColumnClicked(SortType eType)
	{
		if (!_mSortDelegate.ContainsKey(eType))
			return;
		
		SetSortData(eType);
		
		long selectedPlayerSrl	= 0;
		MarketMyPlayer pre = null;
		
		List<PlayerInfo> playerInfos = new List<PlayerInfo>();
		for (int i=0; i<_Grid.transform.childCount; ++i)
		{
			Transform child			= _Grid.transform.GetChild(i);
			MarketMyPlayer emptyGO	= child.GetComponent<MarketMyPlayer>();
			
			playerInfos.Add(emptyGO.playerInfo);
			if (emptyGO.IsSelected)
			{
                pre = emptyGO;
				selectedPlayerSrl = emptyGO.playerInfo.nPlayerSrl;
			}
		}
		
		// The comparison is picked by column, then by lastSortOrder as index 0 or 1 into the pair
		// built by SetSortDelegate.
		playerInfos.Sort(_mSortDelegate[eType][(int)lastSortOrder]);
		
		for (int i=0; i<_Grid.transform.childCount; ++i)
		{
			Transform child			= _Grid.transform.GetChild(i);
			MarketMyPlayer emptyGO	= child.GetComponent<MarketMyPlayer>();
			
			emptyGO.SetPlayerInfo(playerInfos[i]);
			// Example: if the selected player's data moves from row 0 to row 2, row 0 is
			// deselected and row 2 is selected. Because row 2 differs from pre, the panel gets a
			// click, so its selected row and info point at row 2.
			emptyGO.SetSelectState(selectedPlayerSrl == emptyGO.playerInfo.nPlayerSrl);
            if (selectedPlayerSrl == emptyGO.playerInfo.nPlayerSrl && pre != emptyGO)
            {
                marketSellPanel.OnPlayerClicked(emptyGO.bg.gameObject);
            }
		}
	}
	
	public bool CheckSellablePlayerCount()
	{
		return true;
	}
	
	protected override void _InitSortDelegates()
	{
		SetSortDelegate(SortType.Pos,				SortUpPlayerInfoByPos,				SortDownPlayerInfoByPos		);
		SetSortDelegate(SortType.Name,				SortUpPlayerInfoByName,				SortDownPlayerInfoByName	);
		SetSortDelegate(SortType.Roles,				SortUpPlayerInfoByRole,				SortDownPlayerInfoByRole	);
		SetSortDelegate(SortType.PS,				SortUpPlayerInfoByPlayerScore,		SortDownPlayerInfoByPlayerScore	);
		SetSortDelegate(SortType.Lv,				SortUpPlayerInfoByLevel,			SortDownPlayerInfoByLevel	);
		SetSortDelegate(SortType.Skill,				SortUpPlayerInfoBySkill,			SortDownPlayerInfoBySkill	);
		SetSortDelegate(SortType.Foot,				SortUpPlayerInfoByFoot,				SortDownPlayerInfoByFoot	);
		SetSortDelegate(SortType.Age,				SortUpPlayerInfoByAge,				SortDownPlayerInfoByAge		);
		SetSortDelegate(SortType.Height,			SortUpPlayerInfoByHeight,			SortDownPlayerInfoByHeight	);
		SetSortDelegate(SortType.Weight,			SortUpPlayerInfoByWeight,			SortDownPlayerInfoByWeight	);
	}
	
	void SetSortDelegate(SortType eType, System.Comparison<PlayerInfo> _up, System.Comparison<PlayerInfo> _down)
	{
		// Indexed by SortOrder, so Up and Down must be valid indices 0 and 1.
		_mSortDelegate[eType]	= new System.Comparison<PlayerInfo>[2];
		_mSortDelegate[eType][(int)SortOrder.Up]		= _up;
		_mSortDelegate[eType][(int)SortOrder.Down]		= _down;
	}
	
	/// <summary>
	/// Each comparison subtracts two keys. Up sorts ascending and Down descending; for example,
	/// positions 2 and 5 give -3 for Up, so a comes first.
	/// </summary>
	public static int SortUpPlayerInfoByPos(PlayerInfo a, PlayerInfo b)
	{
		return a.Position - b.Position;
	}
	
	public static int SortDownPlayerInfoByPos(PlayerInfo a, PlayerInfo b)
	{
		return b.Position - a.Position;
	}
	
	public static int SortUpPlayerInfoByName(PlayerInfo a, PlayerInfo b)
	{
		// string.Compare is culture-sensitive, and a null name sorts before any non-null name.
		return string.Compare(a.caConstAttr.sLastName, b.caConstAttr.sLastName);
	}
	
	public static int SortDownPlayerInfoByName(PlayerInfo a, PlayerInfo b)
	{
		return string.Compare(b.caConstAttr.sLastName, a.caConstAttr.sLastName);
	}
	
	public static int SortUpPlayerInfoByRole(PlayerInfo a, PlayerInfo b)
	{
		return a.caConstAttr.nPreferPosition1 - b.caConstAttr.nPreferPosition1;
	}
	
	public static int SortDownPlayerInfoByRole(PlayerInfo a, PlayerInfo b)
	{
		return b.caConstAttr.nPreferPosition1 - a.caConstAttr.nPreferPosition1;
	}
	
	public static int SortUpPlayerInfoByPlayerScore(PlayerInfo a, PlayerInfo b)
	{
		return a.caVarAttr.GetStatSum() - b.caVarAttr.GetStatSum();
	}
	
	public static int SortDownPlayerInfoByPlayerScore(PlayerInfo a, PlayerInfo b)
	{
		return b.caVarAttr.GetStatSum() - a.caVarAttr.GetStatSum();
	}
	
	public static int SortUpPlayerInfoByLevel(PlayerInfo a, PlayerInfo b)
	{
		// The level difference is cast to int because Comparison must return int.
		return (int)(a.GetPlayerLevel() - b.GetPlayerLevel());
	}
	
	public static int SortDownPlayerInfoByLevel(PlayerInfo a, PlayerInfo b)
	{
		return (int)(b.GetPlayerLevel() - a.GetPlayerLevel());
	}
	
	public static int SortUpPlayerInfoBySkill(PlayerInfo a, PlayerInfo b)
	{
		return a.nSkillID - b.nSkillID;
	}
	
	public static int SortDownPlayerInfoBySkill(PlayerInfo a, PlayerInfo b)
	{
		return b.nSkillID - a.nSkillID;
	}
	
	public static int SortUpPlayerInfoByFoot(PlayerInfo a, PlayerInfo b)
	{
		// The byte values are subtracted as int, so the result keeps its sign; e.g. 1 - 2 is -1.
		return (byte)a.caConstAttr.nPreferredFoot - (byte)b.caConstAttr.nPreferredFoot;
	}
	
	public static int SortDownPlayerInfoByFoot(PlayerInfo a, PlayerInfo b)
	{
		return (byte)b.caConstAttr.nPreferredFoot - (byte)a.caConstAttr.nPreferredFoot;
	}
	
	public static int SortUpPlayerInfoByAge(PlayerInfo a, PlayerInfo b)
	{
		return a.caConstAttr.Age - b.caConstAttr.Age;
	}
	
	public static int SortDownPlayerInfoByAge(PlayerInfo a, PlayerInfo b)
	{
		return b.caConstAttr.Age - a.caConstAttr.Age;
	}
	
	public static int SortUpPlayerInfoByHeight(PlayerInfo a, PlayerInfo b)
	{
		return a.caConstAttr.nHeight - b.caConstAttr.nHeight;
	}
	
	public static int SortDownPlayerInfoByHeight(PlayerInfo a, PlayerInfo b)
	{
		return b.caConstAttr.nHeight - a.caConstAttr.nHeight;
	}
	
	public static int SortUpPlayerInfoByWeight(PlayerInfo a, PlayerInfo b)
	{
		return a.caConstAttr.nWeight - b.caConstAttr.nWeight;
	}
	
	public static int SortDownPlayerInfoByWeight(PlayerInfo a, PlayerInfo b)
	{
		return b.caConstAttr.nWeight - a.caConstAttr.nWeight;
	}
}
