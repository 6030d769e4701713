/*
 * Renders one scout-agent card and switches it between a normal look and a cooldown look. UpdateUI
 * looks up the agent's static definition and the player's saved entry for that agent. It compares
 * the saved cooldown end with server time and passes the resulting flag to UpdateProgressing and
 * to both bottom panels; each panel shows itself only for its own case. While the card is in
 * COOLTIME, Update ticks the cooldown bar every frame and returns the card to its normal look once
 * the cooldown end has passed. OnClick picks the start or reset callback from the current state,
 * so UpdateUI must run before the card is shown or clicked.
 */
using System;
using UnityEngine;

public class MoScoutAgent : MonoBehaviour
{
    #region Type
    [Serializable]
    public class AgentBottomNormal
    {
        public GameObject go;
        public UILabel labelCoolTime;
        public HorizontalLayout layout;
        public UISprite spriteCost;
        public UILabel labelCost;

        /// <summary>
        /// The price is chosen by priority: cash if above zero, else point, else FP. For example,
        /// nPriceCash 0 and nPricePoint 500 shows the point-price sprite with "500". If all three
        /// are zero on a non-free agent, the sprite and label keep their previous values, but the
        /// sprite is still activated.
        /// </summary>
        public void UpdateUI(bool isProgressing, TFAgent agentData)
        {
            if (isProgressing)
            {
                go.SetActive(false);
                return;
            }

            go.SetActive(true);

            labelCoolTime.text = agentData.GetScoutCoolTimeString();

            if(agentData.IsFreeAgent())
            {
                spriteCost.gameObject.SetActive(false);
                labelCost.text = "Free";
            }
            else
            {
                if (agentData.nPriceCash > 0)
                {
                    spriteCost.spriteName = "i_c_80";
                    labelCost.text = agentData.nPriceCash.ToString("N0");
                }
                else if (agentData.nPricePoint > 0)
                {
                    spriteCost.spriteName = "i_p_80";
                    labelCost.text = agentData.nPricePoint.ToString("N0");
                }
                else if (agentData.nPriceFP > 0)
                {
                    spriteCost.spriteName = "i_fp_80";
                    labelCost.text = agentData.nPriceFP.ToString("N0");
                }

                spriteCost.gameObject.SetActive(true);
                // MakePixelPerfect resizes the sprite to the chosen sprite's native size. The
                // layout is repositioned afterwards so the label follows the possibly changed
                // width.
                spriteCost.MakePixelPerfect();
            }

            layout.Reposition();
        }
    }
    [Serializable]
    public class AgentBottomProgressing
    {
        public GameObject go;
        public UILabel labelRemainTime;
        public UISprite spriteResetCost;
        public UILabel labelResetCost;
        public UISlider slider;
        public GameObject goReset;
        public GameObject goWait;

        /// <summary>
        /// The reset cost prefers cash over point, and unlike the normal panel there is no FP
        /// option. _agentSavedData is not read here.
        /// </summary>
        public void UpdateUI(bool isProgressing, CAgent _agentSavedData, TFAgent _agentData)
        {
            if(isProgressing == false)
            {
                go.SetActive(false);
                return;
            }

            go.SetActive(true);

            if(_agentData.bResetAble == true)
            {
                goReset.SetActive(true);
                goWait.SetActive(false);

                if (_agentData.nResetCash > 0)
                {
                    spriteResetCost.spriteName = "i_c_80";
                    labelResetCost.text = _agentData.nResetCash.ToString("N0");
                }
                else if(_agentData.nResetPoint > 0)
                {
                    spriteResetCost.spriteName = "i_p_80";
                    labelResetCost.text = _agentData.nResetPoint.ToString("N0");
                }
            }
            else
            {
                goReset.SetActive(false);
                goWait.SetActive(true);
            }
        }

        public void UpdateCoolTime(CAgent _agentSavedData, TFAgent _agentData)
        {
            // Returns early while the panel is hidden, so calling this every frame does no work
            // when no cooldown is shown.
            if(go.activeSelf == false)
            {
                return;
            }

            // The agent's full cooldown length is passed as the base for the remaining-time slider
            // value.
            slider.sliderValue = _agentSavedData.GetRemainCoolTimePercent((int)_agentData.nCooldown);
            labelRemainTime.text = _agentSavedData.GetRemainCoolTimeString();
        }

        /// <summary>
        /// Adds the frame's delta time to the slider and returns true once it reaches 1, so a fill
        /// starting from 0 finishes after about one second. A hidden panel counts as finished
        /// immediately.
        /// </summary>
        public bool UpdateResetCoolTime(float deltaTime)
        {
            if (go.activeSelf == false)
            {
                return true;
            }

            slider.sliderValue += deltaTime;

            return slider.sliderValue >= 1f;
        }
    }
    #endregion


    #region Field
    //  Setting
    public HorizontalLayout titleLayout;
    public UILabel labelAgentName;
    public UISprite spriteTitleIcon;
    public UISprite[] spriteQualityList;
    public UILabel labelPlayerNumber;
    public UISprite spriteBgTop;
    public UISprite spriteBg;
    public UISprite spriteBgSelected;
    public GameObject goBottom;
    public GameObject goBottomProgressing;
    public UILabel[] colorLabelList;

    public AgentBottomNormal bottomNormal;
    public AgentBottomProgressing bottomProgressing;
    public GameObject goEvent;

    //  Enum
    public enum E_STATE
    {
        NONE = 0,
        NORMAL,
        COOLTIME,
        RESET
    }

