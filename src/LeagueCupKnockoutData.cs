/*
 * Fills one knockout tie panel in the cup bracket from up to two leg results, and lets the player
 * open manager info or a leg's match record from that panel. A controller calls ClearData, then
 * UpdateData with the first leg and the reversed-fixture second leg (or null). UpdateData shows
 * names, emblems and per-leg scores, tints the local player's team yellow, picks result-button
 * sprites from that player's side, and draws the win line once both legs are finished. It keeps
 * both teams' CSNs and each leg's league, round and slot, so the Open methods can send requests
 * later without the leg objects.
 */
using UnityEngine;

public class LeagueCupKnockoutData : MonoBehaviour
{
    public UILabel AwayNameLabel;
    public UILabel HomeNameLabel;
    public UILabel AwayScoreLabel1;
    public UILabel HomeScoreLabel1;
    public UILabel AwayScoreLabel2;
    public UILabel HomeScoreLabel2;
    public UISprite UpWinLineSprite;
    public UISprite DownWinLineSprite;
    public UIImageButton Result1Button;
    public UIImageButton Result2Button;
    public UISprite Result1ButtonBack;
    public UISprite Result2ButtonBack;
    public UILabel WinPlayerNameAtNextGame;
    public UISprite spriteEmblemAway;
    public UISprite spriteEmblemHome;

    /// <summary>
    /// Set by UpdateData from the first leg's home and away users and passed on by
    /// OpenHomeManagerInfo and OpenAwayManagerInfo; both are 0 until UpdateData runs.
    /// </summary>
    int nHomeCSN;
    int nAwayCSN;

    /// <summary>
    /// Key for the first leg's match-record request. A league ID of 0, the default before
    /// UpdateData, makes OpenRound1MatchRecord log and return.
    /// </summary>
    uint nLeagueID1;
    byte nRound1;
    byte nMatchSlot1;

    /// <summary>
    /// Second-leg key, written only when UpdateData receives a non-null second leg.
    /// </summary>
    uint nLeagueID2;
    byte nRound2;
    byte nMatchSlot2;

    /// <summary>
    /// UpdateData copies eMatchState1 on each call, but writes eMatchState2 only for a finished
    /// second leg; each one gates its OpenRound…MatchRecord method.
    /// </summary>
    MATCHSTATE eMatchState1;
    MATCHSTATE eMatchState2;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Returns the panel to its empty look: win lines and emblems hidden, names and scores blank,
    /// name colours white, and both result buttons on the neutral knockout_non sprites. The
    /// second-leg labels, the second button and the win lines may be unassigned and are skipped;
    /// the first-leg widgets and emblems must be set. WinPlayerNameAtNextGame is not touched here.
    /// </summary>
    public void ClearData()
    {
        if (UpWinLineSprite != null && DownWinLineSprite != null)
        {
            UpWinLineSprite.gameObject.SetActive(false);
            DownWinLineSprite.gameObject.SetActive(false);
        }

        AwayNameLabel.text = string.Empty;
        HomeNameLabel.text = string.Empty;
        AwayScoreLabel1.text = string.Empty;

        if (AwayScoreLabel2 != null)
        {
            AwayScoreLabel2.text = string.Empty;
        }

        HomeScoreLabel1.text = string.Empty;

        if (HomeScoreLabel2 != null)
        {
            HomeScoreLabel2.text = string.Empty;
        }

        HomeNameLabel.color = new Color(1f, 1f, 1f);
        AwayNameLabel.color = new Color(1f, 1f, 1f);

        // Tooltip ID for an empty panel; UpdateData replaces it with 91000164 once a tie is shown.
        int nStringID = 91000165;

        if (Result1Button != null)
        {
            Result1Button.normalSprite = "knockout_non";
            Result1Button.hoverSprite = "knockout_over";
            Result1Button.pressedSprite = "knockout_non";
            Result1ButtonBack.spriteName = "knockout_non";
            // DontRequireReceiver lets the call pass quietly when no component on the button
            // handles SetTooltipStringID.
            Result1Button.SendMessage("SetTooltipStringID", nStringID, SendMessageOptions.DontRequireReceiver);
        }
        if (Result2Button != null)
        {
            Result2Button.normalSprite = "knockout_non";
            Result2Button.hoverSprite = "knockout_over";
            Result2Button.pressedSprite = "knockout_non";
            Result2ButtonBack.spriteName = "knockout_non";
            Result2Button.SendMessage("SetTooltipStringID", nStringID, SendMessageOptions.DontRequireReceiver);
        }
        spriteEmblemAway.gameObject.SetActive(false);
        spriteEmblemHome.gameObject.SetActive(false);
    }

