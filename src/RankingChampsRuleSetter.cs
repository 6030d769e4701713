/// <summary>
/// Fills the champions league rules screen once, in Awake. It shows the rule text from the league
/// reward data, three grade prizes and five stage prizes, each scaled by the user's league level.
/// The scale is 1 + (level - 1) × 0.1, and the result is truncated to int and shown with thousand
/// separators. For example, a 50000 prize at level 3 becomes 60000 and shows as "60,000". Stage
/// prizes are read by index in the order preliminary, Top16, Top8, semi-final, final.
/// </summary>
public class RankingChampsRuleSetter : UnityEngine.MonoBehaviour
{
	public UILabel RuleLabel;

	public UILabel Grade1stLabel;
	public UILabel Grade2stLabel;
	public UILabel Grade3stLabel;

	public UILabel PreliminaryLabel;
	public UILabel Top16Label;
	public UILabel Top8Label;
	public UILabel SemiFinalLabel;
	public UILabel FinalLabel;

	public UILabel[] ArrayStepLabel;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void Awake()
	{
        UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;
		ArrayStepLabel = new UILabel[]{PreliminaryLabel, Top16Label, Top8Label, SemiFinalLabel, FinalLabel};
        TFLeagueReward reward = Singleton<TFPermanentData>.UniqueInstance.GetLeagueReward(Constant.LEAGUE_TYPE.LEAGUETYPE_CHAMPIONS);
		RuleLabel.text = reward.strDesc;
		float level = userInfo.LeagueLevel;
		int prize = (int) (reward.lGradePrize[0] * (1f + (level - 1f) * 0.1f));
		Grade1stLabel.text = prize.ToString("#,##0");
		prize = (int) (reward.lGradePrize[1] * (1f + (level - 1f) * 0.1f));
		Grade2stLabel.text = prize.ToString("#,##0");
		prize = (int) (reward.lGradePrize[2] * (1f + (level - 1f) * 0.1f));
		Grade3stLabel.text = prize.ToString("#,##0");
		for (int i = 0; i < this.ArrayStepLabel.Length; i++)
		{
			prize = (int) (reward.lStepPrize[i] * (1f + (level - 1f) * 0.1f));
			ArrayStepLabel[i].text = prize.ToString("#,##0");
		}
	}
}
