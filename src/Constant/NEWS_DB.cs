namespace Constant
{
    /// <summary>
    /// Markers of the news table (tfdata news): the conversion and sequence columns hold DB_NONE
    /// or entries "(index,type)" joined by '#', where type is one of DB_CONV; a DB_TRADE
    /// conversion turns a trade kind number into its News_TradeString word.
    /// </summary>
    public static class NEWS_DB
    {
        public const string DB_NONE = "0";

        public static class DB_CONV
        {
            public const string DB_STRING = "STRING";
            public const string DB_PLAYER = "PLAYER";
            public const string DB_POSITION = "POSITION";
            public const string DB_TRADE = "TRADE";
            public const string DB_FACILITY = "FACILITY";
            public const string DB_FINANCE = "FINANCE";
        }

        public static class DB_TRADE
        {
            public const int AUCTION = 1;
            public const int MARKET = 2;
            public const int SCOUT = 3;
            public const int YOUTH = 4;
        }

        public static class News_TradeString
        {
            public const string AUCTION = "Auction";
            public const string MARKET = "Market";
            public const string SCOUT = "Scout";
            public const string YOUTH = "Youth";
        }
    }
}
