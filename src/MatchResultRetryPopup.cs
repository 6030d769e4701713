/*
 * Opens the retry popup on click, unless the next league match starts in under 5 minutes or has
 * already passed its start time, in which case a message box is shown instead; with no next match,
 * the popup opens.
 */
using UnityEngine;

public class MatchResultRetryPopup : MonoBehaviour
{
	public GameObject goRetryPopup;
	
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update () 
	{
	}
	
	private void OnClick()
	{
		SingleLeague tTargetMatch;

		tTargetMatch = Singleton<UserManager>.UniqueInstance.PvpInfo.GetNextMatch();

		if (tTargetMatch != null)
		{
			if ((tTargetMatch.stMatchTime - ServerTimer.Now).TotalMinutes < 5)
			{
				Util.AddMessageBox(30128, MessageBox.TYPE.OK, null, null, null);
				return;
			}
		}
		goRetryPopup.SetActive(true);		
	}
}
