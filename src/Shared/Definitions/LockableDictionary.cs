using System;
using System.Collections.Generic;

namespace Shared.Definitions
{
	/// <summary>
	/// Dictionary that refuses changes once Lock has been called. Changes made through a
	/// Dictionary-typed reference are not checked.
	/// </summary>
	public class LockableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
	{
		bool locked;

		public void Lock()
		{
			locked = true;
		}

		void CheckLocked()
		{
			if (locked)
				throw new InvalidOperationException("The dictionary is locked");
		}

		public new TValue this[TKey key]
		{
			get { return base[key]; }
			set
			{
				CheckLocked();
				base[key] = value;
			}
		}

		public new void Add(TKey key, TValue value)
		{
			CheckLocked();
			base.Add(key, value);
		}

		public new bool Remove(TKey key)
		{
			CheckLocked();
			return base.Remove(key);
		}

		public new void Clear()
		{
			CheckLocked();
			base.Clear();
		}
	}

	/// <summary>
	/// List that refuses changes once Lock has been called.
	/// </summary>
	public class LockableList<T> : List<T>
	{
		bool locked;

		public void Lock()
		{
			locked = true;
		}

		void CheckLocked()
		{
			if (locked)
				throw new InvalidOperationException("The list is locked");
		}

		public new T this[int index]
		{
			get { return base[index]; }
			set
			{
				CheckLocked();
				base[index] = value;
			}
		}

		public new void Add(T item)
		{
			CheckLocked();
			base.Add(item);
		}

		public new bool Remove(T item)
		{
			CheckLocked();
			return base.Remove(item);
		}

		public new void Clear()
		{
			CheckLocked();
			base.Clear();
		}
	}
}
