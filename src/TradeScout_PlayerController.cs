/*
 * Lists the scouted agent players and counts down to their automatic deletion. UpdateUI clears the
 * grid and sorts the team's agent list. It then adds every row at once or, with fEffect, slides
 * them in one by one through a coroutine, and finally restarts the countdown. The countdown reads
 * the delete time from free data and updates the label every second. Once that time has passed, it
 * sends the delete request and stops.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using NetworkModule;
using Protocol;
using Constant;
public class TradeScout_PlayerController : MonoBehaviour
{
	public UIGrid PlayerListGrid;
	public UIDraggablePanel PlayersDraggablePanel;
	public UIPanel PlayersSliderPanel;

	public GameObject objectEmpty;
	public GameObject objectFull;

	[SerializeField]
	private UILabel labelRemainTime;

	/// <summary>
	/// The local delete deadline, set by reloadRemainTime and compared with ServerTimer.Now on each
	/// tick.
	/// </summary>
	DateTime dtDeleteTime;

	void Start()
	{
		UpdateUI();
	}

	void OnEnable()
	{
		checkScoutRemainTime();
	}

	void checkScoutRemainTime()
	{
		// Stopping by name first keeps at most one countdown running when both OnEnable and
		// UpdateUI call this.
		StopCoroutine("checkRemainTime");

		if (reloadRemainTime() == true)
		{
			TeamInfo tempTeam = Singleton<UserManager>.UniqueInstance.TeamInfo;
			if (tempTeam.m_lAgentPlayerList.Count > 0)
			{
				this.StartCoroutine("checkRemainTime");
			}
		}
	}


	IEnumerator checkRemainTime()
	{
		while (true)
		{
			// After the deadline the delete request is sent once and the loop ends, leaving the
			// label's last text.
			if (dtDeleteTime < ServerTimer.Now)
			{
				OutPacket oPacket = new OutPacket(Protocol.ECLIENTINTER.CI_ScoutPlayerListDelete);
				MonoSingleton<NetworkManager>.UniqueInstance.SendPacket(oPacket, EINTERCLIENT.NUM_IC);
				break;
			}

			string remainTime = string.Empty;

			TimeSpan ts = dtDeleteTime - ServerTimer.Now;
			// Under one day shows hh:mm:ss; otherwise the days come first, e.g. 1 day, 2 h, 3 m, 4
			// s gives "1 <day word> 02:03:04".
			if (ts.Days == 0)
			{
				remainTime = string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
			}
			else
			{
				remainTime = string.Format("{0} {1} {2:D2}:{3:D2}:{4:D2}", ts.Days, StringTable.Get(70000076), ts.Hours, ts.Minutes, ts.Seconds);
			}
			labelRemainTime.text = string.Format(StringTable.Get(92000313), remainTime);

			yield return new WaitForSeconds(1.0f);
		}
	}

	public void ClearList()
	{
		for (int i = 0; i < PlayerListGrid.transform.childCount; i++)
		{
			Transform tempTransform = PlayerListGrid.transform.GetChild(i);
			// Destroy takes effect at the end of the frame, so DetachChildren is what empties the
			// grid before new rows are added.
			GameObject.DestroyObject(tempTransform.gameObject);
		}
		PlayerListGrid.transform.DetachChildren();
	}

	public void UpdateUI(bool fEffect = false)
	{
		StopCoroutine("_AddPlayerList");

		TeamInfo tempTeam = Singleton<UserManager>.UniqueInstance.TeamInfo;

		ClearList();

		if (tempTeam.m_lAgentPlayerList.Count > 0)
		{
			objectFull.SetActive(true);
			objectEmpty.SetActive(false);

			// Sorting the shared list in place also sets the order in which the coroutine reads it
			// later.
			tempTeam.m_lAgentPlayerList.Sort(PlayerInfo.SortByPreferPosition);

			if (fEffect == true)
			{
				StartCoroutine("_AddPlayerList");
			}
			else
			{
				for (byte i = 0; i < tempTeam.m_lAgentPlayerList.Count; i++)
				{
					AddPlayer(i, tempTeam.m_lAgentPlayerList[i], false);

					PlayerListGrid.Reposition();
				}
			}

		}
		else
		{
			objectFull.SetActive(false);
			objectEmpty.SetActive(true);
		}


		checkScoutRemainTime();
	}

	bool reloadRemainTime()
	{
		FreeData freeData = Singleton<UserManager>.UniqueInstance.freeDataManager.GetFreeData(FreeData.E_ID.SCOUT_PLAYER_DEL_TIME);
		if (freeData != null)
		{
			// The stored string is parsed, shifted by the server's minute offset, then converted
			// from UTC to local time.
			dtDeleteTime = Util.StrTimeToDateTime(freeData.m_sArg4);
			dtDeleteTime = dtDeleteTime.AddMinutes(MonoSingleton<ServerTimer>.UniqueInstance.iTimeOffset);
			dtDeleteTime = System.TimeZone.CurrentTimeZone.ToLocalTime(dtDeleteTime);

			labelRemainTime.gameObject.SetActive(true);

			return true;
		}
		else
		{
			labelRemainTime.gameObject.SetActive(false);
			return false;
		}
	}

	IEnumerator _AddPlayerList()
	{
		yield return new WaitForSeconds(0.1f);

		TeamInfo tempTeam = Singleton<UserManager>.UniqueInstance.TeamInfo;
		for (byte i = 0; i < tempTeam.m_lAgentPlayerList.Count; i++)
		{
			PlayerInfo Data = tempTeam.m_lAgentPlayerList[i];
			GameObject equip = AddPlayer(i, Data, true);

			if (equip != null)
			{
				// Each row starts 480 units to the right and slides left over 0.4 s into a slot 22
				// units below the previous one; e.g. the third row (i = 2) ends at y = -44.
				TweenPosition.Begin(equip, 0, new Vector3(480, i * -22, 0));
				TweenPosition.Begin(equip, 0.4f, new Vector3(0, i * -22, 0));

				// A best scout player holds the sequence for 2 s instead of 0.35 s.
				if (Data.IsScoutBestPlayer() == true)
				{
					yield return new WaitForSeconds(2.0f);
				}
				else
				{
					yield return new WaitForSeconds(0.35f);
				}
			}
		}

		PlayerListGrid.Reposition();
	}

	GameObject AddPlayer(int ListIndex, PlayerInfo pi,bool _fEffect)
	{
		if (pi == null)
		{
			Debug.Log("TradeScout_PlayerController PlayerInfo is NULL!");
			return null;
		}

		GameObject _object = Instantiate(Resources.Load("Prefabs/Scout/ScoutPlayer_Prefab")) as GameObject;
		_object.transform.parent = this.PlayerListGrid.transform;
		Vector3 v = _object.transform.localPosition;
		// Keeps the prefab's x and y but forces z to 0 so the row sits in the grid's plane.
		_object.transform.localPosition = new Vector3(v.x, v.y, 0.0f);
		_object.name = "Player" + ListIndex.ToString("D3");

		ScoutAgent_PlayerSetter _panel = _object.GetComponent<ScoutAgent_PlayerSetter>();
		_panel.UpdateUI(pi, _fEffect);

		_object.transform.localScale = new Vector3(1f, 1f, 1f);

		return _object;
	}
}
