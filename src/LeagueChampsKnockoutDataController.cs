/*
 * Fills up to eight knockout panels with the ties of one stage. The panel array is built from
 * Panel1 to Panel8 when the inspector left it empty. ClearObject resets every panel. SetData
 * filters the league's matches by MatchType, pairs each first leg with its return leg and passes
 * each pair to one panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeagueChampsKnockoutDataController : MonoBehaviour
{
	public LeagueChampsKnockoutData Panel1;
	public LeagueChampsKnockoutData Panel2;
	public LeagueChampsKnockoutData Panel3;
	public LeagueChampsKnockoutData Panel4;

	public LeagueChampsKnockoutData Panel5;
	public LeagueChampsKnockoutData Panel6;
	public LeagueChampsKnockoutData Panel7;
	public LeagueChampsKnockoutData Panel8;



	public LeagueChampsKnockoutData[] PanelObject;

	public Constant.CHAMPS_MATCH_TYPE MatchType =Constant.CHAMPS_MATCH_TYPE.CHAMPS_MATCH_TYPE_TOP16;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}



	// 게임 오프젝트를 클리어해준다.
	public void ClearObject()
	{

		// An empty inspector array is replaced by the eight panel fields in order; null panels are
		// skipped below.
		if( 0 == PanelObject.Length )
		{
			PanelObject = new LeagueChampsKnockoutData[]{	Panel1,	Panel2,	Panel3,	Panel4,	Panel5,	Panel6, Panel7, Panel8 };
		}
		for( int i = 0; i < PanelObject.Length; ++i )
		{
			if ( null != PanelObject[i] )
			{
				PanelObject[i].ClearData();
			}
		}
	}

	private void SetData()
	{
		if( 0 == PanelObject.Length )
		{
			PanelObject = new LeagueChampsKnockoutData[]{	Panel1,	Panel2,	Panel3,	Panel4,	Panel5,	Panel6, Panel7, Panel8 };
		}

		LeagueInfo leagueInfo = Singleton<UserManager>.UniqueInstance.LeagueInfo;

		// 현재 라운드 정보를 복사해서 옮긴다.
		List<SingleLeague> lCurrentLeague = new List<SingleLeague>();

		for( int i = 0; i < leagueInfo.m_lLeagueChamps.Count; ++i )
		{

			// Rounds map to stages through GetRoundTypeByRound, so TOP16 collects rounds 6 and 7.
			if(MatchType == LeagueChampsMatchController.GetRoundTypeByRound( leagueInfo.m_lLeagueChamps[i].nRound) )
			{
				lCurrentLeague.Add( leagueInfo.m_lLeagueChamps[i] );
			}
		}

		for( int i = 0; i < PanelObject.Length; ++i )
		{
			if ( null != PanelObject[i] )
			{
				// This loop always breaks after its first pass, so each panel takes the first
				// match still in the list; panels left over once the list is empty keep their old
				// content.
				for( int j = 0; j < lCurrentLeague.Count; ++j )
				{
					SingleLeague result1 = lCurrentLeague[j];

					lCurrentLeague.RemoveAt( j );

					SingleLeague result2 = null;

					// The return leg is the match with home and away CSNs swapped, and it is
					// removed so no later panel reuses it. For example, [A–B, C–D, B–A] gives
					// panel 1 A–B with B–A and panel 2 C–D alone.
					for( int l = 0; l < lCurrentLeague.Count; ++l )
					{
						if( result1.homeUser.nCSN == lCurrentLeague[l].homeUser.nCSN )
						{
							continue;
						}
						else if( result1.homeUser.nCSN == lCurrentLeague[l].awayUser.nCSN )
						{
							if( result1.awayUser.nCSN == lCurrentLeague[l].homeUser.nCSN )
							{
								// 2차전 경기를 찾았다.
								result2 = lCurrentLeague[l];

								lCurrentLeague.RemoveAt( l );

								break;
							}
						}
					}

					// 데이터를 넣어준다.
					PanelObject[i].UpdateData(  result1 , result2  );
					break;
				}
			}
		}
	}
}
