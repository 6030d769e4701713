using UnityEngine;

/// <summary>
/// Shows the continent selector on start and hides the other two.
/// </summary>
public class StageSelectManager : MonoBehaviour
{
	public GameObject 		ContinentSelector;
	public GameObject 		CourtrySelector;
	public GameObject 		CitySelector;

	private StateStageSelect lastState;

	// Use this for initialization
	void Start ()
	{
		ContinentSelector.SetActive(true);
		CourtrySelector.SetActive(false);
		CitySelector.SetActive(false);
	}

	// Update is called once per frame
	void Update ()
	{    
	}
}
