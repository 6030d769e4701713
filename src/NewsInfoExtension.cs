/*
 * Adds lookup, read, delete and ageing operations on the full news list of a NewsInfo. Read and
 * delete operations change entries in place and queue their serials in the NewsInfo sets for the
 * later server report.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Protocol;

public static class NewsInfoExtension
{
    /// <summary>
    /// Linear search by serial; returns -1 when absent.
    /// </summary>
    public static int FindNewsIndex( this NewsInfo _newsInfo, long _serial )
    {
        List<NewsData> allNews = _newsInfo.newsList;

        for ( int index = 0; index < allNews.Count; index++ )
        {
            if ( allNews[ index ].nSerial == _serial )
            {
                return index;
            }
        }
        return -1;
    }

    public static NewsData FindNews( this NewsInfo _newsInfo, long _serial )
    {
        List<NewsData> allNews = _newsInfo.newsList;

        for ( int i = 0; i < allNews.Count; i++ )
        {
            if ( allNews[ i ].nSerial == _serial )
            {
                return allNews[ i ];
            }
        }
        return null;
    }

    public static void ReadNewsByIndex( this NewsInfo _newsInfo, int _index )
    {
        if ( _newsInfo.newsList.Count != 0 )
        {
            // Only an empty list is guarded; any other index must be within range.
            NewsData newsData = _newsInfo.newsList[ _index ];
            newsData.eNewsState = Constant.NEWS_STATE.NEWS_STATE_READ;
            Int64 nSerial = newsData.nSerial;
            _newsInfo.setReadNewsSrl.Add( nSerial );
        }
    }

    public static void DeleteNewsByIndex( this NewsInfo _newsInfo, int _index )
    {
        Int64 nSerial = _newsInfo.newsList[ _index ].nSerial;

        _newsInfo.newsList.RemoveAt( _index );
        // A deleted entry no longer needs a read report, so its serial leaves the read queue
        // before joining the delete queue.
        _newsInfo.setReadNewsSrl.Remove( nSerial );
        _newsInfo.setDeleteNewsSrl.Add( nSerial );
    }

    public static void ReadAllNews( this NewsInfo _newsInfo )
    {
        List<NewsData> allNews = _newsInfo.newsList;
        NewsData eachNews = null;

        for ( int i = 0; i < allNews.Count; i++ )
        {
            eachNews = allNews[ i ];

            if ( eachNews.eNewsState == Constant.NEWS_STATE.NEWS_STATE_READ )
            {
                continue;
            }

            eachNews.eNewsState = Constant.NEWS_STATE.NEWS_STATE_READ;

            // An entry not yet READ should not already be queued, so a failed Add means state and
            // queue disagree.
            if ( !_newsInfo.setReadNewsSrl.Add( eachNews.nSerial ) )
            {
                Debug.LogError( "State is mis-match" );
            }
        }
    }

    public static void DeleteAllReadNews( this NewsInfo _newsInfo )
    {
        int index = 0;
        List<NewsData> allNews = _newsInfo.newsList;

        while ( index < allNews.Count )
        {
            // The index advances only when nothing is removed, because removal shifts the next
            // entry into the same slot; for READ, READ, NEW the loop deletes at 0 twice, then
            // steps past NEW and stops.
            if ( allNews[ index ].eNewsState == Constant.NEWS_STATE.NEWS_STATE_READ )
            {
                _newsInfo.DeleteNewsByIndex( index );
            }
            else
            {
                index++;
            }
        }
    }

    public static void AgeNews( this NewsInfo _newsInfo )
    {
        List<NewsData> allNews = _newsInfo.newsList;
        NewsData eachNews = null;

        for ( int i = 0; i < allNews.Count; i++ )
        {
            eachNews = allNews[ i ];

            // Only NEW entries change, to NOREAD; read entries stay read.
            if ( eachNews.eNewsState == Constant.NEWS_STATE.NEWS_STATE_NEW )
            {
                eachNews.eNewsState = Constant.NEWS_STATE.NEWS_STATE_NOREAD;
            }
        }
    }
}
