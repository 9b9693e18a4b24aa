/*
 * Entry point on Awake: keeps the screen from sleeping, initializes Locator, then switches to the
 * Loading scene through the Locator's scenes switcher.
 */
using UnityEngine;



public class StartSceneManager: CachedBehaviour
{
    public StartSceneManager()
    {
    }

    public void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Locator.Init ();

        Locator.ScenesSwitcher.SwitchScene(ScenesSwitcher.SCENES.Loading);
    }
}
