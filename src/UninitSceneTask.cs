/*
 * Task that uninitializes the given scene manager, then raises OnSceneUninited with it and reports
 * Success; Uninit clears the OnSceneUninited listeners before the base cleanup.
 */
using NextGen.Events;
using System.Collections;
using UnityEngine;

public class UninitSceneTask : ATask 
{
    public GameEventAction<BaseSceneManager> OnSceneUninited;

	protected BaseSceneManager currentSceneManager;

    public UninitSceneTask(BaseSceneManager sceneManager)
    {
		currentSceneManager = sceneManager;
    }

    override protected IEnumerator Execute()
    {
        currentSceneManager.Uninit();
        
        NextGen.Events.EventsManager.Dispatch(OnSceneUninited, currentSceneManager);
        NextGen.Events.EventsManager.Dispatch(OnCompleted, this, new TaskResultArgs(TaskResultArgs.ResultType.Success));
        yield return true;
    }

    public override void Uninit()
    {
        NextGen.Events.EventsManager.Clear(OnSceneUninited);
        base.Uninit();
    }
}
