/*
 * Decides once per run whether to show the web notice popup on the Main scene, and remembers a
 * per-user "not again today" choice across sessions. Awake reads one PlayerPrefs string and parses
 * it into today's records keyed by CSN. Update checks the current user's record the first time
 * Main is loaded. SavePlayerPrefs flags a user and writes every record back in the same '~'- and
 * '|'-separated format.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class WebNoticeManager: MonoSingleton<WebNoticeManager>
{
    /// <summary>
    /// Makes the check run once, on the first frame the Main scene is loaded, for the lifetime of
    /// this manager.
    /// </summary>
    private bool    bShown = false;

    public enum E_PLAYER_PREFS_KEY
    {
        NONE = 0,
        START,
        NOTICE_POPUP = START,

        MAX,
    };

    public enum NOTICE_FLAG
    {
        NONE = 0,

        CHECK_ONE_DAY = 1,
    }

    public Dictionary<int, string> dictPlayerPrefs = new Dictionary<int, string>();
    /// <summary>
    /// Per-CSN notice state for today only, because DevineData drops records with any other date.
    /// </summary>
    public Dictionary<int, NoticePopupInfo> dictNoticeInfo = new Dictionary<int, NoticePopupInfo>();

    public class NoticePopupInfo
    {
        public int nCSN;
        public string strDate;
        public int nCheck = (int)NOTICE_FLAG.NONE;
    }

    private void Awake()
    {
        bShown = false;

        // The saved string is parsed here, before Update can run the check.
        ReadPlayerPrefsType( E_PLAYER_PREFS_KEY.START );

        string strData = null;

        dictPlayerPrefs.TryGetValue( (int)E_PLAYER_PREFS_KEY.START, out strData );

        if (strData != null)
        {
            DevineData( strData );
        }
    }

    private void Update()
    {
        if( !bShown && Application.loadedLevelName == ScreenName.Main )
        {
            bShown = true;

            // If the check fails, bShown is already set, so the popup stays hidden for the rest of
            // the run.
            if (CheckNoticePopup(UserManager.UniqueInstance.UserInfo.CSN) == false)
            {
                return;
            }

            if (!string.IsNullOrEmpty(MonoSingleton<FFMobileInterface>.UniqueInstance.providerName))
            {
            }

            MoWebPopup.Create("Notice", null, Config.mobileNoticeUrl, string.Empty, 1);
        }
    }

    /// <summary>
    /// Returns false only when this CSN already has a record dated today with the one-day flag set.
    /// A new record, or one from another day, gets today's date with the flag cleared and returns
    /// true. That change stays in memory until SavePlayerPrefs writes it.
    /// </summary>
    private bool CheckNoticePopup( int _nCSN )
    {
        DateTime now = DateTime.Now;

        string strDateText = string.Format("{0}/{1}/{2}", now.Year, now.Month, now.Day);

        NoticePopupInfo stNoticeInfo = null;

        dictNoticeInfo.TryGetValue( _nCSN, out stNoticeInfo );

        if (stNoticeInfo == null)
        {
            stNoticeInfo = new NoticePopupInfo();

            F1Logger.Logger.LogWarning("CSN : " + _nCSN);

            stNoticeInfo.nCSN = _nCSN;

            dictNoticeInfo.Add(_nCSN, stNoticeInfo);
        }

        if (stNoticeInfo.strDate != strDateText)
        {
            stNoticeInfo.nCheck = (int)NOTICE_FLAG.NONE;

            stNoticeInfo.strDate = strDateText;
            
            return true;
        }
        else
        {
            if (stNoticeInfo.nCheck == (int)NOTICE_FLAG.CHECK_ONE_DAY)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    /// <summary>
    /// Reads the string saved under the enum value's name, and a missing or empty value leaves the
    /// dictionary empty. Awake and SavePlayerPrefs both use E_PLAYER_PREFS_KEY.START, so they read
    /// and write the same key.
    /// </summary>
    private void ReadPlayerPrefsType( E_PLAYER_PREFS_KEY eKey )
    {
        dictPlayerPrefs.Clear();

        string strData = PlayerPrefs.GetString( eKey.ToString() );

        if( string.IsNullOrEmpty( strData ) ) return;

        dictPlayerPrefs.Add( (int)eKey, strData );
    }

    private void DevineData(string _strData)
    {
        dictNoticeInfo.Clear();

        // Division CSN | DATE | CHECH_FLAG
        string[] stArrayData = _strData.Split('~');

        DateTime now = DateTime.Now;

        // Dates are compared as year/month/day text without zero padding, which is the same format
        // CheckNoticePopup writes.
        string strDateText = string.Format("{0}/{1}/{2}", now.Year, now.Month, now.Day);

        // Each record is written as CSN|date|flag followed by '~'. The last split element is
        // therefore the empty text after the final '~', and the loop skips it.
        for (int i = 0; i < stArrayData.Length -1; ++i)
        {
            string[] stArrayDevineData = stArrayData[i].Split('|');

            int nArrayIndex = 0;

            NoticePopupInfo stNoticeInfo = new NoticePopupInfo();

            stNoticeInfo.nCSN       = Convert.ToInt32(stArrayDevineData[nArrayIndex++]);
            stNoticeInfo.strDate    = stArrayDevineData[nArrayIndex++];
            stNoticeInfo.nCheck     = Convert.ToInt32(stArrayDevineData[nArrayIndex++]);

            if(strDateText == stNoticeInfo.strDate)
                dictNoticeInfo.Add(stNoticeInfo.nCSN, stNoticeInfo);
        }
    }

    /// <summary>
    /// Sets the one-day flag on the given CSN's record and serialises every record in the format
    /// DevineData reads. A CSN without a record flags nothing, but the other records are still
    /// saved.
    /// </summary>
    public void SavePlayerPrefs( int _nCSN )
    {
        string strValue = null;

        foreach ( KeyValuePair<int, NoticePopupInfo> stPair in dictNoticeInfo )
        {
            if (stPair.Value.nCSN == _nCSN)
            {
                stPair.Value.nCheck = (int)NOTICE_FLAG.CHECK_ONE_DAY;
            }

            strValue += stPair.Value.nCSN  + "|" + stPair.Value.strDate + "|" + stPair.Value.nCheck + "~";
        }
            
        PlayerPrefs.SetString( E_PLAYER_PREFS_KEY.START.ToString(), strValue );
    }
}
