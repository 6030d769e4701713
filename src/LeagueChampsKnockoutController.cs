/*
 * Shows the four knockout bracket panels only when the user's champions league data holds a match
 * at round 6 or later, and otherwise shows the no-match text instead. UpdateData first sends
 * ClearObject to all four panels and then, if the data qualifies, activates them and sends
 * SetData. Awake runs it once, and it can be called again to refresh.
 */
using UnityEngine;

public class LeagueChampsKnockoutController : MonoBehaviour {

	public GameObject Object16;
	public GameObject Object8;
	public GameObject Object4;
	public GameObject Object2;
	public GameObject NoMatchTextObject;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void Awake()
	{
		UpdateData ();
	}

	public void UpdateData()
	{
		Object16.SendMessage ("ClearObject");
		Object8.SendMessage ("ClearObject");
		Object4.SendMessage ("ClearObject");
		Object2.SendMessage ("ClearObject");
		LeagueInfo leagueinfo = UserManager.UniqueInstance.LeagueInfo;
		
		bool bIsDataExist = false;
		for(int i = 0; i < leagueinfo.m_lLeagueChamps.Count; ++i)
		{
			// A single match at round 6 or beyond is enough to show the whole bracket.
			if(leagueinfo.m_lLeagueChamps[i].nRound >= 6)
			{
				bIsDataExist = true;
				break;
			}
		}
		
		if(bIsDataExist)
		{
			Object16.SetActive(true);
			Object8.SetActive(true);
			Object4.SetActive(true);
			Object2.SetActive(true);
			Object16.SendMessage("SetData");
			Object8.SendMessage("SetData");
			Object4.SendMessage("SetData");
			Object2.SendMessage("SetData");
			NoMatchTextObject.SetActive(false);
		}
		else
		{
			Object16.SetActive(false);
			Object8.SetActive(false);
			Object4.SetActive(false);
			Object2.SetActive(false);
			NoMatchTextObject.SetActive(true);
		}
	}
}
