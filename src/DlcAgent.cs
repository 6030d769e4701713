/*
 * Runs DLC download tasks on a persistent GameObject and caps how many run at once. Initialize
 * picks the provider in one of two ways. It can use Config.dlcUri directly, or it can fetch the
 * JSON at Config.dlcLocation and use its "country_location" value with Config.dlcVerFormat
 * appended. Either way, the caller's callback runs once the provider is set. Request asks the
 * provider for a task and either starts it as a coroutine or queues it, and Update starts queued
 * tasks as _OnEndTask frees slots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public class DlcAgent : MonoBehaviour {
	public IDlcProvider provider				{ get; internal set; }
	private Action			AgentInitCallback;

	/// <summary>
	/// Highest running-plus-queued count that _RunTask has seen.
	/// </summary>
	private int 			requstCountMax		= 0;
	private int				requestCount		= 0;
	/// <summary>
	/// At most 11 tasks run as coroutines at once; the rest wait in delayedRequestS.
	/// </summary>
	private int				requestLimit		= 11;

	private	Queue<IDlcRequestTask>	delayedRequestS	= new Queue<IDlcRequestTask>();


	public DlcAgent() {
		provider		= null;		
	}

	public void Initialize(Action endCallback) {
		// A set provider means initialization already finished; endCallback is not called again.
		if (provider != null) {
			F1Logger.Logger.LogError("DlcAgent can not be initialize twice");
			return;
		}

		Config._ParseDlcUriFormat();

		if (Config.dlcLocation.Length > 0) {
			AgentInitCallback	= endCallback;

			StartCoroutine(RequestDlcLocation());
		} else {
			provider = _CreateProvider(Config.dlcUri);
			endCallback();
		}
	}

	public IDlcRequest	Request(string _uri, UInt64 _version, Action<IDlcRequest> _endCallback) {
		// Needs the provider from Initialize. The task is returned whether it started or was
		// queued.
		IDlcRequestTask	request		= provider.Request(_uri, _version, _endCallback);
		_RunTask(request);

		return request;
	}

	public void DelayCallback(Action action) {
		StartCoroutine(_DelayCallback(action));
	}

	private IDlcProvider _CreateProvider(string RegionalLocation) {
		IDlcProvider	provider	= null;

		switch (Config.dlcMode) {
		case Config.DlcMode.Resources: provider = new HackDlcProvider();										break;
		case Config.DlcMode.Local    : provider = new LocalDlcProvider (Config.dlcUri, Singleton<DlcManager>.UniqueInstance.headerUri);	break;
		case Config.DlcMode.Remote	 : provider = new RemoteCachingDlcImpl(RegionalLocation);					Debug.Log("DLC Provider : " + Config.dlcUri + "->" + RegionalLocation);	break;
		}

		return provider;
	}

	private IEnumerator RequestDlcLocation() {

		string	result			= null;
		string	dlcLocation		= Config.dlcLocation;
		string	newURI			= string.Empty;
		
		WWW	www					= new WWW(dlcLocation);
		yield return www;
		
		// On a fetch error it falls back to Config.dlcUri, so the init callback still runs.
		if (www.error != null) {
			FbDebug.Error("Could not find the Facebook Skin: " + www.error);

			provider = _CreateProvider(Config.dlcUri);
			AgentInitCallback();
			yield break;
		}

		result	= www.text.Replace("\\", string.Empty);
		var header = Json.Deserialize(result) as Dictionary<string, object>;
		object majorVerObj = null;

		if (header.TryGetValue("country_location", out majorVerObj)) {
			newURI = (string)majorVerObj.ToString();
		}else {
			newURI = string.Empty;
		}

		www.Dispose();

			// Appended even when the key is missing, so the location is then just dlcVerFormat.
			newURI += Config.dlcVerFormat;
			Debug.Log("New Dlc Location : "+newURI);

		provider = _CreateProvider(newURI);
		
		AgentInitCallback();
	}

	IEnumerator _DelayCallback(Action action) {
		// Waits one frame, so the action runs after the caller has returned.
		yield return null;
		action();
	}

	void Awake(){
		Util.AddDontDestroyOnLoadObject(gameObject);		
	}

	void Update() {
		_LazyRunTask();
	}

	private void _RunTask(IDlcRequestTask request) {
		if (requestCount < requestLimit) {
			requestCount++;
			StartCoroutine(request.Run());
			
		}else {
			delayedRequestS.Enqueue(request);
		}

		requstCountMax = Mathf.Max(requstCountMax, requestCount + delayedRequestS.Count);
	}

	public void _OnEndTask(IDlcRequest request) {
		// Must run once per started task, or the slot stays taken and queued tasks never start.
		requestCount--;
	}

	private void _LazyRunTask() {
		// Cancelled tasks are dropped here without taking a slot.
		while (delayedRequestS.Count != 0 && requestCount < requestLimit) {
			IDlcRequestTask	request	= delayedRequestS.Dequeue();

			if (request.isCancled)	continue;
			_RunTask(request);
		}
	}
}
