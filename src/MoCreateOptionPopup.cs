/*
 * Clicking instantiates the prefab under parent at local z -80 with unit scale.
 */
using UnityEngine;

public class MoCreateOptionPopup : MonoBehaviour
{
	public Transform parent;

	public GameObject prefab;

	private void OnClick()
	{
		GameObject obj = UnityEngine.Object.Instantiate((UnityEngine.Object)prefab) as GameObject;
		obj.transform.parent = parent;
		obj.transform.localPosition = new Vector3(0f, 0f, -80f);
		obj.transform.localScale = Vector3.one;
	}
}
