/*
 * Rebuilds the EXP training list. InitEXPTrainingList clears every grid, spawns one item per
 * training in the permanent data map, and only then repositions the grids, so layout runs once all
 * items exist.
 */
using UnityEngine;
using System.Collections.Generic;
using Constant;

public class IndividualEXPTrainingListMgr : MonoBehaviour
{
	[SerializeField]
	private F1GridHelper[] aGridHelper;

	[SerializeField]
	private IndividualEXPTrainingItem ExpTrainingPrefab;

	void Start()
	{
	}
	void Update()
	{

	}

	public void InitEXPTrainingList()
	{
		for (int i = 0; i < aGridHelper.Length; ++i)
		{
			aGridHelper[i].RemoveChild();
		}

		Dictionary<int, TFIndividualEXPTraining> tfInfo = Singleton<TFPermanentData>.UniqueInstance.GetIndividualEXPTrainingListMap();
		foreach (KeyValuePair<int, TFIndividualEXPTraining> tData in tfInfo)
		{
			CreateEXPTraining(tData.Value.nKind, tData.Value.nID);
		}

		for (int i = 0; i < aGridHelper.Length; ++i)
		{
			aGridHelper[i].Reposition();
		}
	}

	private void CreateEXPTraining(int _nKind, int _nID)
	{
		IndividualEXPTrainingItem pItem = Instantiate(ExpTrainingPrefab) as IndividualEXPTrainingItem;
		// Grids are indexed by kind minus one, so kind 1 goes under aGridHelper[0]; a kind below 1
		// or above the array length throws.
		pItem.transform.parent = aGridHelper[_nKind - 1].transform;
		pItem.transform.localScale = Vector3.one;
		pItem.transform.localPosition = Vector3.zero;
		pItem.name = string.Format("Training{0}-{1}", _nKind, _nID);
		pItem.SetIndividualEXPTrainingItem(_nID);
	}
}
