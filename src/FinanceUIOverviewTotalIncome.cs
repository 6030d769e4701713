/*
 * Displays the total cash and point income from the finance info, reread on each enable and
 * formatted with digit grouping.
 */
using UnityEngine;

public class FinanceUIOverviewTotalIncome : MonoBehaviour
{
  public UILabel label_cash;
  public UILabel label_point;

  void OnEnable()
  {
    UpdateUI();
  }

  void UpdateUI()
  {
    label_cash.text = Singleton<UserManager>.UniqueInstance.financeInfo.GetTotalIncomeCash().ToString("N0");
    label_point.text = Singleton<UserManager>.UniqueInstance.financeInfo.GetTotalIncomePoint().ToString("N0");
  }
}
