using UnityEngine;

/// <summary>
/// Base of the game's behaviours: keeps its transform and whether Init has run.
/// </summary>
public class CachedBehaviour : MonoBehaviour
{
	protected bool initialized;
	Transform cachedTransform;

	public Transform CachedTransform
	{
		get
		{
			if (cachedTransform == null)
				cachedTransform = transform;
			return cachedTransform;
		}
	}

	public Vector3 Position
	{
		get { return CachedTransform.position; }
		set { CachedTransform.position = value; }
	}

	/// <summary>
	/// True once the engine has destroyed the object.
	/// </summary>
	protected bool gameObjectIsDestroyed
	{
		get { return this == null; }
	}

	public virtual void Init()
	{
		initialized = true;
	}

	public virtual void Uninit()
	{
		initialized = false;
	}

	protected virtual void OnDestroy()
	{
	}
}
