/*
 * Sizes and fills the plain single-label tooltip. SetTooltipData chooses the text, and
 * SetTooltipScale measures that text and stretches the background sprite to fit. The finished box
 * then goes to TooltipCorrectionPos, which keeps it inside the limits set through
 * SetCorrectionPos. SetTooltipScale reads the label text, so it must run after SetTooltipData.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class TooltipBase : MonoBehaviour
{
	public UILabel labelColumn;

	public UISprite spriteBackground;

	public TooltipCorrectionPos correctionPos;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void SetPivot(UIWidget.Pivot _pivot)
	{
		this.labelColumn.pivot = _pivot;
	}

	public void SetTooltipData(string strData, string strData2)
	{
		// The second string is used only when the first is null or empty.
		if (!string.IsNullOrEmpty(strData))
		{
			this.labelColumn.text = strData;
		}
		else
		{
			this.labelColumn.text = strData2;
		}
	}

	public void SetTooltipScale()
	{
		Vector3 spriteTooltip = new Vector3(100f, 41f, 1f);
		Vector2 relativeSize = this.labelColumn.relativeSize;
		float fTextSize = 13f;
		float fTextLineHeight = 13f;
		// The width is relativeSize.x times 13. For example, 8 gives 104, a background 125 wide
		// that rounds to 126, and a label offset of -52 unless the pivot is Top.
		float fLabelWidth = relativeSize.x * fTextSize;
		Vector3 localPosition = this.labelColumn.transform.localPosition;
		if (this.labelColumn.pivot == UIWidget.Pivot.Top)
		{
			this.labelColumn.transform.localPosition = new Vector3(0f, localPosition.y, localPosition.z);
		}
		else
		{
			this.labelColumn.transform.localPosition = new Vector3(-fLabelWidth * 0.5f, localPosition.y, localPosition.z);
		}
		Regex regex = new Regex("\n");
		int count = regex.Matches(this.labelColumn.text, 0).Count;
		float fPaddingX = 21f;
		spriteTooltip.x = fLabelWidth + fPaddingX;
		// Each newline adds 13 to the base height of 41, so two newlines give 67, which rounds up
		// to 68.
		spriteTooltip.y += fTextLineHeight * count;
		if (this.correctionPos)
		{
			this.correctionPos.RoundUpPosition(ref spriteTooltip);
			this.spriteBackground.transform.localScale = spriteTooltip;
			this.correctionPos.SetRectTopLeft(spriteTooltip.x, spriteTooltip.y);
			this.correctionPos.CheckIntersectRect(0, 0f, 0f);
		}
	}

	public void SetCorrectionPos(float fLeft, float fTop, float fRight, float fBottom)
	{
		if (this.correctionPos)
		{
			this.correctionPos.SetLimitValue(fLeft, fTop, fRight, fBottom);
		}
	}
}
