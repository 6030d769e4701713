/*
 * Arranges the collected children in a single row by handing them to a LinearArranger. interSpace
 * separates neighbours along x. The pivot picks whether the row starts, centres or ends at the
 * origin, and whether children align by top, centre or bottom.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class HorizontalLayout : LayoutBase
{
	public float interSpace;

	public UIWidget.Pivot pivot = UIWidget.Pivot.Center;

	protected override void _ImplReposition(List<Transform> _transformS)
	{
		// Stays zero, so every arrangement is anchored at the parent's local origin.
		var pivotPosition = Vector3.zero;

		var arranger = new LinearArranger();
		// When OnWidgetBound is null, the arranger falls back to scaled NGUI widget bounds.
		arranger.OnCalculateWidgetBound = OnWidgetBound;
		arranger.Initialize(_transformS);

		// E.g. TopRight puts the row's right edge at x = 0 and every child's top at y = 0.
		switch (pivot)
		{
			case UIWidget.Pivot.TopLeft:
				arranger.SpaceFromLeft(pivotPosition.x, interSpace);
				arranger.AlignTop(pivotPosition.y);
			break;
			case UIWidget.Pivot.Top:
				arranger.SpaceFromCenterX(pivotPosition.x, interSpace);
				arranger.AlignTop(pivotPosition.y);
			break;
			case UIWidget.Pivot.TopRight:
				arranger.SpaceFromRight(pivotPosition.x, interSpace);
				arranger.AlignTop(pivotPosition.y);
			break;
			case UIWidget.Pivot.Left:
				arranger.SpaceFromLeft(pivotPosition.x, interSpace);
				arranger.AlignCenterY(pivotPosition.y);
			break;
			case UIWidget.Pivot.Center:
				arranger.SpaceFromCenterX(pivotPosition.x, interSpace);
				arranger.AlignCenterY(pivotPosition.y);
			break;
			case UIWidget.Pivot.Right:
				arranger.SpaceFromRight(pivotPosition.x, interSpace);
				arranger.AlignCenterY(pivotPosition.y);
			break;
			case UIWidget.Pivot.BottomLeft:
				arranger.SpaceFromLeft(pivotPosition.x, interSpace);
				arranger.AlignBottom(pivotPosition.y);
			break;
			case UIWidget.Pivot.Bottom:
				arranger.SpaceFromCenterX(pivotPosition.x, interSpace);
				arranger.AlignBottom(pivotPosition.y);
			break;
			case UIWidget.Pivot.BottomRight:
				arranger.SpaceFromRight(pivotPosition.x, interSpace);
				arranger.AlignBottom(pivotPosition.y);
			break;
		}
	}
}
