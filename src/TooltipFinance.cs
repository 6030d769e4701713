/*
 * Shows a finance sponsor's name, duration and reward, along with a live countdown to the
 * sponsor's end date. SetTooltipData stores the end date and total length and fills the static
 * labels. Update then recomputes the remaining time, percentage and fill bar every frame while the
 * object is active, so SetTooltipData must run before the panel is shown.
 */
using System;
using UnityEngine;

public class TooltipFinance : MonoBehaviour
{
	public UILabel labelTitle;

	public UILabel labelReward;

	public UISprite spriteReward;

	public UILabel labelDuration;

	public UILabel labelRemain;

	public UILabel labelRemainPercent;

	public UISprite spriteRemainTimeFore;

	protected DateTime dtEndDate;

	protected TimeSpan dtCoolTime;

	public TooltipCorrectionPos correctionPos;

	private void Start()
	{
	}

	public virtual void Update()
	{
		if (base.gameObject.activeSelf)
		{
			TimeSpan t = this.dtEndDate - ServerTimer.Now;
			string strDays = null;
			if (t.Days != 0)
			{
				strDays = t.Days + "Days";
			}
			// The ratio is remaining time over total length. With 2.5 of 10 days left, the bar
			// fill is 0.75 and the label reads (25)%. At exactly zero, the #.# format prints ()%.
			double dRemainRatio = t.TotalSeconds / this.dtCoolTime.TotalSeconds;
			double dRemainPercent = dRemainRatio * 100.0;
			this.spriteRemainTimeFore.fillAmount = 1f - (float)dRemainRatio;
			this.labelRemainPercent.text = "(" + dRemainPercent.ToString("#.#") + ")%";
			// Days appear only when non-zero and run straight into the hours, as in 2Days05 : 03 :
			// 09.
			this.labelRemain.text = string.Concat(new object[]
			{
				strDays,
				t.Hours.ToString("D2"),
				" : ",
				t.Minutes.ToString("D2"),
				" : ",
				t.Seconds.ToString("D2")
			});
		}
	}

	public virtual void SetTooltipData(string strTitle, FinanceSponsor financeSponsor)
	{
		// A null sponsor is logged and the method returns early, leaving the previous labels and
		// countdown in place.
		if (financeSponsor == null)
		{
			Debug.LogWarning("Finance TOOLTIP DATA Null");
			return;
		}
		this.dtEndDate = financeSponsor.m_dtEndDate;
		this.dtCoolTime = financeSponsor.m_dtEndDate - financeSponsor.m_dtStartDate;
		FinanceSponsorInfo sponsorInfo = Singleton<TFPermanentData>.UniqueInstance.GetFinanceSponsor(financeSponsor.m_nSponsorId);
		string strSponsorName = Singleton<StringTable>.UniqueInstance.GetString(sponsorInfo.nNameStringId);
		this.labelTitle.text = strTitle + " / " + strSponsorName;
		this.labelDuration.text = sponsorInfo.nDurationDays + " Days";
		// A cash reward takes priority over points. With neither, the icon is hidden and the label
		// is emptied.
		if (sponsorInfo.nRewardCash != 0)
		{
			this.labelReward.text = sponsorInfo.nRewardCash.ToString();
			this.spriteReward.gameObject.SetActive(true);
			this.spriteReward.spriteName = "my menu_c";
		}
		else if (sponsorInfo.nRewardPoint != 0)
		{
			this.labelReward.text = sponsorInfo.nRewardPoint.ToString();
			this.spriteReward.gameObject.SetActive(true);
			this.spriteReward.spriteName = "my menu_p";
		}
		else
		{
			this.labelReward.text = string.Empty;
			this.spriteReward.gameObject.SetActive(false);
			Debug.LogWarning("What Finance Reward?");
		}
		if (this.correctionPos)
		{
			this.correctionPos.SetRectTopLeft(221f, 132f);
			this.correctionPos.CheckIntersectRect(0, 0f, 0f);
		}
	}

	public virtual void SetCorrectionPos(float fLeft, float fTop, float fRight, float fBottom)
	{
		if (this.correctionPos)
		{
			this.correctionPos.SetLimitValue(fLeft, fTop, fRight, fBottom);
		}
	}
}
