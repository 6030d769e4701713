/*
 * Keeps wall-clock timings per name. The ItemMap indexer creates an Item on first lookup. Play
 * stamps the start time and counts a play, and Stop adds the time since the latest Play to
 * elapsed. ScopedPlayImpl calls Play on creation and Stop on Dispose, for use in a using block.
 * ToString lists total milliseconds and play count per name.
 */
using System;
using System.Text;
using System.Collections.Generic;

public static class Profiler {
	public readonly static ItemMap items = new ItemMap();

	static public Item Play(string _name)
	{
		var item = items[_name];
		item.Play();
		return item;
	}

	static public void Stop(string _name)
	{
		items[_name].Stop();
	}

	static public void Reset(string _name)
	{
		items[_name].Reset();
	}

	static public void Clear()
	{
		items.map.Clear();
	}

	static new public string ToString()
	{
		var sb = new StringBuilder();
		foreach (var item in items.map)
			sb.AppendFormat("{0}: {1} for {2} try\n", item.Key, item.Value.elapsed.TotalMilliseconds, item.Value.playCount);
		return sb.ToString();
	}

	static public ScopedPlayImpl PlayScoped(string _name)
	{
		return new ScopedPlayImpl(items[_name]);
	}

	public class Item
	{
		private DateTime latestPlay;

		public Item()
		{
			Reset();
		}

		public TimeSpan elapsed { get; internal set; }
		public int playCount { get; internal set; }

		public void Play()
		{
			latestPlay = DateTime.Now;
			// Two Plays before one Stop count two plays but add time only from the second.
			++playCount;
		}

		public void Stop()
		{
			elapsed += (DateTime.Now - latestPlay);
		}

		public void Reset()
		{
			elapsed = TimeSpan.Zero;
			playCount = 0;
		}
	}

	public struct ScopedPlayImpl : IDisposable
	{
		private Item item;

		public ScopedPlayImpl(Item _item)
		{
			item = _item;
			item.Play();
		}

		public void Dispose()
		{
			item.Stop();
		}
	}

	public class ItemMap
	{
		internal readonly Dictionary<string, Item> map = new Dictionary<string, Item>();

		public Item this[string _name]
		{
			get
			{
				var item = (Item) null;
				if (map.TryGetValue(_name, out item))
					return item;

				item = new Item();
				map.Add(_name, item);
				return item;
			}
		}
	}
}
