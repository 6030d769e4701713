/*
 * Shows the league cup knockout bracket. On Awake and on any call to UpdateData, it clears the
 * four bracket stages. It then shows and fills them only when some entry in the user's cup list
 * has reached round 6 or later; otherwise it hides them and shows the no-match text.
 */
using UnityEngine;

public class LeagueCupKnockoutController : MonoBehaviour {

    public GameObject Object16;
    public GameObject Object8;
    public GameObject Object4;
    public GameObject Object2;
    public GameObject NoMatchTextObject;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void Awake()
    {
        UpdateData();
    }

    public void UpdateData()
    {
        // Every stage is cleared first, so entries from an earlier call do not carry over into the
        // new state.
        Object16.SendMessage("ClearObject");
        Object8.SendMessage("ClearObject");
        Object4.SendMessage("ClearObject");
        Object2.SendMessage("ClearObject");

        LeagueInfo leagueInfo = Singleton<UserManager>.UniqueInstance.LeagueInfo;
        bool bCheck = false;

        // An empty cup list leaves bCheck false, so only the no-match text is shown.
        for (int i = 0; i < leagueInfo.m_lLeagueCup.Count; ++i)
        {
            if (leagueInfo.m_lLeagueCup[i].nRound >= 6)
            {
                bCheck = true;
                break;
            }
        }

        if (bCheck == true)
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
