/*
 * Asks the server for the club history on Awake. Once a reply is decoded, it fills the inventory,
 * information and history panels. DecodeHistory reads a record count and then that many
 * ClubHistoryData entries, and only then initializes the three panels in order.
 */
using UnityEngine;
using System.Collections.Generic;
using NetworkModule;
using Protocol;

public class ClubMainManager : MonoBehaviour
{
    public ClubInventory goClubInventory;
    public ClubInformation goClubInformation;
    public ClubHistory goClubHistory;

    void Awake()
    {
        OutPacket packet = new OutPacket(ECLIENTINTER.CI_RequestClubHistory);
        int nCSN = Singleton<UserManager>.UniqueInstance.UserInfo.CSN;

        // The user's CSN is the only payload field of the request.
        packet.Encode4(nCSN);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(packet, EINTERCLIENT.NUM_IC);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DecodeHistory(InPacket iPacket)
    {
        List<ClubHistoryData> listHistory = new List<ClubHistoryData>();

        // A count of zero still initializes all three panels, with an empty history list.
        uint nCount = iPacket.Decode4();

        for (int i = 0; i < nCount; ++i)
        {
            ClubHistoryData history = new ClubHistoryData();
            history.DecodeFrom(iPacket);

            listHistory.Add(history);
        }
        
        goClubInventory.InitClubInventory();
		goClubInformation.InitClubInformation();
		goClubHistory.InitClubHistory(listHistory);
    }
}
