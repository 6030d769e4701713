/*
 * Fills one season row. From the season's records it keeps the last one of each league type
 * (normal, cup, champions) and passes each, or null if there is none, to its MoClubSeasonRecord.
 * The season label and league level come from the first record.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoClubHistoryItem : MonoBehaviour {
	public UILabel labelSeason;
	public UILabel labelLeagueLv;

	public MoClubSeasonRecord league;
	public MoClubSeasonRecord cup;
	public MoClubSeasonRecord superleague;

	public void Set (List<ClubHistoryData> lHistory) {
		ClubHistoryData normal = null;
		ClubHistoryData cupData = null;
		ClubHistoryData champion = null;
		ClubHistoryData data = null;

		// A type that appears twice keeps only its later record; other types are ignored.
		for (int i = 0; i < lHistory.Count; ++i) {
			data = lHistory [i];
			switch (data.eLeagueType) {
			case Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL:
				normal = data;
				break;
			case Constant.LEAGUE_TYPE.LEAGUETYPE_CUP:
				cupData = data;
				break;
			case Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS:
				champion = data;
				break;
			}
		}

		// Needs at least one record; MoClubHistory only creates rows for groups with records. Here
		// the month is padded to two digits, so year 15 month 7 reads "15.07".
		labelSeason.text = lHistory[0].nSeasonYear + "." + lHistory [0].nSeasonMonth.ToString ("D2") + " " + Singleton<StringTable>.UniqueInstance.GetString (130013);
		labelLeagueLv.text = Singleton<StringTable>.UniqueInstance.GetString(130014) + lHistory [0].nLeagueLevel;

		league.Set (normal);
		cup.Set (cupData);
		superleague.Set (champion);
	}
}
