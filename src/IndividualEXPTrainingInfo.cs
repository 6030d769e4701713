/*
 * Carries one EXP training slot over the network: DecodeFrom fills room, training and cool time,
 * and EncodeInto writes room, training and nPlayerSrl, which decoding never sets.
 */
using UnityEngine;
using NetworkModule;
using System;
using Constant;

public class IndividualEXPTrainingInfo
{
	public int nRoomID;
	public int nEXPTrainingID;
	public DateTime stCoolTime;
	public long nPlayerSrl;

	public IndividualEXPTrainingInfo()
	{

	}

	public void DecodeFrom(InPacket iPacket)
	{
		nRoomID = (int)iPacket.Decode4();
		nEXPTrainingID = (int)iPacket.Decode4();
		stCoolTime = iPacket.DecodeDateTime(true);
	}

	public void EncodeInto(OutPacket oPacket)
	{
		oPacket.Encode4(nRoomID);
		oPacket.Encode4(nEXPTrainingID);
		oPacket.Encode8(nPlayerSrl);
	}	
}
