/*
 * Fills one knockout stage's match slots from the user's league data. UpdateData keeps the cup or
 * champions matches whose round maps to matchType. It then pairs each match with its reverse
 * fixture (home and away swapped) and hands each pair to the next slot in knockoutData. MoKnockout
 * calls ClearData on every round before UpdateData, so slots that get no match stay empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoKnockoutRound : MonoBehaviour
{
    public Constant.LEAGUE_TYPE leagueType;
    public int matchType;
    public MoKnockoutRoundData[] knockoutData;

    public void ClearData()
    {
        for( int i = 0; i < knockoutData.Length; ++i ) {
            knockoutData[i].ClearData(leagueType);
        }
    }

    public void UpdateData()
    {
        LeagueInfo leagueInfo = Singleton<UserManager>.UniqueInstance.LeagueInfo;

        List<SingleLeague> list = new List<SingleLeague>();

        if( leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP )
        {
            for( int i = 0; i < leagueInfo.m_lLeagueCup.Count; ++i )
            {
                if( (int)LeagueCupMatchController.GetRoundTypeByRound( leagueInfo.m_lLeagueCup[i].nRound ) == (int)matchType )
                    list.Add( leagueInfo.m_lLeagueCup[i] );
            }

        }
        else if( leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS )
        {
            for( int i = 0; i < leagueInfo.m_lLeagueChamps.Count; ++i )
            {
                if( (int)LeagueChampsMatchController.GetRoundTypeByRound( leagueInfo.m_lLeagueChamps[i].nRound ) == (int)matchType )
                    list.Add( leagueInfo.m_lLeagueChamps[i] );
            }
        }

        // Each pass uses the head of the list and, if found, its return leg. For example, matches
        // A-B, C-D and B-A fill slot 0 with (A-B, B-A) and slot 1 with (C-D, null). The loop stops
        // when either the slots or the matches run out.
        for( int i = 0; i < knockoutData.Length && 0 < list.Count; ++i )
        {
            SingleLeague firstInfo = list[0];
            SingleLeague secondInfo = null;

            list.RemoveAt(0);

            for( int j = 0; j < list.Count; ++j )
            {
                // An entry with the same home user cannot be the reverse fixture, so it is skipped
                // before the swap test.
                if( firstInfo.homeUser.nCSN == list[j].homeUser.nCSN )
                    continue;

                if( firstInfo.homeUser.nCSN == list[j].awayUser.nCSN && firstInfo.awayUser.nCSN == list[j].homeUser.nCSN )
                {
                    secondInfo = list[j];
                    list.RemoveAt(j);
                    break;
                }
            }

            knockoutData[i].UpdateData( firstInfo, secondInfo );
        }
    }


    void Awake()
    {
        for( int i = 0; i < knockoutData.Length; ++i )
            knockoutData[i].matchClickDelegate = MoRankingManager.instance.OnMatchClick;
    }
}
