/*
 * Places this object beside an NGUI sprite once, from Start. It first shifts the target's world
 * position from its pivot to its centre, using half the target's world scale as half its size. It
 * moves this object there, then steps out to the chosen side by half the target's local scale.
 * Finally it pushes the object further by xOffset and yOffset plus half myObject's scale in the
 * offset's direction. Reposition is only called from Start, so later changes to the target are not
 * followed.
 */
using UnityEngine;

public class PositionOffset : MonoBehaviour

{
 	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public UISprite target;
	public Transform myObject;
	public bool repositionNow = false;
	public Side side = Side.TopRight;	

	public float xOffset = -9.5f;
	public float yOffset = -4.5f;

	void Start()
	{
		// With a missing reference a dialog is shown and Reposition then leaves the position
		// unchanged.
		if (target == null || myObject == null)
		{
			Util.DisplayDialog("PositionOffset", "target == null || myScale == null");
		}
		Reposition();
	}

	void Reposition()
	{
		if (target != null && myObject != null)
		{
			Vector2 convertTargetPos = GetTargetWorldPosition();
			SetPosition(convertTargetPos);
		}		
	}

	Vector2 GetTargetWorldPosition()
	{
		Vector2 convertTargetPos = new Vector2(target.transform.position.x, target.transform.position.y);

		float scaleXHalf = target.transform.lossyScale.x / 2f;
		float scaleYHalf = target.transform.lossyScale.y / 2f;

		// Example: a left-pivot target at x=0 with world scale 2 gives centre x=1. Centre pivots
		// are left as they are.
		if (target.pivot == UIWidget.Pivot.TopLeft || target.pivot == UIWidget.Pivot.Left || target.pivot == UIWidget.Pivot.BottomLeft)
		{			
			convertTargetPos = new Vector2(convertTargetPos.x + scaleXHalf, convertTargetPos.y);
		}
		else if (target.pivot == UIWidget.Pivot.TopRight || target.pivot == UIWidget.Pivot.Right || target.pivot == UIWidget.Pivot.BottomRight)
		{						
			convertTargetPos = new Vector2(convertTargetPos.x - scaleXHalf, convertTargetPos.y);
		}

		if (target.pivot == UIWidget.Pivot.TopLeft || target.pivot == UIWidget.Pivot.Top || target.pivot == UIWidget.Pivot.TopRight)
		{
			convertTargetPos = new Vector2(convertTargetPos.x, convertTargetPos.y - scaleYHalf);
		}
		else if (target.pivot == UIWidget.Pivot.BottomLeft || target.pivot == UIWidget.Pivot.Bottom || target.pivot == UIWidget.Pivot.BottomRight)
		{						
			convertTargetPos = new Vector2(convertTargetPos.x, convertTargetPos.y + scaleYHalf);
		}

		return convertTargetPos;
	}

	void SetPosition(Vector2 _targetWorldPosition)
	{
		// Snaps to the target centre in world space, keeping this object's own z; the side and
		// offset steps that follow work in local space.
		transform.position = new Vector3(_targetWorldPosition.x, _targetWorldPosition.y, transform.position.z);

		float targetScaleXHalf = target.transform.localScale.x / 2f;
		float targetScaleYHalf = target.transform.localScale.y / 2f;

		// Side.Center matches none of these branches, so the object stays on the target centre.
		if (side == Side.TopLeft || side == Side.Left || side == Side.BottomLeft)
		{
			transform.localPosition = new Vector3(transform.localPosition.x - targetScaleXHalf, transform.localPosition.y, transform.localPosition.z);
		}
		else if (side == Side.TopRight || side == Side.Right || side == Side.BottomRight)
		{
			transform.localPosition = new Vector3(transform.localPosition.x + targetScaleXHalf, transform.localPosition.y, transform.localPosition.z);
		}

		if (side == Side.TopLeft || side == Side.Top || side == Side.TopRight)
		{
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + targetScaleYHalf, transform.localPosition.z);
		}
		else if (side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight)
		{
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - targetScaleYHalf, transform.localPosition.z);
		}

		float myObjectOffsetX = xOffset;
		// A zero offset adds nothing. Otherwise half of myObject's scale is added away from zero:
		// xOffset -9.5 with scale x 10 gives -14.5.
		if (xOffset != 0)
		{
			myObjectOffsetX = xOffset > 0 ? xOffset + (myObject.localScale.x / 2f) : xOffset - (myObject.localScale.x / 2f);
		}		
		float myObjectOffsetY = yOffset;
		if (yOffset != 0)
		{
			myObjectOffsetY = yOffset > 0 ? yOffset + (myObject.localScale.y / 2f) : yOffset - (myObject.localScale.y / 2f);
		}
		transform.localPosition = new Vector3(transform.localPosition.x + myObjectOffsetX, transform.localPosition.y + myObjectOffsetY, transform.localPosition.z);
	}
}
