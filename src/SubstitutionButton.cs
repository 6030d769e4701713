/*
 * On click, hides the base buttons, closes the timeline popup, and activates the strategy
 * manager's object before calling OpenStrategy on it.
 */
using UnityEngine;

public class SubstitutionButton : MonoBehaviour {
	public MatchStrategyMgr strategyMgr;
	public GameObject goBaseButtons;
	public SimulationPopupControl simulPopup;
	
	void Start () {
	}
	
	void Update () {
	}

	void OnClick(){
		goBaseButtons.SetActive(false);
		simulPopup.OnClosePopup();
		strategyMgr.gameObject.SetActive(true);
		strategyMgr.OpenStrategy();
	}
}
