/*
 * A UIGrid that does not arrange itself on Start. Callers place children one at a time with
 * RepositionGameObject, which carries the column and row counters between calls, and can clear
 * every child with RemoveChild.
 */
using UnityEngine;

public class F1CustomSortGrid : UIGrid
{
	protected override void Start ()
	{
		// Only mStarted is cleared; the base Start is not called.
		mStarted = false;
	}
	
	void Update ()
	{
	
	}
	
	public void RemoveChild()
	{		
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			DestroyObject(t.gameObject);
		}
		// Destroy takes effect later in the frame, so detaching makes childCount zero straight
		// away.
		transform.DetachChildren();
	}
	
	public	void	RepositionGameObject(ref int _x, ref int _y, ref Transform _tr)
	{		
		Transform	t		= _tr;
		float				z		= t.localPosition.z;
		t.localPosition		= (arrangement == Arrangement.Horizontal) ? new Vector3(cellWidth * _x, -cellHeight * _y, z) : new Vector3(cellWidth * _y, -cellHeight * _x, z);
		
		// With maxPerLine 3, placing at (2,0) moves the counters to (0,1). A maxPerLine of 0 never
		// wraps.
		if(++_x >= maxPerLine && maxPerLine > 0)
		{
			_x = 0;
			++_y;
		}
	
		UIDraggablePanel panel = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (panel != null)
		{ 
			panel.UpdateScrollbars(true);
			panel.RestrictWithinBounds(true);
		}
	}
}
