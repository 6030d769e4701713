// Stand-in of NGUI's UIButtonActivate: a click sets the target's active state.
using UnityEngine;

public class UIButtonActivate : MonoBehaviour
{
	// Wired by a scene (the market's filter button opens its popup); null does nothing.
	public GameObject target;
	public bool state = true;

	void OnClick () { if (target != null) NGUITools.SetActive(target, state); }
}
