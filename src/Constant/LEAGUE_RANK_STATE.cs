namespace Constant
{
    /// <summary>
    /// Last-season league rank slot with no rank (LeagueRankLastSeason.aRank, read as -1 by the
    /// sponsor unlock check).
    /// </summary>
    public enum LEAGUE_RANK_STATE
    {
        NO_RECORD = -1,
    }
}
