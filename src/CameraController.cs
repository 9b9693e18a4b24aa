/*
 * Routes touch and scroll input from the GUI input manager to whichever named camera state is
 * active, and turns tracked touches into per-frame camera moves and pinch zooms. Create builds the
 * single instance on a persistent GameObject. Init must run before the other members, since it
 * subscribes to input and allocates the collections. OnControlEvent records touches as they start,
 * move and end, and Update reads them each frame to drive the current state. AddState, RemoveState
 * and SwitchState decide which registered state receives all of this.
 */
using UnityEngine;
using System.Collections.Generic;

using GameGUI;

using NextGen.Events;

public class CameraController : CachedBehaviour
{
    public bool MovementEnabled = true;

	/// <summary>
	/// Active touches keyed by input event id; controllsKeys holds the same ids in start order so
	/// Update can pick the first and second touch by index.
	/// </summary>
	protected Dictionary<string, CameraControll> controlls;
	protected List<string> controllsKeys;
	protected Dictionary<string,BaseCameraControllerState> addedStates;
	protected BaseCameraControllerState currentState;
	public BaseCameraControllerState State
	{
		get { return currentState; }
	}

	/// <summary>
	/// Set only in Create and cleared nowhere here, so a second Create call throws.
	/// </summary>
	protected static bool created = false;
	public static CameraController Create()
	{
		if (created)
			throw new System.Exception("CameraController instance allready exists (it's singletone), consider to find it in Locator!");

		GameObject root = new GameObject("CameraController");
		// Keeps the controller alive across scene loads.
		MonoBehaviour.DontDestroyOnLoad(root);

		CameraController ret = root.AddComponent<CameraController>();
		created = true;

		return ret;
	}

	public GameEventAction<BaseCameraControllerState> OnSceneSwitched;

	public override void Init ()
	{
		base.Init ();

        Locator.GUI.Input.OnEventListeners += OnControlEvent;

		controlls = new Dictionary<string, CameraControll>();
		controllsKeys = new List<string>();
		addedStates = new Dictionary<string,BaseCameraControllerState>();
		currentState = null;
		
		initialized = true;
	}

    /// <summary>
    /// Removes all active controlls, doesn't touches states
    /// </summary>
    public void Reset()
    {
		controlls.Clear();
		controllsKeys.Clear();
		SwitchState(null);
	}

	public void AddState(string name, BaseCameraControllerState newState, bool replace = false)
	{
		if ((null == name) || (string.Empty == name))
		{
			Debug.LogError("Attempting to store state with empty name");
			return;
		}

		bool existed = addedStates.ContainsKey(name);
		
		if (!replace && existed)
		{
			Debug.LogError("State with name " + name + " already exists in states list!");
			return;
		}
		
		// A replaced state is uninitialized before removal; if it was the current state, it is
		// disabled first and the new one takes its place.
		bool wasCurrent = existed && currentState == addedStates[name];
		if (existed)
		{
			if (wasCurrent)
				SwitchState(null);
            addedStates[name].Uninit();
			addedStates.Remove(name);
		}

		addedStates.Add(name, newState);
		if (wasCurrent)
			SwitchState(name);
	}
	
	public void RemoveState(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			Debug.LogError("Attempting to remove state with empty name");
			return;
		}
		
		if (!addedStates.ContainsKey(name))
		{
			Debug.LogError("State with name " + name + " doesn't exist in states list!");
			return;
		}
		
		// Disabling first leaves currentState null, so no later input or Update reaches a state
		// that is no longer registered.
		if (currentState == addedStates[name])
			SwitchState(null);
		
