/*
 * The cooldown panel of an agent row, driven each frame by the parent's eCurState. In COOLTIME it
 * sets the slider and remaining-time text from the saved agent entry, and calls the parent's
 * CoolTimeZero once the end time passes. In RESET it adds frame time to the slider until it
 * reaches 1, then calls ResetGagueFull. UpdateUI fills both agent data fields, so it must run
 * before any COOLTIME frame.
 */
using UnityEngine;

public class ScoutAgent_SetterCoolTime : MonoBehaviour {

    TFAgent tfAgentData;
    CAgent agentData;
    ScoutAgent_Setter parentSetter;

    [SerializeField] UILabel labelAgentRemainCool;
    [SerializeField] UILabel labelAgentResetCostCash;
    [SerializeField] UISlider sliderCoolGage;
    [SerializeField] GameObject objectReset;
    [SerializeField] UILabel labelCantResetExplane;

    [SerializeField] UILabel[] labelStatic;

    void Start()
    {
        // Until the parent is found, Update does nothing.
        parentSetter = transform.parent.GetComponent<ScoutAgent_Setter>();
    }

    float nOriginTime;

    void Update()
    {
        if (parentSetter != null && parentSetter.eCurState == ScoutAgent_Setter.E_STATE.COOLTIME)
        {
            // The cooldown length from the static data is the basis for the remaining percentage.
            sliderCoolGage.sliderValue = agentData.GetRemainCoolTimePercent((int)tfAgentData.nCooldown);
            labelAgentRemainCool.text = agentData.GetRemainCoolTimeString();

            if (agentData.m_cooldownDateTime <= ServerTimer.Now)
            {
                parentSetter.CoolTimeZero();
            }
        }
        else if (parentSetter != null && parentSetter.eCurState == ScoutAgent_Setter.E_STATE.RESET)
        {
            // Fills at one unit per second of frame time, so going from 0.4 to full takes about
            // 0.6 s.
            sliderCoolGage.sliderValue += Time.deltaTime;
            
            if (sliderCoolGage.sliderValue >= 1.0f)
            {
                parentSetter.ResetGagueFull();
            }
        }
    }

    /// <summary>
    /// Resettable agents show the reset controls. Other agents show the explanation label instead,
    /// and the gauge group moves from y = -12.5 down to y = -22.5.
    /// </summary>
    public void UpdateUI(int nAgentID)
    {
        TeamInfo teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
        agentData = teamInfo.m_lAgentList.Find(item => item.m_nAgentID == nAgentID);
        tfAgentData = Singleton<TFPermanentData>.UniqueInstance.GetAgent(nAgentID);        

        // "N0" groups digits with no decimals, so 1500 becomes 1,500 with a comma separator.
        labelAgentResetCostCash.text = tfAgentData.nResetCash.ToString("N0");

        if (tfAgentData.bResetAble)
        {
            objectReset.SetActive(true);
            labelCantResetExplane.gameObject.SetActive(false);
            sliderCoolGage.transform.parent.localPosition = new Vector3(0f, -12.5f, 0f);
        }
        else
        {
            objectReset.SetActive(false);
            labelCantResetExplane.gameObject.SetActive(true);
            sliderCoolGage.transform.parent.localPosition = new Vector3(0f, -22.5f, 0f);
        }
    }

    public void SetTextColorByBG(Color color)
    {
        for (int i = 0; i < labelStatic.Length; i++)
        {
            labelStatic[i].color = color;
        }
    }
}
