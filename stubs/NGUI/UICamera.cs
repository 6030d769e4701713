// Stand-in of NGUI's UICamera: the event state the game reads (current camera and touch, selection, hover); the host delivers the events.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>
	/// Ambiguous mouse, touch, or controller event.
	/// </summary>

	public class MouseOrTouch
	{
		public Vector2 pos;				// Current position of the mouse or touch event
		public Vector2 delta;			// Delta since last update
		public Vector2 totalDelta;		// Delta since the event started being tracked
	}

	public bool useMouse = true;
	public bool useTouch = true;
	public bool allowMultiTouch = true;
	public bool useKeyboard = true;

	/// <summary>
	/// Camera of the UI that the current event came from.
	/// </summary>

	static public Camera currentCamera = null;

	/// <summary>
	/// The touch or mouse of the current event; the host fills in its position and delta.
	/// </summary>

	static public MouseOrTouch currentTouch = new MouseOrTouch();

	/// <summary>
	/// Object the mouse is over, if any.
	/// </summary>

	static public GameObject hoveredObject;

	static GameObject mSel = null;

	Camera mCam;

	/// <summary>
	/// Option to manually set the selected game object; the old one gets OnSelect(false), the new one OnSelect(true).
	/// </summary>

	static public GameObject selectedObject
	{
		get
		{
			return mSel;
		}
		set
		{
			if (mSel != value)
			{
				if (mSel != null) Notify(mSel, "OnSelect", false);
				mSel = value;
				if (mSel != null) Notify(mSel, "OnSelect", true);
			}
		}
	}

	/// <summary>
	/// Returns 'true' if the specified object is highlighted (the mouse is over it).
	/// </summary>

	static public bool IsHighlighted (GameObject go)
	{
		return (go != null && hoveredObject == go);
	}

	/// <summary>
	/// Generic notification function.
	/// </summary>

	static public void Notify (GameObject go, string funcName, object obj)
	{
		if (go != null) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	void Awake ()
	{
		mCam = GetComponent<Camera>();
		if (currentCamera == null) currentCamera = mCam;
	}

	void OnDestroy ()
	{
		if (currentCamera == mCam) currentCamera = null;
	}
}
