/*
 * League reward definition for one league type: description text and its id, plus lists of grade
 * and step prize values.
 */
using System.Collections.Generic;

public class TFLeagueReward
{
    public Constant.LEAGUE_TYPE eLeagueType;    // League_Type
    public string strDesc;    // 리그보상내용 (Difficulty_Desc)
    public int strDescID;    // 리그보상내용StringID (Difficulty_Desc_ID)
    public List<int> lGradePrize = new List<int>(); // GRADE_제목떼기_보상UI    
    public List<int> lStepPrize = new List<int>();  // STEP_제목떼기_보상UI
}
