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
