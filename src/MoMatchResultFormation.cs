/*
 * Fills the home and away formation views from the stored record each time the object is enabled
 * and clears both on disable; with no record they stay empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoMatchResultFormation : MonoBehaviour
{
	public MoMatchFormationTeam home;
	public MoMatchFormationTeam away;

	private MatchRecord matchRecord;


	public void SetMatchRecord(MatchRecord _record)
	{
		matchRecord = _record;
	}

	private void OnEnable()
	{
		if (matchRecord == null)
			return;

		home.SetPlayerUI(new List<MatchRecordPlayer>(matchRecord.sHomeTeamRecord.mRecordPlayer.Values));
		away.SetPlayerUI(new List<MatchRecordPlayer>(matchRecord.sAwayTeamRecord.mRecordPlayer.Values));
	}

	private void OnDisable()
	{
		home.ClearAllPieceS();
		away.ClearAllPieceS();
	}
}
