/*
 * Drives the three-step EXP training screen: room, then player, then training. Each OnEnter method
 * registers OnBackBtnClicked as the back action, activates only its own manager object,
 * initialises it, sets the title string ID and records the state. OnBackBtnClicked uses that
 * recorded state to step back one screen, and leaves to the training sub menu from room select.
 * OnInitState resets the state and title without changing which manager objects are active.
 */
using UnityEngine;

public class MoTrainingIndividualEXPUIController : MonoBehaviour
{
	[SerializeField]
	private MoTrainingManager trainingManager;
	[SerializeField]
	private MoIndividualEXPTrainingRoomMgr EXPRoomMgr;
	[SerializeField]
	private MoIndividualEXPTrainingPlayerMgr EXPPlayerMgr;
	[SerializeField]
	private MoIndividualEXPTrainingSelectMgr EXPSelectTrainingMgr;
	[SerializeField]
	private GameObject[] ManagerObjects;
	[SerializeField]
	private UILabel labelTitle;

	/// <summary>
	/// The order of these values matches the forward order of the screens.
	/// </summary>
	public enum IndividualEXPTrainingState
	{
		SelectRoom = 0,
		SelectPlayer,
		SelectTraining,
	}

	/// <summary>
	/// Only the OnEnter methods and OnInitState change this, and OnBackBtnClicked branches on it.
	/// </summary>
	public IndividualEXPTrainingState expTrainingState = IndividualEXPTrainingState.SelectRoom;

	void Start ()
	{

	}

	void Update ()
	{
	
	}
	
	public void OnEnterInitial()
	{

	}

	public void OnInitState()
	{
		expTrainingState = IndividualEXPTrainingState.SelectRoom;
		// Resets the training-select manager so that its status starts fresh the next time that
		// screen opens.
		EXPSelectTrainingMgr.InitState();
		labelTitle.stringId = 290001;
	}

	public void OnEnterEXPRoomSelect()
	{
		// The back action is registered again on every entry, so it points here whichever screen
		// was entered last.
		trainingManager.SetBackBtnClickAction(OnBackBtnClicked);
		EXPRoomMgr.gameObject.SetActive(true);
		EXPPlayerMgr.gameObject.SetActive(false);
		EXPSelectTrainingMgr.gameObject.SetActive(false);

		// The room list is rebuilt each time, including when the player screen steps back here.
		EXPRoomMgr.CreateRoom();
		labelTitle.stringId = 290001;
		expTrainingState = IndividualEXPTrainingState.SelectRoom;
	}

	public void OnEnterEXPPlayerSelect()
	{
		trainingManager.SetBackBtnClickAction(OnBackBtnClicked);
		EXPRoomMgr.gameObject.SetActive(false);
		EXPPlayerMgr.gameObject.SetActive(true);
		EXPSelectTrainingMgr.gameObject.SetActive(false);

		EXPPlayerMgr.InitEXPPlayerList();
		labelTitle.stringId = 290200;
		expTrainingState = IndividualEXPTrainingState.SelectPlayer;
	}

	public void OnEnterEXPTrainingSelect()
	{
		trainingManager.SetBackBtnClickAction(OnBackBtnClicked);
		EXPRoomMgr.gameObject.SetActive(false);
		EXPPlayerMgr.gameObject.SetActive(false);
		EXPSelectTrainingMgr.gameObject.SetActive(true);
		
		EXPSelectTrainingMgr.InitEXPTrainingList();
		labelTitle.stringId = 290300;
		expTrainingState = IndividualEXPTrainingState.SelectTraining;
	}

	public void OnBackBtnClicked(GameObject go)
	{
		// A state with no matching case does nothing. In SelectTraining, a select-manager status
		// other than the two tested also ignores the press.
		switch(expTrainingState)
		{
			case IndividualEXPTrainingState.SelectRoom:
				trainingManager.GoSelectSubMenu();
			break;

			case IndividualEXPTrainingState.SelectPlayer:
				OnEnterEXPRoomSelect();
			break;

			// Inside training selection, back leaves to player select only from the None status.
			// From SelectTraining it rebuilds the training list, which stays on this screen.
			case IndividualEXPTrainingState.SelectTraining:
				if(EXPSelectTrainingMgr.expTrainingStatus == MoIndividualEXPTrainingSelectMgr.EXPTrainingStatus.None)
					OnEnterEXPPlayerSelect();
				else if(EXPSelectTrainingMgr.expTrainingStatus == MoIndividualEXPTrainingSelectMgr.EXPTrainingStatus.SelectTraining)
					EXPSelectTrainingMgr.InitEXPTrainingList();
			break;
		}
	}
}
