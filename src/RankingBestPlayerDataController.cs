/*
 * Fills five ranking rows from the signed-in team's best-player records when the object wakes. The
 * league type picks which record set is read. The record type picks goals, assists or average
 * rating. Each row's setter then gets the serial, the player's last name from permanent data, the
 * team name, the value, the manager CSN and the emblem.
 */
using UnityEngine;

public class RankingBestPlayerDataController : MonoBehaviour
{
	public Constant.BEST_PLAYER_RECORD_TYPE eType = Constant.BEST_PLAYER_RECORD_TYPE.BEST_PLAYER_RECORD_TYPE_GOAL;
	public RankingBestPlayerSetter Setter1 = null;
	public RankingBestPlayerSetter Setter2 = null;
	public RankingBestPlayerSetter Setter3 = null;
	public RankingBestPlayerSetter Setter4 = null;
	public RankingBestPlayerSetter Setter5 = null;
    /// <summary>
    /// Cast to an int and used in Awake as the index into the team's best-player list array, so it
    /// must name a league type that array holds.
    /// </summary>
    public Constant.LEAGUE_TYPE eLeagueType = Constant.LEAGUE_TYPE.LEAGUETYPE_CNT;
	
	public RankingBestPlayerSetter[] ArraySetter = null;
	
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
        // Built in Awake so the five inspector slots are indexed 0 to 4; every record array read
        // below must hold at least five entries.
        ArraySetter = new RankingBestPlayerSetter[] { Setter1, Setter2, Setter3, Setter4, Setter5 };
        TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;

        TeamInfo.CBestPlayer listInfo = teamInfo.m_BestPlayer[(int)eLeagueType];

        if (eType == Constant.BEST_PLAYER_RECORD_TYPE.BEST_PLAYER_RECORD_TYPE_GOAL)
        {
        	for (int i = 0; i < ArraySetter.Length; ++i)
	        {
	        	TeamInfo.CBestPlayerData data = listInfo.m_aScorePlayer[i];
	
	            TFPlayer player = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(data.nPlayerID);
	
	            ArraySetter[i].DataSet(listInfo.m_aScorePlayer[i].nPlayerSrl, player.caConstAttr.sLastName, data.strTeamName, data.nCount, listInfo.m_aScorePlayer[i].nCSN, data.nTeamEmblem);
			}
        }   
        else if (eType == Constant.BEST_PLAYER_RECORD_TYPE.BEST_PLAYER_RECORD_TYPE_ASSISTS)
        {
        	for (int i = 0; i < ArraySetter.Length; ++i)
	        {
	        	TeamInfo.CBestPlayerData data = listInfo.m_aAssistsPlayer[i];
	
	            TFPlayer player = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(data.nPlayerID);
	
	            ArraySetter[i].DataSet(listInfo.m_aAssistsPlayer[i].nPlayerSrl, player.caConstAttr.sLastName, data.strTeamName, data.nCount, listInfo.m_aAssistsPlayer[i].nCSN, data.nTeamEmblem);
			}
        }
        else if (eType == Constant.BEST_PLAYER_RECORD_TYPE.BEST_PLAYER_RECORD_TYPE_RP)
        {
        	for (int i = 0; i < ArraySetter.Length; ++i)
	        {
	        	TeamInfo.CBestPlayerData data = listInfo.m_aRatingAveragePlayer[i];
	
	            TFPlayer player = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo(data.nPlayerID);
	            
	            float rp = 0f;
	            
	            if (data.nAppearence > 0)
	            {
	            	// The stored total is divided by 10 and then by appearances, e.g. a total of
	            	// 75 over 5 appearances gives 7.5 / 5 = 1.5; with no appearances the value
	            	// stays 0.
	            	rp = data.nCount / 10f / data.nAppearence;	
				}
				
	            ArraySetter[i].DataSet(listInfo.m_aRatingAveragePlayer[i].nPlayerSrl, player.caConstAttr.sLastName, data.strTeamName, rp, listInfo.m_aRatingAveragePlayer[i].nCSN, data.nTeamEmblem);
        	}
		}
    }
}
