/*
 * Keeps the user's own schedule view in step with PVPInfo league updates: it reloads at once while
 * active, otherwise it sets a flag and reloads on the next enable. The flag starts true so the
 * first enable loads data.
 */
using UnityEngine;
using System.Collections;

public class MoMyPvpScheduleManager : MoPvPScheduleManager
{
	bool isMyLeagueInfoUpdated = true;

	protected override void Init()
	{
		PVPInfo.onMyLeagueInfoUpdated += OnMyLeagueInfoUpdated;
	}

	void OnDestroy()
	{
		PVPInfo.onMyLeagueInfoUpdated -= OnMyLeagueInfoUpdated;
	}

	void OnMyLeagueInfoUpdated()
	{
		if (NGUITools.GetActive(gameObject))
		{
			StartCoroutine(_LazySetData());
		}
		else
		{
			isMyLeagueInfoUpdated = true;
		}
	}

	void OnEnable()
	{
		if (isMyLeagueInfoUpdated == true)
		{
			isMyLeagueInfoUpdated = false;
			StartCoroutine(_LazySetData());
		}
	}

	IEnumerator _LazySetData()
	{
		Util.LoadingEffect(0f);
		// A frame passes between showing the loading effect and the SetData call, and another
		// before the effect is removed.
		yield return null;
        SetData(Constant.PVP_RECEIVE_TYPE.RECEIVE_TYPE_MINE);
        yield return null;
		Util.DeleteLoadingEffect();
	}
}