    /// <summary>
    /// result1 is the first leg and must not be null, because its users are read right away.
    /// result2 is the return leg with home and away swapped, or null when no pair was found. The
    /// away row shows result1's away team and the home row shows its home team in both legs. Win
    /// lines are only ever switched on here, so run ClearData first to drop a line left from a
    /// previous tie.
    /// </summary>
    public void UpdateData(SingleLeague result1, SingleLeague result2)
    {
        string AwayName = result1.awayUser.strTeamName;
        string HomeName = result1.homeUser.strTeamName;

        // The local names are crossed with the goal fields: nHomeScore1 holds result1's away goals
        // and nAwayScore1 its home goals, which is why nHomeScore1 goes to AwayScoreLabel1. For
        // example, home 2, away 1 gives nHomeScore1 = 1 and nAwayScore1 = 2.
        int nHomeScore1 = result1.nAwayGoal;
        int nAwayScore1 = result1.nHomeGoal;

        spriteEmblemAway.gameObject.SetActive(true);
        spriteEmblemHome.gameObject.SetActive(true);
        // The sprite name wraps the shop's icon name for the team's emblem ID, so an icon name X
        // becomes emblemX_ss.
        spriteEmblemAway.spriteName = string.Format("emblem{0}_ss", 
            Singleton<ShopManager>.UniqueInstance.GetJerseyIconName(global::ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM, (int)result1.awayUser.nTeamEmblem));
        spriteEmblemHome.spriteName = string.Format("emblem{0}_ss",
            Singleton<ShopManager>.UniqueInstance.GetJerseyIconName(global::ShopUIController.E_TAB_TYPE_DETAIL.EMBLEM, (int)result1.homeUser.nTeamEmblem));

        // Both stay 0 when result2 is null. They are shown or compared only when a finished second
        // leg exists.
        int nHomeScore2 = 0;
        int nAwayScore2 = 0;

        if (result2 != null)
        {
            // result2's home side is result1's away team. So nAwayScore2 (result2's home goals) is
            // the away-row team's second-leg goals, and nHomeScore2 (result2's away goals) is the
            // home-row team's.
            nAwayScore2 = result2.nHomeGoal;
            nHomeScore2 = result2.nAwayGoal;

            nLeagueID2 = result2.nLeagueID;
            nRound2    = result2.nRound;
            nMatchSlot2= result2.nMatchSlot;
        }

        nHomeCSN = result1.homeUser.nCSN;
        nAwayCSN = result1.awayUser.nCSN;

        nLeagueID1 = result1.nLeagueID;
        nRound1 = result1.nRound;
        nMatchSlot1 = result1.nMatchSlot;

        AwayNameLabel.text = AwayName;
        HomeNameLabel.text = HomeName;
        eMatchState1 = result1.eMatchState;

        // Scores and the record button come alive only for a finished first leg; any other state
        // hides both first-leg score labels and disables Result1Button.
        if (result1 != null && result1.eMatchState == MATCHSTATE.MATCH_FINISHED)
        {
            Result1Button.enabled = true;
            AwayScoreLabel1.gameObject.SetActive(true);
            HomeScoreLabel1.gameObject.SetActive(true);

            // Concatenating with string.Empty turns the int into its decimal text.
            AwayScoreLabel1.text = string.Empty + nHomeScore1;
            HomeScoreLabel1.text = string.Empty + nAwayScore1;
        }
        else
        {
            Result1Button.enabled = false;

            AwayScoreLabel1.gameObject.SetActive(false);
            HomeScoreLabel1.gameObject.SetActive(false);
        }

        // The second-leg widgets follow the same rule, each null-checked so that a panel built
        // without them still works.
        if (result2 != null && result2.eMatchState == MATCHSTATE.MATCH_FINISHED)
        {
            eMatchState2 = result2.eMatchState;

            if (Result2Button != null)
            {
                Result2Button.enabled = true;
            }

            if (AwayScoreLabel2 != null)
            {
                AwayScoreLabel2.gameObject.SetActive(true);
                AwayScoreLabel2.text = string.Empty + nAwayScore2;
            }
            if (HomeScoreLabel2 != null)
            {
                HomeScoreLabel2.gameObject.SetActive(true);
                HomeScoreLabel2.text = string.Empty + nHomeScore2;
            }
        }
        else
        {
            if (Result2Button != null)
            {
                Result2Button.enabled = false;
            }

            if (AwayScoreLabel2 != null)
            {
                AwayScoreLabel2.gameObject.SetActive(false);
            }

            if (HomeScoreLabel2 != null)
            {
                HomeScoreLabel2.gameObject.SetActive(false);
            }
        }

        // Tooltip ID for a shown tie, sent to Result1Button in each of the three branches below.
        int nStringID = 91000164;

        // The local player is matched by team name, checking the home side first. A match colours
        // that name yellow and picks result sprites from the player's side; a tie involving
        // neither team gets neutral sprites.
        UserInfo info = Singleton<UserManager>.UniqueInstance.UserInfo;
        if (info.StrTeamName == HomeName)
        {
            HomeNameLabel.color = new Color(1, 1, 0);

            Result1Button.SendMessage("SetTooltipStringID", nStringID, SendMessageOptions.DontRequireReceiver);

            // knockout_2_* sprites mean the player is the home team. Leg 1 is a win when
            // nAwayScore1 (home goals) beats nHomeScore1; for example, 3–1 gives knockout_2_win.
            if (result1.eMatchState == MATCHSTATE.MATCH_FINISHED)
            {
                if(nAwayScore1 > nHomeScore1)
                {
                    Result1Button.normalSprite = "knockout_2_win";
                    Result1Button.hoverSprite = "knockout_2_win_over";
                    Result1Button.pressedSprite = "knockout_2_win_down";
                    Result1ButtonBack.spriteName = "knockout_2_win";
                }
                else if (nAwayScore1 < nHomeScore1)
                {
                    Result1Button.normalSprite = "knockout_2_lose";
                    Result1Button.hoverSprite = "knockout_2_lose_over";
                    Result1Button.pressedSprite = "knockout_2_lose_down";
                    Result1ButtonBack.spriteName = "knockout_2_lose";
                }else
                {
                    Result1Button.normalSprite = "knockout_2_draw";
                    Result1Button.hoverSprite = "knockout_2_draw_over";
                    Result1Button.pressedSprite = "knockout_2_draw_down";
                    Result1ButtonBack.spriteName = "knockout_2_draw";
                }
            }else
            {
                Result1Button.normalSprite = "knockout_non";
                Result1Button.hoverSprite = "knockout_over";
                Result1Button.pressedSprite = "knockout_non";
                Result1ButtonBack.spriteName = "knockout_non";
            }

            if (Result2Button != null)
            {
                Result2Button.SendMessage("SetTooltipStringID", nStringID, SendMessageOptions.DontRequireReceiver);

                // A missing second leg is shown as not played.
                if (result2 != null && result2.eMatchState == MATCHSTATE.MATCH_FINISHED)
                {
                    // In leg 2 the home-row player's goals are nHomeScore2 (result2's away goals).
                    // For example, result2 home 0, away 2 gives nHomeScore2 = 2 against
                    // nAwayScore2 = 0, which is a win.
                    if (nHomeScore2 > nAwayScore2)
                    {
                        Result2Button.normalSprite = "knockout_2_win";
                        Result2Button.hoverSprite = "knockout_2_win_over";
                        Result2Button.pressedSprite = "knockout_2_win_down";
                        Result2ButtonBack.spriteName = "knockout_2_win";
                    }
                    else if (nHomeScore2 < nAwayScore2)
                    {
                        Result2Button.normalSprite = "knockout_2_lose";
                        Result2Button.hoverSprite = "knockout_2_lose_over";
                        Result2Button.pressedSprite = "knockout_2_lose_down";
                        Result2ButtonBack.spriteName = "knockout_2_lose";
                    }else
                    {
                        Result2Button.normalSprite = "knockout_2_draw";
                        Result2Button.hoverSprite = "knockout_2_draw_over";
                        Result2Button.pressedSprite = "knockout_2_draw_down";
                        Result2ButtonBack.spriteName = "knockout_2_draw";
                    }
                }else
                {
                    Result2Button.normalSprite = "knockout_non";
                    Result2Button.hoverSprite = "knockout_over";
                    Result2Button.pressedSprite = "knockout_non";
                    Result2ButtonBack.spriteName = "knockout_non";
                }
            }
        }
        else if (info.StrTeamName == AwayName)
        {
            AwayNameLabel.color = new Color(1, 1, 0);

            Result1Button.SendMessage("SetTooltipStringID", nStringID, SendMessageOptions.DontRequireReceiver);

            if (result1.eMatchState == MATCHSTATE.MATCH_FINISHED)
            {
                if (nAwayScore1 < nHomeScore1)
                {
                    Result1Button.normalSprite = "knockout_1_win";
                    Result1Button.hoverSprite = "knockout_1_win_over";
                    Result1Button.pressedSprite = "knockout_1_win_down";
                    Result1ButtonBack.spriteName = "knockout_1_win";
                }
                else if (nAwayScore1 > nHomeScore1)
                {
                    Result1Button.normalSprite = "knockout_1_lose";
                    Result1Button.hoverSprite = "knockout_1_lose_over";
                    Result1Button.pressedSprite = "knockout_1_lose_down";
                    Result1ButtonBack.spriteName = "knockout_1_lose";
                }else
                {
                    Result1Button.normalSprite = "knockout_1_draw";
                    Result1Button.hoverSprite = "knockout_1_draw_over";
                    Result1Button.pressedSprite = "knockout_1_draw_down";
                    Result1ButtonBack.spriteName = "knockout_1_draw";
                }
            }else
            {
                Result1Button.normalSprite = "knockout_non";
                Result1Button.hoverSprite = "knockout_over";
                Result1Button.pressedSprite = "knockout_non";
                Result1ButtonBack.spriteName = "knockout_non";
            }

            if (Result2Button != null)
            {
                Result2Button.SendMessage("SetTooltipStringID", nStringID, SendMessageOptions.DontRequireReceiver);

                if (result2 != null && result2.eMatchState == MATCHSTATE.MATCH_FINISHED)
                {
                    if (nHomeScore2 < nAwayScore2)
                    {
                        Result2Button.normalSprite = "knockout_1_win";
                        Result2Button.hoverSprite = "knockout_1_win_over";
                        Result2Button.pressedSprite = "knockout_1_win_down";
                        Result2ButtonBack.spriteName = "knockout_1_win";
                    }
                    else if (nHomeScore2 > nAwayScore2)
                    {
                        Result2Button.normalSprite = "knockout_1_lose";
                        Result2Button.hoverSprite = "knockout_1_lose_over";
                        Result2Button.pressedSprite = "knockout_1_lose_down";
                        Result2ButtonBack.spriteName = "knockout_1_lose";
                    }else
                    {
                        Result2Button.normalSprite = "knockout_1_draw";
                        Result2Button.hoverSprite = "knockout_1_draw_over";
                        Result2Button.pressedSprite = "knockout_1_draw_down";
                        Result2ButtonBack.spriteName = "knockout_1_draw";
                    }
                }else
                {
                    Result2Button.normalSprite = "knockout_non";
                    Result2Button.hoverSprite = "knockout_over";
                    Result2Button.pressedSprite = "knockout_non";
                    Result2ButtonBack.spriteName = "knockout_non";
                }
            }
        }else
        {
            // When the player is in neither team, the tooltip is still set and both buttons stay
            // neutral whatever the results.
            Result1Button.SendMessage("SetTooltipStringID", nStringID, SendMessageOptions.DontRequireReceiver);
            Result1Button.normalSprite = "knockout_non";
            Result1Button.hoverSprite = "knockout_over";
            Result1Button.pressedSprite = "knockout_non";
            Result1ButtonBack.spriteName = "knockout_non";

            if (Result2Button != null)
            {
                Result2Button.SendMessage("SetTooltipStringID", nStringID, SendMessageOptions.DontRequireReceiver);
                Result2Button.normalSprite = "knockout_non";
                Result2Button.hoverSprite = "knockout_over";
                Result2Button.pressedSprite = "knockout_non";
                Result2ButtonBack.spriteName = "knockout_non";
            }
        }

        // 승리 라인 그리기..
        if (UpWinLineSprite != null && DownWinLineSprite != null && result1 != null)
        {
            // A line is drawn only when both legs are finished, so a tie without a second leg
            // never gets one.
            if (result1.eMatchState == MATCHSTATE.MATCH_FINISHED)
            {
                if (result2 != null && result2.eMatchState == MATCHSTATE.MATCH_FINISHED)
                {
                    // The left side is the away-row team's aggregate (result1 away goals + result2
                    // home goals); the right side is the home-row team's. For example, result1 1–2
                    // then result2 1–1 gives away 2+1=3 and home 1+1=2, so the Up line and
                    // AwayName.
                    if (nHomeScore1 + nAwayScore2 > nAwayScore1 + nHomeScore2)
                    {
                        UpWinLineSprite.gameObject.SetActive(true);
                        DownWinLineSprite.gameObject.SetActive(false);
                        if (WinPlayerNameAtNextGame != null)
                        {
                            WinPlayerNameAtNextGame.text = AwayName;
                        }
                    }
                    else if (nHomeScore1 + nAwayScore2 == nAwayScore1 + nHomeScore2)
                    {
                        UpWinLineSprite.gameObject.SetActive(true);
                        DownWinLineSprite.gameObject.SetActive(false);
                        if (WinPlayerNameAtNextGame != null)
                        {
                            WinPlayerNameAtNextGame.text = AwayName;
                        }
                    }
                    else
                    {
                        UpWinLineSprite.gameObject.SetActive(false);
                        DownWinLineSprite.gameObject.SetActive(true);
                        if (WinPlayerNameAtNextGame != null)
                        {
                            WinPlayerNameAtNextGame.text = HomeName;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// SendMessage with default options needs a receiver for SendMgrInfoPacket on this GameObject,
    /// otherwise Unity logs an error. The CSN sent is 0 before UpdateData.
    /// </summary>
    public void OpenAwayManagerInfo()
    {
        gameObject.SendMessage("SendMgrInfoPacket", nAwayCSN);
    }

    public void OpenHomeManagerInfo()
    {
        gameObject.SendMessage("SendMgrInfoPacket", nHomeCSN);
    }

    /// <summary>
    /// Requests the first leg's match record from the server, and only after a finished leg has
    /// been loaded.
    /// </summary>
    public void OpenRound1MatchRecord()
    {
        if (nLeagueID1 == 0)
        {
            Debug.Log("LeagueID is 0");
            return;
        }

        if (eMatchState1 != MATCHSTATE.MATCH_FINISHED)
            return;

        // The payload is the league ID (4 bytes), then the round (1 byte), then the match slot (1
        // byte), in that order.
        NetworkModule.OutPacket out_packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_RequestMatchRecord);
        out_packet.Encode4(nLeagueID1);
        out_packet.Encode1(nRound1);
        out_packet.Encode1(nMatchSlot1);

        // The record callback is assigned before the packet goes out, so it is ready before any
        // reply can come back.
        Singleton<PacketHandler>.UniqueInstance.OnMatchRecordAction = UtilObject.UniqueInstance.OnMatchRecordAction;
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(out_packet, Protocol.EINTERCLIENT.NUM_IC);
    }

    /// <summary>
    /// Sends the same request for the second leg, using the key and state saved from a finished
    /// result2.
    /// </summary>
    public void OpenRound2MatchRecord()
    {
        if (nLeagueID2 == 0)
        {
            Debug.Log("LeagueID is 0");
            return;
        }

        if (eMatchState2 != MATCHSTATE.MATCH_FINISHED)
            return;

        NetworkModule.OutPacket out_packet = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_RequestMatchRecord);
        out_packet.Encode4(nLeagueID2);
        out_packet.Encode1(nRound2);
        out_packet.Encode1(nMatchSlot2);

        Singleton<PacketHandler>.UniqueInstance.OnMatchRecordAction = UtilObject.UniqueInstance.OnMatchRecordAction;
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(out_packet, Protocol.EINTERCLIENT.NUM_IC);
    }
}
