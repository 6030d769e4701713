/*
 * Polls once a second from Start for a next PvP match whose league type is below 4 and that is
 * playing. The first time it finds one, it shows a message box whose two callbacks both call
 * GoMain to change to Main.
 */
using UnityEngine;

public class GoMainGamePlaying : MonoBehaviour {
	private bool fShowPopup = false;

	// Use this for initialization
	void Start () {
		InvokeRepeating("_CheckPlayingGame", 0.0f, 1.0f);
	}

	void _CheckPlayingGame()
	{
		SingleLeague item = UserManager.UniqueInstance.PvpInfo.GetNextMatch();
		if(item != null && (int)item.nLeagueType < 4 && item.IsPlaying() == true && fShowPopup == false)
		{
			// Never cleared, so the box appears at most once for this component.
			fShowPopup = true;
			int nTextStringId = 240142;
			Util.AddMessageBox( nTextStringId, MessageBox.TYPE.OK, GoMain, GoMain );
		}
	}

	void GoMain()
	{
		UtilObject.UniqueInstance.CheckChangeInformation( "Main" );
	}
}
