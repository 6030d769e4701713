/*
 * Forwards drag, scroll and press to the draggable panel, with three changes. A drag is ignored
 * while the pointer is over an object named strExceptName. Wheel scrolling can be blocked with
 * bBlockScroll. In facility mode, the box collider's center z is moved to -20 while pressed and
 * back to -3 otherwise.
 */
using UnityEngine;

public class FFUIDragPanelContents : UIDragPanelContents
{
	public	bool	bBlockScroll	= false;
	public	bool	bFacilityDrag	= false;
	public string strExceptName = "DragCollider";
	private	bool	bPressed		= false;
	/// <summary>
	/// Called when the object is being dragged.
	/// </summary>

	protected override void OnDrag (Vector2 delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null)
		{
			// Every collider under the mouse is tested, not just the nearest one, so an excepted
			// object anywhere under the pointer blocks the drag.
			Ray r = UICamera.currentCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit[] rhs = Physics.RaycastAll(r);
			for( int i = 0; i < rhs.Length; i++ )
			{
				if( rhs[i].collider.gameObject.name == strExceptName)
				{
					return;
				}
			}

			if ( bFacilityDrag == true )
			{
				BoxCollider boxCol	= GetComponent<BoxCollider>();

				Vector3 pos	= boxCol.center;
				// The press state recorded by OnPress decides the depth during a drag.
				if( bPressed )
				{
					pos.z		= -20;
				}
				else
				{
					pos.z		= -3;
				}
				boxCol.center	= pos;	
			}
			
			draggablePanel.Drag();
		}
	}
	
	/// <summary>
	/// Called when the object has been scrolled on.
	/// </summary>
	
	protected override void OnScroll (float delta)
	{
		if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null && bBlockScroll == false )
			draggablePanel.Scroll(delta);
	}

	/// <summary>
	/// Called when the object is being pressed.
	/// </summary>
	protected override void OnPress (bool pressed)
	{		
		// This is recorded before the enabled check, so the state stays current even while the
		// panel is inactive.
		bPressed	= pressed;
		if (enabled && NGUITools.GetActive(gameObject) && draggablePanel != null)
		{
			if ( bFacilityDrag == true )
			{
				BoxCollider boxCol	= GetComponent<BoxCollider>();
				Vector3 pos	= boxCol.center;
				if( pressed )
				{
					pos.z		= -20;
				}
				else
				{
					pos.z		= -3;
				}
				boxCol.center	= pos;			
			}
			
			draggablePanel.Press(pressed);
		}
	}
}
