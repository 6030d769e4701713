using UnityEngine;

public class OpenPopup : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick()
	{
		// Opens the popup registered under "test" when this object is clicked.
		UtilObject.UniqueInstance.OpenPopup("test");
	}
}
