/*
 * Builds the market's player-search filters and sends their results to a MarketSearchPlayerList.
 * Start loads the search data, then fills the nationality, position, score, height, weight, foot
 * and age boxes, each with an "all" item valued -1 followed by its options, and registers one
 * callback per box. Each callback writes its value into one slot of a shared PlayerSearchCondition
 * and reruns the search. The name field searches by name alone once three or more characters are
 * typed, and an empty name restores the default transfer list. Reset returns the active boxes to
 * -1 with searching paused, then shows that default list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MarketSearch : MonoBehaviour
{
	/// <summary>
	/// Values index comboBoxs; NUM equals the number of members before it (8).
	/// </summary>
	public enum E_COMBO_BOX_TYPE : int
	{
		LEAGUE = 0,
		NATIONALITY,
		POSITION,
		PLAYER_SCORE,
		HEIGHT,
		WEIGHT,
		FOOT,
		AGE,
		NUM,
	}

	/// <summary>
	/// Needs one box per E_COMBO_BOX_TYPE member in enum order, because the init methods index it
	/// by the enum value.
	/// </summary>
	public ComboBox[] comboBoxs;
	public MarketSearchPlayerList searchPlayerList;

	public UIInput playerName;
	private UISprite inputPlayerNameBg;

	public string playerNameEmptyBgSprite = "editbox_name";
	public string playerNameBgSprite = "editbox_name1";
	private string strPlayerName = string.Empty;

	/// <summary>
	/// Each selection callback overwrites one slot, so every search combines the current choice of
	/// every box.
	/// </summary>
	private TFPermanentData.PlayerSearchCondition searchCondition = new TFPermanentData.PlayerSearchCondition();

	/// <summary>
	/// Cleared during reset: if SetSelectItem raises the box callbacks, _SearchPlayer then returns
	/// early instead of searching once per box.
	/// </summary>
	bool enableSearch = true;

	void Start()
	{
		playerName.onSubmit = OnSubmitPlayerName;
		// Needs a child named Background that carries a UISprite; the name search swaps this
		// sprite between the empty and filled looks.
		inputPlayerNameBg = playerName.transform.Find("Background").GetComponent<UISprite>();

		// The search data must exist before the init methods below read mPlayerSearchData and
		// mPlayerSearchIntervalKey.
		Singleton<TFPermanentData>.UniqueInstance.InitPlayerSearchData();

		_InitComboNation();
		_InitComboPos();
		_InitComboScore();
		_InitComboHeight();
		_InitComboWeight();
		_InitComboFoot();
		_InitComboAge();
	}

	/// <summary>
	/// Groups leagues by country, sorts the countries by name and each country's leagues by name,
	/// then adds them in one flat run after the "all" item; e.g. country B with leagues y and x and
	/// country A with league z give all, z, x, y.
	/// </summary>
	void _InitComboLeague()
	{
		int nIndex = 0;
		comboBoxs[nIndex].SetCallback(OnSelectionChangeLeague);
		comboBoxs[nIndex].DeleteItem();

		//모든 리그
		string sAllLeagueText = Singleton<StringTable>.UniqueInstance.GetString( 92000066 );
		comboBoxs[nIndex].AddItem(-1, sAllLeagueText, false);

		Dictionary<int, List<TFLeague>> mLeagueList = new Dictionary<int, List<TFLeague>>();
		List<TFCountry> lCountryList = new List<TFCountry>();
		foreach(var league in Singleton<TFPermanentData>.UniqueInstance.m_mLeague)
		{
			List<TFLeague> list;
			if (mLeagueList.TryGetValue(league.Value.nCountryID, out list)) {
				list.Add(league.Value);
			}
			else {
				list = new List<TFLeague>();
				list.Add(league.Value);
				mLeagueList[league.Value.nCountryID] = list;
				// A country is added only when its first league is seen, so it appears once in
				// lCountryList.
				lCountryList.Add(Singleton<TFPermanentData>.UniqueInstance.GetCountry(league.Value.nCountryID));
			}
		}

		lCountryList.Sort((TFCountry a, TFCountry b) =>
		{
			return string.Compare(a.sCountryName, b.sCountryName);
		});

		foreach (KeyValuePair<int, List<TFLeague>> country in mLeagueList)
		{
			country.Value.Sort((TFLeague a, TFLeague b) =>
			{
				return string.Compare(a.sLeagueName, b.sLeagueName);
			});
		}

		for (int i = 0; i < lCountryList.Count; ++i)
		{
			List<TFLeague> list;
			if (mLeagueList.TryGetValue(lCountryList[i].nCountryID, out list))
			{
				for(int j = 0; j < list.Count; ++j)
				{
					TFLeague league = list[j];
					comboBoxs[nIndex].AddItem(league.nLeagueID, league.sLeagueName, false);
				}
			}
		}
	}
	
	void _InitComboNation()
	{
		int comboBoxIndex = (int)E_COMBO_BOX_TYPE.NATIONALITY;
		comboBoxs[comboBoxIndex].SetCallback(OnSelectionChangeNation);
		comboBoxs[comboBoxIndex].DeleteItem();
		
		string sAllLeagueText = Singleton<StringTable>.UniqueInstance.GetString(91007003);
		comboBoxs[comboBoxIndex].AddItem(-1, sAllLeagueText, false);

		Dictionary<short, List<TFPlayer>> nationalityPlayerList = Singleton<TFPermanentData>.UniqueInstance.mPlayerSearchData[(int)TFPermanentData.PlayerSearchType.Nation];

		List<TFCountry> lCountryList = new List<TFCountry>();
		foreach(var nationalityPlayer in nationalityPlayerList)
		{
			TFCountry country = Singleton<TFPermanentData>.UniqueInstance.GetCountry(nationalityPlayer.Key);
			// Only nation keys present in the search data get an item, and keys with no country
			// record are dropped here.
			if (country == null)
			{
				continue;
			}

			lCountryList.Add(country);
		}

		lCountryList.Sort((TFCountry a, TFCountry b) =>
		{
			return string.Compare(a.sCountryName, b.sCountryName);
		});

		for (int i = 0; i < lCountryList.Count; ++i)
		{
			TFCountry country = lCountryList[i];
			comboBoxs[comboBoxIndex].AddItem(country.nCountryID, country.sCountryName, false);
		}
	}

	void _InitComboPos()
	{
		int comboBoxIndex = (int)E_COMBO_BOX_TYPE.POSITION;
		comboBoxs[comboBoxIndex].SetCallback(OnSelectionChangePosition);
		comboBoxs[comboBoxIndex].DeleteItem();

		string sAllPosText = Singleton<StringTable>.UniqueInstance.GetString(92000068);
		comboBoxs[comboBoxIndex].AddItem(-1, sAllPosText, true);

		// Each value is cast to Position for its label and stored as the item value that goes into
		// the Position search slot.
		int[] positions = { 0, 1, 3, 5, 6, 8, 10, 11, 13, 15, 16, 18, 20, 22 };
		for (int i = 0; i < positions.Length; ++i)
		{
			comboBoxs[comboBoxIndex].AddItem(positions[i], PlayerFieldPosition.PositionName((Position)positions[i]), false);
		}
	}

	void _InitComboScore()
	{
		int comboBoxIndex = (int)E_COMBO_BOX_TYPE.PLAYER_SCORE;
		comboBoxs[comboBoxIndex].SetCallback(OnSelectionChangeStat);
		comboBoxs[comboBoxIndex].DeleteItem();

		string sAllStatText = Singleton<StringTable>.UniqueInstance.GetString(92000069);
		comboBoxs[comboBoxIndex].AddItem(-1, sAllStatText, true);

		TFPermanentData.PlayerSearchIntervalKey interval = Singleton<TFPermanentData>.UniqueInstance.mPlayerSearchIntervalKey[TFPermanentData.PlayerSearchType.Score];
		// Item values are range starts; e.g. min 0, max 100 and interval 10 give 0 ~ 9 through 90
		// ~ 99, and the line after the loop adds 100 △.
		for (int i = interval.min; i < interval.max; i += interval.interval)
		{
			int endIndex = i + interval.interval - 1;
			comboBoxs[comboBoxIndex].AddItem(i, i.ToString() + " ~ " + endIndex.ToString(), false);
		}

		comboBoxs[comboBoxIndex].AddItem(interval.max, interval.max.ToString() + " △", false);
	}

	void AddComboIntervalKey( TFPermanentData.PlayerSearchType eType, ComboBox combo )
	{
		TFPermanentData.PlayerSearchIntervalKey interval = Singleton<TFPermanentData>.UniqueInstance.mPlayerSearchIntervalKey[eType];

		// Unlike the score box, this starts with a "min ▽" item and the ranges begin at min + 1;
		// e.g. min 170, max 190 and interval 5 give 170 ▽, 171 ~ 175, 176 ~ 180, 181 ~ 185, 186 ~
		// 190, 190 △.
		combo.AddItem(interval.min, interval.min.ToString() + " ▽", false);

		for (int i = interval.min + 1; i < interval.max; i += interval.interval)
		{
			int endIndex = i + interval.interval - 1;
			combo.AddItem(i, i.ToString() + " ~ " + endIndex.ToString(), false);
		}

		combo.AddItem(interval.max, interval.max.ToString() + " △", false);
	}

	void _InitComboHeight()
	{
		int comboBoxIndex = (int)E_COMBO_BOX_TYPE.HEIGHT;
		comboBoxs[comboBoxIndex].SetCallback(OnSelectionChangeHeight);
		comboBoxs[comboBoxIndex].DeleteItem();

		string sAllHeightText = Singleton<StringTable>.UniqueInstance.GetString(92000070);
		comboBoxs[comboBoxIndex].AddItem(-1, sAllHeightText, true);

		AddComboIntervalKey( TFPermanentData.PlayerSearchType.Height, comboBoxs[comboBoxIndex] );
	}
	
	void _InitComboWeight()
	{
		int comboBoxIndex = (int)E_COMBO_BOX_TYPE.WEIGHT;
		comboBoxs[comboBoxIndex].SetCallback(OnSelectionChangeWeight);
		comboBoxs[comboBoxIndex].DeleteItem();

		string sAllWeightText = Singleton<StringTable>.UniqueInstance.GetString(92000071);
		comboBoxs[comboBoxIndex].AddItem(-1, sAllWeightText, true);

		AddComboIntervalKey( TFPermanentData.PlayerSearchType.Weight, comboBoxs[comboBoxIndex] );
	}

	void _InitComboFoot()
	{
		int comboBoxIndex = (int)E_COMBO_BOX_TYPE.FOOT;
		comboBoxs[comboBoxIndex].SetCallback(OnSelectionChangeFoot);
		comboBoxs[comboBoxIndex].DeleteItem();

		string sAllFootText = Singleton<StringTable>.UniqueInstance.GetString(92000072);
		comboBoxs[comboBoxIndex].AddItem(-1, sAllFootText, true);
		// Item values are the Foot enum values cast to int, matching what OnSelectionChangeFoot
		// stores, and the labels are fixed English text rather than string-table lookups.
		comboBoxs[comboBoxIndex].AddItem((int)Foot.LEFT, "Left", false);
		comboBoxs[comboBoxIndex].AddItem((int)Foot.RIGHT, "Right", false);
		comboBoxs[comboBoxIndex].AddItem((int)Foot.EITHER, "Either", false);
	}

	void _InitComboAge()
	{
		int comboBoxIndex = (int)E_COMBO_BOX_TYPE.AGE;
		comboBoxs[comboBoxIndex].SetCallback(OnSelectionChangeAge);
		comboBoxs[comboBoxIndex].DeleteItem();

		string sAllAgeText = Singleton<StringTable>.UniqueInstance.GetString(92000073);
		comboBoxs[comboBoxIndex].AddItem(-1, sAllAgeText, true);

		TFPermanentData.PlayerSearchIntervalKey interval = Singleton<TFPermanentData>.UniqueInstance.mPlayerSearchIntervalKey[TFPermanentData.PlayerSearchType.Age];
		// Age items store the end of their range, not its start: 19 ▽ stores 19 and 20 ~ 23 stores
		// 23. Each later range stores i + interval - 1, so interval 4 gives 24 ~ 27 stored as 27.
		// interval.min is not read.
		comboBoxs[comboBoxIndex].AddItem(19, "19 ▽", false);
		comboBoxs[comboBoxIndex].AddItem(23, "20 ~ 23", false);
		for (int i = 24; i < interval.max; i += interval.interval)
		{
			int endIndex = i + interval.interval - 1;
			comboBoxs[comboBoxIndex].AddItem(endIndex, i.ToString() + " ~ " + endIndex.ToString(), false);
		}

		// The last item is one above max, e.g. max 35 gives "36 △" stored as 36.
		int nLastIndex = interval.max + 1;
		comboBoxs[comboBoxIndex].AddItem(nLastIndex, nLastIndex.ToString() + " △", false);
	}

	/// <summary>
	/// Polls the text each frame, so every change triggers a search, not only submit; strPlayerName
	/// is updated first so the same text is not searched again.
	/// </summary>
	void Update() {
		if (strPlayerName != playerName.text) {
			strPlayerName = playerName.text;
			OnNameSearchClicked();
		}
	}
	
	private void OnSubmitPlayerName(string inputString)
	{
		// Submit reruns the name search even when Update has already searched this text.
		OnNameSearchClicked();
	}

	private void OnNameSearchClicked()
	{
		if( string.IsNullOrEmpty(playerName.text))
		{
			searchPlayerList.UpdateSearchPlayerList( Singleton<TFPermanentData>.UniqueInstance.lTransferDefaultPlayer );
			inputPlayerNameBg.spriteName = playerNameEmptyBgSprite;
			return;
		}

		// One or two characters leave the current list as it is but still switch to the filled
		// background.
		if( playerName.text.Length >= 3 )
		{
			List<TFPlayer> lResult;
			// Only the text is used, not searchCondition, so the box choices do not narrow a name
			// search.
			Singleton<TFPermanentData>.UniqueInstance.SearchPlayerByName(playerName.text, out lResult);
			searchPlayerList.UpdateSearchPlayerList(lResult);
		}

		inputPlayerNameBg.spriteName = playerNameBgSprite;
	}

	void OnResetBtnClicked( GameObject go )
	{
		enableSearch = false;
		
		for (int i = 0; i < comboBoxs.Length; ++i) {
			// Only boxes whose own object is active are reset; inactive ones keep their selection.
			if (comboBoxs[i].gameObject.activeSelf) {
				comboBoxs[i].SetSelectItem(-1);
			}
		}
		
		enableSearch = true;

		// Shows the default list rather than searching with the reset condition.
		searchPlayerList.UpdateSearchPlayerList( Singleton<TFPermanentData>.UniqueInstance.lTransferDefaultPlayer );
	}


	void OnSelectionChangeLeague( int _nValue ) {
		
		Debug.Log(string.Format("[MarketSearch::OnSelectionChangeLeague] _nValue[{0}]", _nValue));

		searchCondition.leagueID = _nValue;
		
		_SearchPlayer();
	}

	void OnSelectionChangeNation( int _nValue ) {

		// The value is narrowed to short to fit searchType, and -1 from an "all" item stays -1.
		searchCondition.searchType[(int)TFPermanentData.PlayerSearchType.Nation] = (short)_nValue;

		_SearchPlayer();
	}

	void OnSelectionChangePosition( int _nValue )
	{
		searchCondition.searchType[(int)TFPermanentData.PlayerSearchType.Position] = (short)_nValue;

		_SearchPlayer();
	}

	void OnSelectionChangeStat( int _nValue ) {

		searchCondition.searchType[(int)TFPermanentData.PlayerSearchType.Score] = (short)_nValue;

		_SearchPlayer();
	}

	void OnSelectionChangeHeight( int _nValue )
	{
		searchCondition.searchType[(int)TFPermanentData.PlayerSearchType.Height] = (short)_nValue;

		_SearchPlayer();
	}

	void OnSelectionChangeWeight( int _nValue )
	{
		searchCondition.searchType[(int)TFPermanentData.PlayerSearchType.Weight] = (short)_nValue;
		
		_SearchPlayer();
	}

	void OnSelectionChangeFoot( int _nValue )
	{
		searchCondition.searchType[(int)TFPermanentData.PlayerSearchType.Foot] = (short)_nValue;

		_SearchPlayer();
	}

	void OnSelectionChangeAge( int _nValue )
	{
		searchCondition.searchType[(int)TFPermanentData.PlayerSearchType.Age] = (short)_nValue;

		_SearchPlayer();
	}

	void _SearchPlayer()
	{
		if( enableSearch == false ) return;

		List<TFPlayer> lResult;
		// Whatever SearchPlayer returns through lResult, including null, is passed on; on null the
		// list clears itself and shows nothing.
		Singleton<TFPermanentData>.UniqueInstance.SearchPlayer(searchCondition, out lResult);
		searchPlayerList.UpdateSearchPlayerList(lResult);
	}
}
