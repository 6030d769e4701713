/*
 * On click, spawns the assigned prefab at the world origin with no rotation.
 */
using UnityEngine;

public class ButtonCreatePrefab : MonoBehaviour
{
	[SerializeField] GameObject prefab;

	void OnClick()
	{
		if (prefab != null)
		{
			Instantiate(prefab, Vector3.zero, Quaternion.identity);
		}
	}
}
