/*
 * A click sends six packets in a fixed order. CI_UseEnergy goes first with no payload. It is
 * followed by CI_BuySkill, CI_RecoverStamina, CI_RecoverInjury, CI_PlayerRelease and
 * CI_SetStarPlayer, each carrying the serial of the first player in the team list.
 */
using UnityEngine;
using NetworkModule;

public class UseEnergy : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {		
	}

	void OnClick()
	{
        OutPacket packet = new OutPacket(Protocol.ECLIENTINTER.CI_UseEnergy);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, Protocol.EINTERCLIENT.NUM_IC);

		uint byAbilityIndex = 1;
    // Requires the team's player list to hold at least one entry; that first player's serial is
    // the target of every packet that follows.
    long poSlotIndex = Singleton<UserManager>.UniqueInstance.TeamInfo.m_lPlayerList[0].nPlayerSrl;

        // Payload is the serial through Encode8, then ability index 1 through Encode4.
        OutPacket buySkillPacket = new OutPacket(Protocol.ECLIENTINTER.CI_BuySkill);
        buySkillPacket.Encode8(poSlotIndex);
        buySkillPacket.Encode4(byAbilityIndex);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(buySkillPacket, Protocol.EINTERCLIENT.NUM_IC);

        // The stamina and injury packets share one layout: the serial, then 0 through Encode1,
        // then 100 through Encode4.
        OutPacket staminaPacket = new OutPacket(Protocol.ECLIENTINTER.CI_RecoverStamina);
        staminaPacket.Encode8(poSlotIndex);
        staminaPacket.Encode1(0);
        staminaPacket.Encode4(100);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(staminaPacket, Protocol.EINTERCLIENT.NUM_IC);

        OutPacket injuryPacket = new OutPacket(Protocol.ECLIENTINTER.CI_RecoverInjury);
        injuryPacket.Encode8(poSlotIndex);
        injuryPacket.Encode1(0);
        injuryPacket.Encode4(100);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(injuryPacket, Protocol.EINTERCLIENT.NUM_IC);

        OutPacket releasePacket = new OutPacket(Protocol.ECLIENTINTER.CI_PlayerRelease);
        releasePacket.Encode8(poSlotIndex);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(releasePacket, Protocol.EINTERCLIENT.NUM_IC);

        OutPacket starPacket = new OutPacket(Protocol.ECLIENTINTER.CI_SetStarPlayer);
        starPacket.Encode8(poSlotIndex);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(starPacket, Protocol.EINTERCLIENT.NUM_IC);
	}
}
