/*
 * Decodes one news entry from a packet and orders entries newest first. DecodeFrom reads serial,
 * type, read flag, date and a byte-counted string list in that order, takes the category from
 * permanent data by type, and derives the display state from the read flag and the user's last
 * seen news serial.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NewsData : IComparable<NewsData>
{
    public Int64 nSerial;
    public byte eCategory;
    public byte eType;
    public Constant.NEWS_STATE eNewsState;
    public TFNews tfNews;
    public System.DateTime stDate;
    public List<string> lStrContent = new List<string>();

    public NewsData() { }

    public void DecodeFrom( NetworkModule.InPacket iPacket )
    {
        nSerial = (Int64)iPacket.Decode8();
        eType = iPacket.Decode1();
        tfNews = Singleton<TFPermanentData>.UniqueInstance.GetNews(eType); 
        eCategory = tfNews.nCategoryType;
        bool bIsRead = Convert.ToBoolean( iPacket.Decode1() );

        if ( bIsRead )
        {
            eNewsState = Constant.NEWS_STATE.NEWS_STATE_READ;
        }
        else
        {
            // Unread entries whose serial is at or above the last seen serial, e.g. 120 against
            // 118, are NEW; older unread ones are NOREAD.
            if ( nSerial >= Singleton<UserManager>.UniqueInstance.UserInfo.nLastNewsSerial )
                eNewsState = Constant.NEWS_STATE.NEWS_STATE_NEW;
            else
                eNewsState = Constant.NEWS_STATE.NEWS_STATE_NOREAD;
        }

        stDate = iPacket.DecodeDateTime( true );

        byte nParamCount = iPacket.Decode1();
        for ( byte nIndex = 0; nIndex < nParamCount; nIndex++ )
        {
            string strParam = iPacket.DecodeStr();
            lStrContent.Add( strParam );
        }
    }

    public int CompareTo( NewsData other )
    {
        // Negated so later dates sort first, leaving the newest entry at index 0 after List.Sort.
        return ( stDate.CompareTo( other.stDate ) ) * -1;
    }

}
