/*
 * Drives one scout-agent row: the name, quality gauge, player count, FP marker and event badge.
 * E_STATE switches the row between a start panel and a cooldown panel. UpdateUI reads the static
 * agent data and the team's saved agent entry, picks COOLTIME when the saved cooldown end is later
 * than server time, and passes the agent ID to both child setters. The cooldown child polls
 * eCurState every frame. It calls CoolTimeZero when the timer ends. In RESET it fills its gauge
 * and then calls ResetGagueFull, whose reset effect calls EndResetEffect to return the row to
 * NORMAL. Start and reset clicks check currency and then send CI_AgentStart or
 * CI_AgentCooldownReset.
 */
using UnityEngine;

public class ScoutAgent_Setter : MonoBehaviour {

    [HideInInspector] public TFAgent agentData;
    /// <summary>
    /// The user's saved entry for this agent. It is null when the team list has no entry, and that
    /// case is treated as not cooling down.
    /// </summary>
    CAgent agentSavedData;

    public UILabel labelAgentName;
    public UISprite spriteQualityGage;
    public UILabel labelPlayerNumber;
    public UISprite spriteBackground;

    public ScoutAgent_SetterStart startSetter;
    public ScoutAgent_SetterCoolTime coolTimeSetter;

    public GameObject objectEvent;

    public UISprite spriteFPSubject;

    public UILabel[] labelStatic;

    /// <summary>
    /// Read every frame by ScoutAgent_SetterCoolTime to decide whether to track the cooldown or
    /// fill the reset gauge.
    /// </summary>
    [HideInInspector] public E_STATE eCurState = E_STATE.NONE;

    public enum E_STATE
    {
        NONE,
        NORMAL,
        COOLTIME,
        /// <summary>
        /// Set by CoolTimeReset. ChangeBg treats RESET like NORMAL, while the cooldown child uses
        /// it to fill the gauge.
        /// </summary>
        RESET,
    }

    /// <summary>
    /// Called by the cooldown child once the cooldown end time is not later than server time.
    /// </summary>
    public void CoolTimeZero()
    {
        startSetter.gameObject.SetActive(true);
        coolTimeSetter.gameObject.SetActive(false);
        eCurState = E_STATE.NORMAL;
        ChangeBg(eCurState);
    }

    /// <summary>
    /// Tints this row's static labels and both child panels so the text matches the current
    /// background.
    /// </summary>
    public void SetTextColorByBG(Color color)
    {
        for(int i = 0; i < labelStatic.Length; i++)
        {
            labelStatic[i].color = color;
        }
        startSetter.SetTextColorByBG(color);
        coolTimeSetter.SetTextColorByBG(color);
    }

    void UpdateUI_Quality()
    {
    }

    public void UpdateUI(int nAgentID)
    {
        TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
        agentSavedData = teamInfo.m_lAgentList.Find(item => item.m_nAgentID == nAgentID);
        agentData = Singleton<TFPermanentData>.UniqueInstance.GetAgent(nAgentID);

        labelAgentName.text = agentData.sName;

        // For example, a quality of 3 gives the sprite "scoutquality3".
        string strQuality = "scoutquality" + agentData.btQuality;
        spriteQualityGage.spriteName = strQuality;

        labelPlayerNumber.text = agentData.bScoutPlayerCount + string.Empty;

        // Agents with an FP price show the FP marker and place the name at x = -85 instead of
        // -105, leaving room for the marker.
        if (agentData.nPriceFP > 0)
        {
            Vector3 v3 = labelAgentName.transform.localPosition;
            v3.x = -85;
            labelAgentName.transform.localPosition = v3;
            spriteFPSubject.gameObject.SetActive(true);
        }
        else
        {
            Vector3 v3 = labelAgentName.transform.localPosition;
            v3.x = -105;
            labelAgentName.transform.localPosition = v3;
            spriteFPSubject.gameObject.SetActive(false);
        }

        // A missing saved entry or an expired cooldown both lead to NORMAL.
        if (agentSavedData != null && agentSavedData.m_cooldownDateTime > ServerTimer.Now)
        {
            eCurState = E_STATE.COOLTIME;
            ChangeBg(eCurState);
        }
        else
        {
            eCurState = E_STATE.NORMAL;
            ChangeBg(eCurState);
        }

        if (agentData.IsEvent() == true)
        {
            objectEvent.SetActive(true);
        }
        else
        {
            objectEvent.SetActive(false);
        }

        // The child panels are refreshed after the state and background are set.
        startSetter.UpdateUI(nAgentID);
        coolTimeSetter.UpdateUI(nAgentID);
    }

