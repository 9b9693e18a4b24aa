using System;
using System.Collections.Generic;

namespace Common
{
	/// <summary>
	/// A change of the shared state: Type is one of Shared.Constants.SLEvents; building events
	/// carry "buildingID", trade race events "ShipId".
	/// </summary>
	public class SharedEventArgs : EventArgs
	{
		public string Type;
		public Dictionary<string, object> Args;
	}

	/// <summary>
	/// Tells the client what the shared rules changed.
	/// </summary>
	public class SharedEventsManager
	{
		public event EventHandler<SharedEventArgs> OnEvent;

		readonly Dictionary<string, EventHandler<SharedEventArgs>> subscribers = new Dictionary<string, EventHandler<SharedEventArgs>>();

		public void Subscribe(string type, EventHandler<SharedEventArgs> handler)
		{
			EventHandler<SharedEventArgs> handlers;
			subscribers.TryGetValue(type, out handlers);
			subscribers[type] = handlers + handler;
		}

		public void Unsubscribe(string type, EventHandler<SharedEventArgs> handler)
		{
			EventHandler<SharedEventArgs> handlers;
			if (subscribers.TryGetValue(type, out handlers))
				subscribers[type] = handlers - handler;
		}

		public void FireEvent(string type, Dictionary<string, object> args)
		{
			SharedEventArgs e = new SharedEventArgs { Type = type, Args = args ?? new Dictionary<string, object>() };
			EventHandler<SharedEventArgs> handlers;
			if (subscribers.TryGetValue(type, out handlers) && handlers != null)
				handlers(this, e);
			if (OnEvent != null)
				OnEvent(this, e);
		}

		public void FireBuildingChangedEvent(string type, string buildingId)
		{
			var args = new Dictionary<string, object>();
			args["buildingID"] = buildingId;
			FireEvent(type, args);
		}
	}
}
