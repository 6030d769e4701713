/*
 * On click, logs a line and instantiates the assigned prefab without a parent.
 */
using UnityEngine;

public class CreateOptionPopup : MonoBehaviour {
	public GameObject prefab;
	
	void OnClick(){
		F1Logger.Logger.Log("[CreateOptionPopup::OnClick] start.");
		Instantiate(prefab);
	}
	
	void Update () {	
	}
}
