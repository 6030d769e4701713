/*
 * On click, destroys the target object, then unloads assets nothing references any longer.
 */
using UnityEngine;

public class ButtonDestroy : MonoBehaviour
{
	public GameObject target;

	void OnClick()
	{
		if (target != null)
		{
			DestroyObject(target);
			Resources.UnloadUnusedAssets();
		}
	}
}
