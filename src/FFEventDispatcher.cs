using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Listener registry behind the FF popups and controllers. Listeners are kept per event name
/// (an int event ID is its decimal name); Dispatch calls every listener of that name in the order
/// added, data listeners with an FFEvent carrying the data and this dispatcher.
/// </summary>
public class FFEventDispatcher : MonoBehaviour, IDispatcher
{
	private Dictionary<string, List<System.Delegate>> listeners = new Dictionary<string, List<System.Delegate>>();

	private void Add(string eventName, System.Delegate handler)
	{
		if (handler == null)
		{
			return;
		}
		List<System.Delegate> list;
		if (!listeners.TryGetValue(eventName, out list))
		{
			list = new List<System.Delegate>();
			listeners.Add(eventName, list);
		}
		if (!list.Contains(handler))
		{
			list.Add(handler);
		}
	}

	private void Remove(string eventName, System.Delegate handler)
	{
		List<System.Delegate> list;
		if (listeners.TryGetValue(eventName, out list))
		{
			list.Remove(handler);
		}
	}

	public void AddEventListener(string eventName, FFEventHandlerFunc handler) { Add(eventName, handler); }
	public void AddEventListener(int eventID, FFEventHandlerFunc handler) { Add(eventID.ToString(), handler); }
	public void AddEventListener(string eventName, FFDataEventHandlerFunc handler) { Add(eventName, handler); }
	public void AddEventListener(int eventID, FFDataEventHandlerFunc handler) { Add(eventID.ToString(), handler); }

	public void RemoveEventListener(string eventName, FFEventHandlerFunc handler) { Remove(eventName, handler); }
	public void RemoveEventListener(int eventID, FFEventHandlerFunc handler) { Remove(eventID.ToString(), handler); }
	public void RemoveEventListener(string eventName, FFDataEventHandlerFunc handler) { Remove(eventName, handler); }
	public void RemoveEventListener(int eventID, FFDataEventHandlerFunc handler) { Remove(eventID.ToString(), handler); }

	public void DispatchEvent(int eventID) { Dispatch(eventID.ToString(), null); }
	public void DispatchEvent(int eventID, object data) { Dispatch(eventID.ToString(), data); }
	public void DispatchEvent(string eventName) { Dispatch(eventName, null); }
	public void DispatchEvent(string eventName, object data) { Dispatch(eventName, data); }

	public void Dispatch(int eventID) { Dispatch(eventID.ToString(), null); }
	public void Dispatch(int eventID, object data) { Dispatch(eventID.ToString(), data); }
	public void Dispatch(string eventName) { Dispatch(eventName, null); }

	public void Dispatch(string eventName, object data)
	{
		List<System.Delegate> list;
		if (!listeners.TryGetValue(eventName, out list) || list.Count == 0)
		{
			return;
		}
		// Listeners often remove themselves while handling, so work on a copy.
		System.Delegate[] handlers = list.ToArray();
		FFEvent e = new FFEvent(this, data);
		foreach (System.Delegate handler in handlers)
		{
			if (handler is FFDataEventHandlerFunc)
			{
				((FFDataEventHandlerFunc)handler)(e);
			}
			else
			{
				((FFEventHandlerFunc)handler)();
			}
		}
	}

	public void clearEvents()
	{
		listeners.Clear();
	}
}
