/*
 * Caches loads from the engine's Resources in one dictionary keyed by path; GetSync and
 * PreloadToMemory fill it, and unloading only drops the entries, so a later GetSync loads that
 * path again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Services.Resources
{
	/// <summary>
	/// The game's resources by path, from the engine's Resources, kept once loaded.
	/// </summary>
	public class ResourcesManager
	{
		readonly Dictionary<string, UnityEngine.Object> loaded = new Dictionary<string, UnityEngine.Object>();

		public T GetSync<T>(string path) where T : UnityEngine.Object
		{
			UnityEngine.Object resource;
			// A cached object of another type is loaded again as T and replaces the entry under
			// the same path.
			if (!loaded.TryGetValue(path, out resource) || !(resource is T))
			{
				resource = UnityEngine.Resources.Load<T>(path);
				loaded[path] = resource;
			}
			return resource as T;
		}

		public void PreloadToMemory(List<string> paths, Action onLoaded, Action<float> onProgress)
		{
			for (int i = 0; i < paths.Count; i++)
			{
				if (!loaded.ContainsKey(paths[i]))
					loaded[paths[i]] = UnityEngine.Resources.Load(paths[i]);
				// Progress is the share of paths handled so far, e.g. the second of four paths
				// reports 0.5.
				if (onProgress != null)
					onProgress((i + 1f) / paths.Count);
			}
			onLoaded();
		}

		public void UnloadAssetBundlesContainingResources(List<string> paths, Action onUnloaded)
		{
			foreach (string path in paths)
				loaded.Remove(path);
			onUnloaded();
		}
	}
}
