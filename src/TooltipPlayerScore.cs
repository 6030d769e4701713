/*
 * Shows a player-score tooltip from one dash-separated string. The first three parts go to the
 * Atk, Def and PM labels and the fourth to the total, each colored by Util.SetScoreLabelColor. The
 * fixed 170 by 121 size then goes to the position corrector.
 */
using UnityEngine;
using System;
public class TooltipPlayerScore : MonoBehaviour
{
    public UILabel labelColumn;
    public UILabel labelPlayerScore;
    public UILabel labelAtkValue;
    public UILabel labelDefValue;
    public UILabel labelPMValue;

    public TooltipCorrectionPos correctionPos;

    /// <summary>
    /// Index of the total within the split string.
    /// </summary>
    private int nStatSum = 3;

	// Use this for initialization
	void Start ()
    {
	}

    // Update is called once per frame
    void Update()
    {
    }

    public void SetTooltipData(string strData, string strValue)
    {
        if (strData != null)
        {
            labelColumn.text = strData;
        }

        if (strValue == null)
        {
            Debug.Log("PlayerScore Tooltip Data is NuLL");
            return;
        }

        // The string needs at least four integer parts: "12-8-4-24" puts 12, 8 and 4 in the three
        // labels and 24 in the total. Fewer parts throw IndexOutOfRangeException, and non-numeric
        // parts throw FormatException from Convert.ToInt32.
        string[] aValue = strValue.Split('-');
        if (aValue != null)
        {
            labelAtkValue.text = aValue[0];
            labelDefValue.text = aValue[1];
            labelPMValue.text = aValue[2];

            int nUpVal = Convert.ToInt32(aValue[0]);
            int nDownVal = Convert.ToInt32(aValue[1]);
            int nPM = Convert.ToInt32(aValue[2]);

            Util.SetScoreLabelColor(2, ref labelAtkValue, nUpVal);
            Util.SetScoreLabelColor(2, ref labelDefValue, nDownVal);
            Util.SetScoreLabelColor(2, ref labelPMValue, nPM);

            labelPlayerScore.text = aValue[nStatSum];
            int StatSum = Convert.ToInt32(aValue[nStatSum]);
            Util.SetScoreLabelColor(3, ref labelPlayerScore, StatSum);
        }

        if (correctionPos)
        {
            correctionPos.SetRectTopLeft(170, 121);
            correctionPos.CheckIntersectRect();
        }
    }

    public void SetCorrectionPos(float fLeft, float fTop, float fRight, float fBottom)
    {
        if(correctionPos)
        {
            correctionPos.SetLimitValue(fLeft,fTop,fRight,fBottom);
        }
    }
}
