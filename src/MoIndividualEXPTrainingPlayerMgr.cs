/*
 * Rebuilds the EXP training player list from the team's player list. It sorts the players, clears
 * the grid, and places one MoIndividualEXPTrainingPlayerInfo row per player under two header
 * objects. The first 18 sorted players go under the "FirstTeam" header and the rest under
 * "Reserve". It then repositions the layout table.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoIndividualEXPTrainingPlayerMgr : MonoBehaviour {
	[SerializeField] MoIndividualEXPTrainingPlayerInfo PlayerPrefab = null;
	[SerializeField] F1GridHelper ExpPlayerGrid = null;
	[SerializeField] UITable layOut = null;
	[SerializeField] GameObject goTitleObject = null;

	void Start ()
	{

	}

	void Update ()
	{
	
	}

	public void InitEXPPlayerList()
	{
		List<PlayerInfo> lPlayerList = Singleton<UserManager>.UniqueInstance.TeamInfo.m_lPlayerList;
		// Sorts the team's own list in place, so the order also changes for other users of
		// m_lPlayerList.
		lPlayerList.SortPlayers();

		ExpPlayerGrid.RemoveChild();

		// Each flag ensures its header is inserted only once. With 18 or fewer players no Reserve
		// header is created.
		bool bFirstTeam = false;
		bool bReserveTeam = false;
		int nObjectIndex = 0;

		for (int i = 0; i < lPlayerList.Count; ++i)
		{
			// 1군 텍스트 생성
			if (i < 18 && bFirstTeam == false)
			{
				// nObjectIndex becomes the group prefix for every following player row: 0 for
				// first team, 1 for reserve.
				nObjectIndex = 0;
				bFirstTeam = InsertTitleObject(nObjectIndex, 210025, "FirstTeam");
			}

			// 예비 명단 생성
			if (i >= 18 && bReserveTeam == false)
			{
				nObjectIndex = 1;
				bReserveTeam = InsertTitleObject(nObjectIndex, 210026, "Reserve");
			}

			CreateEXPPlayer(i, lPlayerList[i], nObjectIndex);
		}

		// 전체 목록 재정산.
		layOut.Reposition();
	}

	void CreateEXPPlayer(int iNum, PlayerInfo pInfo, int _nObjectNumber)
	{
		MoIndividualEXPTrainingPlayerInfo Player = Instantiate(PlayerPrefab) as MoIndividualEXPTrainingPlayerInfo;
		Player.transform.parent = ExpPlayerGrid.transform;
		Player.transform.localScale = Vector3.one;
		Player.transform.localPosition = Vector3.zero;

		// 오브젝트 번호 저장
		Player.name = string.Format("{0}~{1}", _nObjectNumber, iNum.ToString("D3"));

		Player.InitializeEXPPlayer(pInfo);
	}

	/// <summary>
	/// Clones the header template into the grid, activates the clone, and sets the string ID on its
	/// first child label. It always returns true, and that value is used to set the caller's
	/// once-only flag.
	/// </summary>
	bool InsertTitleObject(int _nObjectNum, int _nStringID, string _sObjectName)
	{
		GameObject objInsertTitle = Instantiate(goTitleObject) as GameObject;
		objInsertTitle.transform.parent = ExpPlayerGrid.transform;
		objInsertTitle.transform.localPosition = Vector3.zero;
		objInsertTitle.transform.localScale = Vector3.one;

		// 오브젝트 번호 저장
		objInsertTitle.name = string.Format("{0}_{1}", _nObjectNum, _sObjectName);

		objInsertTitle.SetActive(true);
		objInsertTitle.GetComponentInChildren<UILabel>().stringId = _nStringID;

		return true;
	}
}
