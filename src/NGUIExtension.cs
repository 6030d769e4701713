/*
 * Returns a widget's center by offsetting its local position by half its scaled size, rightward
 * and downward.
 */
using UnityEngine;

public static class NGUIExtension
{
	// NOTE - 유니티 NGUIMath 클래스의 CalculateRelativeWidgetBounds 함수 참조
	public static Vector3 LocalCenter(UIWidget _widget)
	{
		Transform trans = _widget.transform;
		Vector2 center = new Vector2(0.5f, -0.5f);
		center.Scale(_widget.relativeSize);
		center.Scale(trans.localScale);
		
		return trans.localPosition + (Vector3)center;
	}
}
