/// <summary>
/// Switches the champions league ranking screen among five sub-panels from its tab buttons: group,
/// matches, knockout, rules and best player. SetActivePanel turns on the named panel and its tab
/// look and turns the others off. CheckSuperLeagueMatchCount then runs and may override those panel
/// states. With no champions league entries, every panel except rules gives way to the no-match
/// text. The best player tab shows that text while bUseBestPlayer is false. bUseBestPlayer comes
/// from the user's TeamInfo in Awake and is refreshed every 10 seconds in Update.
/// </summary>
public class RankingSuperLeagueController : UnityEngine.MonoBehaviour
{
	public void OnGroupPress()
	{
		this.SetActivePanel("group");
	}

	public void OnMatchesPress()
	{
		this.SetActivePanel("matches");
	}

	public void OnKnockoutPress()
	{
		this.SetActivePanel("knockout");
	}

	public void OnRulesPress()
	{
		this.SetActivePanel("rules");
	}

	public void OnBestPlayerPress()
	{
		this.SetActivePanel("bestplayer");
	}

	public UnityEngine.GameObject SecondTapGroupPanel;

	public UnityEngine.GameObject SecondTapMatchesPanel;

	public UnityEngine.GameObject SecondTapKnockoutPanel;

	public UnityEngine.GameObject SecondTapRulesPanel;

	public UnityEngine.GameObject SecondTapBestPlayerPanel;

	public UnityEngine.GameObject NoMatchTextPanel;

	public UIImageButton GroupButton;

	public UIImageButton MatchesButton;

	public UIImageButton KnockoutButton;

	public UIImageButton RulesButton;

	public UIImageButton BestPlayerButton;

	private bool bUseBestPlayer;

	public RankingBestPlayerButtonEffect bestPlayerEffect;

	/// <summary>
	/// Seconds left until the next best player recheck.
	/// </summary>
	private float fCheckUpdateBest = 10f;

	private void Start()
	{
		this.CheckSuperLeagueMatchCount("group");
	}

	private void Update()
	{
		// Once the countdown passes zero it restarts at a flat 10, dropping that frame's
		// overshoot.
		this.fCheckUpdateBest -= UnityEngine.Time.deltaTime;
		if (this.fCheckUpdateBest < 0f)
		{
			this.CheckBestPlayer();
			this.fCheckUpdateBest = 10f;
		}
	}

	private void Awake()
	{
		// Awake runs before Start, so bUseBestPlayer is set before the first match check.
		this.CheckBestPlayer();
	}

	private void CheckBestPlayer()
	{
        TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
        TeamInfo.CBestPlayer bestPlayer = teamInfo.m_BestPlayer[(int)Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS];
		// With no best player entry, the flag keeps its previous value, which is false on the
		// first run.
		if (bestPlayer != null)
		{
			this.bUseBestPlayer = bestPlayer.CheckData();
		}
	}

	private bool CheckSuperLeagueMatchCount(string WithoutPanel)
	{
        LeagueInfo leagueInfo = Singleton<UserManager>.UniqueInstance.LeagueInfo;
		// An empty champions league list leaves nothing to show except the rules.
		if (leagueInfo.m_lLeagueChamps.Count == 0)
		{
			// Hides every panel, including one that SetActivePanel just turned on, and returns
			// false.
			if (WithoutPanel != "rules")
			{
				this.SecondTapGroupPanel.SetActive(false);
				this.SecondTapMatchesPanel.SetActive(false);
				this.SecondTapKnockoutPanel.SetActive(false);
				this.SecondTapRulesPanel.SetActive(false);
				this.SecondTapBestPlayerPanel.SetActive(false);
				this.NoMatchTextPanel.SetActive(true);
				return false;
			}
			this.NoMatchTextPanel.SetActive(false);
		}
		else if (!this.bUseBestPlayer)
		{
			// When the best player data isn't usable, the best player tab shows the no-match text
			// with its string id switched, and every other tab hides the text.
			if (WithoutPanel == "bestplayer")
			{
				this.NoMatchTextPanel.SetActive(true);
				this.SecondTapBestPlayerPanel.SetActive(false);
				UILabel noMatchLabel = this.NoMatchTextPanel.transform.GetComponentInChildren<UILabel>();
				noMatchLabel.stringId = 230022;
			}
			else
			{
				this.NoMatchTextPanel.SetActive(false);
			}
		}
		else
		{
			this.NoMatchTextPanel.SetActive(false);
		}
		return true;
	}

