/*
 * Holds the IDs for the current EXP training action and turns user choices into server packets.
 * The popup methods store the room and training IDs first, then open a cost box whose OK callback
 * builds the buy or skip packet from those stored fields. SendIndividualEXPTraining uses the
 * serial set through SetEXPPlayerSrl and snapshots that player's experience before sending.
 */
using UnityEngine;
using NetworkModule;
using Constant;
using Protocol;

public class IndividualEXPTrainingLogic : MonoBehaviour
{
	// TFIndividualEXPTraining.nKind: 1-based, one per ESCORE_CATEGORY.
	public enum KIND
	{
		KIND_ATTACK = 1,
		KIND_DEFENCE = 2,
		KIND_PM = 3,
	}

	/// <summary>
	/// Shared between the popup methods and their later callbacks; InitializeID zeroes all three.
	/// </summary>
	int nRoomID;
	int nTrainingID;
	long nPlayerSrl;

	PlayerInfo prevPlayer;
	int[] nExps = new int[3];

	void InitializeID()
	{
		nRoomID = 0;
		nTrainingID = 0;
		nPlayerSrl = 0;
	}

	public long GetEXPPlayerSrl()
	{
		return nPlayerSrl;
	}

	public void SetEXPPlayerSrl(long _nPlayerSrl)
	{
		nPlayerSrl = _nPlayerSrl;
	}

	/// <summary>
	/// Builds a fresh PlayerInfo and copies the serial, Exp and Level element by element, so the
	/// snapshot has its own arrays; the loop bound is the new object's Exp length and is used for
	/// Level too.
	/// </summary>
	public void SetPrevPlayer(PlayerInfo playerInfo)
	{
		prevPlayer = new PlayerInfo();
		prevPlayer.nPlayerSrl = playerInfo.nPlayerSrl;

		for (int i = 0; i < prevPlayer.Exp.Length; i++)
		{
			prevPlayer.Exp[i] = playerInfo.Exp[i];
			prevPlayer.Level[i] = playerInfo.Level[i];
		}
	}

	public PlayerInfo GetPrevPlayer()
	{
		return prevPlayer;
	}

	public void SetRoomID(int _nRoomID)
	{
		nRoomID = _nRoomID;
	}

	public int[] GetPrevPlayerExp()
	{
		return nExps;
	}

	public void BuyEXPTrainingRoomPopup(int _nRoomID)
	{
		nRoomID = _nRoomID;

		int nItemID = 124001800 * -1;

		TFIndividualEXPTrainingRoom tfEXRoom = Singleton<TFPermanentData>.UniqueInstance.GetIndividualEXPTrainingRoom(_nRoomID);
		if (tfEXRoom != null)
		{
			// Cancel runs InitializeID and clears the stored IDs; an unknown room opens no box at
			// all.
			Util.AddCostMessageBox(nItemID, "i_unlock", (int)tfEXRoom.nUnlockPrice, 0, MessageBox.TYPE.OK_CANCEL, BuyIndividualEXPTrainingRoom, InitializeID);
		}
	}

	public void SkipEXPTrainingPopup(int _nRoomID, int _nTrainingID)
	{
		nRoomID = _nRoomID;
		nTrainingID = _nTrainingID;

		int nItemID = 124001801 * -1;

		TFIndividualEXPTraining tfEXRoom = Singleton<TFPermanentData>.UniqueInstance.GetIndividualEXPTraining(nTrainingID);
		if (tfEXRoom != null)
		{
			// There is no cancel callback here, so a cancelled skip leaves nRoomID and nTrainingID
			// set.
			Util.AddCostMessageBox(nItemID, "icon_reduce time", (int)tfEXRoom.nResetPrice, 0, MessageBox.TYPE.OK_CANCEL, SkipIndividualEXPTraining, null);
		}
	}

	public void SkipIndividualEXPTraining()
	{
		OutPacket oPacket = new OutPacket(Protocol.ECLIENTINTER.CI_SkipIndividualEXPTraining);
		oPacket.Encode4(nRoomID);
		oPacket.Encode4(nTrainingID);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, EINTERCLIENT.NUM_IC);
	}
	
	public void BuyIndividualEXPTrainingRoom()
	{
		OutPacket oPacket = new OutPacket(Protocol.ECLIENTINTER.CI_BuyIndividualEXPTrainingRoom);
		oPacket.Encode4(nRoomID);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, EINTERCLIENT.NUM_IC);
	}

	public void SendIndividualEXPTraining(int _nTrainingID)
	{
		PlayerInfo playerInfo = Singleton<UserManager>.UniqueInstance.TeamInfo.GetPlayerBySrl(nPlayerSrl);
		if (playerInfo == null)
		{
			return;
		}

		// Copies the player's current Exp into nExps before the request, so GetPrevPlayerExp
		// yields the values from before training; an unknown serial returns before anything is
		// copied or sent.
		for (int i = 0; i < nExps.Length; i++)
		{
			nExps[i] = playerInfo.Exp[i];
		}

		OutPacket oPacket = new OutPacket(Protocol.ECLIENTINTER.CI_IndividualEXPTraining);
		oPacket.Encode4(nRoomID);
		oPacket.Encode4(_nTrainingID);
		oPacket.Encode8(nPlayerSrl);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, EINTERCLIENT.NUM_IC);
	}

	/// <summary>
	/// Cash is checked only when it is nonzero; otherwise the point price is checked, and a price
	/// of zero in both passes.
	/// </summary>
	private bool CheckEXPTrainingPrice(uint _nPoint, uint _nCash)
	{
		UserInfo userInfo = Singleton<UserManager>.UniqueInstance.UserInfo;

		if (_nCash != 0)
		{
			if (_nCash > userInfo.Cash)
			{
				Util.AddMessageBox("Not Enought Cash", MessageBox.TYPE.OK);
				return false;
			}
		}
		else if (_nPoint != 0)
		{
			if (_nPoint > userInfo.Point)
			{
				Util.AddMessageBox("Not Enought POINT", MessageBox.TYPE.OK);
				return false;
			}
		}
		return true;
	}
}
