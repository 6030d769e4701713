/*
 * Shows the opening match banner with both team emblems, names, scores and manager details. Start
 * first polls each frame for up to three seconds until the scene's home and away emblem widgets
 * are active and textured, then copies their textures and shows the body. After that it plays the
 * start sounds, fades in the info panels, and fades the whole banner out. UpdateEvent fills the
 * per-team labels, indexed by E_TYPE. In PvE it swaps the home score for a difficulty bar.
 */
using System;
using System.Collections;
using UnityEngine;
using static Sound;

public class MatchScreenEffectStart : MonoBehaviour
{
	/// <summary>
	/// Indexes the parallel per-team arrays; NUM is the team count of 2 and bounds the loop in
	/// UpdateEvent.
	/// </summary>
	private enum E_TYPE
	{
		HOME,
		AWAY,
		NUM
	}
	[SerializeField] private GameObject objectBody = null;
	[SerializeField] private GameObject[] objectInfo = null;
	[SerializeField] private UITexture[] textureEmblem = null;
	[SerializeField] private UILabel[] labelTeamName = null;
	[SerializeField] private UILabel[] labelTeamScore = null;
	[SerializeField] private UILabel[] labelManagerLevel = null;
	[SerializeField] private UILabel[] labelManagerName = null;
	[SerializeField] private UISprite spriteHomeTeamScore = null;
	[SerializeField] private PvEDifficultBar difficultBar = null;

	/// <summary>
	/// Hold the emblem widgets found in the scene, whose textures are copied into textureEmblem.
	/// </summary>
	private UITexture homeTexture;
	private UITexture awayTexture;

	private F1SimulationEngine.CMatchData matchData;

	private void Awake()
	{
		objectBody.SetActive(false);

		for (int i = 0; i < objectInfo.Length; ++i)
		{
			objectInfo[i].SetActive(false);
		}
	}

	/// <summary>
	/// Polls once per frame because the source emblems may not exist or have textures yet when this
	/// banner starts.
	/// </summary>
	private IEnumerator Start()
	{
		DateTime dtStart = DateTime.Now;

		while (true)
		{
			yield return null;

			// The timeout uses wall-clock time. After 3 seconds the body is shown without copied
			// emblems.
			if ((DateTime.Now - dtStart).TotalSeconds > 3d)
			{
				objectBody.SetActive(true);
				break;
			}

			GameObject homeEmblem = GameObject.Find("MatchInfo/HomeInfo/Texture_Emblem");
			GameObject awayEmblem = GameObject.Find("MatchInfo/AwayInfo/Texture_Emblem");
			GameObject PageGrid = GameObject.Find("1_TabContents/PageGrid");

			// The PageGrid broadcast emblems, when present, take priority over the MatchInfo ones,
			// the same way as in the shoot effect.
			if (PageGrid != null)
			{
				Transform tf = PageGrid.transform.FindChild("0_Broadcastings/1_Top/1_Home/TeamEmbelm");

				if (tf != null)
				{
					homeEmblem = tf.gameObject;
				}

				tf = PageGrid.transform.FindChild("0_Broadcastings/1_Top/2_Away/TeamEmbelm");

				if (tf != null)
				{
					awayEmblem = tf.gameObject;
				}
			}

			// Waits unless both emblems exist and are active in the hierarchy.
			if (homeEmblem == null || awayEmblem == null || !homeEmblem.activeInHierarchy || !awayEmblem.activeInHierarchy)
			{
				continue;
			}

			homeTexture = homeEmblem.GetComponent<UITexture>();
			awayTexture = awayEmblem.GetComponent<UITexture>();

			// Waits until both textures are loaded, so the banner never shows a blank emblem while
			// time remains.
			if (homeTexture.mainTexture == null || awayTexture.mainTexture == null)
			{
				continue;
			}

			textureEmblem[(int)E_TYPE.HOME].mainTexture = homeTexture.mainTexture;
			textureEmblem[(int)E_TYPE.AWAY].mainTexture = awayTexture.mainTexture;
			objectBody.SetActive(true);

			break;
		}

		SoundManager.UniqueInstance.PlayEffect(E_AUDIOCLIP_TYPE.SFX_Match_Start, false);
		SoundManager.UniqueInstance.PlayEffect(E_AUDIOCLIP_TYPE.SFX_Match_Start_Effect, false);

		// Counted from the end of the wait loop. The 0.5 second delay, the 2 second hold and the
		// 0.5 second fade add up to exactly these 3 seconds.
		Destroy(gameObject, 3f);

		yield return new WaitForSeconds(0.5f);

		for (int i = 0; i < objectInfo.Length; ++i)
		{
			objectInfo[i].SetActive(true);
			// Sets alpha to 0 at once, then tweens it to 1 over 0.2 seconds, so each panel fades
			// in rather than popping.
			TweenAlpha.Begin(objectInfo[i], 0f, 0f);
			TweenAlpha.Begin(objectInfo[i], 0.2f, 1f);
		}

		yield return new WaitForSeconds(2f);

		gameObject.TweenAlphaBegin(0.5f, 0f);
	}

	/// <summary>
	/// Fills home at index 0 and away at index 1. _nDifficult is used only when _bPvE is true.
	/// </summary>
	public void UpdateEvent(F1SimulationEngine.CMatchData _matchData, bool _bPvE, int _nDifficult)
	{
		for (int i = 0; i < (int)E_TYPE.NUM; ++i)
		{
			F1SimulationEngine.CMatchDataTeam team = null;

			if (i == (int)E_TYPE.HOME)
			{
				team = _matchData.HomeInfo;

				if(_bPvE)
				{
					// In PvE the home score label and its sprite are hidden, and the difficulty
					// bar takes their place.
					labelTeamScore[i].gameObject.SetActive(false);
					spriteHomeTeamScore.gameObject.SetActive(false);

					if (difficultBar == null)
					{
						F1Logger.Logger.LogWarning("MatchScreenEffectStart - difficultBar is null");
						// Skips the rest of the home pass, so the home name, score, level and
						// manager labels stay unfilled.
						continue;
					}

					difficultBar.gameObject.SetActive(true);
					difficultBar.SetDifficult(_nDifficult);
				}
			}
			else
			{
				team = _matchData.AwayInfo;
			}

			labelTeamName[i].text = team.StrTeamName;
			// Formats the team's display stat through Util.GetScoreString, with 18 as its second
			// argument.
			labelTeamScore[i].text = Util.GetScoreString((int)team.TeamStatForDisplay, 18);
			labelManagerLevel[i].text = team.nManagerLevel.ToString();
			labelManagerName[i].text = team.StrManagerName;
		}
	}
}
