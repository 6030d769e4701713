// Stand-in of the Facebook Unity SDK's FbDebug: writes to UnityEngine.Debug.
using UnityEngine;

public static class FbDebug
{
	public static void Log(string msg)
	{
		Debug.Log(msg);
	}

	public static void Error(string msg)
	{
		Debug.LogError(msg);
	}
}
