/*
 * Arranges a list of transforms in a vertical stack, and runs in edit mode as well as play mode.
 * The pivot chooses both the horizontal alignment (left, center or right) and where the stack
 * starts (top, vertical center or bottom). interSpace is passed as the gap between entries, and
 * widget bounds come from OnWidgetBound.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class VerticalLayout : LayoutBase
{
		public float interSpace;
		public UIWidget.Pivot pivot = UIWidget.Pivot.Center;

	
		protected override void _ImplReposition(List<Transform> _transformS)
		{
				// The offset stays zero, so every alignment and spacing call is anchored at the
				// layout's own origin.
				Vector3 offsetVector = Vector3.zero;
				LinearArranger arranger = new LinearArranger();

				arranger.OnCalculateWidgetBound = OnWidgetBound;
				// The bound callback is assigned before Initialize so the arranger has it when it
				// reads the transforms.
				arranger.Initialize(_transformS);

				switch (pivot)
				{
				case UIWidget.Pivot.TopLeft:
						arranger.AlignLeft(offsetVector.x);
						arranger.SpaceFromTop(offsetVector.y, interSpace);
						break;
				case UIWidget.Pivot.Top:
						arranger.AlignCenterX(offsetVector.x);
						arranger.SpaceFromTop(offsetVector.y, interSpace);
						break;
				case UIWidget.Pivot.TopRight:
						arranger.AlignRight(offsetVector.x);
						arranger.SpaceFromTop(offsetVector.y, interSpace);
						break;
				case UIWidget.Pivot.Left:
						arranger.AlignLeft(offsetVector.x);
						arranger.SpaceFromCenterY(offsetVector.y, interSpace);
						break;
				case UIWidget.Pivot.Center:
						arranger.AlignCenterX(offsetVector.x);
						arranger.SpaceFromCenterY(offsetVector.y, interSpace);
						break;
				case UIWidget.Pivot.Right:
						arranger.AlignRight(offsetVector.x);
						arranger.SpaceFromCenterY(offsetVector.y, interSpace);
						break;
				case UIWidget.Pivot.BottomLeft:
						arranger.AlignLeft(offsetVector.x);
						arranger.SpaceFromBottom(offsetVector.y, interSpace);
						break;
				case UIWidget.Pivot.Bottom:
						arranger.AlignCenterX(offsetVector.x);
						arranger.SpaceFromBottom(offsetVector.y, interSpace);
						break;
				case UIWidget.Pivot.BottomRight:
						arranger.AlignRight(offsetVector.x);
						arranger.SpaceFromBottom(offsetVector.y, interSpace);
						break;
				// For any pivot outside the nine handled ones, no alignment or spacing is applied.
				default:
						break;
				}
		}
}
