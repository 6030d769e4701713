using UnityEngine;

/// <summary>
/// Closes the opponent info popup.
/// </summary>
public class PvEOpponentExitButton : MonoBehaviour {
	public GameObject goOpponentInfo;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void OnClick()
    {
        goOpponentInfo.SetActive(false);
    }
}
