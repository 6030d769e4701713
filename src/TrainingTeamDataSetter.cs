/*
 * Fills one team training list item's labels from a training record and keeps the record in
 * teamTraining, which the apply button and AttachList read later. The event mark shows when an
 * event is active for this training's id.
 */
using UnityEngine;

public class TrainingTeamDataSetter : MonoBehaviour {

	public UILabel AttackLabel;
	public UILabel DefenseLabel;
	public UILabel PMLabel;
	public UILabel CostLabel;
	public UILabel TimeLabel;
	public UILabel TrainingNameLabel;
	public TFTeamTraining teamTraining;
	public GameObject objectEvent;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	public void SetData(TFTeamTraining training)
	{
		teamTraining = training;

		AttackLabel.text = string.Empty + training.nAttackExp;
		DefenseLabel.text = string.Empty + training.nDefenseExp;
		PMLabel.text = string.Empty + training.nPMExp;
		// A positive stamina cost shows as a negative number, e.g. 5 shows "-5"; zero or less
		// shows "0".
		CostLabel.text = training.nStamina > 0 ? "-" + training.nStamina : "0";
		TimeLabel.text = string.Empty + training.nRetryTime;
		// The name is looked up in the string table by id, not stored on the record.
		TrainingNameLabel.text = StringTable.Get(training.nNameID);

		bool bEvent = Singleton<TFEventManager>.UniqueInstance.IsActiveEventOpenClientSceneID(Constant.EventOpenClientScene.TeamTraining, training.nTrainingID);
		objectEvent.SetActive(bEvent);
	}
}
