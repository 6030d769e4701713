/*
 * Drives the finance screen. On Start it opens the tab requested in the shared finance info,
 * registers two packet handlers, and asks the server to update the sponsor unlock list when the
 * stored list differs from the local one. Update polls the sponsors and sends at most one end
 * check at a time, gated by checkFinanceEnd until OnCheckFinanceSponsorEndResult decodes the new
 * finance info and refreshes the sponsor and overview panels. SaveFinanceTicketPriceAndExit sends
 * the changed ticket prices together with the next scene name; the price result stores the
 * accepted prices and loads that scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MoFinanceUIController : MonoBehaviour
{
    public GameObject goTabs;
    public GameObject goOverviewInfo;
    public MoFinanceUISponsorController[] sponsorControllers;
    public MoFinanceUITicket[] ticketUIs;

    /// <summary>
    /// Child index of the tab to open. It is set in Start before the coroutine reads it.
    /// </summary>
    private int firstTabIndex = int.MinValue;
    /// <summary>
    /// True while no sponsor end check is awaiting its reply. Update clears it after sending a
    /// check, and the result handler sets it again.
    /// </summary>
    private bool checkFinanceEnd = true;

    void Start()
    {   
        firstTabIndex = GetTabIndex(UserManager.UniqueInstance.financeInfo.m_eFirstTab);
        // The requested tab is consumed here, so later visits open on the overview unless
        // something sets it again.
        UserManager.UniqueInstance.financeInfo.m_eFirstTab = FinanceUIController.E_TYPE.OVERVIEW;
        StartCoroutine(SetFirstTab());

        NetworkManager.UniqueInstance.AddPacketHandler(Protocol.EINTERCLIENT.IC_CheckFinanceSponsorEndResult, OnCheckFinanceSponsorEndResult);
        NetworkManager.UniqueInstance.AddPacketHandler(Protocol.EINTERCLIENT.IC_UpdateFinanceTicketPriceResult, OnUpdateFinanceTicketPriceResult);

        // 스폰서 해금 리스트에 대하여 검사.
        string unlockSponsorExistData = string.Empty;
        FreeData freeData = UserManager.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.FINANCE_NEW_UNLOCK_SPONSOR);
        if (freeData != null)
        {
            unlockSponsorExistData = freeData.m_sArg4;
        }

        // A missing free data entry counts as an empty string, so any non-empty local list
        // triggers the update request.
        if (unlockSponsorExistData != TFPermanentData.UniqueInstance.GetUnlockSponsorListString())
        {
            NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_UpdateFinanceSponsorUnlockList);
            NetworkManager.UniqueInstance.SendPacket(outPacket);
        }
    }
    
    IEnumerator SetFirstTab()
    {
        // Waiting until the end of the frame lets every Start of that frame run before the tab is
        // clicked.
        yield return new WaitForEndOfFrame();
        goTabs.transform.GetChild(firstTabIndex).GetComponent<MoTabCtrl>().OnClick();
    }

    public void SaveFinanceTicketPriceAndExit(string sNextScene) {
        NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_UpdateFinanceTicketPrice);
        // The leading count must match the number of league entries the loop writes. Each entry is
        // a league type followed by its changed price.
        outPacket.Encode4(4);
        for(Constant.LEAGUE_TYPE leagueType = Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL; (int)leagueType < 4; leagueType++) {
            outPacket.Encode4((int)leagueType);
            outPacket.Encode4(UserManager.UniqueInstance.financeInfo.GetChangedTicketPrice(leagueType));
        }
        // The scene name travels with the request and comes back in the result, which loads it
        // only after the prices were accepted.
        outPacket.EncodeStr(sNextScene);
        NetworkManager.UniqueInstance.SendPacket(outPacket);
    }

    private void OnCheckFinanceSponsorEndResult(NetworkModule.InPacket iPacket)
    {
        UserManager.UniqueInstance.financeInfo.Decodefrom(iPacket);
        RefreshUI();
        checkFinanceEnd = true;
    }

    public void RefreshUI()
    {
        for (int i = 0; i < sponsorControllers.Length; i++)
        {
            // Sponsor controllers redraw when InitNow is set. Every child of goOverviewInfo must
            // carry a MoFinanceUIOverviewInfo.
            sponsorControllers[i].InitNow = true;
        }
        for (int i = 0; i < goOverviewInfo.transform.childCount; i++)
        {
            goOverviewInfo.transform.GetChild(i).GetComponent<MoFinanceUIOverviewInfo>().UpdateUI();
        }
    }

    void OnUpdateFinanceTicketPriceResult(NetworkModule.InPacket iPacket)
    {
        // On failure nothing is stored and no scene is loaded, but the ticket panels still redraw
        // from the current prices.
        bool nResult = iPacket.DecodeBoolean();

        if (nResult)
        {
            UInt32 nCount = iPacket.Decode4();
            for (UInt32 i = 0; i < nCount; i++)
            {
                Constant.LEAGUE_TYPE leagueType = (Constant.LEAGUE_TYPE)iPacket.Decode4();
                int price = (int)iPacket.Decode4();
                UserManager.UniqueInstance.financeInfo.SetTicketPrice(leagueType, price);
            }

            string sNextScene = iPacket.DecodeStr();
            if (!string.IsNullOrEmpty(sNextScene))
            {
                Util.LoadLevel(sNextScene);
            }
        }
        for (int i = 0; i < ticketUIs.Length; i++)
        {
            ticketUIs[i].UpdateUI();
        }
    }

    void OnEnable()
    {
        // Resets the changed ticket prices held in finance info each time the screen is enabled.
        UserManager.UniqueInstance.financeInfo.ResetaChangeTicketPrice();
    }

    /// <summary>
    /// Overview is child 0, and any other type maps to its enum value plus one, so a type with
    /// value 2 opens child 3.
    /// </summary>
    private int GetTabIndex(FinanceUIController.E_TYPE tabType)
    {
        if (tabType == FinanceUIController.E_TYPE.OVERVIEW)
        {
            return 0;
        }
        else
        {
            return (int)tabType + 1;
        }
    }

    void Update()
    {
        
        if (checkFinanceEnd)
        {
            // Only the first valid, ended sponsor found is reported per pass. The break and the
            // cleared flag make further checks wait for the reply.
            foreach (KeyValuePair<FinanceSponsorInfo.E_TYPE, FinanceSponsor> item in UserManager.UniqueInstance.financeInfo.m_mFinanceSponsor)
            {
                FinanceSponsor sponsor = item.Value;
                if (sponsor.IsValidSponsor() && sponsor.IsEndSponsor())
                {
                    NetworkModule.OutPacket outPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_CheckFinanceSponsorEnd);
                    outPacket.Encode4(sponsor.m_nSponsorId);
                    NetworkManager.UniqueInstance.SendPacket(outPacket);
                    checkFinanceEnd = false;
                    break;
                }
            }
        }
    }
}
