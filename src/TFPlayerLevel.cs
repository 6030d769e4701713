/*
 * Per-level player experience and stat-point gains, one entry per score category. DecodeFrom reads
 * each category's experience and points interleaved.
 */
using NetworkModule;

public class TFPlayerLevel
{
    public ushort nLevel;
    public uint[] aExp = new uint[(int)Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_NUM];
    public ushort[] aUpPoint = new ushort[(int)Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_NUM];

    #region Network
    public void DecodeFrom(InPacket iPacket)
    {
        nLevel = iPacket.Decode2();
        for (int i = 0; i < aExp.Length; i++)
        {
            aExp[i] = iPacket.Decode4();
            aUpPoint[i] = iPacket.Decode2();
        }
    }
    #endregion

    #region getter
    // 카테고리에 따른 경험치
    public uint Exp(Constant.ESCORE_CATEGORY _category)
    {
        // An out-of-range category is logged but still used as an index, so it then throws
        // IndexOutOfRangeException.
        if (_category < Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_ATTACK || Constant.ESCORE_CATEGORY.ESCORE_CATEGORY_NUM <= _category)
            F1Logger.Logger.LogError("Invalid _category");
        return aExp[(int)_category];
    }
    #endregion
}
