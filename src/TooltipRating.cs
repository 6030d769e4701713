/*
 * Shows five ratings from a dash-separated string plus their mean after a localized prefix. It
 * then gives the fixed 219 by 107 size to the position corrector.
 */
using UnityEngine;
using System;
using System.Globalization;
public class TooltipRating : MonoBehaviour
{
    public UILabel labelColumn;
    public UILabel labelRating1;
    public UILabel labelRating2;
    public UILabel labelRating3;
    public UILabel labelRating4;
    public UILabel labelRating5;

    public UILabel[] aLabelRat;

    public UILabel labelAverage;

    public TooltipCorrectionPos correctionPos;

	// Use this for initialization
	void Start ()
    {
        // Rebuilt in Start from the five single-label fields, replacing whatever the inspector
        // held.
        aLabelRat = new UILabel[]{labelRating1, 
                     labelRating2, 
                     labelRating3,
                     labelRating4,
                     labelRating5
        };
	}
    // Update is called once per frame
    void Update()
    {
    }

    public void SetTooltipData(string strTitle, string strRating)
    {
        // Needs at least as many parts as aLabelRat has labels; parts parse with the invariant
        // culture, so "3.5" reads as three and a half.
        string[] aRating = strRating.Split('-');

        float fTotalAverage = 0.0f;
        for(int i = 0; i < aLabelRat.Length; i++)
        {
            aLabelRat[i].text = aRating[i];
            fTotalAverage += Convert.ToSingle(aRating[i], CultureInfo.InvariantCulture);
        }

        string sAverage = null;
        // The sum is always divided by 5, so "3-4-5-3.5-4" sums to 19.5 and shows 3.9. A zero
        // total is written out because "#.#" yields an empty string for 0.
        if (fTotalAverage == 0.0)
        {
            sAverage = "0.0";
        }
        else
        {
            sAverage = (fTotalAverage / 5).ToString("#.#");
        }

        labelColumn.text = strTitle;
        string strAverage = Singleton<StringTable>.UniqueInstance.GetString(91000071); 
        labelAverage.text =strAverage+" " + sAverage;

        if (correctionPos)
        {
            correctionPos.SetRectTopLeft(219, 107);
            correctionPos.CheckIntersectRect();
        }

    }

    public void SetCorrectionPos(float fLeft, float fTop, float fRight, float fBottom)
    {
        if (correctionPos)
        {
            correctionPos.SetLimitValue(fLeft, fTop, fRight, fBottom);
        }
    }
}
