/*
 * Handles the leave button in the match scene. Nothing happens until the simulation has a result
 * node. A PvE match that has not ended asks for confirmation with an OK/Cancel box that calls
 * OnExitMatch; otherwise the exit happens at once.
 */
using UnityEngine;
using F1SimulationEngine;

public class LeaveButton : MonoBehaviour {
    public MatchSceneManager matchMgr;
    public GameObject goMatchResultPopup;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnClick() {
        if(matchMgr.m_SimulationManager.resultNode == null) {
            F1Logger.Logger.LogWarning("result node is null.. ");
            return;
        }

        if (matchMgr.IsPvE && !matchMgr.IsGameEnd()) {
            Util.AddMessageBox(181001, 
                MessageBox.TYPE.OK_CANCEL_STRING, matchMgr.OnExitMatch);
        } else {
            matchMgr.OnExitMatch();
        }
    }
}
