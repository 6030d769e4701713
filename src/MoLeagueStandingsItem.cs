/*
 * Fills one normal-league standings row from a SimpleUserInfo: rank and its colour band, rank
 * movement, team name, emblem, the season stat columns and a strip of recent results. The user's
 * own row, matched by CSN, gets yellow text. Pressing shows a highlight, and clicking opens the
 * manager popup for the stored CSN.
 */
using UnityEngine;

public class MoLeagueStandingsItem : MonoBehaviour 
{
	public UISprite RankSprite;
	public UILabel RankLabel;
	public UISprite BeforeAfterDiffArrowSprite;
	public UILabel BeforeAfterDiffLabel;
	public UITexture teamEmblem;
	public UILabel TeamNameLabel;
	public UILabel PlayCountLabel;
	public UILabel WinCountLabel;
	public UILabel DrawCountLabel;
	public UILabel LoseCountLabel;
	public UILabel GoalDiffCountLabel;
	public UILabel GoalAllowCountLabel;
	public UILabel GoalFieldCountLabel;
	public UILabel WinPointsLabel;
	public UISprite spriteClicked;

	public UISprite[] FormSprietes;

	/// <summary>
	/// CSN of the team shown, set in SetData and read by OnClick.
	/// </summary>
	int nCSN { get; set; }

	void Start()
	{
		spriteClicked.gameObject.SetActive(false);
	}

	void OnPress( bool pressed )
	{
		spriteClicked.gameObject.SetActive(pressed);
	}
	void OnClick()
	{
		MoManagerInfoPopup.RequestShow(nCSN);
	}

	public void SetData(int grade, SimpleUserInfo data)
	{
		UserInfo myInfo = Singleton<UserManager>.UniqueInstance.UserInfo;

		nCSN = data.nCSN;
		// grade is zero-based, so grade 0 shows 1; grades 0-3 get green, 4-7 yellow, and any
		// higher grade gray.
		RankLabel.text = (grade + 1).ToString();
		RankSprite.spriteName = (grade < 4) ? "i_rank_green" : ((grade < 8) ? "i_rank_yellow" : "i_rank_gray");

		// A rise shows the change in red and a fall in blue; with no change the arrow moves 5
		// units right and no number is shown.
		if(data.IsRankUp(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL))
		{
			BeforeAfterDiffArrowSprite.spriteName = "i-up";
			BeforeAfterDiffLabel.text = string.Empty + data.GetDeltaRank(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL);
			BeforeAfterDiffLabel.color = new Color(1f, 0f, 0f);
		}
		else if(data.IsRankDown(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL))
		{
			BeforeAfterDiffArrowSprite.spriteName = "i-down";
			BeforeAfterDiffLabel.text = string.Empty + data.GetDeltaRank(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL);
			BeforeAfterDiffLabel.color = new Color(0f, 135f / 255f, 1f);
		}
		else
		{
			Vector3 temp = BeforeAfterDiffArrowSprite.transform.localPosition;
			temp.x += 5f;
			BeforeAfterDiffArrowSprite.transform.localPosition = temp;
			BeforeAfterDiffArrowSprite.spriteName = "i_steady";
			BeforeAfterDiffLabel.text = string.Empty;
		}

		// Resizes the arrow to the sprite now assigned, since the name was just changed in one of
		// three branches.
		BeforeAfterDiffArrowSprite.MakePixelPerfect();

		TeamNameLabel.text = data.strTeamName;
		PlayCountLabel.text = string.Empty + data.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, SimpleUserInfo.E_DATA_TYPE.PLAY_COUNT);
		WinCountLabel.text = string.Empty + data.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, SimpleUserInfo.E_DATA_TYPE.WIN_COUNT);
		DrawCountLabel.text = string.Empty + data.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, SimpleUserInfo.E_DATA_TYPE.DRAW_COUNT);
		LoseCountLabel.text = string.Empty + data.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, SimpleUserInfo.E_DATA_TYPE.LOSE_COUNT);
		GoalDiffCountLabel.text = string.Empty + data.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, SimpleUserInfo.E_DATA_TYPE.GOAL_DIFF_COUNT);
		GoalAllowCountLabel.text = string.Empty + data.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, SimpleUserInfo.E_DATA_TYPE.GOAL_ALLOW_COUNT);
		GoalFieldCountLabel.text = string.Empty + data.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, SimpleUserInfo.E_DATA_TYPE.GOAL_FIELD_COUNT);
		WinPointsLabel.text = string.Empty + data.GetData(Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL, SimpleUserInfo.E_DATA_TYPE.WIN_POINT);

		teamEmblem.gameObject.SetActive(false);
		SmallEmblemUi.Build(teamEmblem, (int)data.nTeamEmblem, null);

		// Only the user's own row is recoloured; other rows keep the colour their labels already
		// have.
		if(myInfo.CSN == data.nCSN)
		{
			TeamNameLabel.color = new Color(1f, 1f, 0f);
			PlayCountLabel.color = new Color(1f, 1f, 0f);
			WinCountLabel.color = new Color(1f, 1f, 0f);
			DrawCountLabel.color = new Color(1f, 1f, 0f);
			LoseCountLabel.color = new Color(1f, 1f, 0f);
			GoalDiffCountLabel.color = new Color(1f, 1f, 0f);
			GoalAllowCountLabel.color = new Color(1f, 1f, 0f);
			GoalFieldCountLabel.color = new Color(1f, 1f, 0f);
			WinPointsLabel.color = new Color(1f, 1f, 0f);
		}

		SetFormData(data);
	}

	/// <summary>
	/// Marks each recent match as a win, draw or loss from this team's side, which is found by
	/// matching its CSN against the home and away users, and then hides the unused slots.
	/// FormSprietes needs at least as many entries as lLastFiveMatch. A 2-1 result counts as i_win
	/// when this team is home and as i_lose when it is away.
	/// </summary>
	void SetFormData(SimpleUserInfo data)
	{
		int CSN = data.nCSN;
		int i=0;
		for(; i < data.lLastFiveMatch.Count; i+=1)
		{
			SingleLeague lastRound = data.lLastFiveMatch[i];
			if(CSN == lastRound.homeUser.nCSN)
			{
				if(lastRound.nHomeGoal > lastRound.nAwayGoal)
				{
					FormSprietes[i].spriteName = "i_win";
				}
				else if(lastRound.nHomeGoal < lastRound.nAwayGoal)
				{
					FormSprietes[i].spriteName = "i_lose";
				}
				else
				{
					FormSprietes[i].spriteName = "i_draw";
				}
			}
			else if(CSN == lastRound.awayUser.nCSN)
			{
				if(lastRound.nHomeGoal < lastRound.nAwayGoal)
				{
					FormSprietes[i].spriteName = "i_win";
				}
				else if(lastRound.nHomeGoal > lastRound.nAwayGoal)
				{
					FormSprietes[i].spriteName = "i_lose";
				}
				else
				{
					FormSprietes[i].spriteName = "i_draw";
				}
			}

			FormSprietes[i].gameObject.SetActive(true);
		}

		// i carries on from the first loop, so with 3 matches and 5 sprites, slots 3 and 4 are
		// hidden.
		for(; i < FormSprietes.Length; i+=1)
		{
			FormSprietes[i].gameObject.SetActive(false);	
		}
	}

}
