using UnityEngine;

public class OpenPopupTarget : MonoBehaviour {
	
	public GameObject goPopupTarget;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Opens the target only if it is not already active; it never closes it.
	/// </summary>
	void OnClick()
	{
		if(goPopupTarget != null && !goPopupTarget.activeSelf)
		{
			goPopupTarget.SetActive(true);
		}
	}
}
