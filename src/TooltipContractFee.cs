/*
 * Sizes the contract-fee tooltip, a column label and a contents label in a horizontal layout,
 * using whichever label is wider.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class TooltipContractFee : TooltipTitleContents
{
	public HorizontalLayout horLayout;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public override void SetTooltipScale()
	{
		Vector3 spriteTooltip = new Vector3(100f, 71f, 1f);
		float fColumnTextSize = 14f;
		float fContentsTextSize = 13f;
		this.horLayout.Reposition();
		Regex regex = new Regex("\n");
		int count = regex.Matches(this.labelContents.text, 0).Count;
		float fColumnWidth = this.labelColumn.relativeSize.x * fColumnTextSize;
		float fContentsWidth = this.labelContents.relativeSize.x * fContentsTextSize;
		float fMaxWidth = Math.Max(fColumnWidth, fContentsWidth);
		float fTextLineHeight = 13f;
		// The width is the wider label plus 48 plus the layout gap. For example, a column of 6
		// times 14 gives 84, contents of 10 times 13 give 130, and a gap of 10 makes 188. Only
		// newlines in the contents label add height.
		float fPaddingX = 48f + this.horLayout.interSpace;
		spriteTooltip.x = fMaxWidth + fPaddingX;
		spriteTooltip.y += fTextLineHeight * count;
		if (this.correctionPos)
		{
			this.correctionPos.RoundUpPosition(ref spriteTooltip);
			this.spriteBackground.transform.localScale = spriteTooltip;
			this.correctionPos.SetRectTopLeft(spriteTooltip.x, spriteTooltip.y);
			this.correctionPos.CheckIntersectRect(0, 0f, 0f);
		}
	}
}
