/*
 * Fills the room grid with one MoIndividualEXPTrainingRoom per room in the permanent room table.
 * Ownership comes from the team's free data entry, whose m_sArg4 lists owned room IDs separated by
 * '~'. The active training and cooldown come from the team's per-room training map. Each room is
 * configured through SetRoomInfo, and the grid is repositioned once at the end.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoIndividualEXPTrainingRoomMgr : MonoBehaviour {
	[SerializeField] MoIndividualEXPTrainingRoom RoomPrefab = null;
	[SerializeField] F1GridHelper roomGrid = null;

	void Start ()
	{
	
	}

	void Update ()
	{
	
	}

	public void CreateRoom()
	{
		TeamInfo pTeamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		
		// 개인 훈련장 확장 그리드 초기화
		roomGrid.RemoveChild();
		
		// 개인 훈련장 확장 아이템 보유 체크
		FreeData freeData =	Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.INDIVIDUAL_EXP_TRAINING_ROOM);
		// Without the free data entry the grid is left cleared and empty.
		if (freeData == null)
		{
			return;
		}
		// sArg4에 보유 아이템 ID 체크
		string[] stringArray = freeData.m_sArg4.Split(new char[] { '~' }, System.StringSplitOptions.RemoveEmptyEntries);
		
		
		Dictionary<int, TFIndividualEXPTrainingRoom> mapRoomList = Singleton<TFPermanentData>.UniqueInstance.GetIndividualEXPTrainingRoomMap();
		foreach (KeyValuePair<int, TFIndividualEXPTrainingRoom> tfRoom in mapRoomList)
		{
			bool bRoom = false;
			
			//보유중인 방이 구매해야할 방일 때
			for (int i = 0; i < stringArray.Length; ++i)
			{
				if (tfRoom.Value.nID == System.Convert.ToInt32(stringArray[i]))
				{
					bRoom = true;
					break;
				}
			}
			
			IndividualEXPTrainingInfo expTrainingInfo = null;
			pTeamInfo.m_mIndividualEXPTraining.TryGetValue(tfRoom.Key, out expTrainingInfo);
			
			// A room with no training info passes ID 0 and the current server time, so SetRoomInfo
			// sees no remaining cooldown and shows it as open when it is owned.
			System.DateTime nwoTime = ServerTimer.Now;
			int nDataValue = 0;
			if(expTrainingInfo != null)
			{
				nDataValue = expTrainingInfo.nEXPTrainingID;
				nwoTime = expTrainingInfo.stCoolTime;
			}
			
			
			MoIndividualEXPTrainingRoom pRoom = Instantiate(RoomPrefab) as MoIndividualEXPTrainingRoom;
			pRoom.transform.parent = roomGrid.transform;
			pRoom.transform.localScale = Vector3.one;
			pRoom.transform.localPosition = Vector3.zero;
			pRoom.name = "ExpTrainingRoom" + tfRoom.Value.nID;
			pRoom.SetRoomInfo(tfRoom.Value, nDataValue, bRoom, nwoTime);
		}
		
		// 다 할당했다.
		roomGrid.Reposition();
	}
}
