/// <summary>
/// Per-level manager experience thresholds and level-up rewards.
/// </summary>
public class TFManagerExp
{
	public int nLevel;
	public ulong nNeedExp;
	public ulong nAccExp;
	public int nLevelupEnergy;
	public byte nEngergyRecharge;
	public ulong nAdditionPoint;
	public int nAdditionCash;
}
