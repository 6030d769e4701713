/*
 * Shows the recycle preview: the predicted position and a quality range, with an unknown-position
 * marker when nothing is chosen or the inputs disagree.
 */
using UnityEngine;

public class TradeRecycle_OutputSlot : TradeRecycle_PlayerOutputSlotBase
{
    [SerializeField]
    UIRole preferPosition;

    [SerializeField]
    UILabel recycleQuality;

    [SerializeField]
    GameObject unkwonPosition;

    public override void SetEmpty()
    {
        preferPosition.gameObject.SetActive(false);
        recycleQuality.gameObject.SetActive(false);
        unkwonPosition.gameObject.SetActive(true);
    }

    public override void SetPlayerInfo(Position position, int beginQuality, int endQuality)
    {
        // Position.END stands for mixed preferred positions and shows the unknown marker; a range
        // of 55 and 70 prints as 55~70.
        if (position != Position.END)
        {
            preferPosition.gameObject.SetActive(true);
            preferPosition.Set(position);
            unkwonPosition.SetActive(false);
        }
        else
        {
            preferPosition.gameObject.SetActive(false);
            unkwonPosition.SetActive(true);
        }

        recycleQuality.gameObject.SetActive(true);
        recycleQuality.text = string.Format("{0}~{1}", beginQuality, endQuality);
    }
}
