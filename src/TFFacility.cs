/// <summary>
/// Facility definition with price, build time, a main effect, and up to two special effects held in
/// arrays of length two; SortByLevel orders facilities by level.
/// </summary>
public class TFFacility
{
	public int nID;
	public Constant.FACILITY_TYPE nFacilityType;
	public Constant.FACILITY_STADIUM_TYPE nStadiumType;
	public Constant.FACILITY_SUB_TYPE nSubType;
	public byte bFacilityLevel;
	public int nLimitFacilityID;
	public byte nLimitOverAllNeed;
	public long nPricePoint;
	public long nPriceCash;
	public long nDayForBuildingPeriodToSecond;
	public Constant.FACILITY_EFFECT nEffectID;
	public int nEffectValue;
	public string sSprite;
	public string sName;
	public int nNameStringID;
	public string sExplane;
	public int nExplaneStringID;
	public string sFunction;
	public int nFunctionStringID;
	public string sEffect;
	public int nEffectStringID;
	public string sEffectValue;
	public Constant.FACILITY_EFFECT[] nSpecialEffectID = new Constant.FACILITY_EFFECT[2];
	public int[] nSpecialEffectValue = new int[2];
	public string[] sSpecialFunction = new string[2];
	public int[] nSpecialFunctionStringID = new int[2];
	public string[] sSpecialEffect = new string[2];
	public int[] nSpecialEffectStringID = new int[2];
	public string[] sSpecialEffectValue = new string[2];

	/// <summary>
	/// Comparison for List.Sort that orders by bFacilityLevel ascending. For example, levels 3, 1,
	/// 2 sort to 1, 2, 3, and equal levels compare as equal.
	/// </summary>
	public static int SortByLevel(TFFacility a, TFFacility b)
    {
		int nSrcValue = a.bFacilityLevel;
		int nTargetValue = b.bFacilityLevel;

		return nSrcValue.CompareTo(nTargetValue);
	}
}
