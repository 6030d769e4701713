/*
 * Shows the best-player notice for a league type: it picks a title and a body string id for that
 * league, negates both, joins the two looked-up strings with a newline in the inherited label and
 * starts the focus effect.
 */
using UnityEngine;

public class RankingBestPlayerButtonEffect : TweenFocusEffect
{
    public void StartRankingBestPlayerEffect(Constant.LEAGUE_TYPE _eType)
    {
        int nTitleStrId = 0;
        int nContentsStrId = 0;
        
        switch (_eType)
        {
            case Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL:                
                nTitleStrId = 230001;
                nContentsStrId = 230002;
                break;
            case Constant.LEAGUE_TYPE.LEAGUETYPE_CUP:                
                nTitleStrId = 230011;
                nContentsStrId = 230012;
                break;
            case Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS:                
                nTitleStrId = 230021;
                nContentsStrId = 230022;
                break;
        }
        // 엎어준다.
        nTitleStrId *= -1;
        nContentsStrId *= -1;

        labelContents.text = StringTable.Get(nTitleStrId) + "\n" + StringTable.Get(nContentsStrId);

        StartEffect();
    }
	
}
