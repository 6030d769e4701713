/*
 * One-shot events: adding a handler first removes any earlier copy so it is held once, and Fire
 * clears all handlers before invoking them, so each subscription runs at most once.
 */
using System;

public class InstantActionEvent
{
	private Action _action = null;

	public event Action handler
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

	public void Fire()
	{
		if (null != _action)
		{
			Action action = _action;
			_action = null;
			action();
		}
	}
}

public class InstantActionEvent<T, U>
{
	private Action<T, U> _action = null;

	public event Action<T, U> handler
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

	public void Fire(T t, U u)
	{
		if (null != _action)
		{
			Action<T, U> action = _action;
			_action = null;
			action(t, u);
		}
	}
}
