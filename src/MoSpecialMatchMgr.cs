/*
 * Runs the all-star match popup for one continent. InitSpecialMatchPopup sets the title, picks the
 * stage ID at the player's furthest stage on that continent and stores it in
 * PveInfo.nAllStarStageID. SetSpecialMatchReward and OnChallangeButton read that stored ID back,
 * and OnCloseButton resets it to 0. The eleven player setters are filled from the opponent team of
 * that stage.
 */
using UnityEngine;
using System.Collections.Generic;
using Logger = F1Logger.Logger;

public class MoSpecialMatchMgr : MonoBehaviour
{
    /// <summary>
    /// Needs at least eleven entries, because SetAllstarPlayer writes indexes 0 to 10.
    /// </summary>
    public MoSpecialMatchPlayerSetter[] aPlayerSetter;

    public UILabel labelAllStarTeam;
    public UILabel labelRewardExp;
    public UILabel labelRewardCash;
    public UITexture texRewardItem;

    private List<MoSpecialMatchPlayerSetter> lAllStarPlayer = new List<MoSpecialMatchPlayerSetter>();

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

    public void InitSpecialMatchPopup(int _nContinent)
    {
        List<TFTourContinent> listTFTourContinent = Singleton<TFPermanentData>.UniqueInstance.GetTourContinentList();
        TFTourContinent tpTFTourContinent = null;

        // Linear search by continent ID; if nothing matches, a warning is logged and the popup is
        // left unchanged.
        for (int i = 0; i < listTFTourContinent.Count; ++i)
        {
            if (listTFTourContinent[i].nContinentID == _nContinent)
            {
                tpTFTourContinent = listTFTourContinent[i];
                break;
            }
        }

        if (tpTFTourContinent == null)
        {
            Logger.LogWarning("All Star continent is NULL!");
            return;
        }

        string strContinent = Singleton<StringTable>.UniqueInstance.GetString(tpTFTourContinent.nStringID);
        labelAllStarTeam.text = strContinent + " All Star Team";

        PVEInfo tpPveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;

        // Continent IDs are treated as 1-based: continent 1 reads row 0 of both tables, and the
        // stage ID sits at the index given by the max-stage value.
        int nLastStage = tpPveInfo.nContinentMaxStage[_nContinent - 1];

        int nLastID = tpPveInfo.aStageList[_nContinent - 1][nLastStage];

        SetAllstarPlayer(nLastID);

        // Stored before SetSpecialMatchReward runs, because that method reads this field instead
        // of taking a parameter.
        Singleton<UserManager>.UniqueInstance.PveInfo.nAllStarStageID = nLastID;

        SetSpecialMatchReward();
    }

    private void SetAllstarPlayer(int _nTeamID)
    {
        TFTourStage TourStageKey = Singleton<TFPermanentData>.UniqueInstance.GetTourStageKey(_nTeamID);

        List<TFTeamPlayerLink> ListTFTeamPlayerLink = Singleton<TFPermanentData>.UniqueInstance.GetPlayerListOfTeam(TourStageKey.nOpponentTeamID);

        // Sorts with the links' own ordering. The opponent team must have at least eleven links.
        ListTFTeamPlayerLink.Sort();

        for (int i = 0; i < 11; ++i)
        {
            // Filled in reverse: setter 0 gets link 10 and setter 10 gets link 0.
            aPlayerSetter[i].SetSpecialMatchPlayerInfo(ListTFTeamPlayerLink[10 - i]);
        }
    }

    private void SetSpecialMatchReward()
    {
        int nSpecialMatchID = Singleton<UserManager>.UniqueInstance.PveInfo.nAllStarStageID;

        TFTourStage tfTourStage = Singleton<TFPermanentData>.UniqueInstance.GetTourStageKey(nSpecialMatchID);

        // Hidden up front, so a missing stage or item leaves no icon from an earlier popup.
        texRewardItem.gameObject.SetActive(false);

        if (tfTourStage != null)
        {
            labelRewardExp.text = tfTourStage.nManagerExpRewardFirst.ToString();
            labelRewardCash.text = tfTourStage.nCashRewardFirst.ToString();

            ItemInfo tpItemInfo = Singleton<ShopManager>.UniqueInstance.GetItemInfo(tfTourStage.nItemRewardID);

            if (tpItemInfo != null)
            {
                texRewardItem.gameObject.SetActive(true);
                MoItemUi.Build(texRewardItem, tfTourStage.nItemRewardID);
            }
        }
    }

    public void OnChallangeButton()
    {
        PVEInfo tpPveInfo = Singleton<UserManager>.UniqueInstance.PveInfo;

        TFTourStage TourStageKey = Singleton<TFPermanentData>.UniqueInstance.GetTourStageKey(tpPveInfo.nAllStarStageID);

        if (TourStageKey != null)
        {
            // The selection fields and state are written before the entry check, so they stay set
            // when the check returns false.
            tpPveInfo.SelectedContientId = TourStageKey.nContinentID;
            tpPveInfo.SelectedCountryId = TourStageKey.nCountryID;
            tpPveInfo.SelectedCityId = TourStageKey.nCityID;
            tpPveInfo.State = StateStageSelect.STATE_PVE_IN_GAME;

            if( !Singleton<UserManager>.UniqueInstance.CheckEnterPossiblePvE())
            {
                return;
            }

            // The popup hides itself only after a tour manager is found and told to start the
            // match.
            MoTourManager tpMoTourManager = FindObjectOfType(typeof(MoTourManager)) as MoTourManager;

            if (tpMoTourManager != null)
            {
                tpMoTourManager.OnSpecialMatch();
                gameObject.SetActive(false);
            }
        }
    }

    public void OnCloseButton()
    {
        Singleton<UserManager>.UniqueInstance.PveInfo.nAllStarStageID = 0;
        gameObject.SetActive(false);
    }
}
