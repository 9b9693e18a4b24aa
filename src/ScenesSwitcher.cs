using UnityEngine;

/// <summary>
/// Switches the game between its scenes through a chain of tasks: the old scene is uninited and its
/// resources unloaded, the engine scene loaded, then the new scene is pre-inited, its resources
/// loaded and it is inited. The preloader covers the switch.
/// </summary>
public class ScenesSwitcher
{
	public enum SCENES
	{
		Loading,
		BuildScene,
		BattleScene,
		ScoutScene
	}

	public BaseSceneManager CurrentScene { get; private set; }

	public T GetScene<T>() where T : BaseSceneManager
	{
		return CurrentScene as T;
	}

	public void SwitchScene(SCENES scene, SceneInitArgs args = null)
	{
		if (args == null)
			args = new SceneInitArgs();
		Locator.GUI.ShowPreloader();

		var tasks = new TasksManager(TasksManager.ExecuteMode.Sync);
		if (CurrentScene != null)
		{
			tasks.AddTask(new UninitSceneTask(CurrentScene));
			tasks.AddTask(new UnloadSceneResourcesTask(CurrentScene.GetResourcesForLoad()));
		}
		var switchTask = new SwitchUnitySceneTask(scene);
		switchTask.OnUnitySceneSwitched += (newScene, sceneManager) => CurrentScene = sceneManager;
		tasks.AddTask(switchTask);
		tasks.AddTask(new PreInitSceneTask(args));
		tasks.AddTask(new LoadSceneResourcesTask());
		tasks.AddTask(new InitSceneTask(args));
		tasks.OnCompleted += Locator.GUI.HidePreloader;
		tasks.Start();
	}
}
