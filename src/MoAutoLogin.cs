/*
 * Switches its own game object off as soon as Start runs.
 */
using UnityEngine;

public class MoAutoLogin : MonoBehaviour
{
	private void Start()
	{
		gameObject.SetActive(false);
	}
}
