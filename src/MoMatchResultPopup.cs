/*
 * Shows a finished league match's result. Show ignores any match that isn't finished, then Request
 * opens the popup, resets the views and sends CI_RequestMatchRecord for the league id, round and
 * match slot. On success the reply's record goes to the highlight, statistics, formation and
 * player-list views; on failure the popup logs and closes.
 */
using UnityEngine;

public class MoMatchResultPopup : MoFullMaskPopup<MoMatchResultPopup>
{
    #region Inspector

    [SerializeField]
    private MoTabContent firstTabContent;

    public MoBroadcastings hilight;
    public MoStatistics statisticsUpdater;

    public MoMatchResultFormation formation;
    public MoMatchRecordPlayerList playerList;
    #endregion

    private MatchRecord matchRecord;
    private SingleLeague league;

    /// <summary>
    /// Show always sets this false, and it is only passed on to the highlight view.
    /// </summary>
    private bool isPve;

    public bool IsActive { get { return gameObject.activeSelf; } }

    public void Show(SingleLeague _league)
    {
        isPve = false;

        MATCHSTATE nState = _league.eMatchState;
        if (nState != MATCHSTATE.MATCH_FINISHED)
        {
            return;
        }

        league = _league;

        Request();
    }

    public void Hide()
    {
        // Resets to the first tab so the next open starts there.
        firstTabContent.tabCtrl.isChecked = true;
        firstTabContent.MoveCenter();

        gameObject.SetActive(false);
        _OnHide();
    }

    private void Request()
    {
        gameObject.SetActive(true);
        _OnShow();
        hilight.ActivateAsPopup(isPve, league);

        statisticsUpdater.Reset();

        matchRecord = null;
        // Formation and player list build only in OnEnable, so a tab already open when the record
        // arrives stays empty until shown again.
        formation.SetMatchRecord(null);
        playerList.SetMatchRecord(null);

        Util.LoadingEffect();
        Singleton<PacketHandler>.UniqueInstance.OnMatchRecordAction = OnResponseMatchRecord;
        new PacketSender(Protocol.ECLIENTINTER.CI_RequestMatchRecord)
            .Encode4(league.nLeagueID)
            .Encode1(league.nRound)
            .Encode1(league.nMatchSlot)
            .Run();
    }

    private void OnResponseMatchRecord(bool success)
    {
        Util.DeleteLoadingEffect();

        if (success)
        {
            // Reads the record from UserManager.recordInfo, not from the callback argument.
            ShowMatchRecord(Singleton<UserManager>.UniqueInstance.recordInfo);
        }
        else
        {
            Debug.LogError("No match record");
            Hide();
        }
    }

    private void ShowMatchRecord(MatchRecord _matchRecord)
    {
        matchRecord = _matchRecord;

        hilight.SetEndMatchAsPopup(_matchRecord);

        statisticsUpdater.UpdateStatistics(matchRecord.sHomeTeamRecord.statistics, matchRecord.sAwayTeamRecord.statistics);
        formation.SetMatchRecord(matchRecord);
        playerList.SetMatchRecord(matchRecord);
    }
}
