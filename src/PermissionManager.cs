/*
 * Walks through Android runtime permission requests one at a time. OnGetPermissionInfo turns a
 * '|'-separated list of permission names into flag codes and requests the first one. Each
 * OnPermissionResult requests the next code until the list is used up, then asks Android for the
 * permission info again. permissionprogress is only reset in Start, so if a second info report
 * still lists missing permissions, the app quits.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PermissionManager : MonoBehaviour {

	private const int STORAGE = 0x02; 
	private const int PHONE = 0x04; 
	private const int ACCOUNTS = 0x08; 
	private const int CAMERA = 0x10; 

	public delegate void onPermissionGranted();

	List<int> permissionlist = new List<int>();
	private onPermissionGranted _onPermissionGranted;

	int permissionprogress;

	void Start () {
		permissionprogress = 0;
}

	public void SetPermissionGranted(onPermissionGranted callback)
	{
		_onPermissionGranted = callback;
	}
	
	public void OnGetPermissionInfo(string array)
	{
		Debug.Log("OnGetPermissionInfo : " + array);
		permissionlist.Clear();
		// Names are matched exactly. Unknown entries are ignored, and a repeated name is queued
		// twice. For example, "STORAGE|CAMERA" becomes the list [0x02, 0x10].
		String[] splittedArray = array.Split('|');
		
		if(splittedArray.Length > 0) {
			for (int i = 0; i < splittedArray.Length; i++) {
				if(splittedArray[i] == "STORAGE")
				{
					permissionlist.Add(STORAGE);
				}
				if(splittedArray[i] == "PHONE")
				{
					permissionlist.Add(PHONE);
				}
				if(splittedArray[i] == "ACCOUNTS")
				{
					permissionlist.Add(ACCOUNTS);
				}
				if(splittedArray[i] == "CAMERA")
				{
					permissionlist.Add(CAMERA);
				}
			}
		}
		if(permissionlist.Count > 0) {
			// For example, after both of those codes have been requested, progress is 2. A new
			// report that still lists "CAMERA" then ends the app instead of asking again.
			if(permissionprogress > 0)
			{
				Application.Quit();
			}
			else{
				OnAccount();
			}
		}
		else if(_onPermissionGranted != null)
		{
			_onPermissionGranted();
		}
	}

	void OnAccount()
	{
		int permission = permissionlist[permissionprogress];
		ReqAndroidPermission("ReQuestPermission", permission);
		permissionprogress ++;
	}

	public void OnPermissionResult(string array)
	{
		Debug.Log("OnPermissionResult : " + array);
		// With list [0x02, 0x10], the first result finds 2 > 1 and requests 0x10. The second finds
		// 2 > 2 false and asks for the info again with 0 as a dummy argument.
		if(permissionlist.Count > permissionprogress)
		{
			OnAccount();
		}
		else
		{
			ReqAndroidPermission("GetPermissionInfo",0);
		}
	}

	public void ReqAndroidPermission(string func, int param)
	{
		Debug.Log("Send To Android : " + func + " : " + param);
		try	
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
			// param is cast to object, so the Java method receives a single int argument.
			activity.Call("runOnUiThread", new AndroidJavaRunnable(() => { activity.Call(func, (object)param); }));
		}
		catch (Exception e)
		{
			Debug.LogWarning(e.Message);
		}
	}
}
