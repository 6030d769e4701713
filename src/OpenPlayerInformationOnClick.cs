using UnityEngine;

/// <summary>
/// Forwards an NGUI click to objectTarget. A receiver for OnOpenPlayerInfoPopup is required,
/// because SendMessage with no receiver logs an error.
/// </summary>
public class OpenPlayerInformationOnClick : MonoBehaviour 
{
    public GameObject objectTarget;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void OnClick()
    {
        objectTarget.SendMessage("OnOpenPlayerInfoPopup");
    }
}
