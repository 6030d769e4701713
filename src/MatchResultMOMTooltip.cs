/*
 * Shows the goMOM tooltip after the pointer has rested on this object for one second, and hides it
 * as soon as the pointer leaves.
 */
using UnityEngine;

public class MatchResultMOMTooltip : MonoBehaviour
{
	/// <summary>
	/// Zero means no hover is in progress. Otherwise it holds the Time.time at which the tooltip
	/// may appear.
	/// </summary>
	private float fTooltipTime;

	public GameObject goMOM;

	private void Start()
	{
	}

	private void Update()
	{
		if (this.fTooltipTime != 0f)
		{
			if (this.fTooltipTime > Time.time)
			{
				return;
			}
			if (this.goMOM.gameObject.activeSelf)
			{
				return;
			}
			Vector3 localPosition = base.transform.localPosition;
			localPosition.x += 60f;
			localPosition.y += 17f;
			localPosition.z = -2f;
			this.goMOM.transform.localPosition = localPosition;
			this.goMOM.SetActive(true);
		}
	}

	private void OnHover(bool IsOver)
	{
		if (IsOver)
		{
			if (this.fTooltipTime == 0f)
			{
				this.fTooltipTime = Time.time + 1f;
			}
		}
		else
		{
			this.fTooltipTime = 0f;
			this.goMOM.gameObject.SetActive(false);
		}
	}
}
