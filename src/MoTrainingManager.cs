/*
 * Runs the training scene as a state machine with a sub-menu plus team, individual and individual
 * EXP flows; each Configure call registers an entry action and the triggers that state permits.
 * Each Initial state activates one UI controller, hides the other two and at once fires GoNext
 * into its selection state, so the controller sees OnEnterInitial followed by its selection entry.
 * The main bar back button is rebound per state through SetBackBtnClickAction, and calls from
 * outside, such as UpdateCooldown and UpdateTeam, are routed by the current state_.
 */
using UnityEngine;

public class MoTrainingManager : FiniteStateScene<MoTrainingManager.State, MoTrainingManager.Trigger>
{
    public enum State
    {
        SelectSubMenu,

        TeamInitial,
        TeamSelectTraining,
        TeamReport,

        IndividualInitial,
        IndividualSelectTraining,
        IndividualReport,

        IndividualEXPInitial,
        IndividualEXPSelectRoom,
        IndividualEXPSelectPlayer,
        IndividualEXPSelectTraining,
        IndividualEXPReport,
    };

    public enum Trigger
    {
        GoPrev,
        GoNext,
        GoReport,

        GoSelectSubMenu,
        GoTeam,
        GoIndividual,
        GoIndividualEXP,
    }

    public UILabel labelTopTitle;
    public MoMainbarSetter mainbarSetter; 

    public MoTrainingTeamUIController teamUIController;
    public MoTrainingIndividualUIController individualUIController;
    public MoTrainingIndividualEXPUIController individualEXPUIController;

    public MoSubMenuPopup popup;

    public GameObject subMenuRoot;
    public GameObject trainingResultPopupPrefab;

    [SerializeField] private HorizontalLayout layout;
    [SerializeField] private GameObject IndividualEXPTrainingObject;   


    #region Configure

    /// <summary>
    /// Registers every configured state and returns SelectSubMenu as the starting one; clicks in
    /// the sub-menu popup go through LoadSubMenu.
    /// </summary>
    protected override State onInitStates_()
    {
        popup.OnSubMenuClick = LoadSubMenu;
        ConfigureSelectSubMenu();

        //team
        ConfigureTeamInitial();
        ConfigureTeamSelectTraining();
        ConfigureTeamReport();

        //individual
        ConfigureIndividualInitial();
        ConfigureIndividualSelectTraining();
        ConfigureIndividualReport();

        ConfigureIndividualEXPInitial();
        ConfigureIndividualEXPSelectRoom();

        MoPopupManager.SetMainUi(new GameObject[] { subMenuRoot });

        return State.SelectSubMenu;
    }

    /// <summary>
    /// Null restores the default handler, which fires GoPrev; of the states configured here, only
    /// the two report states permit GoPrev.
    /// </summary>
    public void SetBackBtnClickAction(UIEventListener.VoidDelegate func)
    {
        mainbarSetter.backButtonListener.onClick = func != null ? func : OnBackBtnClicked;
    }


    public void OnBackBtnClicked(GameObject go)
    {
        Fire(Trigger.GoPrev);
    }

    public void GoSelectSubMenu()
    {
        Fire(Trigger.GoSelectSubMenu);
    }

    public void GoSelectIndividualEXPSelectRoom()
    {
        Fire(Trigger.GoIndividualEXP);
    }

    #region State.SelectSubMenu

    void ConfigureSelectSubMenu()
    {
        Configure(State.SelectSubMenu)
            .OnEnter(OnSelectSubMenu)

            .Permit(Trigger.GoTeam, State.TeamInitial)
            .Permit(Trigger.GoIndividual, State.IndividualInitial)
            .Permit(Trigger.GoIndividualEXP, State.IndividualEXPInitial);
    }

    /// <summary>
    /// Back from the sub-menu leaves for the main screen. The EXP entry is only ever deactivated
    /// here, when the feature is off, and the layout is repositioned afterwards.
    /// </summary>
    void OnSelectSubMenu()
    {
        popup.Show();

        subMenuRoot.SetActive(false);
        SetBackBtnClickAction((GameObject go) =>
        {
            MoMainbarSetter.GoMain(go);
        });

        bool enableIndividualExpTraining = Singleton<FeatureManager>.UniqueInstance.HasFeature(Feature._eIndividualExpTraining);
        if (enableIndividualExpTraining == false)
        {
            IndividualEXPTrainingObject.SetActive(false);
        }

        layout.Reposition();
    }

    #endregion

    #region Team

    #region State.TeamIntial

