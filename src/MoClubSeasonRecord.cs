/*
 * Shows one league's result for a season. A null record gets a placeholder rank string and zeros.
 */
using UnityEngine;

public class MoClubSeasonRecord : MonoBehaviour {
	public UILabel labelRank;
	public GameObject goRecord;
	public UILabel labelWin;
	public UILabel labelDraw;
	public UILabel labelLose;
	public UILabel labelGF;
	public UILabel labelGA;

	public void Set ( ClubHistoryData data ) {
		// Every count starts as "0", so a null record or zero goals show 0 with no sign.
		labelWin.text = labelDraw.text = labelLose.text = labelGF.text = labelGA.text = "0";
		// Otherwise the rank joins string 130018 with the string whose id is the negated
		// nRankStringID.
		if ( data == null ) {
			labelRank.text = Singleton<StringTable>.UniqueInstance.GetString(130017);
		}
		else {
			// 1위, 3위, 4위 ...
			labelRank.text = string.Format(
				"{0} {1}",
				Singleton<StringTable>.UniqueInstance.GetString(130018),
				Singleton<StringTable>.UniqueInstance.GetString(-data.nRankStringID)
			);

			labelWin.text = data.nLeagueWin.ToString ();
			labelDraw.text = data.nLeagueDraw.ToString ();
			labelLose.text = data.nLeagueLose.ToString ();

			// Goals for get a plus sign and goals against a minus, so 12 and 7 show as +12 and -7.
			if (data.nLeagueGF != 0) {
				labelGF.text = "+" + data.nLeagueGF.ToString ();
			}
			if (data.nLeagueGA != 0) {
				labelGA.text = "-" + data.nLeagueGA.ToString ();
			}
		}
	}
}
