/*
 * An energy shop item whose buy result carries the user's new energy after the cash and points. It
 * refuses any purchase that would push energy past 999.
 */
using UnityEngine;
using NetworkModule;

public class ItemInfoEnergy : ItemInfo
{
	public ItemInfoEnergy()
	{
	}

    public override string ToString()
    {
        return string.Format("[ItemInfoEnergy::ToString] nItemId[{0}] eItemCode[{1}]", nItemId, eItemCode);
    }
    
    public override void DecodeBuyResultPacket(InPacket iPacket)
    {
        base.DecodeBuyResultPacket(iPacket);

        uint nEnergy = iPacket.Decode4();
        Singleton<UserManager>.UniqueInstance.GetUserInfo().Energy = nEnergy;
    }
    
    public override ErrorCode.E_TYPE CanBuyItem()
    {
        ErrorCode.E_TYPE eResult = base.CanBuyItem();
        
        if( eResult == ErrorCode.E_TYPE.ITEM_ERROR_CODE_BEGIN )
        {
            // For example, energy 990 plus a pack count of 10 gives 1000, which is over the cap.
            if( Singleton<UserManager>.UniqueInstance.GetUserInfo().Energy + nCount > 999 )
            {
                eResult = ErrorCode.E_TYPE.ITEM_OVER_ENERGY;
            }
        }
        
        return eResult;
    }
}