		addedStates.Remove(name);
	}

	public void SwitchState(string newState)
	{
		// A null name means no state; an unknown name logs an error and leaves the current state
		// enabled and unchanged.
		if ((null != newState) && (!addedStates.ContainsKey(newState)))
		{
			Debug.LogError("State with name " + newState + " doesn't exist in states list!");
			return;
		}

		// The old state is always disabled before the new one is enabled, even when switching to
		// the same name, which simply re-enables it.
		if (null != currentState)
			State.Disable();

		currentState = null;

		if (null != newState)
		{
			currentState = addedStates[newState];	
			currentState.Enable();

		    // OnSceneSwitched is dispatched only when a state becomes active, not when switching
		    // to null.
		    EventsManager.Dispatch(OnSceneSwitched, currentState);
		}
	}

	public void OnControlEvent(object sender, InputManager.InputEventAgrs inEvent)
	{
		// Input that arrives before Init, while the component is disabled or with no state is
		// dropped, and no touch is recorded for it.
		if ((null == currentState) || (!initialized) || (!enabled))
			return;

        if (inEvent.CurrentType == InputManager.InputEventAgrs.Type.Scroll)
        {
            // Wheel deltas are negated before reaching the state, whereas the pinch value in
            // Update is positive when fingers spread.
            currentState.Scroll(-inEvent.ScrollDelta);
        }

        if ((inEvent.CurrentType == InputManager.InputEventAgrs.Type.Back))
        {
            currentState.Back();
            return;
        }

        switch (inEvent.CurrentType)
        {
            case InputManager.InputEventAgrs.Type.Start:
                Vector3 worldPos = State.ScreenToWorld(inEvent.CurrentPosition);
                CameraControll newControll = new CameraControll(inEvent.CurrentEventId, inEvent.CurrentPosition, worldPos);

                // Each id must End before it Starts again; Dictionary.Add throws on a duplicate
                // key.
                controlls.Add(newControll.TouchId, newControll);
                controllsKeys.Add(newControll.TouchId);

                // The count passed to Press already includes the new touch, so a first finger
                // reports 1.
                currentState.Press(newControll, controlls.Count);
                break;
            case InputManager.InputEventAgrs.Type.End:
                if (!controlls.ContainsKey(inEvent.CurrentEventId))
                    return;

                controlls[inEvent.CurrentEventId].UpdateScreen(inEvent.CurrentPosition, false);
                // Release sees the count before removal; the touch counts as a Click only when it
                // was the only one and Moved is false.
                currentState.Release(controlls[inEvent.CurrentEventId], controlls.Count);

                if ((1 == controlls.Count) && (false == controlls[inEvent.CurrentEventId].Moved))
                    currentState.Click(controlls[inEvent.CurrentEventId]);

                controlls.Remove(inEvent.CurrentEventId);
                controllsKeys.Remove(inEvent.CurrentEventId);
                break;

            case InputManager.InputEventAgrs.Type.Move:
                // With movement disabled, held touches stop updating their positions, so Update
                // sees no motion from them.
                if (!MovementEnabled)
                    break;
                if (!controlls.ContainsKey(inEvent.CurrentEventId))
                    return;

                controlls[inEvent.CurrentEventId].UpdateScreen(inEvent.CurrentPosition, true);
                break;
        }
	}

    public void MoveCamera(Vector3 position)
    {
        currentState.MoveSync(position);
    }

	public void Update()
	{
		if (null == currentState)
			return;

		// Three or more touches drive neither move nor pinch; only the state's own Update runs.
		if (1 == controlls.Count)
		{
		    CameraControll controll = controlls[controllsKeys[0]];

			if (controll.Moved)
			{
				currentState.Move(controll);
				controll.UpdateScreen(controll.CurrentScreenPosition, false);				
			}
		}
		else if (2 == controlls.Count)
		{
		    CameraControll controllFirst = controlls[controllsKeys[0]];
            CameraControll controllSecond = controlls[controllsKeys[1]];

			if ((controllFirst.CurrentScreenPosition != controllFirst.LastScreenPosition) || (controllSecond.CurrentScreenPosition != controllSecond.LastScreenPosition))
			{
				if ((controllFirst.LastScreenPosition != controllSecond.LastScreenPosition) && (controllFirst.CurrentScreenPosition != controllSecond.CurrentScreenPosition))
				{
					float distanceLastPosition = (controllFirst.LastScreenPosition - controllSecond.LastScreenPosition).magnitude;
					float distanceCurrentPosition = (controllFirst.CurrentScreenPosition - controllSecond.CurrentScreenPosition).magnitude;	

					// Relative change of finger distance: from 100 to 120 pixels gives 0.2, and
					// from 100 to 80 gives -0.2. The check above keeps the last distance nonzero
					// before dividing.
					float scroll = (distanceCurrentPosition - distanceLastPosition) / distanceLastPosition;
					State.Scroll(scroll);
				}

				currentState.DoubleMove(controllFirst, controllSecond);

				controllFirst.UpdateScreen(controllFirst.CurrentScreenPosition, false);
				controllSecond.UpdateScreen(controllSecond.CurrentScreenPosition, false);
			}
		}

		// Runs every frame while a state is set, whatever the touch count.
		currentState.Update();
	}
}
