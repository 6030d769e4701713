/*
 * Holds the shop catalog sent by the server, keyed by item id, and answers the shop screens'
 * queries about it. For each entry, DecodeFrom reads an id and an item code, then creates an
 * ItemInfo subclass through CreateItemInfo. That object decodes the rest of its own data from the
 * same packet. Purchase checks go to the stored object's CanBuyItem, so the rules for each item
 * type live in the subclasses.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ShopManager : Singleton<ShopManager>
{
    // Item ids shown for currency rewards, the same ids MoGiftReceivePopup uses.
    public enum eCash
    {
        eCash_Ruby = 80004,
        eCash_Coin = 90003,
        eCash_FP = -3000,
        eCash_Energy = 70006,
    }

    public ShopUIController.E_TAB_TYPE_DETAIL eSelectTab;
    public FirstTimeTopUpState eFirstTimeTopUp;

    public Dictionary<int, ItemInfo> m_mItemInfo = new Dictionary<int, ItemInfo>();
    public string Version = string.Empty;

    /// <summary>
    /// Any code that PlayerCardManager reports as a player card item gets ItemInfoPlayerCard before
    /// the switch is consulted. Other codes without their own case get a plain ItemInfo.
    /// </summary>
    public ItemInfo CreateItemInfo(ItemCode.E_CODE _eCode)
    {
        //일단 PlayerCard가 아니면 기존 그대로 가고
        if (!Singleton<PlayerCardManager>.UniqueInstance.IsPlayerCardItem((int)_eCode)) {
            switch (_eCode) {
                // NONE leaves the switch and reaches the final return null, so the caller gets no
                // object for it.
                case ItemCode.E_CODE.NONE:
                    break;
                case ItemCode.E_CODE.JERSEY:
                    return new ItemInfoJersey();
                case ItemCode.E_CODE.EMBLEM:
                    return new ItemInfoEmblem();
                case ItemCode.E_CODE.ENERGY:
                    return new ItemInfoEnergy();
                case ItemCode.E_CODE.CASH:
                case ItemCode.E_CODE.CASH_FIRSTTIME_TOPUP:
                    return new ItemInfoCash();
                case ItemCode.E_CODE.POINT:
                    return new ItemInfoPoint();
                case ItemCode.E_CODE.PLAYER_SLOT:
                    return new ItemInfoPlayerSlot();
                case ItemCode.E_CODE.TREATMENT_PACK:
                case ItemCode.E_CODE.HEALTH_PACK:
                case ItemCode.E_CODE.CONDITION_DRINK:
                case ItemCode.E_CODE.FRIENDLY_MATCH_TICKET:
                    return new ItemInfoGoInventory();
                case ItemCode.E_CODE.FP_GIFT:
                    return new ItemInfoFPGift();

                case ItemCode.E_CODE.PLAYER_EXP_TRADE: {
                        return new ItemInfoPlayerExpTrade();
                    }
                case ItemCode.E_CODE.PLAYER_EXP_BOTTLE: {
                        return new ItemInfoPlayerExpAdd();
                    }
                default:
                    return new ItemInfo();
            }
        } else { return new ItemInfoPlayerCard(); }
        return null;
    }

    public void DecodeFrom(NetworkModule.InPacket iPacket)
    {
        // Clearing first means each packet replaces the whole catalog rather than merging with it.
        m_mItemInfo.Clear();

        int nCount = (int)iPacket.Decode4();
        for (int i = 0; i < nCount; i++) {
            int nId = (int)iPacket.Decode4();
            ItemCode.E_CODE eCode = (ItemCode.E_CODE)iPacket.Decode4();

            ItemInfo newInfo = CreateItemInfo(eCode);
            // Dictionary.Add throws on an id repeated within one packet. Each object must read
            // exactly its own fields, because the next entry's id follows directly in the packet.
            m_mItemInfo.Add(nId, newInfo);
            newInfo.DecodeFrom(iPacket);
        }
    }
    public ItemInfo GetItemInfo(int _itemId)
    {
        if (m_mItemInfo.ContainsKey(_itemId)) {
            return m_mItemInfo[_itemId];
        }
        else {
            return null;
        }
    }
    /// <summary>
    /// Unknown ids give ITEM_NO_INFO; otherwise the item type's own override decides.
    /// </summary>
    public ErrorCode.E_TYPE CanBuyItem(int _nItemId)
    {
        ItemInfo info = GetItemInfo(_nItemId);
        if (info == null) { return ErrorCode.E_TYPE.ITEM_NO_INFO; }

        return info.CanBuyItem();
    }

    //유한 갯수 아이템 중에 품절이 아닌 걸 살 수 있으면 Confirm-Packet을 다시 요청합니다.
    public bool NeedRefreshCountLimitedItem()
    {
        // Returns true at the first count-limited item that still has stock. An empty catalog, or
        // one with no such item, gives false.
        foreach (KeyValuePair<int, ItemInfo> pair in m_mItemInfo) {
            ItemInfo info = pair.Value;
            if (info.IsCountLimitedItem() && info.GetLimitedRemainCount() > 0) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// This is a linear scan that returns the first item whose category matches the tab and whose
    /// nJerseyEmblemId equals _id, or 0 when nothing matches. Dictionary order is not defined, so
    /// with several matches the result is not fixed.
    /// </summary>
    public int GetJerseyNameStringId(ShopUIController.E_TAB_TYPE_DETAIL _type, int _id)
    {
        foreach (KeyValuePair<int, ItemInfo> pair in m_mItemInfo) {
            ItemInfo info = pair.Value;
            if ((int)info.eCategoryType == (int)_type && info.nJerseyEmblemId == _id) {
                return info.nNameStringId;
            }
        }

        return 0;
    }

    /// <summary>
    /// Uses the same match as GetJerseyNameStringId. With no match, the id itself comes back as
    /// text, so 12 gives "12".
    /// </summary>
    public string GetJerseyIconName(ShopUIController.E_TAB_TYPE_DETAIL _type, int _id)
    {
        foreach (KeyValuePair<int, ItemInfo> pair in m_mItemInfo) {
            ItemInfo info = pair.Value;
            if ((int)info.eCategoryType == (int)_type && info.nJerseyEmblemId == _id) {
                return info.sIconFileName;
            }
        }

        return _id.ToString();
    }

    /// <summary>
    /// Builds a new list on each call with every item in the tab's category, whatever its sale
    /// status. Both enums are compared as ints.
    /// </summary>
    public List<ItemInfo> GetItemListByType(ShopUIController.E_TAB_TYPE_DETAIL _type)
    {
        List<ItemInfo> saleList = new List<ItemInfo>();
        foreach (KeyValuePair<int, ItemInfo> pair in m_mItemInfo) {
            ItemInfo info = pair.Value;

            if ((int)info.eCategoryType == (int)_type) {
                saleList.Add(info);
            }
        }

        return saleList;
    }

    public bool ExistPackageItem()
    {
        foreach (KeyValuePair<int, ItemInfo> pair in m_mItemInfo) {
            ItemInfo info = pair.Value;
            if (info.fSaleStatus && info.eCategoryType == ItemInfo.E_CATEGORY_TYPE.PACKAGE) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Collects the non-empty sale ids, one per catalog item, without removing duplicates.
    /// </summary>
    public List<string> InAppItemList()
    {
        List<string> iapList = new List<string>();
        foreach (KeyValuePair<int, ItemInfo> pair in m_mItemInfo) {
            ItemInfo info = pair.Value;

            if (info.sSaleInfoId != null && info.sSaleInfoId != string.Empty) {
                iapList.Add(info.sSaleInfoId);
            }
        }
        return iapList;
    }

    public Dictionary<int, List<SimplePackageInfo>> m_mPackageInfo = new Dictionary<int, List<SimplePackageInfo>>();
    public struct SimplePackageInfo
    {
        public int nPackageItemID;
        public int nQuantity;
    }

    /// <summary>
    /// Sends the stored Version string in a CI_ShopVersion packet. The string is empty until
    /// something sets it.
    /// </summary>
    public void SendShopVersion()
    {
        NetworkModule.OutPacket oPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_ShopVersion);
        oPacket.EncodeStr(Version);
        MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, Protocol.EINTERCLIENT.NUM_IC);
    }
    public enum FirstTimeTopUpState
    {
        None,
        Possible,
        Impossible,
    }
    /// <summary>
    /// Only the Possible state moves to Impossible and refreshes an open shop screen. None and
    /// Impossible leave everything unchanged, so repeated calls have no further effect.
    /// </summary>
    public void FinishFirstTimeTopUp()
    {
        if (eFirstTimeTopUp == FirstTimeTopUpState.Possible) {
            eFirstTimeTopUp = FirstTimeTopUpState.Impossible;
            MoShopUIController shopController = UnityEngine.Object.FindObjectOfType(typeof(MoShopUIController)) as MoShopUIController;
            if (shopController != null) { shopController.RefreshUI(); }
        }
    }
}