    void ConfigureTeamInitial()
    {
        Configure(State.TeamInitial)
            .OnEnter(OnTeamInitial)

            .Permit(Trigger.GoNext, State.TeamSelectTraining);
    }

    /// <summary>
    /// Shows the team controller, hides the other two, runs its initial entry and then chains
    /// straight into TeamSelectTraining.
    /// </summary>
    void OnTeamInitial()
    {
        subMenuRoot.SetActive(true);
        SetBackBtnClickAction(null);
        labelTopTitle.stringId = 210003;
        teamUIController.gameObject.SetActive(true);
        individualUIController.gameObject.SetActive(false);
        individualEXPUIController.gameObject.SetActive(false);

        teamUIController.OnEnterInitial();

        Fire(Trigger.GoNext);
    }

    #endregion

    /// <summary>
    /// A cooldown refresh reaches a controller only while its selection screen is current; in other
    /// states it is dropped.
    /// </summary>
    public void UpdateCooldown()
    {
        if (state_ == State.TeamSelectTraining)
        {
            teamUIController.UpdateCooldown();
        }
        else if (state_ == State.IndividualSelectTraining)
        {
            individualUIController.UpdateCooldown();
        }
    }

    #region State.TeamSelectTraining

    void ConfigureTeamSelectTraining()
    {
        Configure(State.TeamSelectTraining)
            .OnEnter(() =>
            {
                labelTopTitle.stringId = 210003;

                teamUIController.OnEnterSelectTraining();
            })

            .Permit(Trigger.GoReport, State.TeamReport)
            .Permit(Trigger.GoIndividual, State.IndividualInitial)
            .Permit(Trigger.GoSelectSubMenu, State.SelectSubMenu);
    }

    #endregion

    #region State.TeamReport

    void ConfigureTeamReport()
    {
        Configure(State.TeamReport)
            .OnEnter(OnTeamReport)

            .Permit(Trigger.GoPrev, State.TeamSelectTraining);
    }

    public void GoTrainingReport()
    {
        Fire(Trigger.GoReport);
    }


    /// <summary>
    /// Switches only from the sub-menu or from the other flow's selection state, matching the
    /// Permits. Picking individual in TeamSelectTraining fires GoIndividual into IndividualInitial,
    /// while the same pick during a report does nothing. Choosing EXP in IndividualEXPSelectRoom
    /// restarts the flow at IndividualEXPInitial.
    /// </summary>
    public void LoadSubMenu(MobileSubMenu submenu)
    {
        if (submenu == MobileSubMenu._TrainingIndividual)
        {
            if (state_ == State.SelectSubMenu || state_ == State.TeamSelectTraining)
            {
                Fire(Trigger.GoIndividual);
            }
        }
        else if (submenu == MobileSubMenu._TrainingTeam)
        {
            if (state_ == State.SelectSubMenu || state_ == State.IndividualSelectTraining)
            {
                Fire(Trigger.GoTeam);
            }
        }
        else if (submenu == MobileSubMenu.TrainingIndividualEXP)
        {
            if (state_ == State.SelectSubMenu || state_ == State.IndividualEXPSelectRoom)
            {
                Fire(Trigger.GoIndividualEXP);
            }
        }
    }

    void OnTeamReport()
    {
        // With the default back handler, back fires GoPrev and returns to TeamSelectTraining.
        SetBackBtnClickAction(null);

        labelTopTitle.stringId = 0;
        labelTopTitle.stringId = 210028;

        teamUIController.OnEnterReport();
    }
    #endregion

    #endregion

    #region Individual

    #region State.IndividualInitial

    void ConfigureIndividualInitial()
    {
        Configure(State.IndividualInitial)
            .OnEnter(OnIndividualInitial)

            .Permit(Trigger.GoNext, State.IndividualSelectTraining);
    }

    void OnIndividualInitial()
    {
        subMenuRoot.SetActive(true);
        SetBackBtnClickAction(null);
        labelTopTitle.stringId = 210029;
        teamUIController.gameObject.SetActive(false);
        individualUIController.gameObject.SetActive(true);
        individualEXPUIController.gameObject.SetActive(false);

        individualUIController.OnEnterInitial();

        Fire(Trigger.GoNext);
    }

    #endregion

    #region State.IndividualSelectTraining

    void ConfigureIndividualSelectTraining()
    {
        Configure(State.IndividualSelectTraining)
            .OnEnter(OnIndividualSelectTraining)


            .OnExit(() =>
            {
                // Leaving selection restores the default back handler and drops the handler that
                // the individual controller registered.
                SetBackBtnClickAction(null);
            })

            .Permit(Trigger.GoReport, State.IndividualReport)
            .Permit(Trigger.GoTeam, State.TeamInitial)
            .Permit(Trigger.GoSelectSubMenu, State.SelectSubMenu);
    }

