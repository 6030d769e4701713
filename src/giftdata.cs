using System;

public partial class GiftData : IComparable<GiftData>
{
    /// <summary>
    /// Serial number of the gift. CompareTo uses it to order gifts.
    /// </summary>
    public ulong nGiftSrl;              //!< 선물 시리얼
    public int nReceiverCSN;            //!< 받는사람 csn, 강위에서 보냈을때 0값
    public int nSenderCSN;              //!< 보낸사람 csn
    public Constant.GIFT_TYPE eGiftType;          // 지급 타입
    public int nItemID;                 // 아이템(상품) 아이디
    public Constant.GIFT_SENDER_TYPE eSenderType; // 유저->유저, 유저->클럽
    public int nStringID;               // 메세지 아이디
    public string sSenderName;    // 보낸게 유저가 아닐 경우 보낸사람 이름과 메세지 정보를 추가
    public string sGMMessage;     // 조정자가 보낸게 아닐 경우 메세지 정보, GUID수신시 nStringID가 없기때문에 문자열로 받음.
    public System.DateTime receiveTime;    // 선물 받은시간
    public System.DateTime expireTime;     // 선물 만료시간

    public GiftData()
    {
    }

    public GiftData(int nReceiver, int nID)
    {
        nReceiverCSN = nReceiver;
        nItemID = nID;
    }

    // 서버로 지급정보 보낼때 encoding해서 보내준다.
    public void EncodeInto(NetworkModule.OutPacket oPacket)
    {
        oPacket.Encode4(nReceiverCSN);
        oPacket.Encode4(nItemID);
    }

    // 서버에서 아이템리스트 정보 받아오기
    public void DecodeFrom(NetworkModule.InPacket iPacket)
    {
        nGiftSrl = iPacket.Decode8();
        nReceiverCSN = (int)iPacket.Decode4();      // 받는사람 csn
        nSenderCSN = (int)iPacket.Decode4();        // 보낸사람 csn
        eGiftType = (Constant.GIFT_TYPE)iPacket.Decode4();  // 지급타입 (유료, 무료의 3,4 지급타입은 아이템을 사용할 때에 서버에서 지급해줌->그러나 gm이벤트에 연관된 유료의 3,4 지급타입은 선물함에 옴)
        nItemID = (int)iPacket.Decode4();         // ItemID, eGiftType이 3,4이고, eSenderType이 SENDER_GM일 때에는 PTID를 보내줌 PTID = 3043xx
        eSenderType = (Constant.GIFT_SENDER_TYPE)iPacket.Decode1(); // 보낸사람 구분
        nStringID = (int)iPacket.Decode4();         // 메시지를 말해주는 StringID
        // The server value is negated on read. Any code that looks up the message ID must use this
        // negated form.
        nStringID = -nStringID;
        sSenderName = iPacket.DecodeStr();
        sGMMessage = iPacket.DecodeStr();
        DecodeFromTime(iPacket, ref receiveTime);
        DecodeFromTime(iPacket, ref expireTime);
    }

    /// <summary>
    /// Reads a gift only to move past its bytes and keeps nothing. Its reads must stay in the same
    /// order as DecodeFrom.
    /// </summary>
    public void DecodeFromDummy(NetworkModule.InPacket iPacket)
    {
        iPacket.Decode8();
        iPacket.Decode4();
        iPacket.Decode4();
        iPacket.Decode4();
        iPacket.Decode4();
        iPacket.Decode1();
        iPacket.Decode4();
        iPacket.DecodeStr();
        iPacket.DecodeStr();
        DateTime date = DateTime.Now;
        // Both times are consumed here, as in DecodeFrom.
        DecodeFromTime(iPacket, ref date);
        DecodeFromTime(iPacket, ref date);
    }

    // Times come in InPacket.DecodeDateTime's layout, changed to local time.
    static void DecodeFromTime(NetworkModule.InPacket iPacket, ref DateTime time)
    {
        time = iPacket.DecodeDateTime(true);
    }

    public int CompareTo(GiftData other)
    {
        // Negated, so Sort puts the highest serial first.
        return (nGiftSrl.CompareTo(other.nGiftSrl) * -1);
    }

    //보낸 선물이 뭔지 반환하는 함수
    public string GetGiftName()
    {
        return GetGiftName(eGiftType, nItemID);
    }

    //보낸 선물이 뭔지 반환하는 함수
    public static string GetGiftName(Constant.GIFT_TYPE _eType, int _itemId)
    {
        int nStringId = 0;
        if (_eType == Constant.GIFT_TYPE.E_GIFT_TYPE_ITEM)
        {
            ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(_itemId);
            if (itemInfo != null)
            {
                nStringId = itemInfo.nNameStringId;
            }
        }
        else if (_eType == Constant.GIFT_TYPE.E_GIFT_TYPE_POINT)
        {
            nStringId = 160012;
        }
        else if (_eType == Constant.GIFT_TYPE.E_GIFT_TYPE_CASH)
        {
            nStringId = 160013;
        }
        else if (_eType == Constant.GIFT_TYPE.E_GIFT_TYPE_FP)
        {
            nStringId = 160014;
        }
        else if (_eType == Constant.GIFT_TYPE.E_GIFT_TYPE_ENERGY)
        {
            nStringId = 160015;
        }
        if (nStringId != 0)
            return Singleton<StringTable>.UniqueInstance.GetString(nStringId);

        return string.Empty;
    }
}
