/*
 * Shows a title and free text, then sizes the background to fit. The width comes from the wider of
 * the two labels and the height from the number of line breaks in the contents.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class TooltipTitleContents : MonoBehaviour
{
    public UILabel labelColumn;
    public UILabel labelContents;
    public UISprite spriteBackground;
    public TooltipCorrectionPos correctionPos;

	// Use this for initialization
	void Start ()
    {
    }
    // Update is called once per frame
    void Update()
    {
    }

    public virtual void SetTooltipData(string strColumn, string strData)
    {
        if (strColumn != null)
        {
            labelColumn.text = strColumn;
        }

        // Null or empty data leaves the previous contents in place, as a null column does for the
        // title.
        if (strData != null)
		{
			if(strData != string.Empty)
			{
            	labelContents.text = strData;
			}
        }

    }

    //-------------------------------------
    // tooltip 사이즈 조절
    //-------------------------------------
    public virtual void SetTooltipScale()
    {
        Vector3 spriteTooltip = new Vector3(100f, 71f, 1f);

        float fTextSizeX = 14f;
        float fTextSizeY = 13f;

        Regex rGex = new Regex("\n");
        // Each newline character adds 13 to the base 71, so two breaks give 97. The width is the
        // larger of column width times 14 and contents width times 13, plus 21.
        int nLineCount = rGex.Matches(labelContents.text, 0).Count;

        float nWidth1 = labelColumn.relativeSize.x * fTextSizeX;
        float nWidth2 = labelContents.relativeSize.x * fTextSizeY;

        float nMaxWidth = Mathf.Max(nWidth1, nWidth2);

        float fTextLineHeight = 13.0f;  //줄바꿈 텍스트 하나의 높이

        float fDependancyX = 21.0f;

        spriteTooltip.x = nMaxWidth + fDependancyX;

        spriteTooltip.y = spriteTooltip.y + fTextLineHeight * nLineCount;

		if(correctionPos)
		{
			// The corrector adjusts the size before it becomes both the background scale and the
			// limit rect; with no corrector, the background is not resized.
			correctionPos.RoundUpPosition(ref spriteTooltip);

            spriteBackground.transform.localScale = spriteTooltip;

			correctionPos.SetRectTopLeft(spriteTooltip.x, spriteTooltip.y);
			correctionPos.CheckIntersectRect();
		}
    }

    public virtual void SetCorrectionPos(float fLeft, float fTop, float fRight, float fBottom)
    {
        if (correctionPos)
        {
            correctionPos.SetLimitValue(fLeft, fTop, fRight, fBottom);
        }
    }
}
