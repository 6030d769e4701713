/*
 * Logs each message received from the web page and forwards it to WebProxy.onMessageFromWeb when a
 * handler is set.
 */
using System.Security.Cryptography;
using UnityEngine;
using F1Logger;

public class WebProxyAgent : MonoBehaviour
{

	public WebProxyAgent()
	{
	}

	private void OnMessageFromWeb(string message)
	{
		string log = "[WebProxyAgent] OnMessageFromWeb =>" + message;
		F1Logger.Logger.Log (log);
		if (WebProxy.onMessageFromWeb != null)
			WebProxy.onMessageFromWeb (message);
	}

}
