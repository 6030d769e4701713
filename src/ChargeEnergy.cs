/*
 * Sends an energy-charge request packet with no payload each time the attached object is clicked.
 */
using UnityEngine;

public class ChargeEnergy : MonoBehaviour 
{
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
	
	void OnClick()
	{
		NetworkModule.OutPacket	outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_ChargeEnergy);
		MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(outPacket);
	}
}
