/*
 * Events here keep their own lists of listeners, added with += and taken off with -=, and
 * EventsManager raises them or clears them. The first += on a null event creates the event object.
 * The -= operator never sets it back to null, so an event whose last listener is removed stays
 * non-null and empty. Dispatch walks a copy of the list, so listeners added or removed during a
 * dispatch count only from the next one.
 */
using System;
using System.Collections.Generic;

namespace NextGen.Events
{
	/// <summary>
	/// An event that owns its list of listeners, so that EventsManager.Clear can release them
	/// even where the event is passed by value.
	/// </summary>
	public abstract class GameEventBase<THandler> where THandler : class
	{
		internal readonly List<THandler> handlers = new List<THandler>();

		protected static TEvent Add<TEvent>(TEvent e, THandler handler) where TEvent : GameEventBase<THandler>, new()
		{
			// A null event has no listeners yet, so it is created here; `e += h` on a null field
			// therefore assigns a new event.
			if (e == null)
				e = new TEvent();
			e.handlers.Add(handler);
			return e;
		}

		protected static TEvent Remove<TEvent>(TEvent e, THandler handler) where TEvent : GameEventBase<THandler>
		{
			// List.Remove drops only the first match, so a handler added twice is called twice and
			// needs two removals.
			if (e != null)
				e.handlers.Remove(handler);
			return e;
		}

		internal List<THandler> Listeners()
		{
			// A copy, so a handler that subscribes or unsubscribes while Dispatch loops does not
			// change the loop in progress.
			return new List<THandler>(handlers);
		}
	}

	public sealed class GameEventAction : GameEventBase<Action>
	{
		public static GameEventAction operator +(GameEventAction e, Action handler) { return Add(e, handler); }
		public static GameEventAction operator -(GameEventAction e, Action handler) { return Remove(e, handler); }
	}

	public sealed class GameEventAction<T> : GameEventBase<Action<T>>
	{
		public static GameEventAction<T> operator +(GameEventAction<T> e, Action<T> handler) { return Add(e, handler); }
		public static GameEventAction<T> operator -(GameEventAction<T> e, Action<T> handler) { return Remove(e, handler); }
	}

	public sealed class GameEventAction<T1, T2> : GameEventBase<Action<T1, T2>>
	{
		public static GameEventAction<T1, T2> operator +(GameEventAction<T1, T2> e, Action<T1, T2> handler) { return Add(e, handler); }
		public static GameEventAction<T1, T2> operator -(GameEventAction<T1, T2> e, Action<T1, T2> handler) { return Remove(e, handler); }
	}

	public sealed class GameEvent : GameEventBase<EventHandler>
	{
		public static GameEvent operator +(GameEvent e, EventHandler handler) { return Add(e, handler); }
		public static GameEvent operator -(GameEvent e, EventHandler handler) { return Remove(e, handler); }
	}

	/// <summary>
	/// Raises events; an event nobody listens to (null) is skipped.
	/// </summary>
	public static class EventsManager
	{
		public static void Dispatch(GameEventAction e)
		{
			if (e != null)
				foreach (Action handler in e.Listeners())
					handler();
		}

		public static void Dispatch<T>(GameEventAction<T> e, T arg)
		{
			if (e != null)
				foreach (Action<T> handler in e.Listeners())
					handler(arg);
		}

		public static void Dispatch<T1, T2>(GameEventAction<T1, T2> e, T1 arg1, T2 arg2)
		{
			if (e != null)
				foreach (Action<T1, T2> handler in e.Listeners())
					handler(arg1, arg2);
		}

		public static void Dispatch(GameEvent e, object sender, EventArgs args)
		{
			if (e != null)
				foreach (EventHandler handler in e.Listeners())
					handler(sender, args);
		}

		public static void Clear<T>(GameEventAction<T> e)
		{
			// Empties the list in place, so every field holding this same event object sees it
			// emptied.
			if (e != null)
				e.handlers.Clear();
		}

		public static void Clear<T1, T2>(GameEventAction<T1, T2> e)
		{
			if (e != null)
				e.handlers.Clear();
		}
	}
}
