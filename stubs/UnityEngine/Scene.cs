// Stand-in for the Unity engine's scene loading. Engine scenes are not written: the host registers,
// per scene name, the component type of the one root object the scene holds. LoadSceneAsync
// destroys every root object not kept with DontDestroyOnLoad and creates the scene's root at the
// next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, string> scenes = new Dictionary<string, string>();

        /// <summary>
        /// The host's part: the scene's root object carries the component of this type name.
        /// </summary>
        public static void RegisterScene(string sceneName, string componentTypeName)
        {
            scenes[sceneName] = componentTypeName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation operation = new AsyncOperation();
            Engine.nextFrame.Add(() =>
            {
                foreach (GameObject root in Engine.GetRootObjects())
                    if (!Engine.keptOnLoad.Contains(root))
                        Object.DestroyImmediate(root);
                string typeName;
                Type type = scenes.TryGetValue(sceneName, out typeName) ? Prefabs.FindType(typeName) : null;
                if (type == null)
                    Debug.LogError("Scene " + sceneName + " is not registered");
                else
                    new GameObject(sceneName).AddComponent(type);
                operation.isDone = true;
            });
            return operation;
        }
    }
}
