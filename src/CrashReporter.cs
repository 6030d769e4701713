/*
 * Registers a Unity log callback on Awake and reacts only to exception logs. Each exception is
 * formatted into a report with platform, device, hardware, graphics, scene, message and
 * stack-trace sections, kept in debugText, and posted as the error_message form field when PostURL
 * is set. In the editor, HandleLog then passes that same report to SomethingReallyBadHappened,
 * which logs it as an error and calls Application.Quit.
 */
using UnityEngine;
using System.Text;
using F1Logger;

public class CrashReporter : MonoSingleton<CrashReporter>
{
	private string postURL;
	/// <summary>
	/// Holds the most recent report; SomethingReallyBadHappened reads it, so ErrorReport must run
	/// first.
	/// </summary>
	private string debugText = string.Empty;
	
	public string PostURL{
		set { postURL = value; }
		get { return postURL; }
	}
	private void Awake()
	{
		Application.RegisterLogCallback(HandleLog);
	}
	public void HandleLog(string logString, string stackTrace, LogType type)
	{
		// Every log type other than Exception, including Error and Assert, falls through and is
		// ignored.
		switch (type)
		{
		case LogType.Exception:
			ErrorReport(logString, stackTrace);
			if (Application.isEditor)
			{
				SomethingReallyBadHappened();
			}
			break;
		}
	}
	private void ErrorReport(string logString, string stackTrace)
	{
		StringBuilder sb = new StringBuilder();

		sb.AppendLine("Platform : " + Application.platform);
		sb.AppendLine("Device");
		sb.AppendLine(string.Format("\tModel : {0}", SystemInfo.deviceModel));
		sb.AppendLine(string.Format("\tName : {0}", SystemInfo.deviceName));
		sb.AppendLine(string.Format("\tType : {0}", SystemInfo.deviceType));
		// Reads the device identifier from the FFMobileInterface singleton, so building a report
		// touches that instance.
		sb.AppendLine(string.Format("\tIdentifier : {0}", MonoSingleton<FFMobileInterface>.UniqueInstance.sUUID));
		sb.AppendLine("\nH/W");
		sb.AppendLine(string.Format("\tOS : {0}", SystemInfo.operatingSystem));
		sb.AppendLine(string.Format("\tRAM : {0}", SystemInfo.systemMemorySize));
		sb.AppendLine(string.Format("\tCPU : {0}", SystemInfo.processorType));
		sb.AppendLine(string.Format("\tCPUx : {0}", SystemInfo.processorCount));
		sb.AppendLine("\nGraphic");
		sb.AppendLine(string.Format("\tResolution : {0}x{1}({2}dpi)", Screen.currentResolution.width, Screen.currentResolution.height, Screen.dpi));
		sb.AppendLine(string.Format("\tName : {0}", SystemInfo.graphicsDeviceName));
		sb.AppendLine(string.Format("\tVendor : {0}", SystemInfo.graphicsDeviceVendor));
		sb.AppendLine(string.Format("\tRam : {0}", SystemInfo.graphicsMemorySize));
		sb.AppendLine(string.Format("\tFill Rate : {0}", SystemInfo.graphicsPixelFillrate));
		sb.AppendLine(string.Format("\tMax Texture Size : {0}", SystemInfo.maxTextureSize));
		sb.AppendLine("\nGame");
		sb.AppendLine(string.Format("\tUnity Version : {0}", Application.unityVersion));
		sb.AppendLine(string.Format("\tScene : {0}", Application.loadedLevelName));
		sb.AppendLine("\nLog");
		sb.AppendLine(string.Format("{0}", logString));
		sb.AppendLine("\nStack");
		sb.AppendLine(string.Format("{0}", stackTrace));

		debugText = sb.ToString();

		// With a null or empty URL nothing is sent, but the report still stays in debugText.
		if (PostURL != null && PostURL != string.Empty)
		{
			WWWForm postParameterList = new WWWForm();
			postParameterList.AddField("error_message", debugText);

			//Debug log Post용
			NetAPI.Call(PostURL, postParameterList, (GameObject)null, string.Empty);
		}
	}

	private void SomethingReallyBadHappened()
	{
		Logger.LogError(debugText);
		// 강제 종료.
		Application.Quit();
	}
}
