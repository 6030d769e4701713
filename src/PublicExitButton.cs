/*
 * Hides goDisable when NGUI sends OnClick, and logs a warning when it is unset.
 */
using UnityEngine;

public class PublicExitButton : MonoBehaviour
{

	public GameObject goDisable;
	
	
	void Start()
	{
	}

	
	void Update()
	{
	}


	void OnClick()
	{
		if(goDisable != null)
		{
			goDisable.SetActive(false);		
		}
		else
		{
			F1Logger.Logger.LogWarning("Public Exit Button : Target Object is Null!");
		}
	}
}
