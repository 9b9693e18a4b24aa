/*
 * Task that preloads the resources the current scene lists. It reports Success from the loader's
 * callback, or at once when the list is null or empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadSceneResourcesTask : ATask 
{
    public LoadSceneResourcesTask()
    {
    }

    override protected IEnumerator Execute()
    {
        List<string> resourcesForLoad = Locator.ScenesSwitcher.CurrentScene.GetResourcesForLoad();
        // On the preload path, completion comes from ResourcesLoaded when the resources service
        // calls it back, not from the end of this coroutine.
        if(resourcesForLoad != null && resourcesForLoad.Count > 0)
        {
            Locator.Resources.PreloadToMemory(resourcesForLoad, ResourcesLoaded, ProgressChanged);
        }
        else
        {
            ResourcesLoaded();
        }

        yield return true;
    }

    protected void ResourcesLoaded()
    {
        NextGen.Events.EventsManager.Dispatch(OnCompleted, this, new TaskResultArgs(TaskResultArgs.ResultType.Success));
    }    
}
