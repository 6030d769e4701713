/*
 * Detaches this object from its parent, then destroys it on request.
 */
using UnityEngine;

public class MoDestroySelf : MonoBehaviour {
	void OnDestroySelf () 
	{
		gameObject.transform.parent = null;
		DestroyObject(gameObject);
	}
}
