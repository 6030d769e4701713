/*
 * Runs the team management scene as a four-state machine: Initial is the hub, PlayerList and
 * Formation each show one view and return to Initial on GoPrev, and Leave goes back to the main
 * screen. Entering Initial wires the back button, sub menu and exit popup and turns masking and
 * the save bar off; leaving Initial turns both on. The back button fires GoPrev directly when
 * nothing is unsaved, or after the exit popup's commit or revert through _NextAction.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoTeamManager : FiniteStateScene<MoTeamManager.State, MoTeamManager.Trigger>
{
    // Fields

    [SerializeField]
    private GameObject _Masking;

    [SerializeField]
    private MoMainbarSetter MainBarSetter;
    [SerializeField]
    private MoTeamManageExitPopup _ExitPopup;
    [SerializeField]
    private MoTeamInfoSaveBar _SaveBar;
    [SerializeField]
    private MoPlayerManageView _PlayManageView;
    [SerializeField]
    private MoTeamFormationView _TeamFormationView;
    [SerializeField]
    private MoSubMenuPopup _SubMenuPopup;

    protected override State onInitStates_()
    {
        // All four states are configured here, and Initial is returned as the first state.
        _ConfigureLeave();
        _ConfigureInitial();
        _ConfigurePlayerList();
        _ConfigureFormation();

        return State.Initial;
    }

    // Properties

    public PVEInfo PveInfo { get { return Singleton<UserManager>.UniqueInstance.PveInfo; } }

    public List<FriendInfo> Friends { get { return Singleton<UserManager>.UniqueInstance.Friends; } }

    #region define states

    public enum State
    {
        Leave,
        Initial,
        PlayerList,
        Formation,
    }

    public enum Trigger
    {
        None,
        GoPrev,
        GoPlayerList,
        GoTeamFormation,
    }
    #endregion

    #region module _ Leave
    private void _ConfigureLeave()
    {
        Configure(State.Leave).OnEnter(_OnLeave);
    }

    private void _OnLeave()
    {
        _Masking.SetActive(false);
        MoMainbarSetter.GoMain(null);
    }
    #endregion

    #region module _ Initial
    private void _ConfigureInitial()
    {
        // Only Initial permits GoPlayerList and GoTeamFormation; GoPrev from here leads to Leave.
        Configure(State.Initial)
            .OnEnter(_OnInitial)
            .OnExit(_OffInitial)
            .Permit(Trigger.GoPlayerList, State.PlayerList)
            .Permit(Trigger.GoTeamFormation, State.Formation)
            .Permit(Trigger.GoPrev, State.Leave);
    }

    private void _OnInitial()
    {
        _Masking.SetActive(false);
        _SaveBar.Active = false;
        _ExitPopup.gameObject.SetActive(false);
        // The popup's follow-up action is GoPrev, so a commit or revert from the popup completes
        // the same step the back button would.
        _ExitPopup._NextAction = _FirePrev;

        MainBarSetter.backButtonListener.onClick = OnBackButtonClick;

        _SubMenuPopup.OnSubMenuClick = _GoSubMenu;        
        _SubMenuPopup.Show();

        // Both views are registered with MoPopupManager as the main UI.
        MoPopupManager.SetMainUi(_PlayManageView.gameObject, _TeamFormationView.gameObject);
    }

    private void _OffInitial()
    {
        _Masking.SetActive(true);
        // The save bar is active only outside Initial, so pending edits can be saved from
        // PlayerList or Formation.
        _SaveBar.Active = true;
    }
    #endregion

    #region module _ PlayerList
    private void _ConfigurePlayerList()
    {
        Configure(State.PlayerList)
            .OnEnter(_OnPlayerList)
            .OnExit(_OffPlayerList)
            .Permit(Trigger.GoPrev, State.Initial);
    }

    private void _OnPlayerList()
    {
        _PlayManageView.gameObject.SetActive(true);
    }

    private void _OffPlayerList()
    {
        _PlayManageView.gameObject.SetActive(false);
    }
    #endregion

    #region module _ TeamFormation
    private void _ConfigureFormation()
    {
        Configure(State.Formation)
           .OnEnter(_OnFormaton)
           .OnExit(_OffFormation)
           .Permit(Trigger.GoPrev, State.Initial);
    }

    private void _OnFormaton()
    {
        _TeamFormationView.gameObject.SetActive(true);
    }

    private void _OffFormation()
    {
        _TeamFormationView.gameObject.SetActive(false);
    }
    #endregion

    #region etc
    public static MoTeamManager instance { get; internal set; }

    void OnBackButtonClick(GameObject _go)
    {
        // When SkipOrActivate returns false the popup takes over and fires GoPrev itself through
        // _NextAction.
        if (_ExitPopup.SkipOrActivate()) { _FirePrev(); }
    }

    void _FirePrev()
    {
        Fire(Trigger.GoPrev);
    }

    void _GoSubMenu(MobileSubMenu _subMenu)
    {
        Trigger _trigger = Trigger.None;
        switch (_subMenu)
        {
        // The individual-training entry opens Formation and the team-training entry opens
        // PlayerList; other entries fire nothing.
        case MobileSubMenu._TrainingIndividual:
            _trigger = Trigger.GoTeamFormation;
            break;
        case MobileSubMenu._TrainingTeam:
            _trigger = Trigger.GoPlayerList;
            break;
        default: return;
        }
        Fire(_trigger);
    }

    private void Awake()
    {
        // The static instance points at the most recently awakened manager.
        instance = this;
    }
    #endregion    
}
