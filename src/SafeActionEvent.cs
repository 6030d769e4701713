/*
 * Multicast event that holds each handler at most once; Fire calls every handler and keeps them,
 * and Reset drops them all.
 */
using System;

public class SafeActionEvent<T>
{
	private Action<T> _action = null;

	public event Action<T> handler
	{
		add
		{
			_action -= value;
			_action += value;
		}
		remove
		{
			_action -= value;
		}
	}

	public void Reset()
	{
		_action = null;
	}

	public void Fire(T argument)
	{
		if (null != _action)
		{
			_action(argument);
		}
	}
}
