/*
 * Sends the user's in-match strategy changes to the server when the apply button is clicked. It
 * rejects the change if the substitution counts don't balance. It then checks which of formation,
 * auto-subs, orders and tendencies differ from the stored copies and saves those. If anything
 * changed, it rebuilds the user's team data from the origin formation and the six order sliders,
 * encodes it after the current display iterator, sends it, and closes the strategy screen. It
 * depends on MatchStrategyMgr.GetCMatchPlayer having set up UserManager's TeamInfo for the current
 * match first.
 */
using NetworkModule;
using F1SimulationEngine;
using UnityEngine;

public class MatchStrategyApply : MonoBehaviour
{
	/// <summary>
	/// Each slider sets one TeamOrder entry, from 1 to 6 in the order listed.
	/// </summary>
	public UISlider TeamMentalSlider;
	public UISlider FocusPassingSlider;
	public UISlider PressingSlider;
	public UISlider TacklingSlider;
	public UISlider PassingSlider;
	public UISlider MarkingSlider;

	public GameObject goModify;
	public MatchStrategyMgr StrategyMgr;

	public MatchSceneManager matchMgr;

	private void Start()
	{
		;
	}

	// Update is called once per frame
	private void Update()
	{
		;
	}

	/// <summary>
	/// Called on a UI click. Nothing is sent unless CheckSubstitutionCount passes and at least one
	/// section changed.
	/// </summary>
	private void OnClick()
	{
		if (!StrategyMgr.CheckSubstitutionCount())
		{
			return;
		}


		TeamInfo pTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		UserInfo pUserInfo = Singleton<UserManager>.UniqueInstance.UserInfo;

		bool bModified = false;
		// Formation and auto-sub settings are saved together when any of the three formation
		// comparisons differs.
		if (!pTeamInfo.IsEqualFormationPosition() || !pTeamInfo.IsEqualFormationAutosub() || !pTeamInfo.IsEqualFormationAutosubOrder())
		{
			pTeamInfo.SaveMatchFormation();
			pTeamInfo.SaveMatchAutoSub();
			bModified = true;
		}

		if (!pTeamInfo.IsEqualOrder())
		{
			pTeamInfo.SaveMatchOrder();
			bModified = true;
		}

		if (!pTeamInfo.IsEqualTendency())
		{
			pTeamInfo.SaveMatchTendency();
			bModified = true;
		}

		if (bModified)
		{
			// Hides the strategy panel two levels up and the modify object before the packet is
			// built.
			transform.parent.parent.gameObject.SetActive(false);
			goModify.SetActive(false);

			OutPacket outPacket = new OutPacket(Protocol.ECLIENTINTER.CI_SimulateStrategy);

			// The current display iterator is written before the team data, so the send marks the
			// point in the match the change applies to.
			outPacket.Encode4(matchMgr.displayIterator);

			SimulationManager SimMgr = GameObject.Find("MatchSceneManager").GetComponent<MatchSceneManager>().m_SimulationManager;
			
			CMatchDataTeam pMyTeamData = null;
			if (SimMgr.MatchData.HomeInfo.nManagerCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN)
			{
				// The user's side is found by comparing the home manager's CSN with the user's;
				// anything else is treated as away.
				pMyTeamData = new CMatchDataTeam(SimMgr.MatchData.HomeInfo);
			}
			else
			{
				pMyTeamData = new CMatchDataTeam(SimMgr.MatchData.AwayInfo);
			}

			pMyTeamData.nformation = pTeamInfo.m_aOriginFormation[pUserInfo.nCurrentFormationNum].m_nFormationID;

			// Only players whose serial is in the match squad get their position and tendency
			// updated; other formation slots are ignored.
			for (int i = 0; i < pMyTeamData.squad.Count; ++i)
			{
				long nPlayerSrl = pTeamInfo.m_aOriginFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerSrl[i];
				uint uPos = pTeamInfo.m_aOriginFormation[pUserInfo.nCurrentFormationNum].m_anFormationPlayerPos[i];

				if (pMyTeamData.squad.ContainsKey(nPlayerSrl))
				{
					PlayerInfo pPlayerInfo = pTeamInfo.GetPlayerBySrl(nPlayerSrl);
					CMatchPlayer pMatchPlayer = pMyTeamData.squad[nPlayerSrl];

					pMatchPlayer.m_nPosition = (byte)uPos;
					pMatchPlayer.nTendency = pPlayerInfo.nTendency;
				}
			}

			// Rebuilds the auto-sub map from 11 origin slots. When a position appears twice, only
			// the first serial is kept.
			pMyTeamData.AutoSubSlotPlayer.Clear();
			for (int i = 0; i < 11; ++i)
			{
				long nPlayerSrl = pTeamInfo.m_aOriginFormation[pUserInfo.nCurrentFormationNum].m_anAutosubPlayerSrl[i];
				byte uPos = (byte)pTeamInfo.m_aOriginFormation[pUserInfo.nCurrentFormationNum].m_anAutosubPlayerPos[i];

				if (!pMyTeamData.AutoSubSlotPlayer.ContainsKey(uPos))
				{
					pMyTeamData.AutoSubSlotPlayer.Add(uPos, nPlayerSrl);
				}
			}


			for (int i = 0; i < 10; ++i)
			{
				pMyTeamData.AutoSubOrderPlayerSrl[i] = pTeamInfo.m_aOriginFormation[pUserInfo.nCurrentFormationNum].m_anAutoSubOrderPlayerSrl[i];
			}

			// Converts the slider value to a step count and adds 1. For example, with 5 steps and
			// a value of 0.5, 50 / 25 = 2, which gives order level 3.
			byte nOrderLevel = (byte)(TeamMentalSlider.sliderValue * 100f / (100f / (TeamMentalSlider.numberOfSteps - 1))); nOrderLevel += 1; pMyTeamData.TeamOrder[1] = nOrderLevel;
			nOrderLevel = (byte)(FocusPassingSlider.sliderValue * 100f / (100f / (FocusPassingSlider.numberOfSteps - 1))); nOrderLevel += 1; pMyTeamData.TeamOrder[2] = nOrderLevel;
			nOrderLevel = (byte)(PressingSlider.sliderValue * 100f / (100f / (PressingSlider.numberOfSteps - 1))); nOrderLevel += 1; pMyTeamData.TeamOrder[3] = nOrderLevel;
			nOrderLevel = (byte)(TacklingSlider.sliderValue * 100f / (100f / (TacklingSlider.numberOfSteps - 1))); nOrderLevel += 1; pMyTeamData.TeamOrder[4] = nOrderLevel;
			nOrderLevel = (byte)(PassingSlider.sliderValue * 100f / (100f / (PassingSlider.numberOfSteps - 1))); nOrderLevel += 1; pMyTeamData.TeamOrder[5] = nOrderLevel;
			nOrderLevel = (byte)(MarkingSlider.sliderValue * 100f / (100f / (MarkingSlider.numberOfSteps - 1))); nOrderLevel += 1; pMyTeamData.TeamOrder[6] = nOrderLevel;

			// The packet holds the display iterator followed by the encoded team. Once it is sent,
			// the strategy screen closes.
			pMyTeamData.EncodeInto(outPacket);

			MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket, Protocol.EINTERCLIENT.NUM_IC);
			
			StrategyMgr.CloseStrategy();
		}
	}
}
