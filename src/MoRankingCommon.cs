/*
 * Holds several small ranking-screen components. MoTweenCallback passes each tween step to a
 * delegate, and MoBestPlayerButtonEffect starts or stops a best-player button effect.
 * MoBestPlayerList reads the user's best-player records for one league and record type into a row
 * of MoBestPlayerInfo items. Each item shows the player, team, emblem and a whole or one-decimal
 * score. MoKnockout decides whether a knockout bracket has matches, toggles the no-match view and
 * refreshes each MoKnockoutRound.
 */
using System;
using UnityEngine;

public class MoTweenCallback : UITweener
{
    /// <summary>
    /// Receives the tween factor and the finished flag on every update; with no handler set, the
    /// tween has no effect.
    /// </summary>
    public System.Action<float, bool> OnUpdateCallback;

    protected override void OnUpdate(float _factor, bool _isFinished)
    {
        if (OnUpdateCallback != null)
            OnUpdateCallback(_factor, _isFinished);
    }
}

public class MoBestPlayerButtonEffect : MonoBehaviour
{
    public enum E_EFFECT_STATUS :int
    {
        EFFECT_OFF,
        EFFECT_ON
    }
    [SerializeField] RankingBestPlayerButtonEffect effect;
    [SerializeField] Constant.LEAGUE_TYPE eType;
    [SerializeField] E_EFFECT_STATUS eEffectStatus;

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// With EFFECT_ON, a click starts the effect; otherwise it stops the effect, when one is
    /// assigned.
    /// </summary>
    void OnClick()
    {
        if (eEffectStatus == E_EFFECT_STATUS.EFFECT_ON)
            OnEffectStart();
        else if(effect != null)
            effect.StopEffect();
    }

    void OnEnable()
    {
    }

    public void OnEffectStart()
    {
        if (effect != null)
        {
            // Normal and cup keep x at 0, while champions moves it to 87. OriginalPos is set too,
            // so the effect keeps the same base position.
            Vector3 localPos = new Vector3(0, 216, -10);
            switch(eType)
            {
                case Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL:
                    break;
                case Constant.LEAGUE_TYPE.LEAGUETYPE_CUP:
                    break;
                case Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS:
                    localPos.x = 87; break;
            }
            
            effect.transform.localPosition = localPos;
            effect.OriginalPos = localPos;
            effect.StartRankingBestPlayerEffect(eType);
        }
    }
}

public class MoBestPlayerInfo : MonoBehaviour
{
    [Serializable]
    public class MoInfoButton
    {
        public UILabel label;
        public UISprite clicked;
        public UIEventListener eventListener;

        /// <summary>
        /// Hides the pressed highlight and, through onPress, shows it only while the button is
        /// held.
        /// </summary>
        public void Init()
        {
            clicked.gameObject.SetActive(false);
            eventListener.onPress = OnPressed;
        }

        void OnPressed(GameObject go, bool state)
        {
            clicked.gameObject.SetActive(state);
        }
    }

    public MoInfoButton player;
    public MoInfoButton team;
    public UITexture teamEmblem;
    public HorizontalLayout pointLayout;
    public UILabel point1;
    public UILabel point2;

    int csn = 0;
    long nPlayerSrl = 0;

    void Start()
    {
        player.Init();
        player.eventListener.onClick = OnPlayerClick;

        team.Init();
        team.eventListener.onClick = OnTeamClick;
    }
    /// <summary>
    /// csn and the serial are stored before the player lookup. The click handlers therefore still
    /// work when the lookup returns null, even though the labels are left as they were.
    /// </summary>
    void _SetData(TeamInfo.CBestPlayerData record)
    {
        csn = record.nCSN;
        nPlayerSrl	= record.nPlayerSrl;
        TFPlayer playerBit = Singleton<TFPermanentData>.UniqueInstance.GetPlayerInfo (record.nPlayerID);
		if (playerBit == null) {
			return;
		}        
        player.label.text = playerBit.caConstAttr.sLastName;
        
        team.label.text = record.strTeamName;
        teamEmblem.gameObject.SetActive( false );
        SmallEmblemUi.Build(teamEmblem, (int) record.nTeamEmblem, null);
    }

