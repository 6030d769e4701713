/*
 * Lays out the match-result buttons for the reward type passed in, using fixed local positions on
 * one row at y = -402.
 */
using UnityEngine;

public class MatchResultButtonController : MonoBehaviour
{
	public GameObject goShareBtn;

	public GameObject goOkayBtn;

	public GameObject goRetryBtn;

	private Vector3 vecPvERetry = new Vector3(-70f, -402f, 0f);

	private Vector3 vecPvPOkay = new Vector3(0f, -402f, 0f);

	private Vector3 vecPvEOkay = new Vector3(70f, -402f, 0f);

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// nType is cast straight to REWARD_TYPE. REWARD_PVP_PVEWIN centres Okay at x 0. REWARD_PVELOSE
	/// puts Okay at x 70 and Retry at x -70, and shows Retry. Any other value leaves the buttons as
	/// they are.
	/// </summary>
	public void InitButtons(byte nType)
	{
		Constant.REWARD_TYPE reward_TYPE = (Constant.REWARD_TYPE)nType;
		if (reward_TYPE != Constant.REWARD_TYPE.REWARD_PVP_PVEWIN)
		{
			if (reward_TYPE == Constant.REWARD_TYPE.REWARD_PVELOSE)
			{
				this.goOkayBtn.transform.localPosition = this.vecPvEOkay;
				this.goRetryBtn.transform.localPosition = this.vecPvERetry;
				this.goRetryBtn.SetActive(true);
			}
		}
		else
		{
			this.goOkayBtn.transform.localPosition = this.vecPvPOkay;
		}
	}
}
