/*
 * Places four corner objects around a box of the given size, measured from a shared origin.
 */
using UnityEngine;

public class TooltipCorner : MonoBehaviour
{
	public GameObject goLeftTop;

	public GameObject goRightTop;

	public GameObject goLeftBottom;

	public GameObject goRightBottom;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void SetSpritePosition(float fHeight, float fWidth)
	{
		// Resetting first keeps repeated calls from adding offsets on top of earlier ones.
		this.ResetSpritePosition();
		// The height comes first. Height 100 and width 200 put the top corners at -100,0 and 100,0
		// and the bottom ones at -100,-50 and 100,-50, so the top edge stays on the origin.
		float fHalfHeight = fHeight / 2f;
		float fHalfWidth = fWidth / 2f;
		Vector3 localPosition = this.goLeftTop.transform.localPosition;
		localPosition.x -= fHalfWidth;
		this.goLeftTop.transform.localPosition = localPosition;
		localPosition = this.goRightTop.transform.localPosition;
		localPosition.x += fHalfWidth;
		this.goRightTop.transform.localPosition = localPosition;
		localPosition = this.goLeftBottom.transform.localPosition;
		localPosition.x -= fHalfWidth;
		localPosition.y -= fHalfHeight;
		this.goLeftBottom.transform.localPosition = localPosition;
		localPosition = this.goRightBottom.transform.localPosition;
		localPosition.x += fHalfWidth;
		localPosition.y -= fHalfHeight;
		this.goRightBottom.transform.localPosition = localPosition;
	}

	private void ResetSpritePosition()
	{
		this.goLeftTop.transform.localPosition = Vector3.zero;
		this.goRightTop.transform.localPosition = Vector3.zero;
		this.goLeftBottom.transform.localPosition = Vector3.zero;
		this.goRightBottom.transform.localPosition = Vector3.zero;
	}
}
