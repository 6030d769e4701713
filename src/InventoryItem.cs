/*
 * Holds the owned count of one kind of inventory item and updates it from a use-result packet. The
 * base class reads the new count from the packet. The drink, health pack and treatment subclasses
 * save the old count, let the base read the new one, and pass the difference to the money-effect
 * manager under their own setter kind. The match ticket and player slot subclasses add nothing to
 * the base.
 */
using UnityEngine;
using NetworkModule;

public class InventoryItem
{
    protected int m_nCount;
    
    public InventoryItem(int _nCount)
    {
        m_nCount = _nCount;
    }
    
    // Get
    public int GetCount()
    {
        return m_nCount;
    }
    
    // Set
    public void SetCount(int _nCount)
    {
        m_nCount = _nCount;
    }
    
    /// <summary>
    /// Replaces the count with the next 4-byte value in the packet, so the read position must
    /// already be at that field.
    /// </summary>
    public virtual void DecodeUseResultPacket(InPacket _iPacket)
    {
        m_nCount = (int)_iPacket.Decode4();
    }
}

public class InventoryItemConditionDrink : InventoryItem
{
    public InventoryItemConditionDrink(int _nCount) : base(_nCount)
    {}
    
    public override void DecodeUseResultPacket(InPacket _iPacket)
    {
        // The old count is saved before the base decode overwrites it, so the reported delta is
        // new minus old. For example, 5 before and 3 after sends -2.
        int temp = m_nCount;
        base.DecodeUseResultPacket(_iPacket);
        MonoSingleton<DeltaMoneyEffectManager>.UniqueInstance.AddDeltaMoney(Constant.E_USERINFO_SETTER.SPORT_DRINK, m_nCount - temp);
    }
}

public class InventoryItemFriendlyMatchTicket : InventoryItem
{
    public InventoryItemFriendlyMatchTicket(int _nCount) : base(_nCount)
    {
    }
}

public class InventoryItemHealthPack : InventoryItem
{
    public InventoryItemHealthPack(int _nCount) : base(_nCount)
    {
    }

    public override void DecodeUseResultPacket(InPacket _iPacket)
    {
        int temp = m_nCount;
        base.DecodeUseResultPacket(_iPacket);
        MonoSingleton<DeltaMoneyEffectManager>.UniqueInstance.AddDeltaMoney(Constant.E_USERINFO_SETTER.HEALTH_DRINK, m_nCount - temp);
    }
}

public class InventoryItemPlayerSlot : InventoryItem
{
    public InventoryItemPlayerSlot(int _nCount) : base(_nCount)
    {
    }
}

public class InventoryItemTreatment : InventoryItem
{
    public InventoryItemTreatment(int _nCount) : base(_nCount)
    {}

    public override void DecodeUseResultPacket(InPacket _iPacket)
    {
        int temp = m_nCount;
        base.DecodeUseResultPacket(_iPacket);
        MonoSingleton<DeltaMoneyEffectManager>.UniqueInstance.AddDeltaMoney(Constant.E_USERINFO_SETTER.TREATMENT_PACK, m_nCount - temp);
    }
}
