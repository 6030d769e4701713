/*
 * Shows progress bars and remaining-time labels for at most one running stadium upgrade and one
 * running sub-facility upgrade. UpdateUI clears the tracking state, scans the team's facility
 * lists for an upgrade with time left, and records its ID and full build time. Each Update then
 * looks that ID up again, turns the remaining time against the full time into the bar value, and
 * formats the label. UpdateUI must run before anything is shown, since a tracked ID of 0 makes
 * Update skip that bar.
 */
using UnityEngine;
using System.Collections.Generic;

public class Facility_CommonSetter : MonoBehaviour {
	/// <summary>
	/// IDs of the tracked upgrades; 0 means none.
	/// </summary>
	private int		CurrentStructeredStadium = 0;
	private int		CurrentStructeredSub = 0;

	public UISlider sliderStadiumGage;
	public UILabel labelStadiumRemainTime;
	public UISlider sliderSubGage;
	public UILabel labelSubRemainTime;

	/// <summary>
	/// Full build time in seconds, used as the base of the progress ratio.
	/// </summary>
	private float	fOriginStadiumTime = 0;
	private bool	bUpdateStadiumStart = false;

	private float	fOriginSubTime = 0;
	private bool	bUpdateSubStart = false;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(!gameObject.activeSelf)
			return;
		
		TeamInfo	teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		
		float		fRemainTime = 0;
		bool		bFound = false;
		
		if(CurrentStructeredStadium > 0 && bUpdateStadiumStart)
		{
			// Type indices 1 to 6 are searched, the same range UpdateUI scans.
			for(int i = 1; i < 7; i++)
			{
				CFacility	tempFacility;
				if(teamInfo.m_mFacilityStadiumList[i].TryGetValue(CurrentStructeredStadium, out tempFacility))
				{
					fRemainTime = tempFacility.m_nUpgradRemainTime;
					bFound = true;
					break;
				}
			}

			// The update is skipped only when the tracked upgrade was not found, so the bar and
			// label then keep their last values.
			if(bFound)
			{
				// Fraction already built: with a full time of 86400 and 21600 left, the bar is at
				// 0.75.
				float		fGageRate = (fOriginStadiumTime - fRemainTime) / fOriginStadiumTime;
				
				sliderStadiumGage.sliderValue = fGageRate;

				
				int nDay = 0;
				int nHour = 0;
				int nMin = 0;
				int nSec = 0;
				if(fRemainTime < 0)
				{
					nDay = 0;
					nHour = 0;
					nMin = 0;
					nSec = 0;
				}
				else
				{
					nDay = (int)(fRemainTime / 86400f);
					nHour = (int)((fRemainTime % 86400f) / 3600f);
					nMin = (int)((fRemainTime % 86400f % 3600f) / 60f);
					nSec = (int)((fRemainTime % 86400f % 3600f % 60f));
				}

				
				// Partial days round up and are shown as days only, so 90061 seconds left (1 day
				// 01:01:01) shows as 2Day. Under a day shows hh:mm:ss, so 3725 gives 01:02:05, and
				// exactly zero shows nothing.
				if(nDay > 0)
				{
					if(nHour > 0 || nMin > 0 || nSec > 0)
						nDay++;
					labelStadiumRemainTime.text = nDay + "Day ";
				}
				else if(nHour > 0 || nMin > 0 || nSec > 0)
				{
					labelStadiumRemainTime.text = nHour.ToString("D2") + ":" + nMin.ToString("D2") + ":" + nSec.ToString("D2");
				}
				else
				{
					labelStadiumRemainTime.text = string.Empty;
				}

				// Tracking stops once the time reaches zero, so the bar and label keep their final
				// values.
				if(fRemainTime <= 0)
					bUpdateStadiumStart = false;
			}
		}
		
