/*
 * Shows the substitution popup with one slot per team. Awake hides both slots and schedules
 * destruction after 3 seconds. Start plays the change sound and fades the popup from 2.5 seconds,
 * and UpdateEvent fills the slot for the side that made the change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Sound;
using Constant;
using F1SimulationEngine;

public class MatchScreenEffectChange : MonoBehaviour
{
	private enum E_TYPE
	{
		AWAY,
		HOME
	}
	
	[SerializeField]
	private GameObject[]	objectItems;

	void Awake()
	{
        for (int i = 0; i < objectItems.Length; i++)
		{
			objectItems[i].SetActive(false);
		}
		Destroy(this.gameObject, 3.0f);
	}

	IEnumerator Start ()
	{
		MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(E_AUDIOCLIP_TYPE.SFX_Change, false);

		yield return new WaitForSeconds(2.5f);
		TweenAlpha.Begin(this.gameObject, 0.5f, 0.0f);
	}


	public void UpdateEvent(CMatchData _matchData, EventNodeSubstitution _node)
	{
		// A substitution whose manager CSN equals the home manager's gives index 1 (HOME).
		// Anything else gives 0 (AWAY).
		int nTeamIndex = Convert.ToInt32(_matchData.HomeInfo.nManagerCSN == _node.subs.ManagerCSN);
		objectItems[nTeamIndex].SetActive(true);
		objectItems[nTeamIndex].GetComponent<MatchScreenEffectChangeItem>().SetData(_matchData, _node);
	}
}
