/*
 * Fills a grid with day quest items from nStart to nEnd inclusive. Each is named with a two-digit
 * number (item01, item02, ...) that the item reads back as its day index, and the grid is laid out
 * once afterwards.
 */
using UnityEngine;

public class FinanceUIDayQuestItemController : MonoBehaviour
{
  [SerializeField]
  int nStart;
  [SerializeField]
  int nEnd;

  void Start()
  {
    UIGrid grid = GetComponent<UIGrid>();
    
    GameObject objectSource = Resources.Load("Prefabs/FinanceDayQuestItem") as GameObject;
    for (int i = nStart; i <= nEnd; ++i)
    {
      GameObject objectItem = Instantiate(objectSource) as GameObject;
      objectItem.name = string.Format("item{0:00}", i);
      objectItem.transform.parent = gameObject.transform;
      objectItem.transform.localPosition = Vector3.zero;
      objectItem.transform.localScale = Vector3.one;
    }

    grid.Reposition();
  }
}
