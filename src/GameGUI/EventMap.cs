namespace GameGUI
{
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// Records which callbacks it added to which NGUI delegate lists, so they can all be removed
	/// together.
	/// </summary>
	public class EventMap
	{
		private Dictionary<List<EventDelegate>, List<EventDelegate.Callback>> listeners = new Dictionary<List<EventDelegate>, List<EventDelegate.Callback>>();

		public void Map(List<EventDelegate> list, EventDelegate.Callback callback)
		{
			List<EventDelegate.Callback> l;
			if (listeners.TryGetValue(list, out l))
			{
				// A callback already mapped to this list is not added again.
				if (l.Any(c => c == callback))
				{
					return;
				}
			}
			else
			{
				l = new List<EventDelegate.Callback>();
			}

			l.Add(callback);
			listeners[list] = l;

			EventDelegate.Add(list, callback);
		}

		public bool HasListeners(List<EventDelegate> list)
		{
			List<EventDelegate.Callback> l;
			if (listeners.TryGetValue(list, out l))
			{
				return l != null && l.Count > 0;
			}
			return false;
		}

		public void Unmap(List<EventDelegate> list, EventDelegate.Callback callback)
		{
			List<EventDelegate.Callback> l;
			if (listeners.TryGetValue(list, out l))
			{
				if (l.Any(c => c == callback))
				{
					l.Remove(callback);
					if (l.Count == 0)
					{
						listeners.Remove(list);
					}
				}
			}
			// Runs even when this map never recorded the callback, so callbacks added elsewhere
			// are removed too.
			EventDelegate.Remove(list, callback);
		}

		public void UnmapAll()
		{
			foreach (var pair in listeners)
			{
				foreach (var callback in pair.Value)
				{
					EventDelegate.Remove(pair.Key, callback);
				}
			}

			listeners = new Dictionary<List<EventDelegate>, List<EventDelegate.Callback>>();
		}
	}
}
