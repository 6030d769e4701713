/*
 * Shows the card and injury popup, which has two side slots. Awake hides both slots and schedules
 * destruction after 3 seconds, and Start fades the popup from 2.5 seconds. UpdateEvent starts a
 * coroutine that shows each highlight the node produced, 0.5 seconds apart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Sound;
using Constant;
using F1SimulationEngine;

public class MatchScreenEffectCard : MonoBehaviour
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
		for(int i = 0; i < objectItems.Length; i++)
		{
			objectItems[i].SetActive(false);
		}
		Destroy(this.gameObject, 3.0f);
	}

	IEnumerator Start ()
	{
		yield return new WaitForSeconds(2.5f);
		TweenAlpha.Begin(this.gameObject, 0.5f, 0.0f);
	}
    

	public void UpdateEvent(MatchRecord _matchRecord, int _nHighlightIndex, EventNode _node)
	{
		StartCoroutine(SetHighlight(_matchRecord, _nHighlightIndex, _node));
	}

	IEnumerator SetHighlight(MatchRecord _matchRecord, int _nHighlightIndex, EventNode _node)
	{
		// Reads the node's highlights starting at _nHighlightIndex. With index 3 and a count of 2,
		// highlights 3 and 4 are shown.
		int nCount = _node.GetHighlightCount();
		for (int i = 0; i < nCount; i++)
		{
			MatchHighlight highlight = _matchRecord.highlight[_nHighlightIndex + i];
			// True becomes 1, the HOME slot, and false becomes 0, the AWAY slot, matching the
			// E_TYPE order.
			int nItemIndex = Convert.ToInt32(highlight.IsHomeTeam);
			objectItems[nItemIndex].SetActive(true);
			objectItems[nItemIndex].GetComponent<MatchScreenEffectCardItem>().SetHighlight(highlight, nCount);

			yield return new WaitForSeconds(0.5f);
		}
	}
}