    void OnIndividualSelectTraining()
    {
        // The default is set first and then replaced by the controller's own handler inside
        // OnEnterSelectTraining, so this order must stay.
        SetBackBtnClickAction(null);

        labelTopTitle.stringId = 210029;

        individualUIController.OnEnterSelectTraining();
    }

    #endregion

    #region State.IndividualReport

    void ConfigureIndividualReport()
    {
        Configure(State.IndividualReport)
            .OnEnter(OnIndividualReport)

            .Permit(Trigger.GoPrev, State.IndividualSelectTraining);
    }

    void OnIndividualReport()
    {
        // With the default back handler, back fires GoPrev and returns to
        // IndividualSelectTraining.
        SetBackBtnClickAction(null);

        labelTopTitle.stringId = 210039;

        individualUIController.OnEnterReport();
    }
    #endregion

    #region State.IndividualEXPIntial

    void ConfigureIndividualEXPInitial()
    {
        Configure(State.IndividualEXPInitial)
            .OnEnter(OnIndividualEXPInitial)

            .Permit(Trigger.GoNext, State.IndividualEXPSelectRoom);
    }

    void OnIndividualEXPInitial()
    {
        subMenuRoot.SetActive(true);
        SetBackBtnClickAction(null);
        labelTopTitle.stringId = 210029;
        teamUIController.gameObject.SetActive(false);
        individualUIController.gameObject.SetActive(false);
        individualEXPUIController.gameObject.SetActive(true);

        individualEXPUIController.OnEnterInitial();

        Fire(Trigger.GoNext);
    }

    #endregion

    #region State.IndividualEXPSelectRoom

    void ConfigureIndividualEXPSelectRoom()
    {
        // Besides the report and team exits, GoIndividualEXP re-enters IndividualEXPInitial, which
        // lets LoadSubMenu restart the EXP flow from here.
        Configure(State.IndividualEXPSelectRoom)
            .OnEnter(OnIndividualEXPSelectRoom)


            .OnExit(() =>
            {
                SetBackBtnClickAction(null);
            })

            .Permit(Trigger.GoReport, State.IndividualReport)
            .Permit(Trigger.GoTeam, State.TeamInitial)
            .Permit(Trigger.GoSelectSubMenu, State.SelectSubMenu)
            .Permit(Trigger.GoIndividualEXP, State.IndividualEXPInitial);
    }

    void OnIndividualEXPSelectRoom()
    {
        individualEXPUIController.OnEnterEXPRoomSelect();
    }

    #endregion

    #endregion

    #region Common

    /// <summary>
    /// Instantiates the result popup as a child of this scene, centred, at unit scale and 50 units
    /// below the main bar's local z. The individual controller destroys it when it builds its
    /// report.
    /// </summary>
    public void CreateTrainingResultPopup(TrainingResultPopup.E_TYPE _eType, int _nTrainingId, TrainingResult _trainingResult, int _nBonusPercent)
    {
        GameObject popup = GameObject.Instantiate(trainingResultPopupPrefab) as GameObject;

        popup.transform.parent = transform;
        float z = mainbarSetter.transform.localPosition.z;
        popup.transform.localPosition = new Vector3(0.0f, 0.0f, z - 50);
        popup.transform.localScale = Vector3.one;

        popup.GetComponent<MoTrainingResultPopup>().SetData(_eType, _nTrainingId, _trainingResult, _nBonusPercent);
    }

    #endregion

    #endregion

    #region SupplyInfo

    /// <summary>
    /// Only team states react; in any other state this call does nothing.
    /// </summary>
    public void UpdatePlayerInfo(long nPlayerSrl)
    {
        if (state_ == State.TeamSelectTraining)
        {
            teamUIController.subTypeCtrler.UpdateAutoDistributeState();
        }
        else if (state_ == State.TeamReport)
        {
            teamUIController.reportCtrler.UpdateAutoDistributeState();
        }
    }

    /// <summary>
    /// Sends a team change to whichever report is showing; other states ignore it.
    /// </summary>
    public void UpdateTeam()
    {
        if (state_ == State.TeamReport)
        {
            teamUIController.reportCtrler.UpdateTeam();
        }
        else if (state_ == State.IndividualReport)
        {
            individualUIController.reportCtrler.UpdateTeam();
        }
    }

    #endregion
}
