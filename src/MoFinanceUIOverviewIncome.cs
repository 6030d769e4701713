/*
 * Shows today's and this season's cash and points for one income type from the shared finance
 * info. It refreshes only when the object is enabled.
 */
using UnityEngine;

public class MoFinanceUIOverviewIncome : MonoBehaviour {
    public FinanceIncome.E_TYPE incomeType;
    public VerticalLayout todayLayout;
    public VerticalLayout seasonLayout;
    
    public UILabel labelTodayCash;
    public UILabel labelTodayPoint;
    public UILabel labelSeaonCash;
    public UILabel labelSeaonPoint;

	void OnEnable()
    {
        UpdateUI();
    }

    void UpdateUI()
    {
        // The enum value is used directly as the array index, so each income type must have a
        // matching slot in aIncome.
        FinanceIncome income = UserManager.UniqueInstance.financeInfo.aIncome[(int)incomeType];
        SetTodayIncome(income.nCashToday, income.nPointToday);
        SetSeasonIncome(income.nCashSeason, income.nPointSeason);
    }

    void SetTodayIncome(int nCash, int nPoint)
    {
        labelTodayCash.text = nCash.ToString("N0");
        labelTodayPoint.text = nPoint.ToString("N0");
    }

    void SetSeasonIncome(int nCash, int nPoint)
    {
        labelSeaonCash.text = nCash.ToString("N0");
        labelSeaonPoint.text = nPoint.ToString("N0");
    }
}
