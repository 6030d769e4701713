/*
 * Unity component whose Start, Update and OnClick handlers all have empty bodies.
 */
using UnityEngine;

public class AddFriend : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnClick()
	{
	}
}
