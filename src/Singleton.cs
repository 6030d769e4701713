/*
 * Lazily creates one T per closed generic type on first UniqueInstance access and registers it
 * with SingletonManager for reset.
 */
using UnityEngine;

public class Singleton<T> : ResetableClass where T : class, new()
{
	private static T instance = null;
	
	public static T UniqueInstance
	{
		get
		{
			if (instance == null)
			{
				instance = new T();
				// If T does not derive from ResetableClass, the as-cast passes null.
				SingletonManager.UniqueInstance.AddResetObject(instance as ResetableClass);
			}
			
			return instance;
		}
	}

	public override void ResetData()
	{
		// The next UniqueInstance access then builds and registers a new T.
		instance = null;
	}

	public void Create()
	{
	}
}
