/*
 * Activates the confirmation popup and shows the recycle cost with digit grouping.
 */
using UnityEngine;

public class TradeRecycle_Popup : MonoBehaviour
{
    [SerializeField]
    UILabel costLabel;

    public void Show(int cost)
    {
        gameObject.SetActive(true);
        costLabel.text = cost.ToString("N0");
    }
}
