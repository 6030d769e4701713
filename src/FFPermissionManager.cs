/*
 * Receives permission info and permission result strings and forwards them unchanged to the
 * assigned PermissionManager, which must be set before either method is called.
 */
using UnityEngine;

public class FFPermissionManager : MonoBehaviour {

	private onPermissionGranted _onPermissionGranted;
	public delegate void onPermissionGranted();

	public PermissionManager permissionManager;

	void Start () {
	
	}
	
	public void SetPermissionGranted(onPermissionGranted callback)
	{
		_onPermissionGranted = callback;
	}

	public void OnGetPermissionInfo(string array)
	{
		Debug.Log("OnGetPermissionInfo " + array);
		permissionManager.OnGetPermissionInfo(array);
	}

	public void OnPermissionResult(string array)
	{
		permissionManager.OnPermissionResult(array);
	}
	
}
