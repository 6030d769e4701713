/*
 * Shows one league's ticket name and price, reading the league type from the number in the object
 * name in Awake so it is set before OnEnable. The price is reread from the finance info on every
 * enable and formatted with group separators, e.g. 12000 as 12,000.
 */
using UnityEngine;

public class FinanceUIOverviewTicket : MonoBehaviour
{
  public UILabel labelName;
  public UILabel labelPrice;

  Constant.LEAGUE_TYPE eLeagueType;

  void Awake()
  {
    // load
    eLeagueType = (Constant.LEAGUE_TYPE)Util.GetOnlyNumber(gameObject.name);
  }

  void Start()
  {
    TextLocalize();
  }

  void OnEnable()
  {
    labelPrice.text = Singleton<UserManager>.UniqueInstance.financeInfo.GetTicketPrice(eLeagueType).ToString("N0");
  }

  void TextLocalize()
  {
    // 리그
    labelName.text = string.Format("{0} {1}", Util.GetLeagueName(eLeagueType),
      Singleton<StringTable>.UniqueInstance.GetString(101092));
  }
}
