/*
 * One row of a super-league group table: it shows a team's champions stats, emblem and flag,
 * colors the user's own team yellow, shows a pressed highlight while held, and opens the manager
 * info popup for that team when clicked.
 */
using UnityEngine;

public class MoSuperLeagueGroupTeam : MonoBehaviour
{
	public UITexture emblem;
	public UILabel teamName;
	public UITexture country;

	public UILabel label_p;
	public UILabel label_w;
	public UILabel label_d;
	public UILabel label_l;
	public UILabel label_gf;
	public UILabel label_ga;
	public UILabel label_gd;
	public UILabel label_pts;

	public UISprite spritePressed;

	/// <summary>
	/// The team's CSN, kept for the click handler; ClearData resets it to 0.
	/// </summary>
	int	nCSN;

	void Awake()
	{
		spritePressed.gameObject.SetActive(false);
	}

	/// <summary>
	/// Keeps the pressed highlight visible only while the row is held down.
	/// </summary>
	void OnPress(bool pressed)
	{
		spritePressed.gameObject.SetActive(pressed);
	}

	public void ClearData()
	{
		nCSN = 0;

		teamName.text = string.Empty;

		label_p.text = string.Empty;
		label_w.text = string.Empty;
		label_d.text = string.Empty;
		label_l.text = string.Empty;
		label_gf.text = string.Empty;
		label_ga.text = string.Empty;
		label_gd.text = string.Empty;
		label_pts.text = string.Empty;

		// An empty row hides its emblem and flag until UpdateData shows them again.
		emblem.gameObject.SetActive(false);
		country.gameObject.SetActive(false);
	}

	public void UpdateData(SimpleUserInfo info)
	{
		// Every stat is read for the champions league, whatever league the row is in.
		Constant.LEAGUE_TYPE leagueType = Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS;
		SimpleUserInfo.E_DATA_TYPE dataType;

		nCSN = info.nCSN;

		teamName.text = info.strTeamName;

		dataType = SimpleUserInfo.E_DATA_TYPE.PLAY_COUNT;
		label_p.text = info.GetData(leagueType, dataType).ToString();

		dataType = SimpleUserInfo.E_DATA_TYPE.WIN_COUNT;
		label_w.text = info.GetData(leagueType, dataType).ToString();

		dataType = SimpleUserInfo.E_DATA_TYPE.DRAW_COUNT;
		label_d.text = info.GetData(leagueType, dataType).ToString();

		dataType = SimpleUserInfo.E_DATA_TYPE.LOSE_COUNT;
		label_l.text = info.GetData(leagueType, dataType).ToString();

		dataType = SimpleUserInfo.E_DATA_TYPE.GOAL_FIELD_COUNT;
		label_gf.text = info.GetData(leagueType, dataType).ToString();

		dataType = SimpleUserInfo.E_DATA_TYPE.GOAL_ALLOW_COUNT;
		label_ga.text = info.GetData(leagueType, dataType).ToString();

		dataType = SimpleUserInfo.E_DATA_TYPE.GOAL_DIFF_COUNT;
		// The format always gives the sign: 3 becomes "+3", -2 becomes "-2" and 0 becomes "0".
		label_gd.text = info.GetData(leagueType, dataType).ToString("+#;-#;0");

		dataType = SimpleUserInfo.E_DATA_TYPE.WIN_POINT;
		label_pts.text = info.GetData(leagueType, dataType).ToString();

		SmallEmblemUi.Build(emblem, (int)info.nTeamEmblem);
		MoFlagUi.Build(country, (int)info.nCountry);
		emblem.gameObject.SetActive(true);
		country.gameObject.SetActive(true);

		// White by default; a row whose CSN matches the current user turns yellow in every column.
		Color color = new Color(1f, 1f, 1f);

		if (info.nCSN == Singleton<UserManager>.UniqueInstance.UserInfo.CSN)
		{
			color = new Color(1f, 1f, 0f);
		}

		teamName.color = color;

		label_p.color = color;
		label_w.color = color;
		label_d.color = color;
		label_l.color = color;
		label_gf.color = color;
		label_ga.color = color;
		label_gd.color = color;
		label_pts.color = color;
    }

    void OnClick()
    {
        // Opens the info popup for the CSN stored by the last UpdateData or ClearData.
        MoManagerInfoPopup.RequestShow(nCSN);
    }
}
