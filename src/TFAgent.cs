/// <summary>
/// Describes one scouting agent: its name comes from the string table, its event status is checked
/// through TFEventManager, and its cooldown is formatted after facility reductions.
/// </summary>
public class TFAgent
{
	// bEnable values: 0 hides the agent, FREE_ONLY lists it only while its event runs.
	public enum E_ENABLE : byte
	{
		NONE = 0,
		FREE_ONLY = 2,
	}

	public int nID;
	public byte bEnable;
	public int nNameStringID;
	public byte btQuality;
	public long nCooldown;
	public byte bScoutPlayerCount;
	public long nPricePoint = 0;
	public long nPriceCash = 0;
    public long nPriceFP = 0;
	public bool bResetAble;
	public long nResetPoint = 0;
	public long nResetCash = 0;
	public int nManagerRank;
	public int nLeagueLevel;

    public string sName { get { return StringTable.Get(nNameStringID); } }

	public bool IsEvent()
    {
		// The value 7 makes this an event agent outright; otherwise an active OpenClient event for
		// the Agent scene must name this id.
		if (bEnable == 7)
			return true;

		return Singleton<TFEventManager>.UniqueInstance.IsActiveEventOpenClientSceneID(Constant.EventOpenClientScene.Agent, nID);
    }

    public bool IsFreeAgent()
    {
		return nPriceCash == 0 && nPricePoint == 0 && nPriceFP == 0;
	}

	public string GetScoutCoolTimeString()
	{
		int nEffectValueSum = Singleton<UserManager>.UniqueInstance.TeamInfo.GetEffectValueSumFromFacility(Constant.FACILITY_EFFECT.FACILITY_EFFECT_SCOUT_REFRESH_TIME);
		float fReduceSecond = 0f;
		// nCooldown is in minutes, and the facility value cuts it by that many percent. For
		// example, 90 minutes with a value of 20 gives 5400 − 1080 = 4320 seconds, shown as
		// 01:12:00. 1500 minutes with no facility value gives 1 day plus 01:00:00.
		float fSecond = nCooldown * 60f;
		if(nEffectValueSum > 0)
			fReduceSecond = fSecond / 100f * nEffectValueSum;

		System.TimeSpan ts = new System.TimeSpan(0, 0, (int)(fSecond - fReduceSecond));

		if (ts.Days == 0)
		{
			return string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
		}
		else
		{
			string str = StringTable.Get(120064);
			if (ts.Hours == 0 && ts.Minutes == 0 && ts.Seconds == 0)
				return ts.Days + str + " ";

			return string.Format("{0} {1} {2:D2}:{3:D2}:{4:D2}", ts.Days, str, ts.Hours, ts.Minutes, ts.Seconds);
		}
	}
}
