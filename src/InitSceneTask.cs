/*
 * Task that runs the current scene's Init with the arguments fixed at construction, then reports
 * Success through OnCompleted once Init has run.
 */
using System.Collections;
using UnityEngine;

public class InitSceneTask : ATask 
{
    SceneInitArgs sceneInitArgs;

    public InitSceneTask(SceneInitArgs sceneInitArgs)
    {
        this.sceneInitArgs = sceneInitArgs;
    }

    override protected IEnumerator Execute()
    {
        yield return Locator.ScenesSwitcher.CurrentScene.Init(sceneInitArgs);

        NextGen.Events.EventsManager.Dispatch(OnCompleted, this, new TaskResultArgs(TaskResultArgs.ResultType.Success));
        yield return true;
    }
}
