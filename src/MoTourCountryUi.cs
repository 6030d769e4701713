/*
 * Fills a scrolling list with one row per country of a continent, taken from the permanent data
 * singleton. Build either rebuilds the rows or, when the same continent comes back with the same
 * number of entries, keeps the rows and only resyncs their data. Both paths run as coroutines that
 * reveal one row per BuildDelayTime. Each then resets the panel and scrolls to the requested
 * country. Row clicks go back out through the action given to Build, or to the reward panel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MoTourCountryUi : MonoBehaviour {
	[SerializeField]
	private GameObject CountryPrefab;
	[SerializeField]
	private GameObject CheckTourFlag;
	[SerializeField]
	private MoTourList TourList;
	[SerializeField]
	private MoTourConuntryRewardInfo RewardInfo;
	[SerializeField]
	private float BuildDelayTime;
	private Action<int> SelectAction;
	private MoTourCountry[] CountryList;

	private int ContinentId = -1;

	public void Build(int _continentId, int _countryId, System.Action<int> _action) {
		SelectAction = _action;
		
		TFPermanentData data = Singleton<TFPermanentData>.UniqueInstance;
		List<TFTourCountry> dataList = data.GetTourCountryList(_continentId);
		// Reuse needs an earlier build of this continent and an unchanged entry count, because
		// _LazySync indexes _dataList by the existing rows.
		if (ContinentId == _continentId && dataList.Count - 1 == CountryList.Length - 1) {
			StartCoroutine(_LazySync(dataList, _countryId));
		} else {
			ContinentId = _continentId;
			StartCoroutine(_LazyCreate(dataList, _countryId));
		}
	}

	private IEnumerator _LazyCreate(List<TFTourCountry> _dataList, int _countryId) {
		CountryList = null;
		TourList.ClearList();

		yield return new WaitForSeconds(BuildDelayTime);
		CountryList = new MoTourCountry[_dataList.Count];
		for (int i = 0; i < _dataList.Count; ++i) {
			TFTourCountry data = _dataList[i];
			GameObject instance = Instantiate(CountryPrefab) as GameObject;
			MoTourCountry instanceLogic = instance.GetComponent<MoTourCountry>();
			GameObject checkTourFlag = Instantiate(CheckTourFlag) as GameObject;
			TourList.PushBack(instance.transform);

			instanceLogic.Create(data, checkTourFlag, OnEntrance, OnReward);
			CountryList[i] = instanceLogic;

			yield return new WaitForSeconds(BuildDelayTime);
		}
		TourList.ResetPanelPosition();
		ScrollToCurrentItem(_countryId);
	}

	private IEnumerator _LazySync(List<TFTourCountry> _dataList, int _countryId) {
		for (int i = 0; i < CountryList.Length; ++i) {
			CountryList[i].gameObject.SetActive(false);
		}
		yield return new WaitForSeconds(BuildDelayTime);
		for (int i = 0; i < CountryList.Length; ++i) {
			MoTourCountry country = CountryList[i];
			country.gameObject.SetActive(true);
			country.Sync(_dataList[i]);
			yield return new WaitForSeconds(BuildDelayTime);
		}
		TourList.ResetPanelPosition();
		ScrollToCurrentItem(_countryId);
	}

	private void ScrollToCurrentItem(int _countryId) {
		// Scrolls only when the rows overflow the panel. Rows sit at -index * rowHeight, so with
		// rowHeight 100 the fourth row is at y -300 and the panel is sent to 300.
		if (TourList.IsWithinPanel) {
			return;
		}
		MoTourCountry match = null;
		for (int i = 0; i < CountryList.Length; ++i) {
			match = CountryList[i];
			if (match.Id == _countryId) {
				TourList.ScrollAbsolute(-match.transform.localPosition.y);
				return;
			}
		}
	}

	private void OnEntrance(int _countryId) {
		SelectAction.Invoke(_countryId);
	}

	private void OnReward(int _countryId) {
		RewardInfo.Activate(_countryId);
	}
}
