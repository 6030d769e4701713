using UnityEngine;

public class CloseParentButton : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// Hides the immediate parent only, so the button has to sit directly under the panel it
	/// closes.
	/// </summary>
	void OnClick () 
	{
		transform.parent.gameObject.SetActive(false);
	}
}
