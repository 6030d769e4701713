/*
 * Hides closebtn while this object is enabled and shows it again once disabled.
 */
using UnityEngine;

public class StrategySaveCancle : MonoBehaviour 
{
	public GameObject closebtn;
	
	void OnEnable()
	{
		closebtn.SetActive(false);
	}

	void OnDisable()
	{
		closebtn.SetActive(true);
	}
}
