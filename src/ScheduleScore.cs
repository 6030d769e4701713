/*
 * Displays one match result row. SetScoreInfo writes the goals and picks button sprites: win, draw
 * or lose when the local user played in the match, neutral ones otherwise. It also stores the
 * match's league, round and slot so that SendRequestMatchRecord can later ask the server for that
 * match's record.
 */
using UnityEngine;

public class ScheduleScore : MonoBehaviour {
    public UILabel labelScoreL;
    public UILabel labelScoreR;
    public UILabel labelColon;

    public UILabel labelPKScoreL;
    public UILabel labelPKScoreR;

    public UIImageButton imgScoreButton;

    /// <summary>
    /// These three values are copied in SetScoreInfo and are the only data SendRequestMatchRecord
    /// sends.
    /// </summary>
    public uint nLeagueID;
    public byte nRound;
    public byte nMatchSlot;

    void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetScoreInfo(SingleLeague league)
    {
        UserInfo info = Singleton<UserManager>.UniqueInstance.UserInfo;
        labelScoreL.text = league.nHomeGoal.ToString();
        labelColon.text = ":";
        labelScoreR.text = league.nAwayGoal.ToString();

        nLeagueID = league.nLeagueID;
        nRound = league.nRound;
        nMatchSlot = league.nMatchSlot;

        if (league.homeUser.nCSN == info.CSN || league.awayUser.nCSN == info.CSN)
        {
            // The flag passed is true when the local user is the home side and false when they are
            // the away side.
            SingleLeague.E_RESULT nResult = league.GetResult(league.homeUser.nCSN == info.CSN);

            if (nResult == SingleLeague.E_RESULT.WIN)
            {
                SetWinImage();
            }
            else if (nResult == SingleLeague.E_RESULT.DRAW)
            {
                SetDrawImage();
            }
            else
            {
                SetLoseImage();
            }
        }
        else
        {
            imgScoreButton.normalSprite = "pvp_list_score1";
            imgScoreButton.hoverSprite = "pvp_list_score1_r";
            imgScoreButton.pressedSprite = "pvp_list_score1_c";
        }

        // The penalty labels are switched on only when either side has a nonzero penalty score;
        // this method never switches them off.
        if (league.nHomePKGoal != 0 || league.nAwayPKGoal != 0)
        {
            labelPKScoreL.gameObject.SetActive(true);
            labelPKScoreR.gameObject.SetActive(true);
            labelPKScoreL.text = "(" + league.nHomePKGoal + ")";
            labelPKScoreR.text = "(" + league.nAwayPKGoal + ")";
        }

        // Applies the sprite names chosen by whichever branch ran above.
        imgScoreButton.UpdateImage();
    }

    void SetWinImage()
    {
        imgScoreButton.normalSprite = "pvp_list_score_w";
        imgScoreButton.hoverSprite = "pvp_list_score_w_r";
        imgScoreButton.pressedSprite = "pvp_list_score_w_c";
    }

    void SetLoseImage()
    {
        imgScoreButton.normalSprite = "pvp_list_score_l";
        imgScoreButton.hoverSprite = "pvp_list_score_l_r";
        imgScoreButton.pressedSprite = "pvp_list_score_l_c";
    }

    void SetDrawImage()
    {
        imgScoreButton.normalSprite = "pvp_list_score_d";
        imgScoreButton.hoverSprite = "pvp_list_score_d_r";
        imgScoreButton.pressedSprite = "pvp_list_score_d_c";
    }

    public void SendRequestMatchRecord()
    {
        // The payload is the league ID as four bytes, then round and slot as one byte each.
        NetworkModule.OutPacket kPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_RequestMatchRecord);
        kPacket.Encode4(nLeagueID);
        kPacket.Encode1(nRound);
        kPacket.Encode1(nMatchSlot);
        // The match-record callback is assigned before sending, so it is already in place when the
        // reply is handled.
        Singleton<PacketHandler>.UniqueInstance.OnMatchRecordAction = UtilObject.UniqueInstance.OnMatchRecordAction;
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(kPacket, Protocol.EINTERCLIENT.NUM_IC);
    }
}