    public void SetData(TeamInfo.CBestPlayerData record)
    {
        _SetData(record);
        point1.text = record.nCount.ToString();

        point2.gameObject.SetActive(false);
        pointLayout.repositionNow = true;
    }
    public void SetData(TeamInfo.CBestPlayerData record, float fPoint)
    {
        _SetData(record);

        // Rounds to one decimal through text, then splits the value into whole and fractional
        // parts. For example, 7.46 becomes 7.5 and is shown as "7" and ".5". A value of 7.3 leaves
        // a fraction close to 0.3, which ".#" prints as ".3".
        float.TryParse( fPoint.ToString("#.#"), out fPoint );
        int parseFPoint = (int)fPoint;
        float tailFPoint = fPoint - parseFPoint;

        point1.text = parseFPoint.ToString();
        point2.text = tailFPoint.ToString(".#");

        // A whole value such as 7 leaves a zero fraction, which ".#" prints as an empty string, so
        // the second label is hidden.
        point2.gameObject.SetActive(point2.text.Length != 0);
        pointLayout.Reposition();
    }

    void OnTeamClick(GameObject go)
    {
        MoManagerInfoPopup.RequestShow(csn);
    }
    
    void OnPlayerClick(GameObject go)
    {
        MoFullMaskPopup<MoPlayerInfoPopup>.instance.Show(nPlayerSrl, false);
    } 
}

public class MoBestPlayerList : MonoBehaviour {
    public Constant.BEST_PLAYER_RECORD_TYPE eType;
    public MoBestPlayerInfo[] bestPlayerList;
    public Constant.LEAGUE_TYPE eLeagueType = Constant.LEAGUE_TYPE.LEAGUETYPE_CNT;

    void Start()
    {
        TeamInfo kTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
        // The record set is picked by the league type's integer value; with no record, the rows
        // keep their prefab contents.
        TeamInfo.CBestPlayer record = kTeamInfo.m_BestPlayer[(int)eLeagueType];
        if (record == null)
            return;

        if (eType == Constant.BEST_PLAYER_RECORD_TYPE.BEST_PLAYER_RECORD_TYPE_GOAL)
        {
            if (record.m_aScorePlayer.Length == 0)
                return;
            for (int i = 0; i < bestPlayerList.Length; i++)
                bestPlayerList[i].SetData(record.m_aScorePlayer[i]);
        }
        else if (eType == Constant.BEST_PLAYER_RECORD_TYPE.BEST_PLAYER_RECORD_TYPE_ASSISTS)
        {
            if (record.m_aAssistsPlayer.Length == 0)
                return;
            for (int i = 0; i < bestPlayerList.Length; i++)
                bestPlayerList[i].SetData(record.m_aAssistsPlayer[i]);
        }
        else if (eType == Constant.BEST_PLAYER_RECORD_TYPE.BEST_PLAYER_RECORD_TYPE_RP)
        {
            if (record.m_aRatingAveragePlayer.Length == 0)
                return;
            for (int i = 0; i < bestPlayerList.Length; i++)
            {
                TeamInfo.CBestPlayerData player = record.m_aRatingAveragePlayer[i];
                float avg = 0;
                if (player.nAppearence > 0)
                    avg = (float)player.nCount/10 / (float)player.nAppearence;
                bestPlayerList[i].SetData(record.m_aRatingAveragePlayer[i], avg);
            }
        }
    }
}

public class MoKnockout : MonoBehaviour
{
    public Constant.LEAGUE_TYPE leagueType;
    public MoKnockoutRound[] knockoutRounds;
    private MoRankingNoMatch noMatchObject;

    void Awake()
    {
        noMatchObject = GetComponent<MoRankingNoMatch>();
    }

    void Start()
    {
        UpdateData();
    }

    /// <summary>
    /// Every round is cleared first, so old bracket data disappears even when no match qualifies.
    /// </summary>
    public void UpdateData()
    {
        for( int i = 0; i < knockoutRounds.Length; ++i )
        {
            knockoutRounds[i].ClearData();
        }

        LeagueInfo leagueInfo = Singleton<UserManager>.UniqueInstance.LeagueInfo;
        bool bHaveMatch = false;

        if( leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CUP )
        {
            for( int i = 0; i < leagueInfo.m_lLeagueCup.Count; ++i )
            {
                // Any match with a round number of 6 or more marks the bracket as having matches.
                if (leagueInfo.m_lLeagueCup[i].nRound >= 6)
                    bHaveMatch = true;
            }
        }
        else if( leagueType == Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS )
        {
            for( int i = 0; i < leagueInfo.m_lLeagueChamps.Count; ++i )
            {
                if (leagueInfo.m_lLeagueChamps[i].nRound >= 6)
                    bHaveMatch = true;
            }
        }

        noMatchObject.SetNoMatch( !bHaveMatch );

        if( bHaveMatch )
        {
            for( int i = 0; i < knockoutRounds.Length; ++i )
                knockoutRounds[i].UpdateData();
        }
    }
}
