/*
 * Shows search results as a grid filled page by page. UpdateSearchPlayerList clears the grid,
 * keeps the whole list in lastSearchResult and creates rows for the first 20 players, and the More
 * button adds the next 20 until none remain. A column click reorders only the rows already
 * created, by reading their players, sorting them with the chosen comparison and writing them
 * back. The More button is moved into the grid while it is shown and back to its own parent when
 * it is hidden, so it is outside the grid whenever the grid children are read as rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class MarketSearchPlayerList : MarketCommonList
{
	private const int SEARCHRESULT_CNT_PER_PAGE = 100;
	private const int SEARCHRESULT_CNT_PER_PAGE_MOBILE = 20;

	public GameObject playerClickListener;

	public GameObject goMore;

	Transform goMoreParent;

	/// <summary>
	/// The full result list and the number of its players that already have rows; AddSearchPlayers
	/// continues from this index.
	/// </summary>
	List<TFPlayer> lastSearchResult;
	int lastSearchResultIndex;

	protected override void _Start()
	{
		LoadRecommandPlayerList();
	}

	void LoadRecommandPlayerList()
	{
		UpdateSearchPlayerList( Singleton<TFPermanentData>.UniqueInstance.lTransferDefaultPlayer );
	}

	public void UpdateSearchPlayerList( List<TFPlayer> playerList )
	{
		// Takes More out of the grid before ClearList runs.
		ShowMore( false );
		ClearList();

		lastSearchResult = playerList;
		lastSearchResultIndex = 0;
		// A null list leaves the grid empty and skips the scrollbar reset.
		if( playerList == null )
		return;

		AddSearchPlayers();

		// Scrolls back to the top for a new list.
		_DragPanel.verticalScrollBar.scrollValue = 0f;
		_DragPanel.verticalScrollBar.barSize = 1f;
		_DragPanel.UpdateScrollbars(true);
	}

	void AddSearchPlayers()
	{
		ShowMore( false );

		int startIndex = lastSearchResultIndex;

		int maxPage = SEARCHRESULT_CNT_PER_PAGE_MOBILE; // 모바일 UI 리스트만큼만 한번에 로딩
		// For example, 45 results give rows 0–19, then 20–39, then 40–44, and More stays visible
		// only after the first two pages.
		lastSearchResultIndex = Mathf.Min( lastSearchResult.Count, startIndex + maxPage );
		for(int i = startIndex; i < lastSearchResultIndex; ++i)
		{
			TFPlayer player = lastSearchResult[i];
			GameObject go = (GameObject)Instantiate(prefab);
			go.transform.parent = _Grid.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			// Each row object is named after its index in lastSearchResult.
			go.name = i.ToString();

			// 모바일버전
			MoMarketSearchPlayer ui = go.GetComponent<MoMarketSearchPlayer>();
			// The prefab must carry MoMarketSearchPlayer, or GetComponent returns null here.
			ui.SetPlayerInfo(marketType, player);
			go.SetActive(true);
		}
		_Grid.Reposition();

		ReSort();

		// More is shown only while some players still have no rows.
		if (lastSearchResultIndex < lastSearchResult.Count) {
			ShowMore( true );
		}
	}

	void ShowMore( bool state )
	{
		// The original parent is recorded on first use, so hiding can always return More to it.
		if( goMoreParent == null )
		{
			goMoreParent = goMore.transform.parent;
		}

		if( state )
		{
			goMore.transform.parent = _Grid.transform;
			goMore.SetActive(true);
			_Grid.Reposition();
		}
		else
		{
			goMore.SetActive(false);
			goMore.transform.parent = goMoreParent;
		}
	}

	void OnMoreBtnClicked( GameObject go )
	{
		AddSearchPlayers();
	}

	/// <summary>
	/// For each sort type, index 0 holds the ascending comparison and index 1 the descending one,
	/// chosen by lastSortOrder cast to int.
	/// </summary>
	private Dictionary<SortType, Comparison<TFPlayer>[]> _mSortDelegate = new Dictionary<SortType, Comparison<TFPlayer>[]>();
	
	protected override void OnColumnClicked(SortType eType)
	{
		// Sort types with no registered comparisons are ignored before any sort state changes.
		if (_mSortDelegate.ContainsKey(eType) == false) {
			return;
		}
		
		SetSortData(eType);

		// More is taken out of the grid while rows are read, because every grid child is treated
		// as a row.
		bool bIsActiveGo = goMore.activeSelf;

		if (bIsActiveGo)
		{
			ShowMore( false );
		}

		List<TFPlayer> list = new List<TFPlayer>();
		for (int i = 0; i < _Grid.transform.childCount; ++i) {
			Transform child = _Grid.transform.GetChild(i);
			MarketSearchPlayer searchPlayer = child.GetComponent<MarketSearchPlayer>();
			list.Add(searchPlayer.playerInfo);
		}
		// Only players that have rows are sorted; players not yet loaded keep their order in
		// lastSearchResult.
		list.Sort( _mSortDelegate[eType][(int)lastSortOrder] );
		// The sorted players are written back in child order, so the row objects stay in place and
		// only their contents move.
		for (int i = 0; i < _Grid.transform.childCount; ++i) {
			Transform child = _Grid.transform.GetChild(i);
			MarketSearchPlayer searchPlayer = child.GetComponent<MarketSearchPlayer>();
			searchPlayer.SetPlayerInfo(marketType, list[i]);
		}

		if (bIsActiveGo)
		{
			ShowMore( true );
		}
	}

	protected override void _InitSortDelegates()
	{
		SetSortDelegate(SortType.Roles, SortUpTFPlayerByRoles, SortDownTFPlayerByRoles);
		SetSortDelegate(SortType.Name, SortUpTFPlayerByName, SortDownTFPlayerByName);
		SetSortDelegate(SortType.Nat, SortUpTFPlayerByNationality, SortDownTFPlayerByNationality);
		SetSortDelegate(SortType.PS, SortUpTFPlayerByPlayerScore, SortDownTFPlayerByPlayerScore);
		SetSortDelegate(SortType.Foot, SortUpTFPlayerByFoot, SortDownTFPlayerByFoot);
		SetSortDelegate(SortType.Age, SortUpTFPlayerByAge, SortDownTFPlayerByAge);
		SetSortDelegate(SortType.Height, SortUpTFPlayerByHeight, SortDownTFPlayerByHeight);
		SetSortDelegate(SortType.Weight, SortUpTFPlayerByWeight, SortDownTFPlayerByWeight);
	}
	
	private void SetSortDelegate( SortType eType, Comparison<TFPlayer> _up, Comparison<TFPlayer> _down )
	{
		// Replaces any earlier pair for the same type.
		_mSortDelegate[eType] = new Comparison<TFPlayer>[2];
		_mSortDelegate[eType][0] = _up;
		_mSortDelegate[eType][1] = _down;
	}

	public static int SortUpTFPlayerByRoles(TFPlayer a, TFPlayer b)
	{
		// The comparisons subtract the fields, so a negative result puts a first; the descending
		// versions swap the operands.
		return a.caConstAttr.nPreferPosition1 - b.caConstAttr.nPreferPosition1;
	}
	
	public static int SortDownTFPlayerByRoles(TFPlayer a, TFPlayer b)
	{
		return b.caConstAttr.nPreferPosition1 - a.caConstAttr.nPreferPosition1;
	}
	
	public static int SortUpTFPlayerByName(TFPlayer a, TFPlayer b)
	{
		return String.Compare(a.caConstAttr.sLastName, b.caConstAttr.sLastName);
	}
	
	public static int SortDownTFPlayerByName(TFPlayer a, TFPlayer b)
	{
		return String.Compare(b.caConstAttr.sLastName, a.caConstAttr.sLastName);
	}

	public static int SortUpTFPlayerByNationality(TFPlayer a, TFPlayer b)
	{
		// GetCountry must find a country for both nationalities, because the name is read from the
		// result directly.
		TFCountry a_country = Singleton<TFPermanentData>.UniqueInstance.GetCountry(a.caConstAttr.nNationality);
		TFCountry b_country = Singleton<TFPermanentData>.UniqueInstance.GetCountry(b.caConstAttr.nNationality);

		return String.Compare(a_country.sCountryName, b_country.sCountryName);
	}
	
	public static int SortDownTFPlayerByNationality(TFPlayer a, TFPlayer b)
	{
		TFCountry a_country = Singleton<TFPermanentData>.UniqueInstance.GetCountry(a.caConstAttr.nNationality);
		TFCountry b_country = Singleton<TFPermanentData>.UniqueInstance.GetCountry(b.caConstAttr.nNationality);

		return String.Compare(b_country.sCountryName, a_country.sCountryName);
	}

	public static int SortUpTFPlayerByPlayerScore(TFPlayer a, TFPlayer b)
	{
		return a.caVarAttr.GetStatSum() - b.caVarAttr.GetStatSum();
	}
	
	public static int SortDownTFPlayerByPlayerScore(TFPlayer a, TFPlayer b)
	{
		return b.caVarAttr.GetStatSum() - a.caVarAttr.GetStatSum();
	}
	
	public static int SortUpTFPlayerByFoot(TFPlayer a, TFPlayer b)
	{
		// CompareTo on the enum orders players by its underlying value.
		return a.caConstAttr.nPreferredFoot.CompareTo(b.caConstAttr.nPreferredFoot);
	}
	
	public static int SortDownTFPlayerByFoot(TFPlayer a, TFPlayer b)
	{
		return b.caConstAttr.nPreferredFoot.CompareTo(a.caConstAttr.nPreferredFoot);
	}
	
	public static int SortUpTFPlayerByAge(TFPlayer a, TFPlayer b)
	{
		return a.caConstAttr.Age - b.caConstAttr.Age;
	}
	
	public static int SortDownTFPlayerByAge(TFPlayer a, TFPlayer b)
	{
		return b.caConstAttr.Age - a.caConstAttr.Age;
	}
	
	public static int SortUpTFPlayerByHeight(TFPlayer a, TFPlayer b)
	{
		return a.caConstAttr.nHeight - b.caConstAttr.nHeight;
	}
	
	public static int SortDownTFPlayerByHeight(TFPlayer a, TFPlayer b)
	{
		return b.caConstAttr.nHeight - a.caConstAttr.nHeight;
	}
	
	public static int SortUpTFPlayerByWeight(TFPlayer a, TFPlayer b)
	{
		return a.caConstAttr.nWeight - b.caConstAttr.nWeight;
	}
	
	public static int SortDownTFPlayerByWeight(TFPlayer a, TFPlayer b)
	{
		return b.caConstAttr.nWeight - a.caConstAttr.nWeight;
	}
}
