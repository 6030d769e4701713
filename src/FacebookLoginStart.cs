using UnityEngine;

public class FacebookLoginStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Expects an object named Facebook_Object in the scene; Find returns null otherwise and this
	/// call throws.
	/// </summary>
	void OnClick()
	{
		GameObject fbController = GameObject.Find("Facebook_Object");
		fbController.SendMessage("OnLoginStart");
	}	
}
