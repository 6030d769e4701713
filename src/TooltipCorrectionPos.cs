/*
 * Keeps a tooltip panel inside a rectangle of limits by moving goTarget. Callers set the limits
 * with SetLimitValue, describe the panel's current edges with SetRectTopLeft or SetRectCenter, and
 * then call CheckIntersectRect. That call moves the target and snaps it to even whole coordinates,
 * so the edge step has to come before it.
 */
using UnityEngine;

public class TooltipCorrectionPos : MonoBehaviour
{
	public GameObject goTarget;

	public float fLimitLeftValue;

	public float fLimitTopValue;

	public float fLimitRightValue;

	public float fLimitBottomValue;

	public float fnowLeftValue;

	public float fnowTopValue;

	public float fnowRightValue;

	public float fnowBottomValue;

	public float fMargin = 5f;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void RoundUpPosition(ref Vector3 vTargetPos)
	{
		// Casting truncates toward zero, and odd values then go up by one, so 125.7 becomes 126
		// and -3.2 becomes -2. The z value is only truncated.
		int nX = (int)vTargetPos.x;
		int nY = (int)vTargetPos.y;
		int nZ = (int)vTargetPos.z;
		if (nX % 2 != 0)
		{
			nX++;
		}
		if (nY % 2 != 0)
		{
			nY++;
		}
		vTargetPos.x = nX;
		vTargetPos.y = nY;
		vTargetPos.z = nZ;
	}

	public void SetLimitValue(float fLeft, float fTop, float fRight, float fBottom)
	{
		this.fLimitLeftValue = fLeft;
		this.fLimitTopValue = fTop;
		this.fLimitRightValue = fRight;
		this.fLimitBottomValue = fBottom;
	}

	public void SetRectTopLeft(float fX, float fY)
	{
		// The target's position is treated as the middle of the top edge. A width of 200 at 0,100
		// gives left -100, right 100, top 100, and a bottom of 100 minus the height.
		Vector3 localPosition = this.goTarget.transform.localPosition;
		float fHalfWidth = fX / 2f;
		this.fnowLeftValue = localPosition.x - fHalfWidth;
		this.fnowTopValue = localPosition.y;
		this.fnowRightValue = localPosition.x + fHalfWidth;
		this.fnowBottomValue = localPosition.y - fY;
	}

	public void SetRectCenter(float fX, float fY)
	{
		Vector3 localPosition = this.goTarget.transform.localPosition;
		float fHalfWidth = fX / 2f;
		float fHalfHeight = fY / 2f;
		this.fnowLeftValue = localPosition.x - fHalfWidth;
		this.fnowTopValue = localPosition.y + fHalfHeight;
		this.fnowRightValue = localPosition.x + fHalfWidth;
		this.fnowBottomValue = localPosition.y - fHalfHeight;
	}

	public void CheckIntersectRect(int nRectType = 0, float fCorrectX = 0f, float fCorrectY = 0f)
	{
		float fLeftShift = this.CheckValue(this.fLimitLeftValue, this.fnowLeftValue, true);
		float fTopShift = this.CheckValue(this.fLimitTopValue, this.fnowTopValue, false);
		float fRightShift = this.CheckValue(this.fLimitRightValue, this.fnowRightValue, false);
		float fBottomShift = this.CheckValue(this.fLimitBottomValue, this.fnowBottomValue, true);
		Vector3 localPosition = this.goTarget.transform.localPosition;
		localPosition.x += fLeftShift + fRightShift;
		localPosition.x += fCorrectX;
		localPosition.y += fTopShift + fBottomShift;
		localPosition.y += fCorrectY;
		this.RoundUpPosition(ref localPosition);
		this.goTarget.transform.localPosition = localPosition;
	}

	private float CheckValue(float fLimit, float fValue, bool bLeftBottom)
	{
		float fShift = 0f;
		// Moves in steps of fMargin until the edge is inside, so the shift can overshoot by up to
		// one step. With a limit of 380, a right edge of 392 and a margin of 5, the steps go 387,
		// 382, 377, for a shift of -15. fMargin must be positive for the loop to end.
		if (bLeftBottom)
		{
			while (fLimit > fValue)
			{
				fValue += this.fMargin;
				fShift += this.fMargin;
			}
		}
		else
		{
			while (fLimit < fValue)
			{
				fValue -= this.fMargin;
				fShift -= this.fMargin;
			}
		}
		return fShift;
	}
}
