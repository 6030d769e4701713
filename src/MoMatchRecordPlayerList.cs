/*
 * Lists the home and away players of a match record, then applies the match highlights to their
 * rows. Rows are built only in OnEnable and destroyed in OnDisable, so SetMatchRecord takes effect
 * on the next enable; a null record builds nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoMatchRecordPlayerList : MonoBehaviour
{
	[SerializeField]
	private UIGrid homeGrid;
	[SerializeField]
	private UIGrid awayGrid;
	[SerializeField]
	private GameObject playerPrefab;
	
	private MatchRecord matchRecord;
	/// <summary>
	/// Keyed by player serial; Add throws on a serial seen twice, which is why ClearPlayerList
	/// empties it.
	/// </summary>
	private Dictionary<long, MoMatchPlayer> playerMap;


	public void SetMatchRecord(MatchRecord _record)
	{
		matchRecord = _record;
	}

	private void Awake()
	{
		playerMap = new Dictionary<long, MoMatchPlayer>();
	}

	private void OnEnable()
	{
		if (matchRecord == null)
			return;

		AddPlayerList(homeGrid, matchRecord.sHomeTeamRecord.mRecordPlayer.Values);
		AddPlayerList(awayGrid, matchRecord.sAwayTeamRecord.mRecordPlayer.Values);

		for (int index = 0; index < matchRecord.highlight.Count; ++index)
		{
			UpdateHighlight(matchRecord.highlight[index]);
		}
	}

	private void OnDisable()
	{
		ClearPlayerList();
	}

	private void AddPlayerList(UIGrid _grid, Dictionary<long, MatchRecordPlayer>.ValueCollection _playersCollection)
	{
		List<MatchRecordPlayer> playerRecords = new List<MatchRecordPlayer>(_playersCollection);
		// Uses MatchRecordPlayer's own ordering.
		playerRecords.Sort();

		float localY = 0.0f;
		for (int index = 0; index < playerRecords.Count; ++index)
		{
			MatchRecordPlayer playerRecord = playerRecords[index];

			//	LB 이상 벤치는 스킵
			if (playerRecord.nPosition >= 24)
				continue;

			var addedObject = (GameObject)Instantiate(playerPrefab);

			var xform = addedObject.transform;
			xform.parent = _grid.transform;
			xform.localPosition = new Vector3(0.0f, localY, 0.0f);
			xform.localScale = Vector3.one;
			// Names use the loop index, skipped players included, so skipping index 3 gives 00,
			// 01, 02, 04; D2 pads to two digits.
			addedObject.name = index.ToString("D2");

			// Only placed rows move the cursor, so rows stack at 0, -h, -2h with no gaps.
			localY -= _grid.cellHeight;

			var player = addedObject.GetComponent<MoMatchPlayer>();
			TFPlayer masteringInfo = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(playerRecord.nPlayerID);
			player.SetEndMatchPlayerInfo(playerRecord, masteringInfo);

			playerMap.Add(playerRecord.nPlayerSrl, player);
		}
	}

	private void UpdateHighlight(MatchHighlight _highlight)
	{
		MoMatchPlayer player = null;
		// Highlights for players without a row, such as skipped ones, are ignored.
		if (playerMap.TryGetValue(_highlight.nPlayerSrl, out player) == false)
			return;

		player.UpdateMatchPlayer(_highlight, null);
	}
	
	private void ClearPlayerList()
	{
		foreach (var pair in playerMap)
		{
			Destroy(pair.Value.gameObject);
		}
		playerMap.Clear();
	}
}
