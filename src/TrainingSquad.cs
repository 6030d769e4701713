using UnityEngine;
using NetworkModule;

public class TrainingSquad : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Sends one training request with no payload.
	/// </summary>
	void OnClick()
	{
		// Traning process
		// CI_TrainingSquad
        OutPacket packet = new OutPacket(Protocol.ECLIENTINTER.CI_TrainingSquad);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);
	}
}
