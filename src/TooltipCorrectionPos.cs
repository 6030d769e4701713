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

	/// <summary>
	/// Odd x and y go up to the next even value (151 to 152) so that halving for a centred rect
	/// gives whole pixels. The cast drops fractions first, so 150.7 becomes 150.
	/// </summary>
	public void RoundUpPosition(ref Vector3 vTargetPos)
	{
		int num = (int)vTargetPos.x;
		int num2 = (int)vTargetPos.y;
		int num3 = (int)vTargetPos.z;
		if (num % 2 != 0)
		{
			num++;
		}
		if (num2 % 2 != 0)
		{
			num2++;
		}
		vTargetPos.x = num;
		vTargetPos.y = num2;
		vTargetPos.z = num3;
	}

	public void SetLimitValue(float fLeft, float fTop, float fRight, float fBottom)
	{
		this.fLimitLeftValue = fLeft;
		this.fLimitTopValue = fTop;
		this.fLimitRightValue = fRight;
		this.fLimitBottomValue = fBottom;
	}

	/// <summary>
	/// The target's position is the top centre: width is split around x and the full height hangs
	/// down from y.
	/// </summary>
	public void SetRectTopLeft(float fX, float fY)
	{
		Vector3 localPosition = this.goTarget.transform.localPosition;
		float num = fX / 2f;
		this.fnowLeftValue = localPosition.x - num;
		this.fnowTopValue = localPosition.y;
		this.fnowRightValue = localPosition.x + num;
		this.fnowBottomValue = localPosition.y - fY;
	}

	/// <summary>
	/// Here the target's position is the centre of both axes.
	/// </summary>
	public void SetRectCenter(float fX, float fY)
	{
		Vector3 localPosition = this.goTarget.transform.localPosition;
		float num = fX / 2f;
		float num2 = fY / 2f;
		this.fnowLeftValue = localPosition.x - num;
		this.fnowTopValue = localPosition.y + num2;
		this.fnowRightValue = localPosition.x + num;
		this.fnowBottomValue = localPosition.y - num2;
	}

	/// <summary>
	/// Each side is moved by whole fMargin steps until it is back inside its limit; the shifts from
	/// opposite sides add up. nRectType is not read.
	/// </summary>
	public void CheckIntersectRect(int nRectType = 0, float fCorrectX = 0f, float fCorrectY = 0f)
	{
		float num = this.CheckValue(this.fLimitLeftValue, this.fnowLeftValue, true);
		float num2 = this.CheckValue(this.fLimitTopValue, this.fnowTopValue, false);
		float num3 = this.CheckValue(this.fLimitRightValue, this.fnowRightValue, false);
		float num4 = this.CheckValue(this.fLimitBottomValue, this.fnowBottomValue, true);
		Vector3 localPosition = this.goTarget.transform.localPosition;
		localPosition.x += num + num3;
		localPosition.x += fCorrectX;
		localPosition.y += num2 + num4;
		localPosition.y += fCorrectY;
		this.RoundUpPosition(ref localPosition);
		this.goTarget.transform.localPosition = localPosition;
	}

	/// <summary>
	/// Gives the shift in fMargin steps: positive to push a left or bottom edge up to its limit,
	/// negative to pull a top or right edge down to it. If fMargin is 0 and the edge is outside,
	/// the loop never ends.
	/// </summary>
	private float CheckValue(float fLimit, float fValue, bool bLeftBottom)
	{
		float num = 0f;
		if (bLeftBottom)
		{
			// With a limit of -380, margin 5 and an edge at -392, three steps give +15.
			while (fLimit > fValue)
			{
				fValue += this.fMargin;
				num += this.fMargin;
			}
		}
		else
		{
			while (fLimit < fValue)
			{
				fValue -= this.fMargin;
				num -= this.fMargin;
			}
		}
		return num;
	}
}
