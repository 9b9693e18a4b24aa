/*
 * Polls Unity input every frame once initialized and turns finger touches and the left mouse
 * button into Start, Move and End events dispatched to OnEventListeners. Each event carries the
 * contact's id and screen position. Create puts the component on a GameObject that survives scene
 * loads.
 */
using System;
using NextGen.Events;
using UnityEngine;

namespace GameGUI
{
	/// <summary>
	/// Turns the engine's pointer and fingers into touch events for the listeners (the camera).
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
		const string TOUCH_ID = "touch";

		public GameEventAction<object, InputEventAgrs> OnEventListeners;

		Vector3 lastPosition;

		public static InputManager Create()
		{
			GameObject go = new GameObject("-InputManager");
			DontDestroyOnLoad(go);
			return go.AddComponent<InputManager>();
		}

		/// <summary>
		/// Fingers on the screen are touches of their own; without them the pointer is one.
		/// </summary>
		void Update()
		{
			if (!initialized)
				return;
			for (int i = 0; i < UnityEngine.Input.touchCount; i++)
			{
				Touch touch = UnityEngine.Input.GetTouch(i);
				// Finger 1 becomes "touch1", which is distinct from the pointer's "0", so
				// listeners can track each contact separately.
				string id = TOUCH_ID + touch.fingerId;
				// Stationary touches send nothing.
				if (touch.phase == TouchPhase.Began)
					Send(InputEventAgrs.Type.Start, id, touch.position);
				else if (touch.phase == TouchPhase.Moved)
					Send(InputEventAgrs.Type.Move, id, touch.position);
				else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
					Send(InputEventAgrs.Type.End, id, touch.position);
			}
			// The mouse is skipped while any finger is on the screen.
			if (UnityEngine.Input.touchCount > 0)
				return;
			Vector3 position = UnityEngine.Input.mousePosition;
			if (UnityEngine.Input.GetMouseButtonDown(0))
				Send(InputEventAgrs.Type.Start, POINTER_ID, position);
			else if (UnityEngine.Input.GetMouseButton(0) && position != lastPosition)
				Send(InputEventAgrs.Type.Move, POINTER_ID, position);
			// This is not an else-if, so a press and release in one frame sends both Start and
			// End.
			if (UnityEngine.Input.GetMouseButtonUp(0))
				Send(InputEventAgrs.Type.End, POINTER_ID, position);
			// This updates every frame, even with no button held.
			lastPosition = position;
		}

		void Send(InputEventAgrs.Type type, string id, Vector3 position)
		{
			EventsManager.Dispatch(OnEventListeners, this, new InputEventAgrs { CurrentType = type, CurrentEventId = id, CurrentPosition = position });
		}
	}
}
