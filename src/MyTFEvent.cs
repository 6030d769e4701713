/*
 * Holds event definitions and reward tables sent by the server. Each class is filled by a
 * DecodeFrom that reads fields from an InPacket in a fixed order, and that order must match the
 * sender's layout exactly. TFEvent describes one event: its time window, level range, counts and
 * six generic int arguments whose meaning depends on eventType. TFEventReward lists the fixed and
 * random rewards for an event, matched by nEventSrl. EventRewardReceivedData carries one granted
 * reward and reuses the item fields of EventRewardItemData.
 */
using System;
using NetworkModule;

public class TFEvent
{
	public enum TFEventType
	{
		TFEvent_Login = 1,
		TFEvent_OpenClient = 2,
		TFEvent_SalesCommission = 3,
		TFEvent_AfterMatch = 4,
	};

	public int eventSrl;
	public TFEventType eventType;
    public string title;
    public string message;
    public string giftMessage;
    public string url;
    public int cntInPeriod;
    public int cntPerDay;
	public int levelMin;
	public int levelMax;
	public DateTime startDate;
	public DateTime endDate;

	public string argStr;
    public int arg0;
    public int arg1;
    public int arg2;
    public int arg3;
    public int arg4;
    public int arg5;

    public void DecodeFrom(InPacket iPacket)
    {
        eventSrl = (int)iPacket.Decode4();
        // The enum cast is unchecked, so an unknown type code from the server is kept as its raw
        // number rather than rejected.
        eventType = (TFEventType)(int)iPacket.Decode4();
        title = iPacket.DecodeStr();
        message = iPacket.DecodeStr();
        giftMessage = iPacket.DecodeStr();
        url = iPacket.DecodeStr();
        cntInPeriod = (int)iPacket.Decode4();
        cntPerDay = (int)iPacket.Decode4();
        levelMin = (int)iPacket.Decode4();
        levelMax = (int)iPacket.Decode4();
        startDate = iPacket.DecodeDateTime(true);
        endDate = iPacket.DecodeDateTime(true);
        argStr = iPacket.DecodeStr();
        arg0 = (int)iPacket.Decode4();
        arg1 = (int)iPacket.Decode4();
        arg2 = (int)iPacket.Decode4();
        arg3 = (int)iPacket.Decode4();
        arg4 = (int)iPacket.Decode4();
        arg5 = (int)iPacket.Decode4();
    }
}

public class EventRewardItemData
{
    public Constant.GIFT_TYPE eType = Constant.GIFT_TYPE.E_GIST_TYPE_NONE;
    public int nItemId = 0;
    public int nCnt = 0;
}

public class TFEventReward
{
    public const int RandomRewardCnt = 5;
    public const int TotalPercent = 10000;

    public int nEventSrl = 0;

    public int nItemId = 0;
    public int nItemCnt = 0;

    public int nCash = 0;

    public int nPoint = 0;

    public int nFP = 0;

    public int nEnergy = 0;

    // 10000 퍼센트 기준
    public EventRewardItemData[] randomReward = new EventRewardItemData[RandomRewardCnt];

    /// <summary>
    /// Fills every slot up front so that DecodeFrom can write into the existing objects without
    /// null checks.
    /// </summary>
    public TFEventReward()
    {
        for (int i = 0; i < RandomRewardCnt; i++)
        {
            randomReward[i] = new EventRewardItemData();
        }
    }

    public void DecodeFrom(InPacket iPacket)
    {
        nEventSrl = (int)iPacket.Decode4();
        nItemId = (int)iPacket.Decode4();
        nItemCnt = (int)iPacket.Decode4();
        nCash = (int)iPacket.Decode4();
        nPoint = (int)iPacket.Decode4();
        nFP = (int)iPacket.Decode4();
        nEnergy = (int)iPacket.Decode4();
        for (int i = 0; i < RandomRewardCnt; i++)
        {
            // Each random slot takes four 4-byte values: type, item id, count, and a fourth value
            // that is read only to keep the stream aligned and is then dropped. With the seven
            // leading values, the whole reward consumes 7 + 5 × 4 = 27 values.
            randomReward[i].eType = (Constant.GIFT_TYPE)(int)iPacket.Decode4();
            randomReward[i].nItemId = (int)iPacket.Decode4();
            randomReward[i].nCnt = (int)iPacket.Decode4();
            iPacket.Decode4();
        }
    }
}

public class EventRewardReceivedData : EventRewardItemData
{
    public int eventSrl = 0;
    public bool fRandom = false;                   // EventReward에서 Random보상 선정인지 with eventSrl 값
}