	private void SetTopMenuButtonImage(bool isOn, ref UIImageButton ImageButton)
	{
        TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
        TeamInfo.CBestPlayer bestPlayer = teamInfo.m_BestPlayer[(int)Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS];
        // Each tab restyle also shows or hides the best player tab, depending on whether its data
        // has arrived.
        if (!bestPlayer.bReceiveData)
		{
			this.BestPlayerButton.gameObject.SetActive(false);
		}
		else
		{
			this.BestPlayerButton.gameObject.SetActive(true);
		}
		// The tab's title is the first UILabel among its children.
		UILabel buttonLabel = ImageButton.transform.GetComponentInChildren<UILabel>();
		if (isOn)
		{
			// Selected: every state uses the pressed sprite, with black text and a 1-unit shadow
			// offset. Unselected: normal, hover and pressed sprites, with light grey text and a
			// 3-unit offset.
			ImageButton.hoverSprite = "tab2_1_c";
			ImageButton.pressedSprite = "tab2_1_c";
			ImageButton.normalSprite = "tab2_1_c";
			buttonLabel.color = new UnityEngine.Color(0f, 0f, 0f);
			buttonLabel.effectDistance = new UnityEngine.Vector2(1f, 1f);
		}
		else
		{
			ImageButton.hoverSprite = "tab2_1_r";
			ImageButton.pressedSprite = "tab2_1_c";
			ImageButton.normalSprite = "tab2_1";
			buttonLabel.color = new UnityEngine.Color(0.8509804f, 0.85882354f, 0.87058824f);
			buttonLabel.effectDistance = new UnityEngine.Vector2(3f, 3f);
		}
		// Called after the sprite names change so the button is redrawn with them.
		ImageButton.UpdateImage();
	}

	private void SetActivePanel(string WithoutPanel)
	{
		// Each of the five blocks turns its panel and tab on only for a matching name, so one tab
		// at most ends up selected. An unknown name leaves all of them off.
		if (WithoutPanel != "group")
		{
			this.SecondTapGroupPanel.SetActive(false);
			this.SetTopMenuButtonImage(false, ref this.GroupButton);
		}
		else if (WithoutPanel == "group")
		{
			this.SecondTapGroupPanel.SetActive(true);
			this.SetTopMenuButtonImage(true, ref this.GroupButton);
		}
		if (WithoutPanel != "matches")
		{
			this.SecondTapMatchesPanel.SetActive(false);
			this.SetTopMenuButtonImage(false, ref this.MatchesButton);
		}
		else if (WithoutPanel == "matches")
		{
			this.SecondTapMatchesPanel.SetActive(true);
			this.SetTopMenuButtonImage(true, ref this.MatchesButton);
		}
		if (WithoutPanel != "knockout")
		{
			this.SecondTapKnockoutPanel.SetActive(false);
			this.SetTopMenuButtonImage(false, ref this.KnockoutButton);
		}
		else if (WithoutPanel == "knockout")
		{
			this.SecondTapKnockoutPanel.SetActive(true);
			this.SetTopMenuButtonImage(true, ref this.KnockoutButton);
		}
		if (WithoutPanel != "rules")
		{
			this.SecondTapRulesPanel.SetActive(false);
			this.SetTopMenuButtonImage(false, ref this.RulesButton);
		}
		else if (WithoutPanel == "rules")
		{
			this.SecondTapRulesPanel.SetActive(true);
			this.SetTopMenuButtonImage(true, ref this.RulesButton);
		}
		if (WithoutPanel != "bestplayer")
		{
			this.SecondTapBestPlayerPanel.SetActive(false);
			this.SetTopMenuButtonImage(false, ref this.BestPlayerButton);
			this.bestPlayerEffect.StopEffect();
		}
		else if (WithoutPanel == "bestplayer")
		{
			// Choosing the best player tab starts its effect, and choosing any other tab stops it.
			if (this.bestPlayerEffect != null)
			{
				this.bestPlayerEffect.StartRankingBestPlayerEffect(Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS);
			}
			this.SetTopMenuButtonImage(true, ref this.BestPlayerButton);
			// The panel opens only when the data is usable. Otherwise it stays off, and the check
			// below shows the no-match text.
			if (this.bUseBestPlayer)
			{
				this.SecondTapBestPlayerPanel.SetActive(true);
			}
		}
		// Runs last so its no-data handling can override the panel states set above.
		this.CheckSuperLeagueMatchCount(WithoutPanel);
	}
}
