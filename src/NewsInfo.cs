/*
 * Keeps the player's news list and the serials waiting to be reported back to the server. Tab 0
 * holds every entry, deduplicated by serial and sorted newest first; DivineNewsData rebuilds the
 * other tabs from it by category, sharing the same NewsData objects. Read and delete actions
 * collect serials in two sets, which LeaveNewsScene flushes as packets before sending the newest
 * serial received.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NetworkModule;
using Protocol;

public class NewsInfo
{
    /// <summary>
    /// Index 0 is the full list; indices 1 to 5 are filled by category. Items removed from index 0
    /// stay in the category lists until DivineNewsData runs again.
    /// </summary>
    public List<NewsData>[] lNewsArray = new List<NewsData>[6];
    public int gNewsTabIndex = 0;                                             
    public int gNewsSelectIndex = 0;                                             
    public HashSet<Int64> setDeleteNewsSrl = new HashSet<Int64>();               
    public HashSet<Int64> setReadNewsSrl = new HashSet<Int64>();                 
    public Int64 gNewsLastReceiveSrl = 0;

    public NewsInfo()
    {
        for ( int i = 0; i < lNewsArray.Length; i++ )
        {
            lNewsArray[i] = new List<NewsData>();
        }
    }

    public List<NewsData> newsList
    {
        get { return lNewsArray[ 0 ]; }
    }

    public void DecodeFrom( NetworkModule.InPacket iPacket )
    {
        this.ClearNewsData();

        int nNewsCount = (int)iPacket.Decode4();
        for ( int nIndex = 0; nIndex < nNewsCount; nIndex++ )
        {
            NewsData News = new NewsData();
            News.DecodeFrom( iPacket );
            // An entry whose serial is already listed is dropped, so a repeated serial keeps the
            // first copy decoded.
            if ( lNewsArray[ 0 ].Exists( other => other.nSerial == News.nSerial ) == false )
            {
                lNewsArray[ 0 ].Add( News );
            }
        }

        if ( null != lNewsArray[ 0 ] && lNewsArray[ 0 ].Count != 0 )
        {
            lNewsArray[ 0 ].Sort();
            // After the newest-first sort, index 0 holds the most recent date, and its serial
            // becomes the last received serial.
            gNewsLastReceiveSrl = lNewsArray[ 0 ][ 0 ].nSerial;
        }
        DivineNewsData();
    }

    public void DecodeFromAdd( NetworkModule.InPacket iPacket )
    {
        // Merges a further batch into the existing list without clearing it or the pending sets;
        // category tabs are rebuilt only when the list is non-empty.
        int nNewsCount = (int)iPacket.Decode4();
        for ( int nIndex = 0; nIndex < nNewsCount; nIndex++ )
        {
            NewsData News = new NewsData();
            News.DecodeFrom( iPacket );

            if ( lNewsArray[ 0 ].Exists( other => other.nSerial == News.nSerial ) == false )
            {
                lNewsArray[ 0 ].Add( News );
            }
        }

        if ( null != lNewsArray[ 0 ] && lNewsArray[ 0 ].Count != 0 )
        {
            lNewsArray[ 0 ].Sort();
            gNewsLastReceiveSrl = lNewsArray[ 0 ][ 0 ].nSerial;
            DivineNewsData();
        }
    }

    public void EncodeDeleteNews()
    {
        OutPacket oPacket = new OutPacket( ECLIENTINTER.CI_DeleteNews );
        oPacket.Encode4( this.setDeleteNewsSrl.Count );
        foreach( long nNewsSerial in this.setDeleteNewsSrl )
        {
            oPacket.Encode8( nNewsSerial );
        }

        NetworkManager.UniqueInstance.SendPacket( oPacket );
        // Clearing after the send means each queued serial is reported once.
        this.setDeleteNewsSrl.Clear();
    }

    public void EncodeReadNews()
    {
        OutPacket oPacket = new OutPacket( ECLIENTINTER.CI_ReadNews );
        oPacket.Encode4( this.setReadNewsSrl.Count );
        foreach( long nNewsSerial in this.setReadNewsSrl )
        {
            oPacket.Encode8( nNewsSerial );
        }

        NetworkManager.UniqueInstance.SendPacket( oPacket );
        this.setReadNewsSrl.Clear();
    }

    public void EncodeLastRecvNews()
    {
        lNewsArray[ 0 ].Sort();
        // With an empty list the previously stored serial is sent unchanged.
        if ( lNewsArray[ 0 ].Count != 0 )
        {
            this.gNewsLastReceiveSrl = lNewsArray[ 0 ][ 0 ].nSerial;
        }

        OutPacket oPacket = new OutPacket( ECLIENTINTER.CI_LastRecvNews );
        oPacket.Encode8( this.gNewsLastReceiveSrl );
        NetworkManager.UniqueInstance.SendPacket( oPacket );
    }

    public void DivineNewsData()
    {
        // Clears tabs 1 through NEWS_SYMBOL_MANAGEMENT (5); a category value outside that range would index past or
        // into a list that is never cleared.
        for ( int tabIndex = 1; tabIndex <= (int)Constant.NEWS_SYMBOL.NEWS_SYMBOL_MANAGEMENT; tabIndex++ )
        {
            lNewsArray[ tabIndex ].Clear();
        }

        int nNewsCount = lNewsArray[ 0 ].Count;
        for ( int nIndex = 0; nIndex < nNewsCount; nIndex++ )
        {
            lNewsArray[lNewsArray[0][nIndex].eCategory].Add( lNewsArray[ 0 ][ nIndex ] );
        }
    }

    public void ClearNewsData()
    {
        lNewsArray[ 0 ].Clear();
        this.setDeleteNewsSrl.Clear();
        this.setReadNewsSrl.Clear();
        gNewsTabIndex = 0;
        gNewsSelectIndex = 0;
    }

    public void LeaveNewsScene()
    {
        // Delete and read packets go out only when something is queued; the last received serial
        // is sent every time.
        if ( 0 != this.setDeleteNewsSrl.Count )
        {
            this.EncodeDeleteNews();
        }

        if ( 0 != this.setReadNewsSrl.Count )
        {
            this.EncodeReadNews();
        }

        this.EncodeLastRecvNews();
    }

    public bool ExistNotReadNews()
    {
        List<NewsData> allNews = lNewsArray[ 0 ];

        // Treats as unread any state ordered before NEWS_STATE_READ in the enum, so NEW and NOREAD
        // count only if declared before it.
        return null != allNews.Find( item => item.eNewsState < Constant.NEWS_STATE.NEWS_STATE_READ );
    }
}
