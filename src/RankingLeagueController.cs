/*
 * Switches the normal-league ranking screen among four sub-tabs: standings, matches, rules and
 * best player. Each press handler calls SetActivePanel with a fixed key. That method shows the
 * matching panel, hides the others and restyles the four tab buttons. When no best-player data
 * exists, it shows a no-match message instead of the best-player panel. bUseBestPlayer is computed
 * in Awake and rechecked every ten seconds in Update, so a change in availability can take up to
 * ten seconds to show.
 */
using UnityEngine;

public class RankingLeagueController : MonoBehaviour 
{		
	public GameObject SecondTapStandingsPanel;
	public GameObject SecondTapMatchesPanel;
	public GameObject SecondTapRulesPanel;
	public GameObject SecondTapBestPlayerPanel;
	
	public GameObject NoMatchTextPanel;
	
	public UIImageButton StandingsButton;
	public UIImageButton MatchesButton;
	public UIImageButton RulesButton;
	public UIImageButton BestPlayerButton;
	
	/// <summary>
	/// Changes only when the normal-league best-player slot is non-null. Otherwise it keeps its
	/// previous value, which starts as false.
	/// </summary>
	bool bUseBestPlayer = false;
	public RankingBestPlayerButtonEffect bestPlayerEffect;
	
	/// <summary>
	/// A countdown in seconds until the next CheckBestPlayer call.
	/// </summary>
	float fCheckUpdateBest = 10.0f;
	
	void Start () {
		// Asks the standings panel to refresh through SendMessage. The panel needs an OnUpdateData
		// method.
		SecondTapStandingsPanel.SendMessage("OnUpdateData");
	}
	
	void Update () 
	{	  
		// Counts down by frame time and resets to 10 after each check, so checks happen about
		// every ten seconds at any frame rate.
		fCheckUpdateBest -= Time.deltaTime;
		if(fCheckUpdateBest < 0.0f)
		{
			CheckBestPlayer();
			fCheckUpdateBest = 10.0f;
		}
	}
	
	void Awake(){
		CheckBestPlayer();
	}
	
	void CheckBestPlayer()
	{
		TeamInfo m_TeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		if(m_TeamInfo.m_BestPlayer[(int)Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL] != null)
			bUseBestPlayer = m_TeamInfo.m_BestPlayer[(int)Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL].CheckData();
	}
	
	/// <summary>
	/// A selected tab uses "tab2_c" for all three states, with a black label and shadow offset 1.
	/// An unselected tab uses separate normal and hover sprites, with a grey label and offset 3.
	/// The button must have a UILabel child.
	/// </summary>
	void SetTopMenuButtonImage(bool isOn, ref UIImageButton ImageButton)
	{
		UILabel ButtonLabel = ImageButton.transform.GetComponentInChildren<UILabel>();
		if(isOn)
		{
			ImageButton.hoverSprite = "tab2_c";
			ImageButton.pressedSprite = "tab2_c";
			ImageButton.normalSprite = "tab2_c";
			
			ButtonLabel.color = new Color(0.0f/255.0f, 0.0f/255.0f, 0.0f/255.0f);
			ButtonLabel.effectDistance = new Vector2(1.0f, 1.0f);
		}
		else
		{
			ImageButton.hoverSprite = "tab2_r";
			ImageButton.pressedSprite = "tab2_c";
			ImageButton.normalSprite = "tab2";
			
			ButtonLabel.color = new Color(217.0f/255.0f, 219.0f/255.0f, 222.0f/255.0f);
			ButtonLabel.effectDistance = new Vector2(3.0f, 3.0f);
		}
		
		// Applies the new sprite names right away instead of waiting for the next state change.
		ImageButton.UpdateImage();
	}
	
	/// <summary>
	/// Returns false only when best-player data is missing and the key is "bestplayer". In that
	/// case it hides all four panels and shows the no-match panel. Every other call hides the
	/// no-match panel and returns true.
	/// </summary>
	bool CheckLeagueMatchCount(string WithoutPanel)
	{		
		LeagueInfo m_LeagueInfo = Singleton<UserManager>.UniqueInstance.LeagueInfo;
		
		if(false == bUseBestPlayer)
		{
			if(WithoutPanel == "bestplayer")
			{
				SecondTapStandingsPanel.SetActive(false);
				SecondTapMatchesPanel.SetActive(false);
				SecondTapRulesPanel.SetActive(false);
				SecondTapBestPlayerPanel.SetActive(false);
			
				NoMatchTextPanel.SetActive(true);
				// The label's string id is switched only when the user's first league ID is
				// non-zero. Otherwise the label keeps its current id.
				if(Singleton<UserManager>.UniqueInstance.UserInfo.nLeagueID[0] != 0L)
				{
					UILabel NoMatchTextLabel = NoMatchTextPanel.transform.GetComponentInChildren<UILabel>();					
					NoMatchTextLabel.stringId = 230002;
				}
				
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
		}
		
		return true;
	}
	
	/// <summary>
	/// Each of the four blocks hides its panel and deselects its button unless the key names that
	/// panel. In that case it shows the panel and selects the button. An unknown key hides
	/// everything.
	/// </summary>
	void SetActivePanel(string WithoutPanel)
	{
		bool bSetter = CheckLeagueMatchCount(WithoutPanel);
		
		if(WithoutPanel != "standings")
		{
			this.SecondTapStandingsPanel.SetActive(false);
			SetTopMenuButtonImage(false, ref StandingsButton);
		}
		else if(WithoutPanel == "standings")
		{
			this.SecondTapStandingsPanel.SetActive(true);
			SetTopMenuButtonImage(true, ref StandingsButton);
		
			this.bestPlayerEffect.StopEffect();
		}
		
		if(WithoutPanel != "matches")
		{
			this.SecondTapMatchesPanel.SetActive(false);
			SetTopMenuButtonImage(false, ref MatchesButton);
		}
		else if(WithoutPanel == "matches")
		{
			this.SecondTapMatchesPanel.SetActive(true);
			SetTopMenuButtonImage(true, ref MatchesButton);
		}
	
		if(WithoutPanel != "rules")
		{
			this.SecondTapRulesPanel.SetActive(false);
			SetTopMenuButtonImage(false, ref RulesButton);
		}
		else if(WithoutPanel == "rules")
		{
			this.SecondTapRulesPanel.SetActive(true);
			SetTopMenuButtonImage(true, ref RulesButton);
		}
		
		if(WithoutPanel != "bestplayer")
		{
			this.SecondTapBestPlayerPanel.SetActive(false);
			SetTopMenuButtonImage(false, ref BestPlayerButton);
		
			// Any key other than "bestplayer" reaches this line, so the effect stops whenever
			// another tab is chosen.
			this.bestPlayerEffect.StopEffect();
		}
		else if(WithoutPanel == "bestplayer")
		{
			// The effect starts and the button is marked selected even when no best-player data
			// exists, because both happen before the early return.
			if(bestPlayerEffect != null)
				bestPlayerEffect.StartRankingBestPlayerEffect(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL);
			
			SetTopMenuButtonImage(true, ref BestPlayerButton);
			// The panel stays hidden here, and the message panel enabled by CheckLeagueMatchCount
			// stays visible.
			if(false == bUseBestPlayer)
				return;
			
			this.SecondTapBestPlayerPanel.SetActive(true);
		}
	}
	
	public void OnStandingsPress ()
	{
		SetActivePanel("standings");	
	}
	
	public void OnMatchesPress()
	{
		SetActivePanel("matches");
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
