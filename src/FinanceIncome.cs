/*
 * Holds today's and season totals of cash and points, filled from a network packet.
 */
using NetworkModule;

//기존의 Finance 시스템 사용을 금지한다.
//새로이 업데이트되어 적용된 임시 예산 시스템은 FinancialSystemManager에서 관리한다.
public class FinanceIncome
{
    public int nCashToday;
    public int nCashSeason;
    public int nPointToday;
    public int nPointSeason;

    public enum E_TYPE
    {
        TV_RIGHT = 0,
        MAIN_SPONSOR,
        EQUIPMENT_SPONSOR,
        EXCHANGE_POINT,
        TRANSFER,
        TICKET_PRIZE,
        GAME_PRIZE,
        COUNT
    }

    public FinanceIncome()
    {
        nCashToday = 0;
        nCashSeason = 0;
        nPointToday = 0;
        nPointSeason = 0;
    }

    public void DecodeFrom( InPacket iPacket )
    {
        // Four 4-byte values are read in a fixed order and each is cast to int: cash today, cash
        // season, point today, point season.
        nCashToday = (int)iPacket.Decode4();
        nCashSeason = (int)iPacket.Decode4();
        nPointToday = (int)iPacket.Decode4();
        nPointSeason = (int)iPacket.Decode4();
    }

}
