/*
 * Controls the individual experience training entry. CheckFeature shows or hides the lock
 * depending on whether the feature is available. Three handlers switch between the room panel and
 * the list panel, each activating one and deactivating the other. Opening the room or the list
 * also initializes that panel after it is activated.
 */
using UnityEngine;

public class Training_IndividualEXPTraining : MonoBehaviour {

	[SerializeField] IndividualEXPTrainingRoomMgr EXPTrainingRoomMgr;
	[SerializeField] IndividualEXPTrainingListMgr EXPTrainingListMgr;

	[SerializeField] GameObject objectLock;
	[SerializeField] GameObject objectEvent;

	void Start()
	{
		
	}

	void Update()
	{
		
	}

	public void CheckFeature()
	{
		bool bHasFeature = Singleton<FeatureManager>.UniqueInstance.HasFeature(Feature._eIndividualExpTraining);

		SetIndividualEXPTrainingButton(bHasFeature);
	}		
	
	private void SetIndividualEXPTrainingButton(bool _bHasFeature)
	{
		
		if(_bHasFeature)
		{
			objectLock.SetActive(false);			
		}
		else
		{
			objectLock.SetActive(true);
			// The event mark is only touched when the entry is locked, and then it is hidden; with
			// the feature present it keeps whatever state it had.
			SetEventMark(_bHasFeature);
		}
	}

	private void SetEventMark(bool _bEvent)
	{
		objectEvent.SetActive(_bEvent);
	}

	public void OnOpenEXPTrainingPopup()
	{
		EXPTrainingRoomMgr.gameObject.SetActive(true);
		EXPTrainingListMgr.gameObject.SetActive(false);		

		EXPTrainingRoomMgr.InitIndividualEXPTraining();		
	}

	public void OnOpenSelectEXPTrainingList()
	{
		EXPTrainingRoomMgr.gameObject.SetActive(false);
		EXPTrainingListMgr.gameObject.SetActive(true);
		
		EXPTrainingListMgr.InitEXPTrainingList();		
	}

	/// <summary>
	/// Closing the list returns to the room without initializing it again.
	/// </summary>
	public void OnCloseSelectExpTrainingList()
	{
		EXPTrainingRoomMgr.gameObject.SetActive(true);
		EXPTrainingListMgr.gameObject.SetActive(false);
	}
}
