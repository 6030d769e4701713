/*
 * Replaces the draggable panel's bounds with a box around only the widgets named
 * childBoundWidgetName. The getter caches the box behind mCalculatedBounds. FindChildWidgets
 * collects the matching widgets depth-first, and CalculateRelativeWidgetBounds projects each one's
 * four corners into the panel's local space and keeps their min and max.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MoSimpleBoundDraggablePanel : UIDraggablePanel
{
	public string childBoundWidgetName = "bg";

	public override Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mBounds = this.CalculateRelativeWidgetBounds(mTrans, mTrans);
			}
			return mBounds;
		}
	}

	List<UIWidget> FindChildWidgets(Transform child, string name)
	{
		List<UIWidget> widgets = new List<UIWidget>();

		// FindChild checks direct children only; on a match this level returns without descending,
		// otherwise each child subtree is searched in turn.
		Transform trans = child.FindChild (name);
		
		if (trans != null)
		{
			UIWidget widget = trans.GetComponent<UIWidget> ();
			
			if (widget != null)
			{
				widgets.Add (widget);
			}
			
			return widgets;
		}
		
		for (int i = 0; i < child.childCount; ++i)
		{
			trans = child.GetChild (i);
			widgets.AddRange(FindChildWidgets (trans, name));
		}
		
		return widgets;
	}

	Bounds CalculateRelativeWidgetBounds (Transform root, Transform child)
	{
		List<UIWidget> widgets = this.FindChildWidgets (child, this.childBoundWidgetName);
		Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 vMax = new Vector3 (float.MinValue, float.MinValue, float.MinValue);

		Matrix4x4 toLocal = root.worldToLocalMatrix;
		
		for (int i = 0, imax = widgets.Count; i < imax; ++i)
		{
			UIWidget widget = widgets[i];
			Vector2 size = widget.relativeSize;
			Vector2 offset = widget.pivotOffset;
			Transform wt = widget.cachedTransform;
			
			// x0 and y0 place the rectangle's centre from the pivot: for offset (-0.5, 0.5) and
			// size 100x40 both are 0, and the corners below fall at (±50, ±20).
			float x0 = (offset.x + 0.5f) * size.x;
			float y0 = (offset.y - 0.5f) * size.y;
			
			size *= 0.5f;
			
			Vector3 v = new Vector3(x0 - size.x, y0 - size.y, 0f);
			// Each corner goes widget-local to world to root-local, where root is the panel
			// transform passed by the getter.
			v = wt.TransformPoint(v);
			v = toLocal.MultiplyPoint3x4(v);
			
			vMax = Vector3.Max(v, vMax);
			vMin = Vector3.Min(v, vMin);
			
			v = new Vector3(x0 - size.x, y0 + size.y, 0f);
			v = wt.TransformPoint(v);
			v = toLocal.MultiplyPoint3x4(v);
			
			vMax = Vector3.Max(v, vMax);
			vMin = Vector3.Min(v, vMin);
			
			v = new Vector3(x0 + size.x, y0 - size.y, 0f);
			v = wt.TransformPoint(v);
			v = toLocal.MultiplyPoint3x4(v);
			
			vMax = Vector3.Max(v, vMax);
			vMin = Vector3.Min(v, vMin);
			
			v = new Vector3(x0 + size.x, y0 + size.y, 0f);
			v = wt.TransformPoint(v);
			v = toLocal.MultiplyPoint3x4(v);

			vMax = Vector3.Max(v, vMax);
			vMin = Vector3.Min(v, vMin);
		}
		
		// With no matching widgets the box is empty.
		if (widgets.Count == 0) return new Bounds(Vector3.zero, Vector3.zero);

		Bounds bounds = new Bounds(vMin, Vector3.zero);
		bounds.Encapsulate(vMax);

		return bounds;
	}
}
