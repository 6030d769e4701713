// Stand-in of NGUI's UIAnchor: marks the object the UI is anchored to; there is no screen edge to follow.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
}
