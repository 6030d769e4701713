/*
 * Shows the club's past seasons as one row per season. SetClubHistory stores the records and marks
 * them not yet built. The rows are built at once if the object is active, otherwise on the next
 * OnEnable. UpdateHistory groups the records by season and hands each group to a
 * MoClubHistoryItem.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoClubHistory : MonoBehaviour {
	public UIGrid grid;
	public GameObject prefab;
	public GameObject goEmpty;
	public GameObject goHistory;

	/// <summary>
	/// Keeps re-enabling the tab from rebuilding rows for data that has not changed.
	/// </summary>
	private bool isLoaded = false;

	public List<ClubHistoryData> lHistory = new List<ClubHistoryData>();

	public void SetClubHistory (List<ClubHistoryData> _historyList) {
		lHistory = _historyList;
		isLoaded = false;

		if ( gameObject.activeSelf ) {
			UpdateHistory();
		}
	}

	#region MonoBehaviour methods
	void OnEnable () {
		UpdateHistory ();
	}

	void UpdateHistory () {
		if ( isLoaded ) {
			return;
		}
		isLoaded = true;

		ClearHistoryList ();

		// With no records, only the empty-state object is shown.
		if ( lHistory.Count == 0 ) {
			goEmpty.SetActive (true);
			goHistory.SetActive (false);
			return;
		}
		goEmpty.SetActive (false);
		goHistory.SetActive (true);

		// 시즌별로 최대 3개의 리그기록이 온다
		Dictionary<string, List<ClubHistoryData>> lHistoryBySeason = new Dictionary<string, List<ClubHistoryData>> ();

		// 시즌로 데이터를 나눈다
		lHistory.Sort ();
		for (int i = 0; i < lHistory.Count; ++i) {
			ClubHistoryData item = lHistory [i];

			// The season key is the year followed by the month padded to three digits; year 15 and
			// month 7 give "15007".
			string season = item.nSeasonYear.ToString () + item.nSeasonMonth.ToString ("D3");

			// 해당 시즌의 기록이 아직 없으면 만든다
			if (lHistoryBySeason.ContainsKey (season) == false) {
				lHistoryBySeason [season] = new List<ClubHistoryData> ();
			}
			lHistoryBySeason [season].Add (item);
		}

		// 시즌에 대한 프리팹을 생성하고, 데이터를 채운다.
		foreach (KeyValuePair<string, List<ClubHistoryData>> pair in lHistoryBySeason) {
			GameObject newObj = (GameObject)UnityEngine.Object.Instantiate (prefab);
			newObj.transform.parent = grid.transform;
			newObj.transform.localPosition = Vector3.zero;
			newObj.transform.localScale = Vector3.one;
			newObj.SetActive (true);

			// 최신 순으로 보이게.
			newObj.name = (10000000 - int.Parse(pair.Key)).ToString();
			newObj.GetComponent<MoClubHistoryItem> ().Set (pair.Value);
		}
		grid.repositionNow = true;
	}

	void ClearHistoryList () {

		for (int i = 0; i < grid.transform.childCount; ++i) {
			Transform child = grid.transform.GetChild (i);
			UnityEngine.Object.DestroyObject (child.gameObject);
		}
		// Detached at once because Destroy is deferred until the end of the frame.
		grid.transform.DetachChildren ();
	}
	#endregion
}
