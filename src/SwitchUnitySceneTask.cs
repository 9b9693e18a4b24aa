/*
 * Task that loads the Unity scene for a ScenesSwitcher.SCENES value. It completes when the scene's
 * manager raises BaseSceneManager.OnLevelLoadedEvent, passing the value and the manager to
 * OnUnitySceneSwitched before OnCompleted.
 */
using System;
using System.Collections;
using NextGen.Events;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SwitchUnitySceneTask : ATask 
{
    public NextGen.Events.GameEventAction<ScenesSwitcher.SCENES, BaseSceneManager> OnUnitySceneSwitched;
    
	protected ScenesSwitcher.SCENES newScene;

    public SwitchUnitySceneTask(ScenesSwitcher.SCENES newScene)
    {
        this.newScene = newScene;
    }

    override protected IEnumerator Execute()
    {
        string sceneName = string.Empty;
        switch (newScene)
        {
            case ScenesSwitcher.SCENES.Loading:
                sceneName = "LoadingScene";
                break;
            case ScenesSwitcher.SCENES.BuildScene:
                sceneName = "BuildScene";
                break;
            case ScenesSwitcher.SCENES.BattleScene:
                sceneName = "BattleScene";
                break;
            case ScenesSwitcher.SCENES.ScoutScene:
                sceneName = "ScoutScene";
                break;
            // Values with no scene name throw before any loading starts.
            default:
                throw new Exception("Unable to load scene with name " + newScene.ToString());
        }

        // The handler is subscribed before LoadSceneAsync starts, so the load event is caught;
        // completion comes from SceneLoaded, not from the end of this coroutine.
        BaseSceneManager.OnLevelLoadedEvent += SceneLoaded;
        yield return SceneManager.LoadSceneAsync(sceneName);
    }

	protected void SceneLoaded(BaseSceneManager newSceneManager)
    {
        // The handler unsubscribes first, so later scene loads do not complete this task again.
        BaseSceneManager.OnLevelLoadedEvent -= SceneLoaded;
        NextGen.Events.EventsManager.Dispatch(OnUnitySceneSwitched, newScene, newSceneManager);
		NextGen.Events.EventsManager.Dispatch(OnCompleted, this, new TaskResultArgs(TaskResultArgs.ResultType.Success));
    }

    public override void Uninit()
    {
        NextGen.Events.EventsManager.Clear(OnUnitySceneSwitched);
        base.Uninit();
    }
}
