/*
 * Auction and trade market types; NUM, which is 2, counts the members before it.
 */
namespace market
{
    public enum E_TYPE
    {
        AUCTION = 0,
        TRADE = 1,
        NUM = 2
    }
}
