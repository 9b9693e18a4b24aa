using UnityEngine;

/// <summary>
/// One touch the camera follows: where it is now, where it was at the last update, and whether it
/// has moved since it went down.
/// </summary>
public class CameraControll
{
	public CameraControll(string touchId, Vector3 screenPos, Vector3 worldPos)
	{
		TouchId = touchId;
		CurrentScreenPosition = screenPos;
		LastScreenPosition = screenPos;
		StartWorldPosition = worldPos;
	}

	public string TouchId { get; private set; }
	public Vector3 CurrentScreenPosition { get; private set; }
	public Vector3 LastScreenPosition { get; private set; }
	public Vector3 StartWorldPosition { get; private set; }
	public bool Moved { get; private set; }

	/// <summary>
	/// With moved false the last position catches up with the current one.
	/// </summary>
	public void UpdateScreen(Vector3 screenPos, bool moved)
	{
		if (moved)
		{
			LastScreenPosition = CurrentScreenPosition;
			CurrentScreenPosition = screenPos;
			Moved = true;
		}
		else
		{
			CurrentScreenPosition = screenPos;
			LastScreenPosition = screenPos;
		}
	}
}

/// <summary>
/// A way the camera answers touches; CameraController feeds the current one.
/// </summary>
public abstract class BaseCameraControllerState
{
	public virtual void Init() { }
	public virtual void Uninit() { }
	public virtual void Enable() { }
	public virtual void Disable() { }
	public virtual void Update() { }
	public virtual void Press(CameraControll controll, int controllsCount) { }
	public virtual void Release(CameraControll controll, int controllsCount) { }
	public virtual void Click(CameraControll controll) { }
	public virtual void Move(CameraControll controll) { }
	public virtual void DoubleMove(CameraControll first, CameraControll second) { }
	public virtual void Scroll(float delta) { }
	public virtual void Back() { }
	public virtual void MoveSync(Vector3 position) { }

	public virtual Vector3 ScreenToWorld(Vector3 screen)
	{
		return screen;
	}
}
