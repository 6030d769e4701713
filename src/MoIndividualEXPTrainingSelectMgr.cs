/*
 * Runs the training selection panel of the individual EXP training screen. InitEXPTrainingList
 * resets it to a waiting message, clears the kind selection highlights and marks the kinds that
 * have an event training. OnSelectEXPTraining switches to the list view and fills the grid with
 * one MoIndividualEXPTrainingSelectInfo per training of the chosen kind. Kinds are 1-based, so
 * kind k uses index k - 1 in both the highlight and the event arrays.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoIndividualEXPTrainingSelectMgr : MonoBehaviour {
	public enum EXPTrainingStatus : int
	{
		None = 0,
		SelectTraining,
	}
	
	[SerializeField] F1GridHelper GridHelper					= null;
	[SerializeField] MoIndividualEXPTrainingSelectInfo ExpTrainingPrefab		= null;
	[SerializeField] GameObject MsgObject						= null;
	[SerializeField] GameObject ListObject						= null;
	[SerializeField] GameObject[] aSelectSprite					= null;
	[SerializeField] GameObject[] aEvent						= null;
	
	/// <summary>
	/// None while the waiting message shows, SelectTraining once a kind's list is displayed.
	/// </summary>
	public EXPTrainingStatus expTrainingStatus = EXPTrainingStatus.None;
	
	void Start ()
	{
	}
	
	void Update ()
	{
	}
	
	public void InitState()
	{
		expTrainingStatus = EXPTrainingStatus.None;
	}
	
	public void InitEXPTrainingList()
	{
		expTrainingStatus	= EXPTrainingStatus.None;
		MsgObject.SetActive(true);
		ListObject.SetActive(false);
		// 대기
		
		InActiveAllSelectImage();
		
		// 이벤트중인 훈련 체크
		CheckEXPTrainingEvent();
	}
	
	void InActiveAllSelectImage()
	{
		// 모든 버튼을 빈칸으로 들어가게합니다.
		for (int i = 0; i < aSelectSprite.Length; ++i)
		{
			aSelectSprite[i].SetActive(false);
		}
	}
	
	void CheckEXPTrainingEvent()
	{
		for (int i = 0; i < aEvent.Length; ++i)
		{
			aEvent[i].SetActive(false);
		}

		
		// A kind is marked when at least one of its trainings has bEvent set. Kind 2 lights
		// aEvent[1].
		Dictionary<int, TFIndividualEXPTraining> mapTrainingList = Singleton<TFPermanentData>.UniqueInstance.GetIndividualEXPTrainingListMap();
		foreach (KeyValuePair<int, TFIndividualEXPTraining> individualExpTraining in mapTrainingList)
		{
			if (individualExpTraining.Value.bEvent == true )
			{
				aEvent[individualExpTraining.Value.nKind - 1].SetActive(true);
			}
		}
	}
	
	public void OnSelectEXPTraining(int _nKind)
	{
		expTrainingStatus = EXPTrainingStatus.SelectTraining;
		
		MsgObject.SetActive(false);
		ListObject.SetActive(true);
		
		// Clears the previous kind's items before adding the new ones.
		GridHelper.RemoveChild();

		Dictionary<int, TFIndividualEXPTraining> mapTrainingList = Singleton<TFPermanentData>.UniqueInstance.GetIndividualEXPTrainingListMap();
		foreach (KeyValuePair<int, TFIndividualEXPTraining> individualExpTraining in mapTrainingList)
		{
			// 훈련 종류별 각각 생성
			if (_nKind == individualExpTraining.Value.nKind)
			{
				CreateEXPTraining(individualExpTraining.Value.nID);
			}
		}
		
		GridHelper.Reposition();
		
		// 왼쪽 선택 버튼 활성화
		InActiveAllSelectImage();
		// Only the chosen kind's highlight stays on after all of them are cleared.
		aSelectSprite[_nKind - 1].SetActive(true);
	}
	
	void CreateEXPTraining(int _nID)
	{
		MoIndividualEXPTrainingSelectInfo pTraining = Instantiate(ExpTrainingPrefab) as MoIndividualEXPTrainingSelectInfo;
		pTraining.transform.parent = GridHelper.transform;
		pTraining.transform.localScale = Vector3.one;
		pTraining.transform.localPosition = Vector3.zero;
		
		// 오브젝트 번호 저장
		pTraining.name = "Training" + _nID.ToString("D3");
		
		pTraining.SetIndividualEXPTrainingItem(_nID);
	}
}
