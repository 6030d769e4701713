/*
 * Describes a friend's item request. Decoding reads a friend id and an item id, then links the
 * matching entry from the user manager's friend list, and the helpers return that friend's name
 * and the item's localized name.
 */
using NetworkModule;
using UnityEngine;

public class CFriendRequestItem
{
    public FriendInfo pFriend;
    public int m_nCSN;
    public int m_nItemID;

    /// <summary>
    /// Returns false when no loaded friend has the decoded id, and pFriend then keeps its earlier
    /// value, so GetFriendName depends on a true result here.
    /// </summary>
    public bool DecodeFrom(InPacket iPacket)
    {
        m_nCSN = (int)iPacket.Decode4();
        m_nItemID = (int)iPacket.Decode4();

        // The first friend with a matching id wins, so the friend list must be loaded before
        // decoding.
        for (int i = 0; i < Singleton<UserManager>.UniqueInstance.Friends.Count; i++)
        {
            if (Singleton<UserManager>.UniqueInstance.Friends[i].m_nCSN == m_nCSN)
            {
                pFriend = Singleton<UserManager>.UniqueInstance.Friends[i];
                return true;
            }
        }
        return false;
    }

    public string GetFriendName()
    {
        return pFriend.StrManagerName;
    }

    public string GetItemName()
    {
        ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(m_nItemID);
        if (null != itemInfo)
        {
            return Singleton<StringTable>.UniqueInstance.GetString(itemInfo.nNameStringId);
        }

        // An empty string is returned when the shop has no entry for the item id.
        return string.Empty;
    }
}
