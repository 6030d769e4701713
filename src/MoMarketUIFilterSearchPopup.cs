/*
 * Holds one lazily built dropdown per player search type and turns the committed selections into a
 * player search. Start fills each combo label with its "all" text and zeros the saved indices;
 * each combo click builds its item list once, then binds the label, callback and items to that
 * type's dropdown. Apply copies only the changed selections into the saved indices and the search
 * condition, then reruns the search; Cancel rolls the dropdowns back to the saved indices. The
 * search uses the condition when any saved index is nonzero, and otherwise shows the default
 * transfer list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Protocol;
using ErrorCode;

public class MoMarketUIFilterSearchPopup : MonoBehaviour
{
	[SerializeField]
	MarketSearchPlayerList searchPlayerList;

	[SerializeField]
	UILabel[] labelComboBox;

	[SerializeField]
	GameObject dropdownListPrefab;

	/// <summary>
	/// Every per-type array has Max + 1 slots, one per search type value, so labelComboBox in the
	/// scene needs at least that many entries or the loop in Start throws.
	/// </summary>
	string[] comboBoxInitText = new string[(int)TFPermanentData.PlayerSearchType.Max + 1];

	MoDropDownList[] dropdownList = new MoDropDownList[(int)TFPermanentData.PlayerSearchType.Max + 1];
	List<MoDropDownItem>[] dropdownItemList = new List<MoDropDownItem>[(int)TFPermanentData.PlayerSearchType.Max + 1];

	/// <summary>
	/// Index each type's dropdown held at the last Apply; 0 is the leading "all" item, and Cancel
	/// restores these values.
	/// </summary>
	int[] savedComboBoxIndex = new int[(int)TFPermanentData.PlayerSearchType.Max + 1];

	TFPermanentData.PlayerSearchCondition searchCondition = new TFPermanentData.PlayerSearchCondition();

	void Start()
	{
		comboBoxInitText[(int)TFPermanentData.PlayerSearchType.Country] = StringTable.Get(200152); // all nation
		comboBoxInitText[(int)TFPermanentData.PlayerSearchType.Position] = StringTable.Get(200153); // all position
		comboBoxInitText[(int)TFPermanentData.PlayerSearchType.Score] = StringTable.Get(200141); // all ability
		comboBoxInitText[(int)TFPermanentData.PlayerSearchType.Height] = StringTable.Get(200144); // all height
		comboBoxInitText[(int)TFPermanentData.PlayerSearchType.Weight] = StringTable.Get(200145); // all weight
		comboBoxInitText[(int)TFPermanentData.PlayerSearchType.Leg] = StringTable.Get(200142); // all leg
		comboBoxInitText[(int)TFPermanentData.PlayerSearchType.Age] = StringTable.Get(200143); // all age

		for (int i = 0; i < (int)TFPermanentData.PlayerSearchType.Max + 1; i++)
		{
			labelComboBox[i].text = comboBoxInitText[i];
			savedComboBoxIndex[i] = 0;
		}
	}

	/// <summary>
	/// Instantiates the prefab under this popup at a fixed local offset and starts the item list
	/// with key -1 and the "all" text, so index 0 in every dropdown means no filter for that type.
	/// </summary>
	void createDropList(int _index)
	{		
		GameObject newObj = Instantiate(dropdownListPrefab) as GameObject;
		newObj.transform.parent = this.transform;
		newObj.transform.localPosition = new Vector3(0.0f, -82.0f, -50.0f);
		newObj.transform.localScale = Vector3.one;
		dropdownList[_index] = newObj.GetComponent<MoDropDownList>();

		dropdownItemList[_index] = new List<MoDropDownItem>();
		dropdownItemList[_index].Add(new MoDropDownItem(-1, comboBoxInitText[_index]));	
	}

	void OnClickComboBoxNation()
	{
		// index 
		int _index = 0;

		// Items are built only on the first click; later clicks reuse the cached list and the
		// existing dropdown, so its selection survives closing it.
		if (dropdownList[_index] == null)
		{
			// make dropdownlist
			createDropList(_index);

			// need nation data
			Dictionary<Int16, List<TFPlayer>> _playerList = Singleton<TFPermanentData>.UniqueInstance.mPlayerSearchData[(int)TFPermanentData.PlayerSearchType.Country];

			List<TFCountry> _sortedList = new List<TFCountry>();

			// Countries come from the keys of the country search data, so only nations present in
			// that data are offered; IDs with no country record are skipped.
			foreach (KeyValuePair<Int16, List<TFPlayer>> _result in _playerList)
			{
				TFCountry _countryData = Singleton<TFPermanentData>.UniqueInstance.GetCountry(_result.Key);
				if (_countryData == null)
				{
					// no country id, pass!
					continue;
				}

				_sortedList.Add(_countryData);
			}

			// string.Compare without a comparison type is culture-sensitive, so the order follows
			// the current culture.
			_sortedList.Sort(delegate (TFCountry a, TFCountry b)
			{
				return string.Compare(a.sCountryName, b.sCountryName);
			});

			for (int i = 0; i < _sortedList.Count; i++)
			{
				TFCountry _countryData = _sortedList[i];
				
				MoDropDownItem _item = new MoDropDownItem(_countryData.nCountryID, _countryData.sCountryName, _countryData.nCountryID);

				dropdownItemList[_index].Add(_item);
			}
		}

		// set label
		dropdownList[_index].labelGroup.label = labelComboBox[_index];
		dropdownList[_index].visible = true;

		// auto select? no need, put comboBoxInitText label
		dropdownList[_index].onEndSelect = new MoDropDownList.DelegateEndSelect(OnChangeNation);
		dropdownList[_index].SetDropDownListItemWithFlag(dropdownItemList[_index]);
	}

	void OnClickComboBoxPosition()
	{
		// index 
		int _index = 5;

		if (dropdownList[_index] == null)
		{
			// make dropdownlist
			createDropList(_index);

			// Each entry serves both as the search key and, cast to Position, as the source of the
			// display name.
			int[] PositionList = new int[]{
				0, 1, 3, 5, 6, 8, 10, 11, 13, 15, 16, 18, 20, 22
			};

			for (int i = 0; i < PositionList.Length; i++)
			{
				MoDropDownItem _item = new MoDropDownItem(PositionList[i], PlayerFieldPosition.PositionName((Position)PositionList[i]));
				dropdownItemList[_index].Add(_item);
			}
		}

		// set label
		dropdownList[_index].labelGroup.label = labelComboBox[_index];
		dropdownList[_index].visible = true;

		// auto select? no need, put comboBoxInitText label
		dropdownList[_index].onEndSelect = new MoDropDownList.DelegateEndSelect(OnChangePosition);
		dropdownList[_index].SetDropDownListItem(dropdownItemList[_index]);
	}
	
	void OnClickComboBoxPS()
	{
		// index 
		int _index = (int)TFPermanentData.PlayerSearchType.Score;

		if (dropdownList[_index] == null)
		{
			// make dropdownlist
			createDropList(_index);

			// need player stat score search option data
			TFPermanentData.PlayerSearchIntervalKey intervalKey = Singleton<TFPermanentData>.UniqueInstance.mPlayerSearchIntervalKey[TFPermanentData.PlayerSearchType.Score];

			// Ranges start at min and step by interval, each labelled with its inclusive upper end
			// and keyed by its lower bound; with min 50, max 80 and interval 10 this yields 50 ~
			// 59, 60 ~ 69, 70 ~ 79 and then 80 △.
			int curKey = intervalKey.min;
			while (curKey < intervalKey.max)
			{
				int curMax = (curKey + intervalKey.interval) - 1;
				dropdownItemList[_index].Add(new MoDropDownItem(curKey, curKey.ToString() + " ~ " + curMax.ToString()));
				curKey += intervalKey.interval;
			}


			dropdownItemList[_index].Add(new MoDropDownItem(intervalKey.max, intervalKey.max.ToString() + " △"));
		}


		// set label
		dropdownList[_index].labelGroup.label = labelComboBox[_index];
		dropdownList[_index].visible = true;

		// auto select? no need, put comboBoxInitText label
		dropdownList[_index].onEndSelect = new MoDropDownList.DelegateEndSelect(OnChangePS);
		dropdownList[_index].SetDropDownListItem(dropdownItemList[_index]);
	}


	
	void OnClickComboBoxFoot()
	{
		// index 
		int _index = (int)TFPermanentData.PlayerSearchType.Leg;

		if (dropdownList[_index] == null)
		{
			// make dropdownlist
			createDropList(_index);

			// right, left, either add
			dropdownItemList[_index].Add(new MoDropDownItem((int)Foot.LEFT, "Left"));
			dropdownItemList[_index].Add(new MoDropDownItem((int)Foot.RIGHT, "Right"));
			dropdownItemList[_index].Add(new MoDropDownItem((int)Foot.EITHER, "Either"));
		}


		// set label
		dropdownList[_index].labelGroup.label = labelComboBox[_index];
		dropdownList[_index].visible = true;
		dropdownList[_index].onEndSelect = new MoDropDownList.DelegateEndSelect(OnChangeFoot);
		dropdownList[_index].SetDropDownListItem(dropdownItemList[_index]);
	}

	/// <summary>
	/// Unlike the score list, the first item covers min and below and the ranges start at min + 1:
	/// with min 160, max 190 and interval 10 the keys are 160, 161, 171, 181 and 190, labelled 160
	/// ▽, 161 ~ 170, 171 ~ 180, 181 ~ 190 and 190 △.
	/// </summary>
	void AddComboIntervalKey(TFPermanentData.PlayerSearchType eType, List<MoDropDownItem> list)
	{
		TFPermanentData.PlayerSearchIntervalKey intervalKey = Singleton<TFPermanentData>.UniqueInstance.mPlayerSearchIntervalKey[eType];

		list.Add(new MoDropDownItem(intervalKey.min, intervalKey.min.ToString() + " ▽"));

		int curKey = intervalKey.min + 1;
		while (curKey < intervalKey.max)
		{
			int curMax = (curKey + intervalKey.interval) - 1;
			list.Add(new MoDropDownItem(curKey, curKey.ToString() + " ~ " + curMax.ToString()));
			curKey += intervalKey.interval;
		}

		list.Add(new MoDropDownItem(intervalKey.max, intervalKey.max.ToString() + " △"));
	}

	void OnClickComboBoxHeight()
	{
		// index 
		int _index = (int)TFPermanentData.PlayerSearchType.Height;

		if (dropdownList[_index] == null)
		{
			// make dropdownlist
			createDropList(_index);

			// need player height data
			AddComboIntervalKey(TFPermanentData.PlayerSearchType.Height, dropdownItemList[_index]);
		}

		// set label
		dropdownList[_index].labelGroup.label = labelComboBox[_index];
		dropdownList[_index].visible = true;
		dropdownList[_index].onEndSelect = new MoDropDownList.DelegateEndSelect(OnChangeHeight);
		dropdownList[_index].SetDropDownListItem(dropdownItemList[_index]);
	}

	void OnClickComboBoxWeight()
	{
		// index 
		int _index = (int)TFPermanentData.PlayerSearchType.Weight;

		if (dropdownList[_index] == null)
		{
			// make dropdownlist
			createDropList(_index);

			AddComboIntervalKey(TFPermanentData.PlayerSearchType.Weight, dropdownItemList[_index]);	
		}

		// set label
		dropdownList[_index].labelGroup.label = labelComboBox[_index];
		dropdownList[_index].visible = true;
		dropdownList[_index].onEndSelect = new MoDropDownList.DelegateEndSelect(OnChangeWeight);
		dropdownList[_index].SetDropDownListItem(dropdownItemList[_index]);
	}


	void OnClickComboBoxAge()
	{
		// index 
		int _index = (int)TFPermanentData.PlayerSearchType.Age;

		if (dropdownList[_index] == null)
		{
			// make dropdownlist
			createDropList(_index);

			// Age items are keyed by each range's upper bound: 19 for "19 ▽", 23 for "20 ~ 23",
			// then ranges from 24. With interval 5 and max 33 the loop adds keys 28 and 33,
			// labelled 24 ~ 28 and 29 ~ 33, and the last item is key 34, "34 △".
			dropdownItemList[_index].Add(new MoDropDownItem(19, "19 ▽"));
			dropdownItemList[_index].Add(new MoDropDownItem(23, "20 ~ 23"));


			TFPermanentData.PlayerSearchIntervalKey intervalKey = Singleton<TFPermanentData>.UniqueInstance.mPlayerSearchIntervalKey[TFPermanentData.PlayerSearchType.Age];

			int curKey = 24;
			while (curKey < intervalKey.max)
			{
				int curMax = (curKey + intervalKey.interval) - 1;
				dropdownItemList[_index].Add(new MoDropDownItem(curMax, curKey.ToString() + " ~ " + curMax.ToString()));
				curKey += intervalKey.interval;
			}

			int lastKey = intervalKey.max + 1;
			dropdownItemList[_index].Add(new MoDropDownItem(lastKey, lastKey.ToString() + " △"));
		}


		// set label
		dropdownList[_index].labelGroup.label = labelComboBox[_index];
		dropdownList[_index].visible = true;
		dropdownList[_index].onEndSelect = new MoDropDownList.DelegateEndSelect(OnChangeAge);
		dropdownList[_index].SetDropDownListItem(dropdownItemList[_index]);
	}

	void OnChangeNation(bool changed)
	{

	}

	void OnChangePosition(bool changed)
	{
	}

	void OnChangePS(bool changed)
	{
		
	}

	
	void OnChangeFoot(bool changed)
	{
		
	}

	void OnChangeHeight(bool changed)
	{
	}

	void OnChangeWeight(bool changed)
	{
	}

	void OnChangeAge(bool changed)
	{
	}

	/// <summary>
	/// Only moves the selections back to the "all" item; nothing is saved or searched until Apply,
	/// and Cancel would restore the saved indices.
	/// </summary>
	void OnClickReset()
	{
		// dropdownlist select all(none) value
		for (int i = 0; i < dropdownList.Length; i++)
		{
			if (dropdownList[i] != null)
			{
				dropdownList[i].selectedIndex = 0;
			}
		}
	}

	/// <summary>
	/// A type counts as changed when its selected index differs from the saved one, and only those
	/// types write their key into the condition; moving a type back to index 0 writes the key -1 of
	/// the "all" item. When nothing changed, the search is skipped and the popup just closes.
	/// </summary>
	void OnClickApply()
	{
		bool bApply = false;

		for (int i = 0; i < dropdownList.Length; i++)
		{
			if (dropdownList[i] != null)
			{
				if (dropdownList[i].selectedIndex != savedComboBoxIndex[i])
				{
					savedComboBoxIndex[i] = dropdownList[i].selectedIndex;
					searchCondition.searchType[i] = (short)dropdownList[i].selectedKey; // value = key

					bApply = true;
				}
			}
		}

		// change list
		if (bApply == true)
		{
			_SearchPlayer();
		}

		// deactive
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Restores only the dropdowns that were ever built; the condition is untouched, so the list
	/// keeps the last applied search.
	/// </summary>
	void OnClickCancel()
	{
		for (int i = 0; i < dropdownList.Length; i++)
		{
			if (dropdownList[i] != null)
			{
				dropdownList[i].selectedIndex = savedComboBoxIndex[i];
			}
		}

		// deactive
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Decides from the saved indices alone: if every type is at 0 ("all"), the default transfer
	/// list is shown instead of running a search with the condition.
	/// </summary>
	void _SearchPlayer()
	{
		// check use condition
		bool _useCondition = false;
		for (int i = 0; i < (int)TFPermanentData.PlayerSearchType.Max + 1; i++)
		{
			if (savedComboBoxIndex[i] != 0)
			{
				_useCondition = true;
			}
		}

		if (_useCondition == true)
		{
			List<TFPlayer> _searchList;
			Singleton<TFPermanentData>.UniqueInstance.SearchPlayer(searchCondition, out _searchList);
			searchPlayerList.UpdateSearchPlayerList(_searchList);
		}
		else
		{
			searchPlayerList.UpdateSearchPlayerList(Singleton<TFPermanentData>.UniqueInstance.lTransferDefaultPlayer);
		}
	}
}
