// Stand-in of NGUI's UISlider: keeps the value (stepped by numberOfSteps), sizes the foreground and reports changes;
// the arrow keys along its direction move it a step (send SLIDER OnKey RightArrow).
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public enum Direction
	{
		Horizontal,
		Vertical,
	}

	public delegate void OnValueChange (float val);

	/// <summary>
	/// Current slider. This value is set prior to the callback function being triggered.
	/// </summary>

	static public UISlider current;

	/// <summary>
	/// Object used for the foreground.
	/// </summary>

	public Transform foreground;

	/// <summary>
	/// Object that acts as a thumb.
	/// </summary>

	public Transform thumb;

	/// <summary>
	/// Direction the slider will expand in.
	/// </summary>

	public Direction direction = Direction.Horizontal;

	/// <summary>
	/// Event receiver that will be notified of the value changes (as the scene wired it).
	/// </summary>

	public GameObject eventReceiver;

	/// <summary>
	/// Function on the event receiver that will receive notifications.
	/// </summary>

	public string functionName = "OnSliderChange";

	/// <summary>
	/// Delegate that will receive the slider's value change notifications.
	/// </summary>

	public OnValueChange onValueChange;

	/// <summary>
	/// Number of steps the slider should be divided into. For example 5 means possible values of 0, 0.25, 0.5, 0.75, and 1.0.
	/// </summary>

	public int numberOfSteps = 0;

	[SerializeField] float rawValue = 1f;

	UIWidget mFGWidget;
	UISprite mFGFilled;
	Transform mFGTrans;
	Vector2 mSize = Vector2.zero;
	bool mInitDone = false;

	/// <summary>
	/// Value of the slider.
	/// </summary>

	public float sliderValue
	{
		get
		{
			float val = rawValue;
			if (numberOfSteps > 1) val = Mathf.Round(val * (numberOfSteps - 1)) / (numberOfSteps - 1);
			return val;
		}
		set
		{
			Set(value, false);
		}
	}

	/// <summary>
	/// Remember the foreground and its full size.
	/// </summary>

	void Init ()
	{
		mInitDone = true;

		if (foreground != null)
		{
			mFGWidget = foreground.GetComponent<UIWidget>();
			mFGFilled = (mFGWidget != null) ? mFGWidget as UISprite : null;
			mFGTrans = foreground.transform;
			if (mSize == Vector2.zero) mSize = foreground.localScale;
		}
	}

	void Awake () { if (!mInitDone) Init(); }

	void Start () { Set(rawValue, true); }

	/// <summary>
	/// Update the visible slider.
	/// </summary>

	void Set (float input, bool force)
	{
		if (!mInitDone) Init();

		// Min is 0, max is 1
		float val = Mathf.Clamp01(input);
		if (val < 0.001f) val = 0f;

		float prevStep = sliderValue;

		// Save the raw value
		rawValue = val;

		// Take steps into account
		float nextStep = sliderValue;

		// If the stepped value doesn't match the last one, it's time to update
		if (force || prevStep != nextStep)
		{
			Vector3 scale = mSize;

			if (direction == Direction.Horizontal) scale.x *= nextStep;
			else scale.y *= nextStep;

			if (mFGFilled != null && mFGFilled.type == UISprite.Type.Filled)
			{
				mFGFilled.fillAmount = nextStep;
			}
			else if (foreground != null)
			{
				mFGTrans.localScale = scale;

				if (mFGWidget != null)
				{
					if (nextStep > 0.001f)
					{
						mFGWidget.enabled = true;
						mFGWidget.MarkAsChanged();
					}
					else
					{
						mFGWidget.enabled = false;
					}
				}
			}

			if (thumb != null)
			{
				Vector3 pos = thumb.localPosition;

				if (direction == Direction.Horizontal) pos.x = scale.x;
				else pos.y = scale.y;

				thumb.localPosition = pos;
			}

			current = this;

			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, nextStep, SendMessageOptions.DontRequireReceiver);
			}
			if (onValueChange != null) onValueChange(nextStep);
			current = null;
		}
	}

	/// <summary>
	/// A key sent to the selected slider: the arrows along its direction move it one step (an eighth without steps).
	/// </summary>

	void OnKey (KeyCode key)
	{
		float step = (numberOfSteps > 1) ? 1f / (numberOfSteps - 1) : 0.125f;
		KeyCode less = (direction == Direction.Horizontal) ? KeyCode.LeftArrow : KeyCode.DownArrow;
		KeyCode more = (direction == Direction.Horizontal) ? KeyCode.RightArrow : KeyCode.UpArrow;
		if (key == less) Set(sliderValue - step, false);
		else if (key == more) Set(sliderValue + step, false);
	}

	/// <summary>
	/// Force-update the slider. Useful if you've changed the properties and want it to update visually.
	/// </summary>

	public void ForceUpdate () { Set(rawValue, true); }
}
