/*
 * Shows the player's summed attribute points in each of three score categories, for that
 * category's level, and the total of all three. labelAttributePoints needs at least three entries.
 */
using UnityEngine;

public class PlayerAttributeSetter : MonoBehaviour
{
    [SerializeField] private UILabel labelTotalPoint;
    [SerializeField] private UILabel[] labelAttributePoints;

    public void Set(PlayerInfo playerInfo)
    {
        int totalPoint = 0;
        for (int i = 0; i < 3; ++i)
        {
            int point = Singleton<TFPermanentData>.UniqueInstance.GetSumAttributePointByLevel((Constant.ESCORE_CATEGORY)i, playerInfo.Level[i]);
            totalPoint += point;
            labelAttributePoints[i].text = point.ToString();
        }

        labelTotalPoint.text = totalPoint.ToString();
    }
}
