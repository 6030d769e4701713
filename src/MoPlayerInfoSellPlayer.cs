/*
 * Controls the sell and trade buttons shown for a player inside the info panel. SetSellButtons
 * stores the player and shows the sell button only for owned players. OnActiveUpButtons runs a
 * chain of release checks before toggling the trade choices. The two select handlers record the
 * chosen trade mode and the player on the quick menu manager, then request a change to the "Trade"
 * scene.
 */
using UnityEngine;
    
public class MoPlayerInfoSellPlayer : MonoBehaviour {

    [SerializeField]
    private GameObject goSellButton;
    [SerializeField]
    private GameObject goUpButtons;

    /// <summary>
    /// This is set by SetSellButtons, which has to run before the button handlers because they all
    /// read it.
    /// </summary>
    private PlayerInfo pInfo;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetSellButtons(bool _isMyPlayer, PlayerInfo _pInfo) {
        pInfo = _pInfo;
        goSellButton.SetActive(_isMyPlayer);
    }

    void OnActiveUpButtons()
    {
        // NOTE: 거래 예약중인 선수라면 return
        if (pInfo.ePlayerLock == PlayerInfo.E_LOCK_TYPE.MARKET)
            return;

        if (pInfo.eUntradeableType == PlayerInfo.E_UNTRADEABLE_TYPE.START)
        {
            Util.AddMessageBox(ErrorCode.E_TYPE.MARKET_UNTRADEABLE_START_PLAYER);
            return;
        }
        UserInfo myPlayer = Singleton<UserManager>.UniqueInstance.UserInfo;
        TeamInfo userTeam = Singleton<UserManager>.UniqueInstance.TeamInfo;
        // The player has to exist in the user's team to be released.
        PlayerInfo releaseTarget = userTeam.GetPlayerBySrl(pInfo.nPlayerSrl);
        if (releaseTarget == null)
        {
            Util.AddMessageBox("This player is not correct. unknown serial.", MessageBox.TYPE.OK);
            F1Logger.Logger.LogWarning("Release can be done for user players");
            return;
        }

        //선발이냐?
        if (userTeam.m_aFormation[myPlayer.nCurrentFormationNum].m_anAutoSubOrderPlayerSrl[0] == pInfo.nPlayerSrl)
        {
            Util.AddMessageBox(260005, MessageBox.TYPE.OK);
            return;
        }
        int teamCnt = userTeam.GetPlayerCount();
        // A team of 18 or fewer players returns silently, without a message.
        if (teamCnt <= 18)
            return;
        //예약이냐?
        int releaseTargetPos = userTeam.m_aFormation[myPlayer.nCurrentFormationNum].GetPlayerPosBySrl(pInfo.nPlayerSrl);
        // Positions compare the current formation with the original one. If both are -1, the
        // checks pass; if only the current one is -1, release is refused. Otherwise a current
        // position from 0 to 32 refuses release, and 33 or more passes.
        int originReleaseTargetPos = userTeam.m_aOriginFormation[myPlayer.nCurrentFormationNum].GetPlayerPosBySrl(pInfo.nPlayerSrl);
        //내려가는 선수인데, 같은 선수를 두명 쓰면 안됨.
        if (releaseTargetPos == -1 && releaseTargetPos != originReleaseTargetPos)
        {
            Util.AddMessageBox(260006, MessageBox.TYPE.OK);
            return;
        }
        //예약 선수는 방출할 수 없습니다. - 이미 방출(예약)해서 내려간 건 제외
        if (releaseTargetPos == -1 && releaseTargetPos == originReleaseTargetPos)
        {
        }
        else if (releaseTargetPos < 33)
        {//선수가 방출 대상에 포함
            Util.AddMessageBox(260007, MessageBox.TYPE.OK);
            return;
        }

        if (Singleton<UserManager>.UniqueInstance.UserInfo.ManagerLevel < MarketManager.MARKET_MINIMUM_USER_LEVEL)
        {
            Util.AddMessageBox(ErrorCode.E_TYPE.MARKET_NOT_ENOUGH_USER_LEVEL);
            return;
        }

        // Each successful press flips the trade buttons' visibility.
        goUpButtons.SetActive(!goUpButtons.activeSelf);
    }

    void OnSelectAuction() {
        // Trade mode 1 is recorded for the auction choice.
        MonoSingleton<QuickMenuManager>.UniqueInstance.nQuickTradeScene = 1;
        MonoSingleton<QuickMenuManager>.UniqueInstance.pQuickPlayerInfo = pInfo;
        UtilObject.UniqueInstance.CheckChangeInformation("Trade");
    }

    void OnSelectTradeMarket() {
        // Trade mode 2 is recorded for the trade market choice.
        MonoSingleton<QuickMenuManager>.UniqueInstance.nQuickTradeScene = 2;
        MonoSingleton<QuickMenuManager>.UniqueInstance.pQuickPlayerInfo = pInfo;
        UtilObject.UniqueInstance.CheckChangeInformation("Trade");
    }
}
