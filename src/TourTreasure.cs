/*
 * Shows a small treasure tooltip 0.6 seconds after hover, using the arm-in-OnHover, show-in-Update
 * pattern of the city and country tooltips. Start finds both the small popup and the full
 * TreasurePopup by object name. Only the small popup is used here, filled from nTreasureID.
 */
using UnityEngine;

public class TourTreasure : MonoBehaviour
{
    #region Variable
    public TourTreasurePopupSmall   treasureTooltip = null;     // TourTreasurePopupSmall 클래스
    public TourTreasurePopup        treasurePopup   = null;
    public TooltipCorrectionPos     correctPos      = null;     // TooltipCorrectionPos 클래스

    public int                      nTreasureID     = 0;        // TourTreasureID
    /// <summary>
    /// Zero means no hover is pending; otherwise this is the Time.time at which Update may show the
    /// tooltip.
    /// </summary>
    float                           fTooltipTime    = 0.0f;     // Tooltip이 On되기.
    #endregion

    #region MonoBehaviour
	void Start ()
    {
        treasureTooltip = GameObject.Find("2_StageSelectCity").transform.FindChild("Treasure_PopupSmall").GetComponent<TourTreasurePopupSmall>();
        treasurePopup = GameObject.Find("Anchor").transform.FindChild("TreasurePopup").GetComponent<TourTreasurePopup>();
        correctPos = treasureTooltip.GetComponent<TooltipCorrectionPos>();
        correctPos.SetLimitValue(-380.0f, 287.5f, 380.0f, -238.5f);
	}

	void Update ()
    {
        if (fTooltipTime == 0.0f)
        {
            return;
        }

        if (fTooltipTime > Time.time)
        {
            return;
        }

        // An already visible popup is not moved or refilled.
        if (treasureTooltip.gameObject.activeSelf == true)
        {
            return;
        }

        // 폴더블 팝업 위치를 조절 한다.
        Vector3 vecPosition = transform.localPosition;
        // Offsets the popup 100 units right of the marker, further than the 70 used by the city
        // and country tooltips.
        vecPosition.x += 100.0f;
        vecPosition.z = -5.0f;
        treasureTooltip.transform.localPosition = vecPosition;

        // goTarget is pointed at the small popup before its rect is set and checked.
        correctPos.goTarget = treasureTooltip.gameObject;

        correctPos.SetRectCenter(161.0f, 133.0f);
        correctPos.CheckIntersectRect(0, 0.0f, 0.0f);
        
        SetTooltipData();

        treasureTooltip.gameObject.SetActive(true);
	}
    #endregion

    #region Function
    private void SetTooltipData()
    {
        treasureTooltip.SetTreasureInfo(nTreasureID);
    }

    void OnHover(bool IsOver)
    {
        if (IsOver == true)
        {
            if (fTooltipTime != 0.0f)
            {
                return;
            }
            fTooltipTime = Time.time + 0.6f;
        }
        else
        {
            fTooltipTime = 0.0f;
            treasureTooltip.gameObject.SetActive(false);
        }
    }
    #endregion
}
