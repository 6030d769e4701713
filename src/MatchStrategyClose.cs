/*
 * Moves five match result panels off screen while the strategy panel is open, and puts them back
 * when it closes. `Awake` records each panel's local position; `OpenStrategy` moves all of them to
 * x = -1000; `CloseStrategy` restores the recorded positions. Awake must run before
 * `OpenStrategy`, or the restore would bring back off-screen positions.
 */
using UnityEngine;

public class MatchStrategyClose : MonoBehaviour {
	
	public MatchStrategyMgr strategyMgr;
	public GameObject       goPanelButton;
	public GameObject       goPanelChanged;
	public GameObject       goClosePopup;
	
	/// <summary>
	/// These public fields are overwritten in Awake, so values set in the inspector do not survive.
	/// </summary>
	public Vector3 vecLeftFormation;
	public Vector3 vecRightFormation;
	public Vector3 vecStatistics;
	public Vector3 vecLeftList;
	public Vector3 vecRightList;
	
	public GameObject goLeftFormation;
	public GameObject goRightFormation;
	public GameObject goStatistics;
	public GameObject goLeftList;
	public GameObject goRightList;
	
	
	
	// Use this for initialization
	void Start () 
	{
	}
	
	void Awake()
	{
		vecLeftFormation = goLeftFormation.transform.localPosition;
		vecRightFormation = goRightFormation.transform.localPosition;
		vecStatistics = goStatistics.transform.localPosition;
		vecLeftList = goLeftList.transform.localPosition;
		vecRightList = goRightList.transform.localPosition;
	}


	
	public void OpenStrategy()
	{
		goLeftFormation.transform.localPosition = new Vector3(-1000f, 0.0f, 0.0f);
		goRightFormation.transform.localPosition = new Vector3(-1000f, 0.0f, 0.0f);
		goStatistics.transform.localPosition = new Vector3(-1000f, 0.0f, 0.0f);
		goLeftList.transform.localPosition = new Vector3(-1000f, 0.0f, 0.0f);
		goRightList.transform.localPosition = new Vector3(-1000f, 0.0f, 0.0f);
	}
	
	public void CloseStrategy()
	{
		goLeftFormation.transform.localPosition = vecLeftFormation;
		goRightFormation.transform.localPosition = vecRightFormation;
		goStatistics.transform.localPosition = vecStatistics;
		goLeftList.transform.localPosition = vecLeftList;
		goRightList.transform.localPosition = vecRightList;
	}


	void OnClick()
	{
		// While `goPanelChanged` is active, a click only opens the close popup: nothing is
		// restored and the strategy panel stays open.
		if(goPanelChanged.activeSelf)
		{
			goClosePopup.SetActive(true);
		}
		else
		{
			CloseStrategy();
			goPanelButton.SetActive(true);
			// Hiding the strategy manager's object is the last step, after the panels are restored
			// and the button panel is shown again.
			strategyMgr.gameObject.SetActive(false);
		}
	}
}