    //  Call Back
    public Action<TFAgent> onAgentStartClick;
    public Action<TFAgent> onAgentResetClick;

    //  Etc
    TFAgent agentData;
    CAgent agentSavedData;

    /// <summary>
    /// Decides what Update animates and which callback OnClick fires.
    /// </summary>
    E_STATE eCurState;
    #endregion


    #region Method
    /// <summary>
    /// Update and OnClick read the fields filled here, so this must run first. If the team's agent
    /// list has no entry with this ID, agentSavedData is null and the card counts as not
    /// progressing.
    /// </summary>
    public void UpdateUI(int nAgentID)
    {
        //  Initialize
        spriteBgSelected.gameObject.SetActive(false);

        //  Find Data
        TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;

        agentSavedData = teamInfo.m_lAgentList.Find(delegate (CAgent item)
        {
            return item.m_nAgentID == nAgentID;
        });

        agentData = Singleton<TFPermanentData>.UniqueInstance.GetAgent(nAgentID);

        labelAgentName.text = agentData.sName;
        // The title icon appears only for agents with an FP price.
        spriteTitleIcon.gameObject.SetActive(agentData.nPriceFP > 0);
        titleLayout.Reposition();
        labelPlayerNumber.text = agentData.bScoutPlayerCount.ToString();

        for (int i = 0; i < spriteQualityList.Length; ++i)
        {
            // The first btQuality slots get numbered quality sprites and the rest get the
            // background sprite. For example, btQuality 2 with four slots gives scoutquality_1,
            // scoutquality_2, then two backgrounds.
            spriteQualityList[i].spriteName = i < agentData.btQuality ? string.Format("scoutquality_{0}", i + 1) : "scoutquality_bg";
        }

        goEvent.SetActive(agentData.IsEvent());

        //  State
        bool isProgressing = agentSavedData != null && agentSavedData.m_cooldownDateTime > ServerTimer.Now;

        // UpdateProgressing runs before the panels so the backgrounds and label colors match the
        // chosen state.
        UpdateProgressing(isProgressing);

        bottomNormal.UpdateUI(isProgressing, agentData);
        bottomProgressing.UpdateUI(isProgressing, agentSavedData, agentData);

        eCurState = isProgressing == true ? E_STATE.COOLTIME : E_STATE.NORMAL;
    }

    /// <summary>
    /// This only acts in COOLTIME. agentSavedData is non-null there, because UpdateUI sets COOLTIME
    /// only when the saved entry exists.
    /// </summary>
    void Update()
    {
        if (eCurState == E_STATE.COOLTIME)
        {
            bottomProgressing.UpdateCoolTime(agentSavedData, agentData);

            // Once the saved cooldown end passes, the card returns to its normal look without
            // waiting for another UpdateUI call.
            if (agentSavedData.m_cooldownDateTime <= ServerTimer.Now)
            {
                ResetScoutAgent();
            }

            //애니메이션은 Update 에서 돌린다.
            else if (eCurState == E_STATE.RESET && bottomProgressing.UpdateResetCoolTime(Time.deltaTime))
            {
                ResetScoutAgent();
            }
        }
    }

    /// <summary>
    /// Switches the card to its normal look in place, reusing the data loaded by the last UpdateUI.
    /// </summary>
    void ResetScoutAgent()
    {
        UpdateProgressing(false);

        bottomNormal.UpdateUI(false, agentData);
        bottomProgressing.UpdateUI(false, agentSavedData, agentData);
        eCurState = E_STATE.NORMAL;
    }

    /// <summary>
    /// The highlight overlay follows the press state.
    /// </summary>
    void OnPress(bool bPressed)
    {
        spriteBgSelected.gameObject.SetActive(bPressed);
    }

    /// <summary>
    /// Start is offered only in NORMAL. In COOLTIME the reset callback fires only when the agent
    /// allows resets, and any other state ignores the click.
    /// </summary>
    void OnClick()
    {
        if (eCurState == E_STATE.NORMAL)
        {
            if (onAgentStartClick != null)
                onAgentStartClick(agentData);
        }
        else if(eCurState == E_STATE.COOLTIME)
        {
            if (agentData.bResetAble == true && onAgentResetClick != null)
                onAgentResetClick(agentData);
        }
    }
    #endregion

    #region Function
    /// <summary>
    /// Swaps the bottom containers, then picks backgrounds and a shared text color by priority:
    /// cooldown first, then FP-priced agents, else the free style. For example, an FP agent under
    /// cooldown still gets the gray cooldown look.
    /// </summary>
    private void UpdateProgressing(bool isProgressing)
    {
        goBottom.SetActive(!isProgressing);
        goBottomProgressing.SetActive(isProgressing);

        Color colorMain;
        if (isProgressing == true)
        {
            //  Cool Time
            spriteBgTop.spriteName = "fp scout_2";
            spriteBg.spriteName = "fp scout_2_bottom";
            colorMain = FontManager.FontColor.mediumGray;
        }
        else if (agentData.nPriceFP > 0)
        {
            //  FP Agent
            spriteBgTop.spriteName = "fp scout";
            spriteBg.spriteName = "fp scout_botton";
            colorMain = Util.Color24(135, 175, 135);
        }
        else
        {
            //  Free Agent
            spriteBgTop.spriteName = "free scout";
            spriteBg.spriteName = "free scout_bottom";
            colorMain = Util.Color24(165, 185, 210);
        }

        // Every label in colorLabelList takes the same color.
        for (int i = 0; i < colorLabelList.Length; ++i)
        {
            colorLabelList[i].color = colorMain;
        }
    }
    #endregion
}
