/// <summary>
/// Formation and team-order definitions; the fixed-size arrays in TFFormation take their lengths
/// from FormationEnum.
/// </summary>
public class TFFormation
{
	public enum FormationEnum
	{
		MAX_OPP_COUNT = 2,
		MAX_POSITION_COUNT = 24
	}

	public int nFormationID;
	public string strDesc;	
	public int nDescStringID;
	public string strName;
	public byte bOffenceCost;
	public byte bMiddleCost;
	public byte bDefenseCost;
	/// <summary>
	/// Sized for two opposing formations; the entries stay null until filled.
	/// </summary>
	public FFOppFormation[] aOppFormation = new FFOppFormation[(int)FormationEnum.MAX_OPP_COUNT];
	/// <summary>
	/// One byte per position slot, 24 in all.
	/// </summary>
	public byte[] baEnablePosition = new byte[(int)FormationEnum.MAX_POSITION_COUNT];
}

public class TFOrder
{
	public int nOrderID;
	public ushort nKind;
	public int nEffectID;
	public string strEffectImage;
	public string strStatusDesc;
	public string strDesc;
	public int nStatusStringID;
}
