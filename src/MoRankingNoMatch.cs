/*
 * Decides whether a ranking tab shows a no-match message in place of its content. Start works out
 * the state and message from league data and, for best-player tabs, from the best-player record.
 * Update applies it again each frame while the tab is checked and active, moving the message
 * object under this object. MoMatches also calls SetNoMatch directly after a round change.
 */
using UnityEngine;

public class MoRankingNoMatch : MonoBehaviour 
{
	public Constant.LEAGUE_TYPE leagueType;
	public GameObject			noMatchObject;
	public UILabel				noMatchLabel;
	public GameObject[]			showObjectList;
    public bool                 isBestPlayerTab;

	public Vector3 noMatchPosition	= new Vector3(00f, -27f, 0f);
	public float noMatchLabelOffsetX	= 38f;

	MoTabContent tabContent;

	bool			isNoMatch;
	int				noMatchMessageStringId;

	void Awake()
	{
		isNoMatch   = false;	
		tabContent  = GetComponent<MoTabContent>();
	}
	
	void Start()
	{
		LeagueInfo saveData = Singleton<UserManager>.UniqueInstance.LeagueInfo;

		// Normal leagues set neither the flag nor the message here.
		if (leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP)
		{
			isNoMatch = (saveData.m_lLeagueCup.Count == 0
				&& saveData.m_lCupUserInfo.Count == 0);	

			if(isNoMatch)
			{
				noMatchMessageStringId = 190098;//"cup unopen";
			}
			else
			{
				noMatchMessageStringId = 190097;//"no match";
			}
		}
		else if (leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS)
		{
			isNoMatch = (saveData.m_lLeagueChamps.Count == 0
				&& saveData.m_lChampsUserInfo.Count == 0);	

			if(isNoMatch)
			{
				noMatchMessageStringId = 190099;//"super too unopen";
			}
			else
			{
				noMatchMessageStringId = 190097;//"no match";
			}
		}

        // The best-player check runs only when the league itself has data, and it marks the tab
        // empty when the record exists but fails CheckData.
        if (isBestPlayerTab == true &&
            false == isNoMatch)
        {
            // The best-player array is indexed by the league type's numeric value.
            TeamInfo.CBestPlayer bestPlayerData = Singleton<UserManager>.UniqueInstance.TeamInfo.m_BestPlayer[(int)leagueType];

            if (null != bestPlayerData)
            {
                if (false == bestPlayerData.CheckData())
                {
                    isNoMatch = true;
                    noMatchMessageStringId = 190100; //"no besst player";
                }
            }
        }

		SetNoMatch(isNoMatch);
	}

	void Update()
	{
		if (null == tabContent || 
			false == tabContent.tabCtrl.isChecked)
		{
			return;
		}

		if(false == NGUITools.GetActive(this.gameObject))
		{			
			return;
		}

		// Pulling the message object under this object every frame keeps it on whichever checked
		// tab is running Update.
		noMatchObject.transform.parent	= transform;

		SetNoMatch(isNoMatch);
	}

	/// <summary>
	/// Shows the message and hides every object in showObjectList when state is true, and does the
	/// reverse when it is false; the stored flag is updated so Update keeps applying it.
	/// </summary>
	public void SetNoMatch(bool state)
	{
		noMatchObject.transform.localPosition = noMatchPosition;

		isNoMatch = state;
		noMatchLabel.stringId = noMatchMessageStringId;
		noMatchObject.SetActive(state);

		for(int i = 0; i < showObjectList.Length; ++i)
		{
			showObjectList[i].SetActive(false == state);
		}
	}
}
