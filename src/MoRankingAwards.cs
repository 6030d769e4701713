/*
 * Fills the prize labels from the league's reward table, raising each prize by ten percent for
 * every league level above 1. For the champions league it also builds the group emblems, and a
 * rules button opens the popup for this league type.
 */
using UnityEngine;

public class MoRankingAwards : MonoBehaviour
{
    public Constant.LEAGUE_TYPE leagueType;

    public UILabel[] gradePrizeLabels;
    public UILabel[] stepPrizeLabels;

    public MoRulesPopup rulesPopup;

    public UITexture[] superLeagueGroupTeamEmblem;
    public UILabel[] superLeagueGroupTeamName;

    public int superLeagueID = 1;    

    void Start()
    {
        uint leagueLevel = Singleton<UserManager>.UniqueInstance.UserInfo.LeagueLevel;
        TFLeagueReward tfData = Singleton<TFPermanentData>.UniqueInstance.GetLeagueReward(leagueType);

        for (int i = 0; i < gradePrizeLabels.Length; ++i)
        {
            // The uint level is turned into a float before 1 is subtracted, so there is no
            // unsigned wraparound; a prize of 1000 at level 3 becomes 1000 * 1.2 = 1200.
            int value = Mathf.RoundToInt(tfData.lGradePrize[i] * (1.0f + (leagueLevel - 1.0f) * 0.1f));
            gradePrizeLabels[i].text = Util.GetMobileCostLabelStringMK(value);
        }

        for (int i = 0; i < stepPrizeLabels.Length; ++i)
        {
            int value = Mathf.RoundToInt(tfData.lStepPrize[i] * (1.0f + (leagueLevel - 1.0f) * 0.1f));           
            stepPrizeLabels[i].text = Util.GetMobileCostLabelStringMK(value);
        }

        if (Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS == leagueType)
        {
            for (int i = 0; i < superLeagueGroupTeamEmblem.Length; ++i)
            {
                // Each emblem slot is built with its array index as the emblem id.
                SmallEmblemUi.Build(superLeagueGroupTeamEmblem[i], i);
            }
        }
    }

    void OnShowRulesPopup()
    {
        rulesPopup.OnShowRules(leagueType);
    }
}
