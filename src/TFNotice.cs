/*
 * A notice received from the server. DecodeFrom reads it in wire order, Clone copies every field
 * into a new object, and IsShowNotice tests the server time against the notice window.
 */
using System;
using NetworkModule;

public class TFNotice
{
	public const float SHOW_TIME_SECOND = 60.0f;

    public int noticeSrl;
    public string title;
    public byte nType;
	public string message;
    public DateTime startDate;
    public DateTime endDate;
	public int nShowTimeMin;

    public TFNotice() {}

    #region Network
    public void DecodeFrom(InPacket iPacket)
    {
        noticeSrl = (int)iPacket.Decode4();
        title = iPacket.DecodeStr();
        // The type is one byte on the wire, while the other numbers take four.
        nType = iPacket.Decode1();
        message = iPacket.DecodeStr();
        startDate = iPacket.DecodeDateTime(true);
        endDate = iPacket.DecodeDateTime(true);
        nShowTimeMin = (int)iPacket.Decode4();
	}
    #endregion

    public TFNotice Clone()
    {
		return new TFNotice
		{
            noticeSrl = this.noticeSrl,
            title = this.title,
            nType = this.nType,
			message = this.message,
            startDate = this.startDate,
            endDate = this.endDate,
			nShowTimeMin = this.nShowTimeMin
        };
    }

    public bool IsShowNotice()
    {
        DateTime serverTimeNow = ServerTimer.Now;

        // Both ends are inclusive here, unlike TFEventManager's events, whose end time is
        // exclusive.
        return (startDate <= serverTimeNow && serverTimeNow <= endDate);
    }
}
