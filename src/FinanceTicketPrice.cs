/*
 * Keeps a ticket price per league type, together with the previous spectator count and income, in
 * arrays of four indexed by Constant.LEAGUE_TYPE. DecodeFrom and EncodeInto use the same
 * interleaved order for each league (price, spectators, income), so the two must change together.
 */
using UnityEngine;
using NetworkModule;

public class FinanceTicketPrice
{
    public const int MIN_TICKET_PRICE = 1;
    public const int DEFAULT_TICKET_PRICE = 2;

    /// <summary>
    /// Four slots, one per league type; the accessors index these arrays with the enum value
    /// directly.
    /// </summary>
    public int[] aTicketPrice = new int[4];
    public int[] aLastSpectator = new int[4];
    public int[] aLastIncome = new int[4];

    public FinanceTicketPrice()
    {
        for (int i = 0; i < aTicketPrice.Length; ++i)
        {
            aTicketPrice[i] = FinanceTicketPrice.MIN_TICKET_PRICE;
            aLastSpectator[i] = 0;
            aLastIncome[i] = 0;
        }
    }

    public void DecodeFrom(InPacket iPacket)
    {
        for (int i = 0; i < aTicketPrice.Length; ++i)
        {
            aTicketPrice[i] = (int)iPacket.Decode4();
            aLastSpectator[i] = (int)iPacket.Decode4();
            aLastIncome[i] = (int)iPacket.Decode4();
        }
    }

    public void EncodeInto(OutPacket oPacket)
    {
        for (int i = 0; i < aTicketPrice.Length; ++i)
        {
            oPacket.Encode4(aTicketPrice[i]);
            oPacket.Encode4(aLastSpectator[i]);
            oPacket.Encode4(aLastIncome[i]);
        }
    }

    public int GetTicketPrice(Constant.LEAGUE_TYPE _type) { return aTicketPrice[(int)_type]; }
    public void SetTicketPrice(Constant.LEAGUE_TYPE _type, int _nPrice) { aTicketPrice[(int)_type] = _nPrice; }

    public int GetLastSpectator(Constant.LEAGUE_TYPE _type) { return aLastSpectator[(int)_type]; }
    public int GetLastIncome(Constant.LEAGUE_TYPE _type) { return aLastIncome[(int)_type]; }

    public static int GetMaxTicketPrice(int _nLeagueLevel)
    {
        // Levels below 1 are raised to 1, so the cap is at least 3; for example, league level 4
        // gives 2 + 4 = 6.
        _nLeagueLevel = Mathf.Max(1, _nLeagueLevel);
        return DEFAULT_TICKET_PRICE + _nLeagueLevel;
    }
}
