/*
 * Forwards a click to the jersey entry's OnSelectedInner, passing bIsHome to pick the home or away
 * slot.
 */
using UnityEngine;

public class JerseySelect_ButtonControl : MonoBehaviour
{
	public GameObject objectJerseySetter;
	public bool bIsHome = true;
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
	
	void OnClick()
	{
		objectJerseySetter.SendMessage("OnSelectedInner", bIsHome, SendMessageOptions.RequireReceiver);
	}
}
