// Stand-in of the NetAPI HTTP helper: posts a form through WWW in a coroutine and hands the reply to the caller.
using System;
using System.Collections;
using UnityEngine;

public static class NetAPI
{
	static GameObject helper;

	/// <summary>
	/// When the reply arrives, the WWW is sent to target's methodName; with no target or an empty
	/// name, the reply is dropped.
	/// </summary>
	public static void Call(string url, WWWForm form, GameObject target, string methodName)
	{
		Post(url, form, target, delegate(WWW www)
		{
			if (target != null && !string.IsNullOrEmpty(methodName))
				target.SendMessage(methodName, www, SendMessageOptions.DontRequireReceiver);
		});
	}

	public static void Call(string url, WWWForm form, GameObject target, Action<WWW> callback)
	{
		Post(url, form, target, delegate(WWW www)
		{
			if (callback != null)
				callback(www);
		});
	}

	/// <summary>
	/// The request runs on target, or on a hidden helper object that outlives scene loads when
	/// there is no target.
	/// </summary>
	static void Post(string url, WWWForm form, GameObject target, Action<WWW> deliver)
	{
		GameObject host = target;
		if (host == null)
		{
			if (helper == null)
			{
				helper = new GameObject("NetAPI");
				UnityEngine.Object.DontDestroyOnLoad(helper);
			}
			host = helper;
		}
		NetAPIRequest runner = host.GetComponent<NetAPIRequest>();
		if (runner == null)
			runner = host.AddComponent<NetAPIRequest>();
		runner.StartCoroutine(Send(url, form, deliver));
	}

	static IEnumerator Send(string url, WWWForm form, Action<WWW> deliver)
	{
		WWW www = new WWW(url, form);
		while (!www.isDone)
			yield return null;
		deliver(www);
	}
}

/// <summary>
/// Runs NetAPI's request coroutines on the object it is added to.
/// </summary>
public class NetAPIRequest : MonoBehaviour
{
}
