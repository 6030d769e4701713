/*
 * Fills a set of knockout tie panels with the cup matches of one stage, which is MatchType (top 16
 * by default). SetData keeps only the league's cup matches whose round belongs to that stage. For
 * each panel it takes the next remaining match as the first leg and looks for the reversed fixture
 * as the second leg, removing both so that no match is shown twice. ClearObject resets every
 * assigned panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeagueCupKnockoutDataController : MonoBehaviour 
{
    public LeagueCupKnockoutData Panel1;
    public LeagueCupKnockoutData Panel2;
    public LeagueCupKnockoutData Panel3;
    public LeagueCupKnockoutData Panel4;
    public LeagueCupKnockoutData Panel5;
    public LeagueCupKnockoutData Panel6;
    public LeagueCupKnockoutData Panel7;
    public LeagueCupKnockoutData Panel8;
    public LeagueCupKnockoutData[] PanelObject;
    public Constant.CUP_MATCH_TYPE MatchType = Constant.CUP_MATCH_TYPE.CUP_MATCH_TYPE_TOP16;

	// Use this for initialization
	void Start () 
    {

	}
	
	// Update is called once per frame
	void Update () 
    {

	}

    void Awake()
    {
        
    }

    public void ClearObject()
    {
        // An empty PanelObject is built from Panel1–Panel8 on first use; unassigned slots stay
        // null and are skipped.
        if (PanelObject.Length == 0)
        {
            PanelObject = new LeagueCupKnockoutData[] { Panel1, Panel2, Panel3, Panel4, Panel5, Panel6, Panel7, Panel8 };
        }

        for (int nIndex = 0; nIndex < PanelObject.Length; nIndex++)
        {
            if (PanelObject[nIndex] != null)
            {
                PanelObject[nIndex].ClearData();
            }
        }
    }

    void SetData()
    {
        // 항상 PanelObject 에 대한 data 는 체크 후 강제로 넣어줍니다.
        if(PanelObject.Length == 0)
        {
            PanelObject = new LeagueCupKnockoutData[] { Panel1, Panel2, Panel3, Panel4, Panel5, Panel6, Panel7, Panel8 };
        }

        LeagueInfo CurLeagueInfo = Singleton<UserManager>.UniqueInstance.LeagueInfo;

        List<SingleLeague> curList = new List<SingleLeague>();
        // Both legs' round numbers map to one stage, so rounds 6 and 7 both pass for TOP16.
        for (int i = 0; i < CurLeagueInfo.m_lLeagueCup.Count; i++)
        {
            if (LeagueCupMatchController.GetRoundTypeByRound(CurLeagueInfo.m_lLeagueCup[i].nRound) == MatchType )
            {
                curList.Add(CurLeagueInfo.m_lLeagueCup[i]);
            }
        }

        for (int i = 0; i < PanelObject.Length; i++)
        {
            if (PanelObject[i] != null)
            {
                // The inner loop always breaks after its first pass, so it simply takes curList[0]
                // while any match is left. Panels beyond the last match are not updated.
                for (int j = 0; j < curList.Count; j++)
                {
                    SingleLeague Round1 = curList[j];
                    curList.RemoveAt(j);
                    SingleLeague Round2 = null;

                    // The second leg is the match whose home and away CSNs are the first leg's,
                    // swapped. For example, [A 1v2, B 3v4, C 2v1] gives panel 1 A with C, and
                    // panel 2 B with null.
                    for (int k = 0; k < curList.Count; k++)
                    {
                        if (Round1.homeUser.nCSN == curList[k].homeUser.nCSN)
                            continue;

                        if (Round1.homeUser.nCSN == curList[k].awayUser.nCSN
                            && Round1.awayUser.nCSN == curList[k].homeUser.nCSN)
                        {
                            Round2 = curList[k];
                            curList.RemoveAt(k);
                            break;
                        }
                    }

                    PanelObject[i].UpdateData(Round1, Round2);

                    break;
                }
            }
        }
    }
}
