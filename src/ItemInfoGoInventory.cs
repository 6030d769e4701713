/*
 * Handles the buy result for shop items that are stored as counts in the inventory. After the base
 * decode, it reads the new total count, stores it and refreshes the UI. For three consumable codes
 * it also passes the change from the old count to the delta effect manager.
 */
using UnityEngine;

public class ItemInfoGoInventory : ItemInfo
{
    public ItemInfoGoInventory() : base() { }
    public override string ToString()
    { return string.Format("[ItemInfoGoInventory::ToString] nItemId[{0}] eItemCode[{1}]", nItemId, eItemCode); }

    public override void DecodeBuyResultPacket(NetworkModule.InPacket iPacket)
    {
        base.DecodeBuyResultPacket(iPacket);

        // The count is read before SetInventoryItemCount overwrites it, so the difference below is
        // the change from this buy. For example, 3 before and 8 after gives a delta of 5.
        int nBefore = Singleton<UserManager>.UniqueInstance.inventoryManager.GetItemCount(eItemCode);

        int nItemCount = (int)iPacket.Decode4();
        F1Logger.Logger.Log(string.Format("[ItemInfoGoInventory::DecodeBuyResultPacket] nItemCount[{0}]", nItemCount));
        Singleton<UserManager>.UniqueInstance.inventoryManager.SetInventoryItemCount(eItemCode, nItemCount);

        Util.UpdateUI();

        if (eItemCode == ItemCode.E_CODE.CONDITION_DRINK) {
            MonoSingleton<DeltaMoneyEffectManager>.UniqueInstance.AddDeltaMoney(Constant.E_USERINFO_SETTER.SPORT_DRINK, nItemCount - nBefore);
        }
        else if (eItemCode == ItemCode.E_CODE.HEALTH_PACK) {
            MonoSingleton<DeltaMoneyEffectManager>.UniqueInstance.AddDeltaMoney(Constant.E_USERINFO_SETTER.HEALTH_DRINK, nItemCount - nBefore);
        }
        else if (eItemCode == ItemCode.E_CODE.TREATMENT_PACK) {
            MonoSingleton<DeltaMoneyEffectManager>.UniqueInstance.AddDeltaMoney(Constant.E_USERINFO_SETTER.TREATMENT_PACK, nItemCount - nBefore);
        }
    }
}
