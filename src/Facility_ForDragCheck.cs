/*
 * Sets isDrag once a drag reaches this object; nothing in this class resets it.
 */
using UnityEngine;

public class Facility_ForDragCheck : MonoBehaviour
{
	public bool isDrag;
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}

	public void OnDrag (Vector2 delta)
	{
		isDrag = true;
	}
}