		// fRemainTime is not reset here; bFound keeps the stadium value unused when the ID is not found.
		if(CurrentStructeredSub > 0 && bUpdateSubStart)
		{
			bFound = false;
			for(int i = 1; i < 7; i++)
			{
				CFacility	tempFacility;
				if(teamInfo.m_mFacilitySubList[i].TryGetValue(CurrentStructeredSub, out tempFacility))
				{
				fRemainTime = tempFacility.m_nUpgradRemainTime;
				bFound = true;
					break;
				}
			}
			
			if(bFound)
			{
				float		fGageRate = (fOriginSubTime - fRemainTime) / fOriginSubTime;
				
				sliderSubGage.sliderValue = fGageRate;
				
				
				int nDay = 0;
				int nHour = 0;
				int nMin = 0;
				int nSec = 0;
				if(fRemainTime < 0)
				{
					nDay = 0;
					nHour = 0;
					nMin = 0;
					nSec = 0;
				}
				else
				{
				nDay = (int)(fRemainTime / 86400f);
				nHour = (int)((fRemainTime % 86400f) / 3600f);
				nMin = (int)((fRemainTime % 86400f % 3600f) / 60f);
				nSec = (int)((fRemainTime % 86400f % 3600f % 60f));
				}
				
				if(nDay > 0)
				{
					if(nHour > 0 || nMin > 0 || nSec > 0)
						nDay++;
					labelSubRemainTime.text = nDay + "Day ";
				}
				else if(nHour > 0 || nMin > 0 || nSec > 0)
				{
					labelSubRemainTime.text = nHour.ToString("D2") + ":" + nMin.ToString("D2") + ":" + nSec.ToString("D2");
				}
				else
				{
					labelSubRemainTime.text = string.Empty;
				}

				if(fRemainTime <= 0)
					bUpdateSubStart = false;
			}
		}
	}

	/// <summary>
	/// Clears both tracked upgrades so Update stops changing the bars.
	/// </summary>
	public void InitUpdateData()
	{
		CurrentStructeredStadium = 0;
		CurrentStructeredSub = 0;
		
		fOriginStadiumTime = 0;
		bUpdateStadiumStart = false;

		fOriginSubTime = 0;
		bUpdateSubStart = false;
	}

	public void		UpdateUI()
	{
		TeamInfo	teamInfo = Singleton<UserManager>.UniqueInstance.TeamInfo;
		
		this.InitUpdateData();
		for(int i = 1; i < 7; i++)
		{
			// With no break, the stadium upgrade found last across all types and entries is the
			// one tracked.
			foreach (KeyValuePair<int, CFacility> kvp in teamInfo.m_mFacilityStadiumList[i])
			{
				if(kvp.Value.m_nUpgradRemainTime > 0)
				{
					CurrentStructeredStadium = kvp.Value.m_nID;

					fOriginStadiumTime = kvp.Value.m_pData.nDayForBuildingPeriodToSecond;
					bUpdateStadiumStart = true;
				}
			}
		}
		
		// Without a running upgrade, the bar and label are cleared once here, since Update will
		// not touch them.
		if(!bUpdateStadiumStart)
		{
			sliderStadiumGage.sliderValue = 0;
			labelStadiumRemainTime.text = string.Empty;
		}
		
		for(int i = 1; i < 7; i++)
		{
			foreach (KeyValuePair<int, CFacility> kvp in teamInfo.m_mFacilitySubList[i])
			{
				if(kvp.Value.m_nUpgradRemainTime > 0)
				{
					CurrentStructeredSub = kvp.Value.m_nID;
					fOriginSubTime = kvp.Value.m_pData.nDayForBuildingPeriodToSecond;
					bUpdateSubStart = true;
					// This break only leaves the inner loop, so a later type with a running
					// upgrade replaces the one found here; within one type the first is kept.
					break;
				}
			}
		}
		
		if(!bUpdateSubStart)
		{
			sliderSubGage.sliderValue = 0;
			labelSubRemainTime.text = string.Empty;
		}
	}
}
