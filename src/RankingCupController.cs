/*
 * Switches among the cup ranking screen's four sub-tabs (matches, knockout, rules and best
 * player), keeping panels and tab button looks in step. Each press handler passes a tab key to
 * SetActivePanel, which shows that tab's panel, highlights its button and dims the rest.
 * CheckCupMatchCount then overrides that result when there are no cup matches or no best-player
 * data. bUseBestPlayer is refreshed in Awake and then every 10 seconds from Update, so the
 * best-player tab follows the team's cup best-player data.
 */
using UnityEngine;

public class RankingCupController : MonoBehaviour 
{
    public GameObject SecondTapMatchesPanel;
    public GameObject SecondTapKnockoutPanel;
    public GameObject SecondTapRulesPanel;
    public GameObject SecondTapBestPlayerPanel;
    public GameObject NoMatchTextPanel;

    public UIImageButton MatchesButton;
    public UIImageButton KnockoutButton;
    public UIImageButton RulesButton;
    public UIImageButton BestPlayerButton;

    private bool bUseBestPlayer = false;

    public RankingBestPlayerButtonEffect bestPlayerEffect = null;

    /// <summary>
    /// Seconds left until the next best-player check; Update resets it to 10 after each check.
    /// </summary>
    float fCheckUpdateBest = 10f;

	// Use this for initialization
	void Start () 
    {
        // Start runs only the no-match check for the matches tab and does not call SetActivePanel,
        // so the starting panels come from the scene unless there are no cup matches.
        CheckCupMatchCount("matches");
	}
	
	// Update is called once per frame
	void Update () 
    {
        fCheckUpdateBest -= Time.deltaTime;
        if(fCheckUpdateBest<0)
        {
            CheckBestPlayer();
            fCheckUpdateBest = 10;
        }
        
	}

    void Awake()
    {
      CheckBestPlayer();
    }

    void CheckBestPlayer()
    {
        TeamInfo info = Singleton<UserManager>.UniqueInstance.TeamInfo;
        TeamInfo.CBestPlayer Cup_Bestplayer = info.m_BestPlayer[(int)Constant.LEAGUE_TYPE.LEAGUETYPE_CUP];
        // When the cup entry is null, bUseBestPlayer keeps its last value, which is false at
        // start.
        if (Cup_Bestplayer != null)
            bUseBestPlayer = Cup_Bestplayer.CheckData();
    }

    /// <summary>
    /// Returns false only when there are no cup matches and the tab is not rules; in that case
    /// every panel is hidden and the no-match text is shown. The rules tab stays viewable without
    /// matches. With matches, the text appears only for the best-player tab when there is no
    /// best-player data, and its label is switched to string 230012.
    /// </summary>
    bool CheckCupMatchCount(string WithoutPanel)
    {
        LeagueInfo info = Singleton<UserManager>.UniqueInstance.LeagueInfo;
        if (info.m_lLeagueCup.Count == 0)
        {
            if (WithoutPanel != "rules")
            {
                SecondTapMatchesPanel.SetActive(false);
                SecondTapKnockoutPanel.SetActive(false);
                SecondTapRulesPanel.SetActive(false);
                SecondTapBestPlayerPanel.SetActive(false);
                NoMatchTextPanel.SetActive(true);
                return false;
            }
            else
            {
                NoMatchTextPanel.SetActive(false);
            }
        }
        else
        {
            NoMatchTextPanel.SetActive(false);
            if (bUseBestPlayer == false)
            {
                if (WithoutPanel == "bestplayer")
                {
                    NoMatchTextPanel.SetActive(true);
                    SecondTapBestPlayerPanel.SetActive(false);
                    UILabel bestplayerLabel = NoMatchTextPanel.transform.GetComponentInChildren<UILabel>();
                    bestplayerLabel.stringId = 230012;
                    
                }
                else
                    NoMatchTextPanel.SetActive(false);
            }   
        }
        return true;
    }

