using System.Collections.Generic;
using Protocol;
using UnityEngine;
using NetworkModule;

public class GiftBoxManager
{
    /// <summary>
    /// Total gift count on the server. It can exceed lGiftList.Count when only part of the list has
    /// been sent.
    /// </summary>
    public int nRealCount;                                      //!< 총 선물의 수
    public List<GiftData> lGiftList = new List<GiftData>();     //!< 선물목록(서버에서 보내주는 List)

    public GiftBoxManager()
    {
    }

    public void DecodeFrom(NetworkModule.InPacket iPacket)
    {
        lGiftList.Clear();
        nRealCount = (int)iPacket.Decode4();
        ushort nGiftAmount = iPacket.Decode2();
        for (ushort i = 0; i < nGiftAmount; ++i)
        {
            GiftData giftStruct = new GiftData();
            giftStruct.DecodeFrom(iPacket);
            lGiftList.Add(giftStruct);
        }
        // The list is sorted by serial in descending order, through GiftData.CompareTo.
        lGiftList.Sort();
    }


    /// <summary>
    /// Skips over a gift-list packet without changing the stored list or count.
    /// </summary>
    public void DecodeFromDummy(NetworkModule.InPacket iPacket)
    {
        int nTotalNum = (int)iPacket.Decode4();
        ushort nGiftAmount = iPacket.Decode2();
        for (ushort i = 0; i < nGiftAmount; ++i)
        {
            GiftData giftStruct = new GiftData();
            giftStruct.DecodeFromDummy(iPacket);
        }
    }

    // 선물을 수락(받을 때) 했을 시에 그 아이템을 선물 목록에서 제거
    public void DeleteGiftItem(ulong nSrl)
    {
        // 리스트에서 해당 선물 찾아서 제거(시리얼 값으로 찾아서)
        for (int i = 0; i < lGiftList.Count; i++)
        {
            if (lGiftList[i].nGiftSrl == nSrl)
            {
                // The count only goes down when a matching serial is found, so unknown serials
                // leave both the count and the list unchanged.
                nRealCount--;
                lGiftList.Remove(lGiftList[i]);
                break;
            }
        }

        // 선물함이 비어있으나 실제 선물 갯수가 0이 아니면 리스트를 다시 요청
        if (lGiftList.Count == 0 && nRealCount > 0)
        {
            // 요청 보냄
            OutPacket oPacket = new OutPacket(ECLIENTINTER.CI_UpdateGift);
            oPacket.Encode1(1);     // TLV 타입
            oPacket.Encode1(1); // TAG_GUID
            MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, EINTERCLIENT.NUM_IC);
            return;
        }
    }

    /// <summary>
    /// Counts a gift added locally so nRealCount stays in step with the list, then keeps descending
    /// serial order.
    /// </summary>
    public void AddGiftList( GiftData pData)
    {
        ++nRealCount;

        lGiftList.Add(pData);
        lGiftList.Sort();

        Util.UpdateGiftCount();
    }
}
