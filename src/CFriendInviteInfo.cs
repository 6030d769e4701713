/*
 * Holds one invitable friend's data, read field by field from a server packet, plus a profile
 * picture that a Facebook picture callback stores only when the result has no error.
 */
using NetworkModule;
using UnityEngine;

public class CFriendInviteInfo
{
    public int m_nCSN;
    public string m_strManagerName;
    public string m_strFacebookID;
    public string m_strFacebookPhoto;
    public string m_strTeamName;
    public int m_nManagerLevel;
    public Texture2D m_txImage;

    /// <summary>
    /// Reads two 4-byte integers and then four strings; this order must match the packet layout.
    /// </summary>
    public void DecodeFrom(InPacket iPacket)
    {
        m_nCSN = (int)iPacket.Decode4();
        m_nManagerLevel = (int)iPacket.Decode4();
        m_strManagerName = (string)iPacket.DecodeStr();
        m_strFacebookID = (string)iPacket.DecodeStr();
        m_strFacebookPhoto = iPacket.DecodeStr();
        m_strTeamName = (string)iPacket.DecodeStr();
    }

    void GetPictureCallback(FBResult result)
    {
        if (result.Error != null)
            return;

        // On an error result, the picture stored earlier is kept.
        m_txImage = (Texture2D)result.Texture;
    }
}
