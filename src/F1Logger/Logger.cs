using UnityEngine;

namespace F1Logger
{
	/// <summary>
	/// The game's log front: every call goes straight to the engine log at the same level.
	/// </summary>
	public static class Logger
	{
		public static void Log(object message)
		{
			UnityEngine.Debug.Log(message);
		}

		public static void LogWarning(object message)
		{
			UnityEngine.Debug.LogWarning(message);
		}

		public static void LogError(object message)
		{
			UnityEngine.Debug.LogError(message);
		}
	}
}
