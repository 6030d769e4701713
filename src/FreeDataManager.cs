/*
 * Stores the server's per-user free-form records keyed by their id, one record per id. DecodeFrom
 * replaces the whole set from a packet, and UpdateFreeData overwrites single entries. The jersey
 * and emblem helpers combine these records with the user's current gear and held sponsors to build
 * lists of owned items.
 */
using System.Collections.Generic;
using NetworkModule;
using UnityEngine;

public class FreeDataManager
{
    /// <summary>
    /// Keyed by m_eFreeDataId; a later record with the same id replaces the earlier one.
    /// </summary>
    private Dictionary<FreeData.E_ID, FreeData> m_mFreeData = new Dictionary<FreeData.E_ID, FreeData>();

    public void DecodeFrom(InPacket iPacket)
    {
        // Clearing first means ids missing from the new packet disappear instead of keeping old
        // values.
        m_mFreeData.Clear();
        int nCount = (int)iPacket.Decode4();

        Debug.Log(string.Format("[FreeDataManager::Decodefrom] nCount[{0}]", nCount));
        
        for (int i = 0; i < nCount; ++i)
        {
            FreeData freeData = new FreeData();
            freeData.DecodeFrom(iPacket);
            UpdateFreeData(freeData);
        }
    }

    public FreeData GetFreeData(FreeData.E_ID _id)
    {
        if (m_mFreeData.ContainsKey(_id))
        {
            return m_mFreeData[_id];
        }
        // Returns null for an unknown id, so callers must check the result.
        return null;
    }

    public void UpdateFreeData(FreeData freeData)
    {
        m_mFreeData[freeData.m_eFreeDataId] = freeData;
    }

    public void InitializeFPCooltime()
    {
        foreach (KeyValuePair<FreeData.E_ID, FreeData> pair in m_mFreeData)
        {
            // Relies on enum order: the range spans the four ids from
            // FACEBOOK_INVITE_COUNT_DAY_COOL through GET_FP_COUNT_BY_BARROW_PLAYER_FROM_FRIEND and
            // sets m_nArg1 to 0 for each.
            if (pair.Value.m_eFreeDataId >= FreeData.E_ID.FACEBOOK_INVITE_COUNT_DAY_COOL && pair.Value.m_eFreeDataId <= FreeData.E_ID.GET_FP_COUNT_BY_BARROW_PLAYER_FROM_FRIEND)
            {
                pair.Value.m_nArg1 = 0;
            }
        }
    }

    // 인벤토리 유니폼 리스트
    public List<int> GetMyJerseyList(bool isFirstHome)
    {
        // Without a JERSEY_INVENTORY record the list stays empty, and the home and away jerseys
        // are left out too.
        List<int> aJersey = new List<int>();
        FreeData freeData = GetFreeData(FreeData.E_ID.JERSEY_INVENTORY);
        if (freeData != null)
        {
            // isFirstHome decides the first two entries: true puts the home jersey before the away
            // jersey.
            if (isFirstHome)
            {
                aJersey.Add(Singleton<UserManager>.UniqueInstance.UserInfo.nHomeJersey);
                aJersey.Add(Singleton<UserManager>.UniqueInstance.UserInfo.nAwayJersey);
            }
            else
            {
                aJersey.Add(Singleton<UserManager>.UniqueInstance.UserInfo.nAwayJersey);
                aJersey.Add(Singleton<UserManager>.UniqueInstance.UserInfo.nHomeJersey);
            }

            // 스폰서 쪽족하면 추가
            for (FinanceSponsorInfo.E_TYPE type = FinanceSponsorInfo.E_TYPE.TV_RIGHT; type < FinanceSponsorInfo.E_TYPE.NUM; ++type)
            {
                // Checks each sponsor slot from TV_RIGHT up to NUM. A held sponsor's special
                // jerseys are added by their jersey id, and items the shop returns no info for are
                // skipped.
                FinanceSponsor financeSponsor = Singleton<UserManager>.UniqueInstance.financeInfo.GetSponsor(type);
                if (financeSponsor != null)
                {
                    FinanceSponsorInfo financeSponsorInfo = Singleton<TFPermanentData>.UniqueInstance.GetFinanceSponsor(financeSponsor.m_nSponsorId);
                    if (financeSponsorInfo != null && financeSponsorInfo.aSpecialJerseyItemId.Count > 0)
                    {
                        foreach (int nItemId in financeSponsorInfo.aSpecialJerseyItemId)
                        {
                            ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(nItemId);
                            // The Contains checks keep the list free of duplicates across the
                            // user's jerseys, sponsor jerseys and inventory ids.
                            if (itemInfo != null && aJersey.Contains(itemInfo.nJerseyEmblemId) == false)
                            {
                                aJersey.Add(itemInfo.nJerseyEmblemId);
                            }
                        }
                    }
                }
            }

            // Inventory ids come from m_sArg4 as a '~'-separated list and are appended last. For
            // example, "12~15~12" adds 12 and 15 once each, if they are not already present.
            int[] aArg = Util.SplitInt(freeData.m_sArg4, '~');
            for (int i = 0; i < aArg.Length; ++i)
            {
                if (aJersey.Contains(aArg[i]) == false)
                {
                    aJersey.Add(aArg[i]);
                }
            }
        }
        return aJersey;
    }

    // 인벤토리 엠블럼 리스트
    public List<int> GetMyEmblemList()
    {
        List<int> aEmblem = new List<int>();
        FreeData freeData = GetFreeData(FreeData.E_ID.EMBLEM_INVENTORY);
        if (freeData != null)
        {
            // Builds in the same order as the jersey list: the current team emblem, then the held
            // sponsors' special emblems, then the '~'-separated inventory ids, with no duplicates.
            aEmblem.Add(Singleton<UserManager>.UniqueInstance.UserInfo.TeamEmblem);

            // 스폰서 쪽족하면 추가
            for (FinanceSponsorInfo.E_TYPE type = FinanceSponsorInfo.E_TYPE.TV_RIGHT; type < FinanceSponsorInfo.E_TYPE.NUM; ++type)
            {
                FinanceSponsor financeSponsor = Singleton<UserManager>.UniqueInstance.financeInfo.GetSponsor(type);
                if (financeSponsor != null)
                {
                    FinanceSponsorInfo financeSponsorInfo = Singleton<TFPermanentData>.UniqueInstance.GetFinanceSponsor(financeSponsor.m_nSponsorId);
                    if (financeSponsorInfo != null && financeSponsorInfo.aSpecialEmblemItemId.Count > 0)
                    {
                        foreach (int nItemId in financeSponsorInfo.aSpecialEmblemItemId)
                        {
                            ItemInfo itemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(nItemId);
                            if (itemInfo != null && aEmblem.Contains(itemInfo.nJerseyEmblemId) == false)
                            {
                                aEmblem.Add(itemInfo.nJerseyEmblemId);
                            }
                        }
                    }
                }
            }

            int[] aArg = Util.SplitInt(freeData.m_sArg4, '~');
            for (int i = 0; i < aArg.Length; ++i)
            {
                if (aEmblem.Contains(aArg[i]) == false)
                {
                    aEmblem.Add(aArg[i]);
                }
            }
        }
        return aEmblem;
    }
}
