/*
 * Holds one friend's profile, team, league, star player, match record and cooldown state, filled
 * from a server packet by DecodeFrom, which also sets inherited manager fields. Friends sort by
 * manager level, highest first. Gift and item-request cooldowns are converted to DateTime while
 * decoding. The PVE and friendly-match cooldowns stay as raw longs, and IsFriendlyMatchCoolTime
 * converts the friendly-match one against the server clock on each call. SetFrindlyMatchResult
 * lets live match results overwrite the decoded record until the next decode.
 */
using NetworkModule;
using System;
using UnityEngine;

public class FriendInfo : BaseManagerInfo, IComparable<FriendInfo>
{
    public int m_nCSN;
    public string m_strFacebookID;
    public string m_strFacebookPhoto;
    public Constant.INVITE_FRIEND_TYPE m_nInveitedType;
    public int m_nManagerLevel;
    public int m_nLeagueLevel;
    public int m_nNormalLeagueID;
    public int m_nChampsLeagueID;
    public int m_nCupLeagueID;
    public StarPlayerInfo m_starPlayer;
    public string m_sRecentMatches;
    public int m_nWinCount;
    public int m_nLoseCount;

    public Texture2D m_txImage;
    public DateTime m_sendGiftCoolDateTime;
    public DateTime m_requestItemCoolDateTime;
    public byte m_btIsBarrow;
    public DateTime m_friendSendGiftCoolDateTime;

    public long m_nPVEFriendPlayerCool;
    public long m_nFriendlyMatchCool;

    /// <summary>
    /// Reads 1-, 4- and 8-byte values and strings in a fixed sequence, so reordering or dropping
    /// any read shifts every later field.
    /// </summary>
    public override void DecodeFrom(InPacket iPacket)
    {
        m_nCSN = (int)iPacket.Decode4();
        StrManagerName = (string)iPacket.DecodeStr();
        m_strFacebookID = (string)iPacket.DecodeStr();
        m_strFacebookPhoto = (string)iPacket.DecodeStr();
        m_nInveitedType = (Constant.INVITE_FRIEND_TYPE)iPacket.Decode1();
        m_nManagerLevel = (int)iPacket.Decode4();
        m_nLeagueLevel = (int)iPacket.Decode4();
        StrTeamName = (string)iPacket.DecodeStr();
        TeamEmblem = (int)iPacket.Decode4();
        nHomeJersey = (int)iPacket.Decode4();
        nAwayJersey = (int)iPacket.Decode4();
        TeamStatForDisplay = iPacket.Decode4();
        m_nNormalLeagueID = (int)iPacket.Decode4();
        m_nChampsLeagueID = (int)iPacket.Decode4();
        m_nCupLeagueID = (int)iPacket.Decode4();
        // A fresh StarPlayerInfo is built on each decode and reads its own fields from the middle
        // of the packet, so its layout decides where Nationality and the fields after it begin.
        m_starPlayer = new StarPlayerInfo();
        m_starPlayer.DecodeFrom(iPacket);
        Nationality = (int)iPacket.Decode4();
        m_sRecentMatches = (string)iPacket.DecodeStr();

        m_nWinCount = (int)iPacket.Decode4();
        m_nLoseCount = (int)iPacket.Decode4();
        long sendGiftTime = (long)iPacket.Decode8();
        m_sendGiftCoolDateTime = ServerTimer.GetCooldownDateTime(sendGiftTime);
        long requestItmeTime = (long)iPacket.Decode8();
        m_requestItemCoolDateTime = ServerTimer.GetCooldownDateTime(requestItmeTime);
        m_btIsBarrow = iPacket.Decode1();
        long friendsendCoolDateTime = (long)iPacket.Decode8();
        m_friendSendGiftCoolDateTime = ServerTimer.GetCooldownDateTime(friendsendCoolDateTime);

        // Kept as the raw server value; it is not converted while decoding.
        m_nPVEFriendPlayerCool = (long)iPacket.Decode8(); //PVE 교제하기 
        m_nFriendlyMatchCool   = (long)iPacket.Decode8(); //친선경기 
    }

    void GetPictureCallback(FBResult result)
    {
        if (result.Error != null)
            return;

        m_txImage = (Texture2D)result.Texture;

    }

    /// <summary>
    /// Negates the level comparison to sort in descending order: levels 10 and 5 give 1, which
    /// becomes -1, so the level-10 friend comes first, and equal levels give 0.
    /// </summary>
    public int CompareTo(FriendInfo other)
    {
        int level = m_nManagerLevel;
        int otherLevel = other.m_nManagerLevel;

        int retVal = level.CompareTo(otherLevel) * -1;
        return retVal;
    }


    /// <summary>
    /// 친선경기 쿨타임
    /// </summary>
    /// <param name="timeSpan"></param>
    /// <returns></returns>
    public bool IsFriendlyMatchCoolTime(out TimeSpan timeSpan)
    {
        long nCoolTime = m_nFriendlyMatchCool;
        DateTime dtCoolTime = Util.ToCSharpTime(nCoolTime);
        DateTime currentTime = ServerTimer.Now.ToUniversalTime();

        // timeSpan is assigned on every path, so callers can show the remaining time; it turns
        // negative once the cooldown end has passed.
        timeSpan = dtCoolTime - currentTime;

        // Example: an end time 90 seconds after the current server time gives TotalSeconds 90 and
        // returns true, while a stored 0 returns false whatever the span is.
        if ((m_nFriendlyMatchCool != 0) &&
            (timeSpan.TotalSeconds > 0))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 친선경기진행 실시간 반영
    /// </summary>
    /// <param name="_nWinCount"></param>
    /// <param name="_nLoseCount"></param>
    /// <param name="_strRecentMatches"></param>
    public void SetFrindlyMatchResult( int _nWinCount, int _nLoseCount, string _strRecentMatches )
    {
        // Overwrites the decoded record; the next DecodeFrom replaces these values again.
        m_nWinCount = _nWinCount;
        m_nLoseCount = _nLoseCount;
        m_sRecentMatches = _strRecentMatches;
    }
}
