/*
 * Fills one side's substitution row. SetData looks up the outgoing and incoming players by manager
 * CSN and serial, writes their names, and slides the row in from fStartPos. One second after
 * Start, each item's Y is mirrored about 0 over 0.3 seconds, so a row at 40 moves to -40.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Sound;
using Constant;
using F1SimulationEngine;

public class MatchScreenEffectChangeItem : MonoBehaviour
{
	private enum E_TYPE
	{
		OUT,
		IN
	}

	[SerializeField]
	private GameObject[]	objectItems;
	[SerializeField]
	private UILabel[]		labelPlayerName;

	[SerializeField]
	private float			fStartPos;

	IEnumerator Start()
	{
		yield return new WaitForSeconds(1.0f);
		for (int i = 0; i < objectItems.Length; i++)
		{
			Vector3 pos = objectItems[i].transform.localPosition;
			TweenPosition.Begin(objectItems[i], 0.3f, new Vector3(pos.x, pos.y * -1.0f, pos.z));
		}
	}

	public void SetData(CMatchData _matchData, EventNodeSubstitution _node)
	{
		CMatchPlayer outPlayer = _matchData.GetPlayer(_node.subs.ManagerCSN, _node.subs.OutPlayerSrl);
		// A missing player is logged and the method returns before the names are set and before
		// the slide-in.
		if (outPlayer == null)
		{
			F1Logger.Logger.LogError(string.Format("[MatchScreenEffectChangeItem::SetData] outPlayer is null. ManagerCSN[{0}] OutPlayerSrl[{1}]", _node.subs.ManagerCSN, _node.subs.OutPlayerSrl));
			return;
		}

		CMatchPlayer inPlayer = _matchData.GetPlayer(_node.subs.ManagerCSN, _node.subs.InPlayerSrl);
		if (inPlayer == null)
		{
			F1Logger.Logger.LogError(string.Format("[MatchScreenEffectChangeItem::SetData] inPlayer is null. ManagerCSN[{0}] OutPlayerSrl[{1}]", _node.subs.ManagerCSN, _node.subs.InPlayerSrl));
			return;
		}

		labelPlayerName[(int)E_TYPE.OUT].text = Util.GetPlayerFullName(outPlayer.m_nPlayerID);
		labelPlayerName[(int)E_TYPE.IN].text = Util.GetPlayerFullName(inPlayer.m_nPlayerID);

		TweenPosition.Begin(this.gameObject, 0, new Vector3(fStartPos, transform.localPosition.y));
		TweenPosition.Begin(this.gameObject, 0.2f, new Vector3(0, transform.localPosition.y));
	}
}
