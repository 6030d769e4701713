/// <summary>
/// Carries a manager's display details and moves them between objects and network packets.
/// DecodeFrom and EncodeInto handle the same seven fields in the same order: two strings, then five
/// 4-byte values. The two methods have to change together to keep the wire layout matching.
/// </summary>
[System.Serializable]
public class BaseManagerInfo
{
   
    public BaseManagerInfo()
    {         
    }

    /// <summary>
    /// Copies each field one by one. The two names are shared string references, and strings are
    /// immutable, so neither copy can alter the other's names.
    /// </summary>
    public BaseManagerInfo(BaseManagerInfo pSrc)
    {
        this.StrManagerName = pSrc.StrManagerName;
        this.StrTeamName = pSrc.StrTeamName;
        this.TeamStatForDisplay = pSrc.TeamStatForDisplay;
        this.TeamEmblem = pSrc.TeamEmblem;
        this.Nationality = pSrc.Nationality;
        this.nHomeJersey = pSrc.nHomeJersey;
        this.nAwayJersey = pSrc.nAwayJersey;
    }
    
    public string StrManagerName { get; set; }
    public string StrTeamName { get; set; }
    public uint TeamStatForDisplay { get; set; }
    public int TeamEmblem { get; set; }
    public int Nationality { get; set; }
    public int nHomeJersey { get; set; }
    public int nAwayJersey { get; set; }

    public virtual void DecodeFrom(NetworkModule.InPacket iPacket)
    {
        this.StrManagerName = iPacket.DecodeStr();
        this.StrTeamName = iPacket.DecodeStr();
        this.TeamStatForDisplay = iPacket.Decode4();
        // TeamEmblem, Nationality and both jersey values arrive as unsigned 4-byte values and are
        // cast to int, while TeamStatForDisplay stays unsigned.
        this.TeamEmblem = (int)iPacket.Decode4();
        this.Nationality = (int)iPacket.Decode4();
        this.nHomeJersey = (int)iPacket.Decode4();
        this.nAwayJersey = (int)iPacket.Decode4();
    }

    public virtual void EncodeInto(NetworkModule.OutPacket oPacket)
    {
        oPacket.EncodeStr(this.StrManagerName);
        oPacket.EncodeStr(this.StrTeamName);
        oPacket.Encode4(this.TeamStatForDisplay);
        oPacket.Encode4(this.TeamEmblem);
        oPacket.Encode4(this.Nationality);
        oPacket.Encode4(this.nHomeJersey);
        oPacket.Encode4(this.nAwayJersey);
    }

}
