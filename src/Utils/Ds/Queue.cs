using System.Collections.Generic;

namespace Utils.Ds
{
	/// <summary>
	/// First in, first out; safe to share between threads.
	/// </summary>
	public class Queue<T>
	{
		readonly System.Collections.Generic.Queue<T> items = new System.Collections.Generic.Queue<T>();

		public int Count
		{
			get { lock (items) return items.Count; }
		}

		public void Enqueue(T item)
		{
			lock (items) items.Enqueue(item);
		}

		public T Dequeue()
		{
			lock (items) return items.Dequeue();
		}

		public void Clear()
		{
			lock (items) items.Clear();
		}
	}
}
