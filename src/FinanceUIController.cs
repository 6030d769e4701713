/*
 * Drives the finance screen. On creation it picks the opening tab from UserManager's finance info.
 * It then registers handlers for the sponsor-end and ticket-price replies, and asks the server to
 * refresh the sponsor unlock list when the saved copy differs from the permanent data. Each frame
 * it looks for an ended sponsor and sends at most one end check at a time, re-armed only when the
 * reply arrives. Replies decode into the shared finance info, broadcast UpdateUI to child objects
 * and flag the sponsor panels for re-init, and ticket prices travel as a count, league/price pairs
 * and a scene name.
 */
using UnityEngine;
using System.Collections.Generic;

public class FinanceUIController : MonoBehaviour
{
  /// <summary>
  /// Values double as tab indices: Awake casts the stored first tab to int for the tab controller's
  /// start index.
  /// </summary>
  public enum E_TYPE
  {
    OVERVIEW,
    TV_RIGHT,
    MAIN_SPONSOR,
    EQUIPMENT_SPONSOR,
    TICKET,
  }

  [SerializeField]
  FinanceUISponsorController[] uiSponsorController;

	// Use this for initialization
	void Awake () 
  {
    TabController tabController = transform.FindChild("tab").GetComponent<TabController>();
    if (null == tabController)
    {
      Util.DisplayDialog("TradeUIController::Awake", "tabController is null.");
    }

    // first tab
    tabController.startIndex = (int)Singleton<UserManager>.UniqueInstance.financeInfo.m_eFirstTab;
    Singleton<UserManager>.UniqueInstance.financeInfo.m_eFirstTab = FinanceUIController.E_TYPE.OVERVIEW;
	}

  void Start()
  {
    MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(Protocol.EINTERCLIENT.IC_CheckFinanceSponsorEndResult, OnCheckFinanceSponsorEndResult);
    MonoSingleton<NetworkManager>.UniqueInstance.AddPacketHandler(Protocol.EINTERCLIENT.IC_UpdateFinanceTicketPriceResult, OnUpdateFinanceTicketPriceResult);

    string sList = string.Empty;
    FreeData freeData = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.FINANCE_NEW_UNLOCK_SPONSOR);
    if (null != freeData)
    {
      // 마지막 저장된 sponsor 리스트를 받아온다.
      sList = freeData.m_sArg4;
    }

    // sponsor open list check
    if(sList != Singleton<TFPermanentData>.UniqueInstance.GetUnlockSponsorListString())
    {
      Debug.Log(string.Format("[FinanceUIController::Start] update freedata"));
      // Sent without a body, and only when the saved list string and the permanent data's list
      // string differ, so an unchanged list costs no request.
      NetworkModule.OutPacket oPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_UpdateFinanceSponsorUnlockList);
      MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, Protocol.EINTERCLIENT.NUM_IC);
    }
  }

  void OnEnable()
  {
    Singleton<UserManager>.UniqueInstance.financeInfo.ResetaChangeTicketPrice();
  }

  void Update()
  {
    // checkFinanceEnd keeps only one CI_CheckFinanceSponsorEnd outstanding: it is cleared when a
    // request goes out and set again in OnCheckFinanceSponsorEndResult. Only the first sponsor
    // found that is both valid and ended is sent; others are caught on later frames after the
    // reply.
    if (checkFinanceEnd)
    {
      // check sponsor finish
      Dictionary<FinanceSponsorInfo.E_TYPE, FinanceSponsor> mFinanceSponsor = Singleton<UserManager>.UniqueInstance.financeInfo.m_mFinanceSponsor;
      foreach (KeyValuePair<FinanceSponsorInfo.E_TYPE, FinanceSponsor> item in mFinanceSponsor)
      {
        FinanceSponsor financeSponsor = item.Value;
        if (financeSponsor.IsValidSponsor() && financeSponsor.IsEndSponsor())
        {
          NetworkModule.OutPacket oPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_CheckFinanceSponsorEnd);
          oPacket.Encode4(financeSponsor.m_nSponsorId);
          MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, Protocol.EINTERCLIENT.NUM_IC);
          checkFinanceEnd = false;
          break;
        }
      }
    }
  }

  void OnCheckFinanceSponsorEndResult(NetworkModule.InPacket iPacket)
  {
    Singleton<UserManager>.UniqueInstance.financeInfo.Decodefrom(iPacket);

    // 터프 자판기를 갱신시켜준다.
    gameObject.BroadcastMessage("UpdateUI", SendMessageOptions.DontRequireReceiver);

    // 스폰서 UI를 초기화시켜준다.
    InitSponsorController();

    // Re-armed after the new finance info is applied, so the next Update scans the refreshed
    // sponsors rather than the ones that triggered this reply.
    checkFinanceEnd = true;
  }

  void OnUpdateFinanceTicketPriceResult(NetworkModule.InPacket iPacket)
  {
    // Reply layout: a success flag, then on success a count, that many league type/price pairs and
    // a scene name; an empty scene name keeps the current scene.
    bool fResult = iPacket.DecodeBoolean();
    if (true == fResult)
    {
      uint nValue = iPacket.Decode4();
      for (uint i = 0; i < nValue; ++i)
      {
        Constant.LEAGUE_TYPE eLeagueType = (Constant.LEAGUE_TYPE)iPacket.Decode4();
        int nPrice = (int)iPacket.Decode4();

        Debug.Log(string.Format("[FinanceUIContoller::OnUpdateFinanceTicketPriceResult] start. eType[{0}] nPrice[{1}]",
          eLeagueType,
          nPrice));

        Singleton<UserManager>.UniqueInstance.financeInfo.SetTicketPrice(eLeagueType, nPrice);
      }


      string sScene = iPacket.DecodeStr();
      if (false == string.IsNullOrEmpty(sScene))
      {
        Util.LoadLevel(sScene);
      }
    }
    else
    {
      // On failure nothing is decoded past the flag, and stored prices stay unchanged.
      Util.AddMessageBox(101091);
    }

    // 터프 자판기를 갱신시켜준다.
    gameObject.BroadcastMessage("UpdateUI", SendMessageOptions.DontRequireReceiver);
  }

  public void SaveFinanceTicketPriceAndExit(string sNextScene)
  {
    NetworkModule.OutPacket oPacket = new NetworkModule.OutPacket(Protocol.ECLIENTINTER.CI_UpdateFinanceTicketPrice);
    // The count is fixed at 4 and must match the loop below, which sends league types 0 through 3,
    // starting at LEAGUETYPE_NORMAL, each with its changed price.
    oPacket.Encode4(4);
    for (Constant.LEAGUE_TYPE i = Constant.LEAGUE_TYPE.LEAGUETYPE_NORMAL; (int)i < 4; ++i)
    {
      oPacket.Encode4((int)i); // eType
      oPacket.Encode4(Singleton<UserManager>.UniqueInstance.financeInfo.GetChangedTicketPrice(i)); // price
    }

    // Written after the price pairs, at the same position where OnUpdateFinanceTicketPriceResult
    // reads a scene name to load on success.
    oPacket.EncodeStr(sNextScene);

    MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, Protocol.EINTERCLIENT.NUM_IC);
  }

  void InitSponsorController()
  {
    for (int i = 0; i < uiSponsorController.Length; ++i)
    {
      // Only sets each sponsor panel's fInitNow flag; each panel performs its own re-init.
      uiSponsorController[i].fInitNow = true;
    }
  }

  public void RefreshUI()
  {
    InitSponsorController();
  }

  bool checkFinanceEnd = true;
}
