/*
 * Spawns full-screen match effects. MatchStart spawns the versus effect and records the kickoff
 * time. UpdateEvent then spawns a goal, shot, card or substitution effect under a UI anchor for
 * each simulation event it receives, and other event types spawn nothing. Events within three
 * seconds after MatchStart show nothing. Before MatchStart runs, dtKickOff holds its default
 * value, so that check passes.
 */
using UnityEngine;
using System;

using F1SimulationEngine;

public class MatchSceneEffectManager : MonoBehaviour {

    [SerializeField]
    Transform anchor;

    DateTime dtKickOff;

    /// <summary>
    /// If no anchor is assigned in the inspector, the first UIAnchor found in the scene is used. If
    /// there is none, anchor stays null and effects are parented at the scene root.
    /// </summary>
    void Awake() {
        if (anchor == null) {
            UIAnchor uiAnchor = FindObjectOfType(typeof(UIAnchor)) as UIAnchor;
            if(uiAnchor != null)
                anchor = uiAnchor.transform;
        }
    }

    /*
     * 매치 스타트는 매치데이터로 경기 정보를 표시한다.
     * 
     */
    public void MatchStart(CMatchData _matchData, bool _bPvE, int _nDifficult) {
        string _strPrefabName = "m_match_vs";
        // The versus effect is not parented to the anchor, so it keeps its prefab transform.
        GameObject obj = Instantiate(Resources.Load ("Prefabs/Effect/" + _strPrefabName)) as GameObject;

        if (obj == null) {
            Debug.LogError("obj is null");
        }

        obj.GetComponent<MatchScreenEffectStart>().UpdateEvent(_matchData, _bPvE, _nDifficult);
        // Server time is stored here and read in UpdateEvent for the three-second check.
        dtKickOff = ServerTimer.Now;
    }

    // 각종 이벤트(슛, 골 등)에 대한 이펙트 보여줌
    public void UpdateEvent(CMatchData _matchData, MatchRecord _matchRecord, int _nIndex, EventNode _node, MatchContext _context) {
        TimeSpan timeSpan = ServerTimer.Now - dtKickOff;

        // For example, an event 2 seconds after MatchStart spawns nothing, while one at 4 seconds
        // spawns its effect.
        if (timeSpan.TotalSeconds > 3) {
            // Goal types are checked before shot types. Each branch parents its effect to the
            // anchor, puts it at z = -500 with unit scale, activates it, and passes the event data
            // to its component.
            if (_node is Goal || _node is ShootoutGoal) {
                string _strPrefabName = "m_match_goal";
                GameObject _objEffect = Instantiate(Resources.Load("Prefabs/Effect/" + _strPrefabName)) as GameObject;
                _objEffect.transform.parent = anchor;
                _objEffect.transform.localPosition = new Vector3(0, 0, -500);
                _objEffect.transform.localScale = Vector3.one;

                _objEffect.SetActive(true);

                _objEffect.GetComponent<MatchScreenEffect>().UpdateEvent(_matchData, _context);
            }
            else if (_node is Shoot || _node is PenaltyKickShoot || _node is ShootoutShoot) {
                GameObject objShoot = null;

                CMatchPlayer _player = _context.playerA;
                // The shot effect's side is chosen by whether the context's playerA belongs to the
                // home team, matched by CSN.
                if (_matchData.IsHomeTeam(_player.m_nCSN)) {
                    string _strPrefabName = "m_match_shoot_home";
                    objShoot = Instantiate(Resources.Load("Prefabs/Effect/" + _strPrefabName)) as GameObject;
                }
                else {
                    string _strPrefabName = "m_match_shoot_away";
                    objShoot = Instantiate(Resources.Load("Prefabs/Effect/" + _strPrefabName)) as GameObject;
                }

                objShoot.transform.parent = anchor;
                objShoot.transform.localPosition = new Vector3(0, 0, -500);
                objShoot.transform.localScale = Vector3.one;

                objShoot.SetActive(true);

                objShoot.GetComponent<MatchScreenEffectShoot>().UpdateEvent(_matchData, _context);
            }
            else if (_node is Judge) {
                // Card and substitution prefabs are loaded directly from Prefabs/, not from
                // Prefabs/Effect/ like the goal and shot effects.
                string _strPrefabName = "Prefabs/m_match_card";
                GameObject _objEffect = Instantiate(Resources.Load(_strPrefabName)) as GameObject;
                _objEffect.transform.parent = anchor;
                _objEffect.transform.localPosition = new Vector3(0, 0, -500);
                _objEffect.transform.localScale = Vector3.one;

                _objEffect.SetActive(true);

                // The card effect receives the match record, index and raw node rather than the
                // match data.
                _objEffect.GetComponent<MatchScreenEffectCard>().UpdateEvent(_matchRecord, _nIndex, _node);
            }
            // 교체
            else if (_node is EventNodeSubstitution) {
                string _strPrefabName = "Prefabs/m_match_change";
                GameObject _objEffect = Instantiate(Resources.Load(_strPrefabName)) as GameObject;
                _objEffect.transform.parent = anchor;
                _objEffect.transform.localPosition = new Vector3(0, 0, -500);
                _objEffect.transform.localScale = Vector3.one;

                _objEffect.SetActive(true);

                _objEffect.GetComponent<MatchScreenEffectChange>().UpdateEvent(_matchData, _node as EventNodeSubstitution);
            }
        }
    }
}
