/*
 * Records which callbacks were added to each NGUI EventDelegate list, so that they can be removed
 * one by one or all together. Map adds a callback to a list at most once. Unmap drops the callback
 * from both the record and the list. UnmapAll removes every recorded callback and starts an empty
 * record.
 */
namespace GameGUI
{
	using System.Collections.Generic;
	using System.Linq;

	public class EventMap
	{
		/// <summary>
		/// Keyed by list instance; List does not override equality, so two lists with the same
		/// contents are separate keys.
		/// </summary>
		private Dictionary<List<EventDelegate>, List<EventDelegate.Callback>> listeners = new Dictionary<List<EventDelegate>, List<EventDelegate.Callback>>();

		public void Map(List<EventDelegate> list, EventDelegate.Callback callback)
		{
			List<EventDelegate.Callback> callbacks;
			if (listeners.TryGetValue(list, out callbacks))
			{
				if (callbacks.Any(c => c == callback))
				{
					return;
				}
			}
			else
			{
				callbacks = new List<EventDelegate.Callback>();
			}

			callbacks.Add(callback);
			listeners[list] = callbacks;

			EventDelegate.Add(list, callback);
		}

		public bool HasListeners(List<EventDelegate> list)
		{
			List<EventDelegate.Callback> callbacks;
			if (listeners.TryGetValue(list, out callbacks))
			{
				return callbacks != null && callbacks.Count > 0;
			}
			return false;
		}

		public void Unmap(List<EventDelegate> list, EventDelegate.Callback callback)
		{
			List<EventDelegate.Callback> callbacks;
			if (listeners.TryGetValue(list, out callbacks))
			{
				if (callbacks.Any(c => c == callback))
				{
					callbacks.Remove(callback);
					if (callbacks.Count == 0)
					{
						listeners.Remove(list);
					}
				}
			}
			// Removal from the delegate list runs even when the callback was never recorded for
			// that list.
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
