using System.Collections.Generic;
using NextGen.Events;
using Shared.DataModels;

/// <summary>
/// What a scene is opened with: the state shown before, and for the game scenes the island.
/// </summary>
public class SceneInitArgs
{
	public BaseStateModel PreviousState;
	public TargetIsland Target;
}

/// <summary>
/// The manager on the root object of each engine scene; it tells the scenes switcher when the
/// engine has created it.
/// </summary>
public abstract class BaseSceneManager : CachedBehaviour
{
	public static GameEventAction<BaseSceneManager> OnLevelLoadedEvent;

	protected virtual void Start()
	{
		EventsManager.Dispatch(OnLevelLoadedEvent, this);
	}

	public virtual void PreInit(SceneInitArgs args)
	{
	}

	public virtual bool Init(SceneInitArgs args)
	{
		base.Init();
		return true;
	}

	public virtual List<string> GetResourcesForLoad()
	{
		return new List<string>();
	}
}
