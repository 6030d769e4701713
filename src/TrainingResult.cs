// 훈련 결가 TrainingResult
public class TrainingResult
{
    /// <summary>
    /// NUM is not a result level; it equals the count of the four levels above it.
    /// </summary>
    public enum E_LEVEL		: int
	{
        NORMAL			= 0,
        GOOD_JOB		= 1,
        VERY_GOOD      	= 2,
        FANTASTIC       = 3,
        NUM        		= 4
	};
        	
	public E_LEVEL 	eLevel;
	private int		nProb;	// 성공 확률
	private int		nBonus;	// 결과 보너스 경험치
	
	/// <summary>
	/// Reads three 4-byte values in a fixed order (level, then success chance, then bonus
	/// experience), so the order must match the packet layout.
	/// </summary>
	public void	DecodeFrom( NetworkModule.InPacket iPacket )
	{
		eLevel = (E_LEVEL) iPacket.Decode4();
		nProb = (int) iPacket.Decode4();
		nBonus = (int) iPacket.Decode4();	
	}
}
