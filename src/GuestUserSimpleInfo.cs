/*
 * Holds a guest's club identity, read from a packet in wire order: CSN, emblem ID, then the club
 * name.
 */
using NetworkModule;

#region 서버와 주고 받는 패킷 정보 

public class GuestUserSimpleInfo
{
    public int nCSN;                            // csn
    public int nEmblemId;
    public string sClubName;

    public GuestUserSimpleInfo()
    {
    }

    public void DecodeFrom(InPacket iPacket)
    {
        nCSN = (int)iPacket.Decode4();
        nEmblemId = (int)iPacket.Decode4();
        sClubName = iPacket.DecodeStr();
    }

}

#endregion
