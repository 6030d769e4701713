using UnityEngine;

public class TrainingTeamBackButton : MonoBehaviour {

	public Training_Team_UI_Controller uiController;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Back returns from the drill list to the category buttons.
	/// </summary>
	void OnClick()
	{
		uiController.TurnImageButton(true);
	}
}
