using System;
using NextGen.Events;
using UnityEngine;

namespace GameGUI
{
	/// <summary>
	/// Turns the engine's pointer into touch events for the listeners (the camera).
	/// </summary>
	public class InputManager : CachedBehaviour
	{
		public class InputEventAgrs : EventArgs
		{
			public enum Type
			{
				Start,
				End,
				Move,
				Scroll,
				Back
			}

			public Type CurrentType;
			public string CurrentEventId;
			public Vector3 CurrentPosition;
			public float ScrollDelta;
		}

		const string POINTER_ID = "0";

		public GameEventAction<object, InputEventAgrs> OnEventListeners;

		Vector3 lastPosition;

		public static InputManager Create()
		{
			GameObject go = new GameObject("-InputManager");
			DontDestroyOnLoad(go);
			return go.AddComponent<InputManager>();
		}

		void Update()
		{
			if (!initialized)
				return;
			Vector3 position = UnityEngine.Input.mousePosition;
			if (UnityEngine.Input.GetMouseButtonDown(0))
				Send(InputEventAgrs.Type.Start, position);
			else if (UnityEngine.Input.GetMouseButton(0) && position != lastPosition)
				Send(InputEventAgrs.Type.Move, position);
			if (UnityEngine.Input.GetMouseButtonUp(0))
				Send(InputEventAgrs.Type.End, position);
			lastPosition = position;
		}

		void Send(InputEventAgrs.Type type, Vector3 position)
		{
			EventsManager.Dispatch(OnEventListeners, this, new InputEventAgrs { CurrentType = type, CurrentEventId = POINTER_ID, CurrentPosition = position });
		}
	}
}
