/*
 * Fills one side's card or injury row. Object 0 is the card row and object 1 the injury row. It
 * sets the icon and sound, writes the player name, and slides the item in from fStartPos to X 0
 * over 0.2 seconds.
 */
using System;
using UnityEngine;
using static Sound;
using Constant;
using F1SimulationEngine;

public class MatchScreenEffectCardItem : MonoBehaviour
{
	private enum E_TYPE
	{
		CARD,
		INJURY
	}

	[SerializeField]
	private GameObject[]	objectItems;
	[SerializeField]
	private UISprite		spriteCardIcon;
	[SerializeField]
	private UISprite		spriteInjuryIcon;
	[SerializeField]
	private UILabel[]		labelPlayerName;

	[SerializeField]
	private float			fStartPos;

	void Awake()
	{
		for (int i = 0; i < objectItems.Length; i++)
		{
			objectItems[i].SetActive(false);
		}
	}

	public void SetHighlight(MatchHighlight _highlight, int _nTotalCount)
	{
		int nObjectIndex = 0;
		// Either injury type counts as an injury. Every other highlight type is drawn as a card.
		if (_highlight.Type == (HIGHLIGHT.INJURY_SERIOUS) || _highlight.Type == (HIGHLIGHT.INJURY_LIGHT))
		{
			MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(E_AUDIOCLIP_TYPE.SFX_Injury, false);

			nObjectIndex = (int) E_TYPE.INJURY;
			// _nTotalCount is the node's highlight count. Only a count of exactly 2 moves the
			// injury row down to Y -50, and the card row up to Y 50, so both rows fit.
			if (_nTotalCount == 2)
			{
				objectItems[nObjectIndex].transform.localPosition = new Vector3(0, -50);
			}

			if (_highlight.Type == (HIGHLIGHT.INJURY_LIGHT))
			{
				spriteInjuryIcon.spriteName = "i_emergency_green";
			}
			else
			{
				spriteInjuryIcon.spriteName = "i_emergency_red";
			}
		}
		else
		{
			MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(E_AUDIOCLIP_TYPE.SFX_Card, false);

			nObjectIndex = (int) E_TYPE.CARD;
			if (_nTotalCount == 2)
			{
				objectItems[nObjectIndex].transform.localPosition = new Vector3(0, 50);
			}

			// Only YELLOW_CARD gets the yellow sprite; any other card type gets the red one.
			if (_highlight.Type == (HIGHLIGHT.YELLOW_CARD))
			{
				spriteCardIcon.spriteName = "i_yellowcard";
			}
			else
			{
				spriteCardIcon.spriteName = "i_redcard";
			}
		}

		objectItems[nObjectIndex].SetActive(true);
		labelPlayerName[nObjectIndex].text = Util.GetPlayerFullName(_highlight.nPlayerID);

		// The zero-duration tween snaps the item to fStartPos first, keeping its current Y, so the
		// 0.2 second tween always slides in from there.
		TweenPosition.Begin(this.gameObject, 0, new Vector3(fStartPos, transform.localPosition.y));
		TweenPosition.Begin(this.gameObject, 0.2f, new Vector3(0, transform.localPosition.y));
	}
}
