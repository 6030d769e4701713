/*
 * Describes one substitution: the manager, the incoming player and position, and the outgoing
 * player. It moves over packets in that order, and CopyFrom duplicates every property.
 */
using System;

[Serializable]
public class Substitute {
    public Substitute() {
    }

    public int ManagerCSN { get; set; }
    public long InPlayerSrl { get; set; }
    public short InPostion { get; set; }
    public long OutPlayerSrl { get; set; }
    public short AutoOutPostion { get; set; }

    /// <summary>
    /// AutoOutPostion is left out of the packet, so a decoded instance keeps its earlier value for
    /// it; CopyFrom is the only method here that transfers it.
    /// </summary>
    public void EncodeInto(NetworkModule.OutPacket oPacket) {
        oPacket.Encode4(ManagerCSN);
        oPacket.Encode8(InPlayerSrl);
        oPacket.Encode2(InPostion);
        oPacket.Encode8(OutPlayerSrl);
    }

    /// <summary>
    /// The read order must mirror EncodeInto exactly.
    /// </summary>
    public void DecodeFrom(NetworkModule.InPacket iPacket) {
        ManagerCSN = (int)iPacket.Decode4();
        InPlayerSrl = (long)iPacket.Decode8();
        InPostion = (short)iPacket.Decode2();
        OutPlayerSrl = (long)iPacket.Decode8();
    }

    public void CopyFrom(Substitute _sub) {
        ManagerCSN = _sub.ManagerCSN;
        InPlayerSrl = _sub.InPlayerSrl;
        InPostion = _sub.InPostion;
        OutPlayerSrl = _sub.OutPlayerSrl;
        AutoOutPostion = _sub.AutoOutPostion;
    }
}
