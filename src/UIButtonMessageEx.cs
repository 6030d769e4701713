using System;
using UnityEngine;

/// <summary>
/// Sends a message to the remote object when something happens.
/// </summary>

public class UIButtonMessageEx : MonoBehaviour
{
	/// <summary>
	/// Object that will receive the messages.
	/// </summary>

	public GameObject target;

	/// <summary>
	/// Function to call on the receiving object.
	/// </summary>

	public string functionName;

	/// <summary>
	/// When to send the message.
	/// </summary>

	public Trigger trigger;

	/// <summary>
	/// Whether the message goes to the target or all of its children.
	/// </summary>

	public bool includeChildren = false;
	/// <summary>
	/// Only the field that matches type is sent; none sends no argument.
	/// </summary>
	public int intValue;
	public string strValue;
	
	public bool boolValue;
	
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}

	public enum eMessageType
	{
		none,
		stringType,
		intType,
		boolType,
	}
	
	bool mStarted = false;
	bool mHighlighted = false;
	
	public eMessageType type;
	
	void Start ()
	{
		mStarted = true;
	}

	/// <summary>
	/// Replays hover after re-enabling, because a hover that ended while disabled was never seen.
	/// </summary>
	void OnEnable ()
	{
		if (mStarted && mHighlighted)
			OnHover(UICamera.IsHighlighted(gameObject));
	}

	void OnHover (bool isOver)
	{
		if (enabled)
		{
			if ((isOver && trigger == Trigger.OnMouseOver) ||
				(!isOver && trigger == Trigger.OnMouseOut))
			{
				Send();
			}

			// Stored only while enabled, so OnEnable knows whether a hover was in progress.
			mHighlighted = isOver;
		}
	}

	void OnPress (bool isPressed)
	{
		if (enabled)
		{
			if ((isPressed && trigger == Trigger.OnPress) ||
				(!isPressed && trigger == Trigger.OnRelease))
			{
				Send();
			}
		}
	}

	void OnClick () { if (enabled && trigger == Trigger.OnClick) Send(); }
	void OnDoubleClick () { if (enabled && trigger == Trigger.OnDoubleClick) Send(); }
	void Send ()
	{
		if (string.IsNullOrEmpty(functionName)) return;

		// An unset target falls back to this object for good, since the field is overwritten.
		if (target == null) target = gameObject;

		if (includeChildren)
		{
			// The target's own transform is included, so it also gets the message.
			Transform[] transforms = target.GetComponentsInChildren<Transform>();

			for (int i = 0, imax = transforms.Length; i < imax; ++i)
			{
				Transform t = transforms[i];
				if(type == eMessageType.none)
					t.gameObject.SendMessage(functionName);
				else if(type == eMessageType.stringType)
					t.gameObject.SendMessage(functionName, strValue);
				else if(type == eMessageType.intType)
					t.gameObject.SendMessage(functionName, intValue);
				else if(type == eMessageType.boolType)
					t.gameObject.SendMessage(functionName, boolValue);
			}
		}
		else
			if(type == eMessageType.none)
					target.SendMessage(functionName);
			else if(type == eMessageType.stringType)
				target.SendMessage(functionName, strValue);
			else if(type == eMessageType.intType)
					target.SendMessage(functionName, intValue);
				else if(type == eMessageType.boolType)
					target.SendMessage(functionName, boolValue);
	}
}
