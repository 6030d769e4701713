using UnityEngine;
using System;

/// <summary>
/// Shows a number moving to a new value. SetValue sets the target; each Update moves curValue a
/// step towards it (or straight to it without the effect) and calls the update callback, which
/// draws curValue. Once the target is drawn, Update does nothing until the next SetValue.
/// </summary>
public class ProgressEffector
{
	/// <summary>
	/// Seconds the effect takes to cover the whole distance.
	/// </summary>
	const float fEffectTime = 0.5f;

	protected float curValue;
	float targetValue;
	float fSpeed;
	bool bUpdate = false;
	Action onUpdate;

	public void SetValue(int nValue, bool bProgressEffect, Action _onUpdate)
	{
		onUpdate = _onUpdate;
		targetValue = nValue;
		if (bProgressEffect)
		{
			fSpeed = Mathf.Abs(targetValue - curValue) / fEffectTime;
		}
		else
		{
			curValue = targetValue;
		}
		bUpdate = true;
	}

	public void Update()
	{
		if (!bUpdate)
			return;

		if (curValue < targetValue)
		{
			curValue = Mathf.Min(curValue + fSpeed * Time.deltaTime, targetValue);
		}
		else if (curValue > targetValue)
		{
			curValue = Mathf.Max(curValue - fSpeed * Time.deltaTime, targetValue);
		}

		if (curValue == targetValue)
		{
			bUpdate = false;
		}

		if (onUpdate != null)
		{
			onUpdate();
		}
	}
}
