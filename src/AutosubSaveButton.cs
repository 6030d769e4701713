/*
 * On click, writes the current formation's auto-substitution data into a CI_SaveFormationAutosub
 * packet and sends it. The payload is one byte for the formation number, then 11 pairs of an
 * 8-byte player serial and a 4-byte slot position, then the 10 8-byte serials of the order list.
 */
using UnityEngine;
using NetworkModule;

public class AutosubSaveButton : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void OnClick()
	{
		TeamInfo TeamData = UserManager.UniqueInstance.TeamInfo;
		UserInfo MyUserData = UserManager.UniqueInstance.UserInfo;

		OutPacket packet;
		packet = new OutPacket(Protocol.ECLIENTINTER.CI_SaveFormationAutosub) ;

		packet.Encode1(MyUserData.nCurrentFormationNum);
		for(int i = 0; i < 11; i++)
		{
			packet.Encode8(TeamData.m_aFormation[MyUserData.nCurrentFormationNum].m_anAutosubPlayerSrl[i]);
			packet.Encode4(TeamData.m_aFormation[MyUserData.nCurrentFormationNum].m_anAutosubPlayerPos[i]);
		}
		for(int i = 0; i < 10; i++)
		{
			packet.Encode8(TeamData.m_aFormation[MyUserData.nCurrentFormationNum].m_anAutoSubOrderPlayerSrl[i]);
		} 
		
		NetworkManager.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);
	}
}
