/*
 * Creates message boxes on demand: each Add call instantiates a fresh copy of the MessageBox
 * prefab and passes its arguments to the matching MessageBox setter.
 */
using System;
using UnityEngine;

public class MessageBoxManager : Singleton<MessageBoxManager>
{
	#region Private Variables
	private GameObject messageBoxPrefab;
	#endregion

	#region Public Method
	/// <summary>
	/// Only this variant forwards an active-state callback, and its callbacks default to null.
	/// </summary>
	public void AddMessageBox(string _sMsg, MessageBox.TYPE _type, 
	                          Action _OkCallBack = null, Action _CancelCallBack = null,
	                          Action<bool> _ActiveCallBack = null)
	{
		UnityEngine.Debug.Log(string.Format("[MessageBoxManager::AddMessageBox] start. _sMsg[{0}]", _sMsg));

		GameObject go = CreateMessageBox();
		go.GetComponent<MessageBox>().SetMessageBox(_sMsg, _type, _OkCallBack, _CancelCallBack, _ActiveCallBack);
	}

	public void AddMessageBoxWithImg(string _sMsg, string strImgName, MessageBox.TYPE _type, Action _OkCallBack, Action _CancelCallBack)
	{
		UnityEngine.Debug.Log(string.Format("[MessageBoxManager::SetMessageBoxWithImg] start. _sMsg[{0}]", _sMsg));

		GameObject go = CreateMessageBox();
		go.GetComponent<MessageBox>().SetMessageBoxWithImg(_sMsg, strImgName, _type, _OkCallBack, _CancelCallBack);
	}

	public void AddCostMessageBox(string _sMsg, string strImageName, int _nCash, int _nPoint, MessageBox.TYPE _type, Action _OkCallBack, Action _CancelCallBack)
	{
		UnityEngine.Debug.Log(string.Format("[MessageBoxManager::AddCostMessageBox] start. _sMsg[{0}]", _sMsg));

		GameObject go = CreateMessageBox();
		go.GetComponent<MessageBox>().SetCostMessageBoxWithImg(_sMsg, strImageName, _nCash, _nPoint, _type, _OkCallBack, _CancelCallBack);
	}
	#endregion

	#region Private Method
	private GameObject CreateMessageBox()
	{
		// The prefab is loaded from Resources on first use and reused for every later box.
		if (messageBoxPrefab == null)
		{
			messageBoxPrefab = Resources.Load("Prefabs/MessageBox") as GameObject;
		}

		// Each call creates a new dialog and closes none of the earlier ones, so several can be on
		// screen at once.
		GameObject messageBox = UnityEngine.Object.Instantiate(messageBoxPrefab) as GameObject;
		return messageBox;
	}
	#endregion
}
