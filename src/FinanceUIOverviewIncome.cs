using UnityEngine;

/// <summary>
/// Income row for one source. The source index comes from the digits in the object name and also
/// indexes aIncome.
/// </summary>
public class FinanceUIOverviewIncome : MonoBehaviour
{
  FinanceIncome.E_TYPE incomeType;

  public UILabel labelType;
  // 0 : today, 1 : season
  [SerializeField]
  VerticalLayout[] layouts;

  // 0 : cash, 1 : point
  [SerializeField]
  GameObject[] object_today;
  // 0 : cash, 1 : point
  [SerializeField]
  UILabel[] label_today;
  // 0 : cash, 1 : point
  [SerializeField]
  GameObject[] object_season;
  // 0 : cash, 1 : point
  [SerializeField]
  UILabel[] label_season;

  void Start()
  {
    incomeType = (FinanceIncome.E_TYPE)Util.GetOnlyNumber(gameObject.name);

    // 광고권
    // 식음료
    // 유니폼
    // 장비
    // 판매팀
    // 사은품
    // 기타
    int[] aLabelStringId = new int[]
    {
      100011, // 광고권
      100012, // 식음료
      100013, // 유니폼
      100077, // 장비
      100016, // 판매팀
      100078, // 사은품
      100017, // 기타
    };

    labelType.stringId = aLabelStringId[(int)incomeType];

    UpdateUI();
  }

  void OnEnable()
  {
    UpdateUI();
  }

  void UpdateUI()
  {
    FinanceIncome income = Singleton<UserManager>.UniqueInstance.financeInfo.aIncome[(int)incomeType];
    // today
    SetIncome(layouts[0], object_today, label_today, income.nCashToday, income.nPointToday);
    // season
    SetIncome(layouts[1], object_season, label_season, income.nCashSeason, income.nPointSeason);
  }

  void SetIncome(VerticalLayout layout, GameObject[] aObject, UILabel[] aLabel, int nCash, int nPoint)
  {
    aLabel[0].text = nCash.ToString("N0");
    aLabel[1].text = nPoint.ToString("N0");

    // When both values are zero, one label is still shown so the row is never blank. The first
    // source, advertising, shows cash 0, and the other sources show point 0.
    if (0 == nCash && 0 == nPoint)
    { // 값이 없을때만
      if (0 == incomeType)
      { // 광고권은 0일때
        aObject[0].SetActive(true);
        aObject[1].SetActive(false);
      }
      else
      { // 기 외는 비어있을때
        aObject[0].SetActive(false);
        aObject[1].SetActive(true);
      }
    }
    else
    { // 값이 필수
      aObject[0].SetActive(0 < nCash);
      aObject[1].SetActive(0 < nPoint);
    }

    // Toggling children changes the layout height, so it is flagged to reposition.
    layout.repositionNow = true; // item active change.
  }
}
