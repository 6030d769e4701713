/*
 * Shows the goal popup. It plays the goal sound when it starts and destroys itself after 3
 * seconds. At 2.5 seconds it hides the particles and squashes the background and text over 0.2
 * seconds, then hides them and fades the whole object. UpdateEvent fills in the emblem, team name
 * and scorer name from the context's playerA, copying the emblem texture from one already in the
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Sound;
using Constant;
using F1SimulationEngine;

public class MatchScreenEffect : MonoBehaviour
{
    [SerializeField]
    private GameObject objectBg;
    [SerializeField]
    private GameObject objectText;
    [SerializeField]
    private GameObject objectParticle;
    [SerializeField]
    private UITexture textureEmblem;
    [SerializeField]
    private UILabel labelTeam;
    [SerializeField]
    private UILabel labelPlayerName;

    private float fBgOpenTime = 0.2f;

    IEnumerator Start()
    {
        MonoSingleton<SoundManager>.UniqueInstance.PlayEffect(E_AUDIOCLIP_TYPE.SFX_Goal, false);

        F1Logger.Logger.Log(string.Format("[MatchScreenEffect::Start] start"));

        // The timings add up to 2.5 + 0.2 + 0.3 = 3.0 seconds, so the fade ends as the object is
        // destroyed.
        Destroy(this.gameObject, 3.0f);
        yield return new WaitForSeconds(2.5f);
        
        objectParticle.SetActive(false);
        // A Y scale of 0.01 collapses the background and text into a thin line.
        TweenScale.Begin(objectBg, fBgOpenTime, new Vector3(760.0f, 0.01f, 1.0f));
        TweenScale.Begin(objectText, fBgOpenTime, new Vector3(1.0f, 0.01f, 1.0f));

        yield return new WaitForSeconds(0.2f);

        objectBg.SetActive(false);
        objectText.SetActive(false);
        TweenAlpha.Begin(this.gameObject, 0.3f, 0.0f);
    }

    /// <summary>
    /// When the page grid exists, the broadcast tab's emblem is used in place of the match-info
    /// emblem. If neither emblem is found, the emblem and team name are left unchanged, but the
    /// player name is still set.
    /// </summary>
    public void UpdateEvent(CMatchData _matchData, MatchContext _context)
    {
        CMatchPlayer scorer = _context.playerA;

        // 팀
        if (_matchData.IsHomeTeam(scorer.m_nCSN))
        {
            GameObject emblem = GameObject.Find("MatchInfo/HomeInfo/Texture_Emblem");
            GameObject simulationInfo = GameObject.Find("1_TabContents/PageGrid");
            if (simulationInfo != null)
            {
                Transform emblemInfo = simulationInfo.transform.FindChild("0_Broadcastings/1_Top/1_Home/TeamEmbelm");
                if (emblemInfo != null)
                {
                    emblem = emblemInfo.gameObject;
                }
            }
                
            if (emblem != null)
            {
                textureEmblem.mainTexture = emblem.GetComponent<UITexture>().mainTexture;
                labelTeam.text = _matchData.HomeInfo.StrTeamName;
            }
        }
        else
        {
            GameObject emblem = GameObject.Find("MatchInfo/AwayInfo/Texture_Emblem");
            GameObject simulationInfo = GameObject.Find("1_TabContents/PageGrid");
            if (simulationInfo != null)
            {
                Transform emblemInfo = simulationInfo.transform.FindChild("0_Broadcastings/1_Top/2_Away/TeamEmbelm");
                if (emblemInfo != null)
                {
                    emblem = emblemInfo.gameObject;
                }
            }

            if(emblem != null)
            {
                textureEmblem.mainTexture = emblem.GetComponent<UITexture>().mainTexture;
                labelTeam.text = _matchData.AwayInfo.StrTeamName;
            }
        }

        labelPlayerName.text = Util.GetPlayerFullName(scorer.m_nPlayerID);
    }
}
