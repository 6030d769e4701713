/*
 * Turns a round selection into two match lists for one league type, one with the user's own
 * matches and one with the others. Each league type resolves the selected index to one or two
 * round indices before both lists are updated. Afterwards each list is shown only if it has a
 * schedule, the scroll panel springs back to its start, and the no-match message appears when
 * neither list is visible.
 */
using UnityEngine;

public class MoMatches : MonoBehaviour 
{
	public Constant.LEAGUE_TYPE	leagueType;

	public MoMatchRound				matchRounds;
	public MoMatchTodayItem			myGame;
	public MoMatchTodayItem			otherGame;
    public UIDraggablePanel			dragPanel;

	MoRankingNoMatch				noMatchObject;
	Vector3							dragPanelOriginPos;

	void Awake()
	{
		noMatchObject		= GetComponent<MoRankingNoMatch>();
		// The panel's starting position is kept so each data change can spring it back there.
		dragPanelOriginPos	= dragPanel.transform.localPosition;

        // Clicking a match in either list opens the result popup through the ranking manager, so
        // MoRankingManager.instance must already be set.
        myGame.matchClickDeleate = MoRankingManager.instance.OnMatchClick;
        otherGame.matchClickDeleate = MoRankingManager.instance.OnMatchClick;
	}
	
	public void OnChangeData(int round)
	{
		bool state = false;

		if (leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL)
        {
			LeagueChangeData(round);
        }
		else if (leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
        {
			CupChangeData(round);
        }
		else if (leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
        {
			SuperLeagueChangeData(round);
        }

		myGame.gameObject.SetActive(myGame.HasSchedule);
		otherGame.gameObject.SetActive(otherGame.HasSchedule);

		SpringPanel.Begin(dragPanel.gameObject, dragPanelOriginPos, 8f);

		// True only when both lists ended up hidden.
		state = (myGame.gameObject.activeSelf || otherGame.gameObject.activeSelf) == false;
		noMatchObject.SetNoMatch(state);
	}

	void LeagueChangeData(int round)
	{
		LeagueInfo saveData = Singleton<UserManager>.UniqueInstance.LeagueInfo;

		// Sorts the shared league data in place before the lists read it.
		saveData.m_lLeagueNormal.Sort();

		// -1 for the second round makes each list show only the one round.
		myGame.OnUpdateData(round, -1);
		otherGame.OnUpdateData(round, -1);
	}

	void CupChangeData(int round)
    {
		LeagueInfo saveData = Singleton<UserManager>.UniqueInstance.LeagueInfo;

		saveData.m_lLeagueCup.Sort();

		// With no cup matches and no cup users, the round selector is hidden and both lists keep
		// their previous contents.
		if (saveData.m_lLeagueCup.Count == 0
			&& saveData.m_lCupUserInfo.Count == 0)
		{
			matchRounds.gameObject.SetActive(false);
		}
		else
		{
			matchRounds.gameObject.SetActive(true);

			int round1 = -1, round2 = -1;
			// The zero-based selector index is shifted by one to match the enum, and the
			// controller fills one or two round indices.
			LeagueCupMatchController.GetRoundByType((Constant.CUP_MATCH_TYPE)(round + 1), ref round1, ref round2);

			myGame.OnUpdateData(round1, round2);
			otherGame.OnUpdateData(round1, round2);
		}
    }

	void SuperLeagueChangeData(int round)
    {
        LeagueInfo saveData = Singleton<UserManager>.UniqueInstance.LeagueInfo;

		if (saveData.m_lLeagueChamps.Count == 0
			&& saveData.m_lChampsUserInfo.Count == 0)
		{
			matchRounds.gameObject.SetActive(false);
		}
		else
		{
			matchRounds.gameObject.SetActive(true);

			int round1 = -1, round2 = -1;	
			LeagueChampsMatchController.GetRoundByType((Constant.CHAMPS_MATCH_TYPE)(round + 1), ref round1, ref round2);

			myGame.OnUpdateData(round1, round2);
			otherGame.OnUpdateData(round1, round2);
		}
    }	
}
