/*
 * Task that unloads the asset bundles holding the given resources and reports Success from the
 * service's callback, or at once when the list is null or empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnloadSceneResourcesTask : ATask 
{
    protected List<string> resourcesForUnload;

    public UnloadSceneResourcesTask(List<string> resourcesForUnload)
    {
        this.resourcesForUnload = resourcesForUnload;
    }

    override protected IEnumerator Execute()
    {
        if(resourcesForUnload != null && resourcesForUnload.Count > 0)
        {
            // On this path, completion comes from ResourcesUnloaded when the resources service
            // calls it back, not from the end of this coroutine.
            Locator.Resources.UnloadAssetBundlesContainingResources(resourcesForUnload, ResourcesUnloaded);
        }
        else
        {
            ResourcesUnloaded();
        }

        yield return true;
    }

    protected void ResourcesUnloaded()
    {
        NextGen.Events.EventsManager.Dispatch(OnCompleted, this, new TaskResultArgs(TaskResultArgs.ResultType.Success));
    }
}
