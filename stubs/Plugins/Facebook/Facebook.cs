// Stand-in of the Facebook Unity SDK's Facebook namespace: delegates, HttpMethod, IFacebook, IOSFacebook and FBComponentFactory.
using UnityEngine;

namespace Facebook
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate(FBResult result);

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public interface IFacebook
	{
	}

	public class IOSFacebook : MonoBehaviour, IFacebook
	{
	}

	public static class FBComponentFactory
	{
		const string gameObjectName = "UnityFacebookSDKPlugin";

		static GameObject facebookGameObject;

		/// <summary>
		/// The component of type T on the SDK's own persistent GameObject, added when missing.
		/// </summary>
		public static T GetComponent<T>() where T : MonoBehaviour
		{
			if (facebookGameObject == null)
			{
				facebookGameObject = new GameObject(gameObjectName);
				Object.DontDestroyOnLoad(facebookGameObject);
			}
			T component = facebookGameObject.GetComponent<T>();
			if (component == null)
				component = facebookGameObject.AddComponent<T>();
			return component;
		}
	}
}
