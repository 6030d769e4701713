using UnityEngine;

/// <summary>
/// MonoBehaviour counterpart of Singleton&lt;T&gt;. UniqueInstance reuses the component already in the
/// scene, or else makes one on a new GameObject named after T that is kept across scene loads
/// under the "DontDestroyOnLoad" root (Util.LoadLevelConnectError destroys that root, and the
/// next access makes a fresh one).
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance = null;

	public static T UniqueInstance
	{
		get
		{
			// A destroyed component compares equal to null, so it is looked up again.
			if (instance == null)
			{
				// Also finds an instance still inside its own Awake, so a lookup made from that
				// Awake does not create a second one.
				instance = Object.FindObjectOfType(typeof(T)) as T;
				if (instance == null)
				{
					GameObject go = new GameObject(typeof(T).ToString());
					Util.AddDontDestroyOnLoadObject(go);
					T component = go.AddComponent<T>();
					if (instance == null)
					{
						instance = component;
					}
				}
			}
			return instance;
		}
	}

	private void Awake()
	{
		// Only reached by subclasses without their own Awake.
		if (instance == null)
		{
			instance = this as T;
		}
	}

	/// <summary>
	/// Touching UniqueInstance already creates the object; called only for that.
	/// </summary>
	public void Create()
	{
	}
}
