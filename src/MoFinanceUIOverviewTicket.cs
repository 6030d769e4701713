/*
 * Shows the ticket price for each configured league from the shared finance info, refreshed on
 * enable and through the public UpdateUI. It forwards clicks to its tab and shows a pressed
 * highlight.
 */
using UnityEngine;


public class MoFinanceUIOverviewTicket : MonoBehaviour {
    
    public MoTabCtrl tab;
    public UISprite bgClicked;
    
    public Ticket[] leagueTicket;

    [System.Serializable]
    public class Ticket {
        public Constant.LEAGUE_TYPE eLeagueType;
        public UILabel labelPrice;

        public void UpdateUI()
        {
            labelPrice.text = UserManager.UniqueInstance.financeInfo.GetTicketPrice(eLeagueType).ToString("N0");
        }
    }
    
    void OnEnable()
    {
        UpdateUI();
    }

    void OnPress(bool pressed)
    {
        bgClicked.gameObject.SetActive(pressed);
    }

    void OnClick()
    {   
        tab.OnClick();
    }

    public void UpdateUI()
    {
        // Clears any highlight left from a press before redrawing the prices.
        bgClicked.gameObject.SetActive(false);
        for (int i = 0; i < leagueTicket.Length; i++)
        {
            leagueTicket[i].UpdateUI();
        }
    }
}
