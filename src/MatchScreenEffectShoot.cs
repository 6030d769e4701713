/*
 * Plays a timed shoot banner for one player: a background strip opens, the player's body and info
 * appear, then particles, then everything collapses and fades. Awake hides the animated parts, and
 * the Start coroutine reveals them on a fixed schedule. UpdateEvent fills in the emblem, team name
 * and player name from the match data and the scene's existing emblem widgets. The object destroys
 * itself three seconds after Start begins.
 */
using System.Collections;
using UnityEngine;
using static Sound;

public class MatchScreenEffectShoot : MonoBehaviour
{
	[SerializeField] private GameObject objectBg = null;
	[SerializeField] private GameObject objectBody = null;
	[SerializeField] private GameObject objectParticle = null;
	[SerializeField] private GameObject objectPlayerInfo = null;
	[SerializeField] private UITexture textureEmblem = null;
	[SerializeField] private UILabel labelTeam = null;
	[SerializeField] private UILabel labelPlayerName = null;
	[SerializeField] private float endPos = 0f;

	/// <summary>
	/// Hides the body, info and particles so that Start can reveal them in order.
	/// </summary>
	private void Awake()
	{
		objectBody.SetActive(false);
		objectPlayerInfo.SetActive(false);
		objectParticle.SetActive(false);
	}

	private IEnumerator Start()
	{
		SoundManager.UniqueInstance.PlayEffect(Sound.E_AUDIOCLIP_TYPE.SFX_Shoot, false);

		// The full timeline is 0.2 + 0.3 + 1.7 + 0.2 seconds, plus a 0.3 second fade, which makes
		// 2.7 seconds, so the fade ends before this destroy fires.
		Destroy(gameObject, 3f);

		// Sets the background to a 0.1-high strip at once, then grows it to full height over 0.15
		// seconds.
		TweenScale.Begin(objectBg, 0f, new Vector3(532f, 0.1f, 1f));
		TweenScale.Begin(objectBg, 0.15f, new Vector3(532f, 239f, 1f));

		yield return new WaitForSeconds(0.2f);

		objectBody.SetActive(true);
		objectPlayerInfo.SetActive(true);

		yield return new WaitForSeconds(0.3f);

		objectParticle.SetActive(true);

		yield return new WaitForSeconds(1.7f);

		// The background collapses to a thin line, and the body slides to the x given by endPos at
		// z of -10.
		TweenScale.Begin(objectBg, 0.2f, new Vector3(532f, 0.01f, 1f));
		TweenPosition.Begin(objectBody, 0.1f, new Vector3(endPos, 0f, -10f));
		objectParticle.SetActive(false);

		yield return new WaitForSeconds(0.2f);

		objectBg.SetActive(false);
		objectBody.SetActive(false);
		TweenAlpha.Begin(gameObject, 0.3f, 0f);
	}

	/// <summary>
	/// Uses context.playerA as the shooter and picks the home or away emblem from the team that
	/// owns that player's CSN.
	/// </summary>
	public void UpdateEvent(F1SimulationEngine.CMatchData _matchData, F1SimulationEngine.MatchContext _context)
	{
		F1SimulationEngine.CMatchPlayer player = _context.playerA;

		if (_matchData.IsHomeTeam(player.m_nCSN))
		{
			// The MatchInfo emblem is the fallback; if the PageGrid broadcast layout has a
			// matching TeamEmbelm child, that one is used instead.
			GameObject emblemObject = GameObject.Find("MatchInfo/HomeInfo/Texture_Emblem");
			GameObject pageGrid = GameObject.Find("1_TabContents/PageGrid");

			if (pageGrid != null)
			{
				Transform tf = pageGrid.transform.FindChild("0_Broadcastings/1_Top/1_Home/TeamEmbelm");

				if (tf != null)
				{
					emblemObject = tf.gameObject;
				}
			}

			// If neither emblem is found, the team name is also left unset, but the player name
			// below is still written.
			if (emblemObject != null)
			{
				textureEmblem.mainTexture = emblemObject.GetComponent<UITexture>().mainTexture;
				labelTeam.text = _matchData.HomeInfo.StrTeamName;
			}
		}
		else
		{
			GameObject emblemObject = GameObject.Find("MatchInfo/AwayInfo/Texture_Emblem");
			GameObject pageGrid = GameObject.Find("1_TabContents/PageGrid");

			if (pageGrid != null)
			{
				Transform tf = pageGrid.transform.FindChild("0_Broadcastings/1_Top/2_Away/TeamEmbelm");

				if (tf != null)
				{
					emblemObject = tf.gameObject;
				}
			}

			if (emblemObject != null)
			{
				textureEmblem.mainTexture = emblemObject.GetComponent<UITexture>().mainTexture;
				labelTeam.text = _matchData.AwayInfo.StrTeamName;
			}
		}

		labelPlayerName.text = Util.GetPlayerFullName(player.m_nPlayerID);
	}
}
