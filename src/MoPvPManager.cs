using UnityEngine;

public class MoPvPManager : MonoBehaviour 
{
	public GameObject mainUi;

	// Use this for initialization
	void Start () 
	{
		// Registers this screen's main UI with the popup manager on start.
		MoPopupManager.SetMainUi(mainUi);	
	}
}