    /// <summary>
    /// NORMAL and RESET show the start panel, with the background and text color chosen by whether
    /// the agent has an FP price. COOLTIME shows the cooldown panel with one of two backgrounds
    /// chosen by bResetAble, both using gray text. NONE changes nothing.
    /// </summary>
    void ChangeBg(E_STATE _eState)
    {
        if (_eState == E_STATE.NORMAL || _eState == E_STATE.RESET)
        {
            startSetter.gameObject.SetActive(true);
            coolTimeSetter.gameObject.SetActive(false);

            if (agentData.nPriceFP > 0)
            {
                spriteBackground.spriteName = "agent_bg2";
                SetTextColorByBG(Util.Color24(135, 175, 135));
            }
            else
            {
                spriteBackground.spriteName = "agent_bg1";
                SetTextColorByBG(Util.Color24(165, 185, 210));
            }
        }
        else if (_eState == E_STATE.COOLTIME)
        {
            startSetter.gameObject.SetActive(false);
            coolTimeSetter.gameObject.SetActive(true);

            if (agentData.bResetAble == true)
            {
                spriteBackground.spriteName = "agent_bg_d";
                SetTextColorByBG(FontManager.FontColor.mediumGray);
            }
            else
            {
                spriteBackground.spriteName = "agent_bg_d1";
                SetTextColorByBG(FontManager.FontColor.mediumGray);
            }
        }
    }

    public void OnStartClick()
    {
        // Clicks are ignored while the cooldown panel is visible.
        if (coolTimeSetter.gameObject.activeSelf == true) return;

        if (CheckEnoughPointCash(agentData.nPriceCash, agentData.nPricePoint, agentData.nPriceFP))
        {
            // The confirmation popup is placed under "Anchor" at z = -100. Confirming calls
            // OnSendAgentStart on this object by method name.
            GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Panel_CheckBuyPopup"));
            obj.transform.parent = UnityEngine.GameObject.Find("Anchor").transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = new Vector3(0, 0, -100);

            obj.GetComponent<SpendCheckPopup>().SetSpendCheckPopup(
                94000000, 94000001,
                agentData.nPriceCash, agentData.nPricePoint, agentData.nPriceFP
            );

            obj.GetComponent<SpendCheckPopup>().SetExcuteObject(this.gameObject, "OnSendAgentStart");
        }
    }

    /// <summary>
    /// Only sends the start request with the agent ID; this method changes no UI state.
    /// </summary>
    void OnSendAgentStart()
    {
        NetworkModule.OutPacket pkt = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_AgentStart);

        pkt.Encode4(agentData.nID);

        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(pkt, Protocol.EINTERCLIENT.NUM_IC);

        Debug.Log("start scout");
    }

    /// <summary>
    /// Only works while the cooldown panel is visible. The FP cost passed is 0, and confirming the
    /// cost box calls OnSendAgentResetCool. The costs are cast to int for display.
    /// </summary>
    public void OnResetCool()
    {
        if (coolTimeSetter.gameObject.activeSelf == false)
        {
            return;
        }

        if (CheckEnoughPointCash(agentData.nResetCash, agentData.nResetPoint, 0))
        {
            Util.AddCostMessageBox(94000003, string.Empty, (int)agentData.nResetCash, (int)agentData.nResetPoint, MessageBox.TYPE.OK_CANCEL, OnSendAgentResetCool);
        }
    }

    void OnSendAgentResetCool()
    {
        NetworkModule.OutPacket pkt = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_AgentCooldownReset);

        pkt.Encode4(agentData.nID);

        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(pkt, Protocol.EINTERCLIENT.NUM_IC);
    }

    /// <summary>
    /// Checks points, then cash, then friend points. The first shortfall shows its message and
    /// returns false, and only the points shortfall offers a jump to the shop. A cost of 0 passes
    /// for any balance of 0 or more.
    /// </summary>
    bool CheckEnoughPointCash( long nCash, long nPoint, long nFP)
    {
        UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;

        if (userInfo.Point < nPoint)
        {
            Util.AddMessageBoxWithImg(91003002, "point6", MessageBox.TYPE.OK_CANCEL, OnGotoShopPage, null);
            return false;
        }
        
        if (userInfo.Cash < nCash)
        {
            Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_CASH);
            return false;
        }

        if(userInfo.FriendPoint < nFP)
        {
            Util.AddMessageBox(ErrorCode.E_TYPE.ITEM_NOT_ENOUGH_FP);
            return false;
        }

        return true;
    }

    void OnGotoShopPage()
    {
        Singleton<ShopManager>.UniqueInstance.eSelectTab = ShopUIController.E_TAB_TYPE_DETAIL.MONEY;
        UtilObject.UniqueInstance.CheckChangeInformation("Shop");
    }

    /// <summary>
    /// Only changes the state; the cooldown child's Update then fills the gauge.
    /// </summary>
    public void CoolTimeReset()
    {
        eCurState = E_STATE.RESET;
    }

    /// <summary>
    /// Called when the reset gauge is full. With eCurState at RESET, ChangeBg shows the start
    /// panel, and the start button stays hidden while the reset effect plays at (0, -20, -10) under
    /// this row. The effect's callback is EndResetEffect.
    /// </summary>
    public void ResetGagueFull()
    {
        ChangeBg(eCurState);
        startSetter.SetActiveStartButton(false);
        GameObject effect = Instantiate((Resources.Load("Prefabs/ResetEffect"))) as GameObject;
        effect.transform.parent = transform;
        effect.transform.localScale = Vector3.one;
        effect.transform.localPosition = new Vector3(0, -20, -10);
        effect.GetComponent<ResetEffect>().callBack = EndResetEffect;
    }

    /// <summary>
    /// Restores the start button and sets NORMAL, which stops the gauge fill in the cooldown child.
    /// </summary>
    public void EndResetEffect()
    {
        startSetter.SetActiveStartButton(true);
        eCurState = E_STATE.NORMAL;
    }
}
