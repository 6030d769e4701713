/*
 * A friend-point gift item whose buy result also carries the user's new friend point total after
 * the cash and points.
 */
using UnityEngine;
using NetworkModule;

public class ItemInfoFPGift : ItemInfo {

	public ItemInfoFPGift()
	{
	}

    public override void DecodeBuyResultPacket(InPacket iPacket)
    {
        base.DecodeBuyResultPacket(iPacket);

        uint friendPoint = iPacket.Decode4();
        Singleton<UserManager>.UniqueInstance.GetUserInfo().FriendPoint = friendPoint;
    }
}
