/*
 * Runs queued actions strictly one after another: each action receives a completion callback, and
 * only calling it moves the chain on. A null or empty string fires the OnNext callbacks and then
 * starts the next action. Any other string ends the run at once with that error. When the queue
 * empties, the OnEnd callbacks receive an empty string.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public static class Async
{
	public class Series
	{
		private System.Action<string> endCallback;
		private System.Action nextCallback;

		private System.Action<System.Action<string>> currentAction;
		private Queue<System.Action<System.Action<string>>> actionQueue = new Queue<System.Action<System.Action<string>>>();

		/// <summary>
		/// Counts the running action too; e.g. three added with the first running gives 2 queued +
		/// 1 = 3.
		/// </summary>
		public int remainedCount { get { return (currentAction == null) ? actionQueue.Count : (actionQueue.Count + 1); } }

		public Async.Series Add(System.Action<System.Action<string>> _action)
		{
			actionQueue.Enqueue(_action);
			return this;
		}

		public Async.Series OnEnd(System.Action<string> _callback)
		{
			endCallback += _callback;
			return this;
		}

		public Async.Series OnNext(System.Action _action)
		{
			nextCallback += _action;
			return this;
		}

		public void Run()
		{
			_RunOneByOne();
		}

		private void _RunOneByOne()
		{
			if (actionQueue.Count == 0)
			{
				_OnEnd(string.Empty);
				return;
			}

			currentAction = actionQueue.Dequeue();
			currentAction(_OnOneActionEnd);
		}

		private void _OnOneActionEnd(string _error)
		{
			// if error, move to done
			if (!string.IsNullOrEmpty(_error))
			{
				_OnEnd(_error);
				return;
			}

			// otherwise, go next
			if (nextCallback != null)
				nextCallback();
			_RunOneByOne();
		}

		private void _OnEnd(string _error)
		{
			// Cleared first so remainedCount equals the leftover queue when the end callbacks read
			// it.
			currentAction = null;
			if (endCallback != null)
				endCallback(_error);
		}
	}
}
