/*
 * Task that calls PreInit on the current scene with the arguments given at construction, then
 * reports Success in the same coroutine step.
 */
using System.Collections;
using UnityEngine;

public class PreInitSceneTask : ATask 
{
    SceneInitArgs sceneInitArgs;

    public PreInitSceneTask(SceneInitArgs sceneInitArgs)
    {
        this.sceneInitArgs = sceneInitArgs;
    }

    override protected IEnumerator Execute()
    {
        Locator.ScenesSwitcher.CurrentScene.PreInit(sceneInitArgs);
        
        NextGen.Events.EventsManager.Dispatch(OnCompleted, this, new TaskResultArgs(TaskResultArgs.ResultType.Success));
        yield return true;
    }
}