    void SetTopMenuButtonImage(bool isOn, ref UIImageButton ImageButton)
    {
        TeamInfo info = Singleton<UserManager>.UniqueInstance.TeamInfo;
        TeamInfo.CBestPlayer Cup_Bestplayer = info.m_BestPlayer[(int)Constant.LEAGUE_TYPE.LEAGUETYPE_CUP];

        // Every tab refresh also shows or hides the best-player tab button, depending on whether
        // the cup best-player data has been received.
        if(Cup_Bestplayer.bReceiveData == false)
        {
            BestPlayerButton.gameObject.SetActive(false);
        }
        else
        {
            BestPlayerButton.gameObject.SetActive(true);
        }

        UILabel ConnopLabel = ImageButton.transform.GetComponentInChildren<UILabel>();

        // A selected tab uses tab2_c for all states, with black text and effect distance 1. Other
        // tabs use tab2 with a tab2_r hover, light grey text and distance 3.
        if (isOn)
        {
            ImageButton.hoverSprite = "tab2_c";
            ImageButton.pressedSprite = "tab2_c";
            ImageButton.normalSprite = "tab2_c";
            ConnopLabel.color = new Color(0, 0, 0);
            ConnopLabel.effectDistance = new Vector2(1,1);
        }
        else
        {
            ImageButton.hoverSprite = "tab2_r";
            ImageButton.pressedSprite = "tab2_c";
            ImageButton.normalSprite = "tab2";
            ConnopLabel.color = new Color(0.8509804f, 0.85882354f, 0.87058824f);
            ConnopLabel.effectDistance = new Vector2(3, 3);
        }

        // Reapplies the button image so the new sprite names show at once.
        ImageButton.UpdateImage();
    }

    void SetActivePanel(string WithoutPanel)
    {
        // Each tab block shows and highlights its panel only when it is the chosen key, and
        // otherwise hides and dims it. The keys must match the strings passed by the press
        // handlers below.
        if (WithoutPanel != "matches")
        {
            SecondTapMatchesPanel.SetActive(false);
            SetTopMenuButtonImage(false, ref MatchesButton);
        }
        else if (WithoutPanel == "matches")
        {
            SecondTapMatchesPanel.SetActive(true);
            SetTopMenuButtonImage(true, ref MatchesButton);
        }
        
        
        if (WithoutPanel != "knockout")
        {
            SecondTapKnockoutPanel.SetActive(false);
            SetTopMenuButtonImage(false, ref KnockoutButton);
        }
        else if (WithoutPanel == "knockout")
        {
            SecondTapKnockoutPanel.SetActive(true);
            SetTopMenuButtonImage(true, ref KnockoutButton);
        }

        if (WithoutPanel != "rules")
        {
            SecondTapRulesPanel.SetActive(false);
            SetTopMenuButtonImage(false, ref RulesButton);
        }
        else if (WithoutPanel == "rules")
        {
            SecondTapRulesPanel.SetActive(true);
            SetTopMenuButtonImage(true, ref RulesButton);
        }

        if (WithoutPanel != "bestplayer")
        {
            SecondTapBestPlayerPanel.SetActive(false);
            SetTopMenuButtonImage(false, ref BestPlayerButton);

            bestPlayerEffect.StopEffect();
        }
        else if (WithoutPanel == "bestplayer")
        {
            // The best-player button is highlighted either way, but its panel opens only when
            // bUseBestPlayer is set.
            if (bestPlayerEffect != null)
            {
                bestPlayerEffect.StartRankingBestPlayerEffect(Constant.LEAGUE_TYPE.LEAGUETYPE_CUP);
            }

            SetTopMenuButtonImage(true, ref BestPlayerButton);
            if (bUseBestPlayer)
            {
                SecondTapBestPlayerPanel.SetActive(true);
            }
        }

        // This runs last because, when the cup list is empty, it can hide panels that were just
        // shown above.
        bool bRet = CheckCupMatchCount(WithoutPanel);
        if (bRet == false)
            return;
    }

    public void OnMatchesPress()
    {
        SetActivePanel("matches");
    }

    public void OnKnockoutPress()
    {
        SetActivePanel("knockout");
    }

    public void OnRulesPress()
    {
        SetActivePanel("rules");
    }

    public void OnBestPlayerPress()
    {
        SetActivePanel("bestplayer");
    }
}
