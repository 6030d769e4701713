/*
 * Runs the achievement scene as a state machine. In Initial a sub-menu is shown; it picks one of
 * two content states. The back button returns from a content state to Initial, and from Initial it
 * leaves to the main screen. The masking object is off in Initial and Leave and is switched on
 * when Initial is exited. Awake stores the component in the static instance.
 */
using UnityEngine;
using Protocol;

public class 	MoAchievementManager : FiniteStateScene<MoAchievementManager.State, MoAchievementManager.Trigger>
{
    public enum State
    {
        Leave,
        Initial,
        Achievement,
        Trophy,

    }

    public enum Trigger
    {
        None,
        GoPrev,
        GoAchievement,
        GoTeamTrophy,
    }

    [SerializeField]
    private GameObject _Masking;

    [SerializeField]
    private MoMainbarSetter MainBarSetter;

	[SerializeField]
	private GameObject	trophyController;

	[SerializeField]
	private GameObject	achievementController;

	[SerializeField]
	private MoSubMenuPopup	_SubMenuPopup;

    /// <summary>
    /// Configures all four states, then returns Initial as the start state.
    /// </summary>
    override protected MoAchievementManager.State onInitStates_()
    {

        _ConfigureLeave();
        _ConfigureInitial();
        _ConfigureTrophy();
        _ConfigureAchievement();


        return MoAchievementManager.State.Initial;

    }



    //===========================================================
    //
    // Leave
    //
    //===========================================================
    void _ConfigureLeave()
    {

        // No transitions are configured out of Leave.
        Configure(State.Leave).OnEnter(_OnLeave);

    }
    void _OnLeave()
    {
        _Masking.SetActive(false);
        MoMainbarSetter.GoMain(null);
    }




    //===========================================================
    //
    // Initial
    //
    //===========================================================
    void _ConfigureInitial()
    {

        // Back from Initial leaves the scene; the two content triggers come from the sub-menu.
        Configure(State.Initial)
            .OnEnter(_OnInitial)
            .OnExit(_OffInitial)
			.Permit(Trigger.GoAchievement, State.Achievement)
			.Permit(Trigger.GoTeamTrophy, State.Trophy)
            .Permit(Trigger.GoPrev, State.Leave)
            ;

    }

    /// <summary>
    /// Also runs on each return from a content state, so the back button is bound again and the
    /// sub-menu is shown again.
    /// </summary>
    void _OnInitial()
    {
        _Masking.SetActive(false);

        MainBarSetter.backButtonListener.onClick = OnBackButtonClick;

		_SubMenuPopup.OnSubMenuClick = _GoSubMenu;
		_SubMenuPopup.Show();
    }

    void _OffInitial()
    {
        _Masking.SetActive(true);
    }
	
	
	
	
    //===========================================================
    //
    // Achievement
    //
    //===========================================================
    void _ConfigureTrophy()
    {

		// Configures State.Achievement; entering it shows trophyController, and back returns to
		// Initial.
		Configure(State.Achievement)
            .OnEnter(OnTrophyEnter)
            .OnExit(OffTrophyEnter)
            .Permit(Trigger.GoPrev, State.Initial)
            ;

    }

	void OnTrophyEnter()
	{
		trophyController.SetActive(true);
	}

	void OffTrophyEnter()
	{
		trophyController.SetActive(false);
	}


    //===========================================================
    //
    // Trophy
    //
    //===========================================================
    void _ConfigureAchievement()
    {

        // Configures State.Trophy; entering it shows achievementController.
        Configure(State.Trophy)
            .OnEnter(OnAchievementEnter)
            .OnExit(OffAchievementEnter)
            .Permit(Trigger.GoPrev, State.Initial)
            ;

    }

	void OnAchievementEnter()
	{
		achievementController.SetActive(true);
	}
	
	void OffAchievementEnter()
	{
		achievementController.SetActive(false);
	}



    //===========================================================
    //
    // instance
    //
    //===========================================================
    static public MoAchievementManager instance { get; internal set; }

    /// <summary>
    /// GoPrev leads to Initial from a content state and to Leave from Initial.
    /// </summary>
    void OnBackButtonClick(GameObject _go)
    {

        Fire(Trigger.GoPrev);

    }


	/// <summary>
	/// The team entry fires GoTeamTrophy, which leads to State.Trophy and achievementController.
	/// The individual entry fires GoAchievement, which leads to State.Achievement and
	/// trophyController. Other entries return without firing.
	/// </summary>
	void _GoSubMenu( MobileSubMenu _subMenu )
	{
		Trigger		_trigger = Trigger.None;
		switch ( _subMenu )
		{
		case MobileSubMenu._TrainingTeam:		_trigger = Trigger.GoTeamTrophy; break;
		case MobileSubMenu._TrainingIndividual:	_trigger = Trigger.GoAchievement; break;
		default:
			return;
		}

		Debug.Log(_trigger);
		Fire( _trigger );
	}
	
	void Awake()
	{
        instance = this;
	}
	
}
