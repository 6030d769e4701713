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

	/// <summary>
	/// Height starts at 71 for the title and one contents line and grows by 13 per break in the
	/// contents.
	/// </summary>
	public override void SetTooltipScale()
	{
		Vector3 a = new Vector3(100f, 71f, 1f);
		float num = 14f;
		float num2 = 13f;
		// Reposition runs first so interSpace and the label sizes are current before widths are
		// measured.
		this.horLayout.Reposition();
		Regex regex = new Regex("\n");
		int count = regex.Matches(this.labelContents.text, 0).Count;
		float num3 = this.labelColumn.relativeSize.x * num;
		float num4 = this.labelContents.relativeSize.x * num2;
		// Uses the wider of the title (scale 14) and contents (scale 13), plus 48 padding and the
		// layout gap.
		float a2 = Math.Max(num3, num4);
		float num5 = 13f;
		float num6 = 48f + this.horLayout.interSpace;
		a.x = a2 + num6;
		a.y += num5 * count;
		if (this.correctionPos)
		{
			this.correctionPos.RoundUpPosition(ref a);
			this.spriteBackground.transform.localScale = a;
			this.correctionPos.SetRectTopLeft(a.x, a.y);
			this.correctionPos.CheckIntersectRect(0, 0f, 0f);
		}
	}
}
