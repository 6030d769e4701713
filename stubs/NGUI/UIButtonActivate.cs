// Stand-in of NGUI's UIButtonActivate: a click sets the target's active state.
using UnityEngine;

public class UIButtonActivate : MonoBehaviour
{
	// Not wired by a scene: null does nothing.
	[System.NonSerialized] public GameObject target;
	public bool state = true;

	void OnClick () { if (target != null) NGUITools.SetActive(target, state); }
}
