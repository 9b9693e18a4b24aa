using System.Collections.Generic;
using UnityEngine;

namespace FXs
{
	/// <summary>
	/// The scene's visual effects. Nothing is drawn; what would show is kept in order.
	/// </summary>
	public class FXManager
	{
		public readonly List<string> Spawned = new List<string>();

		public void SpawnFX(string path, Vector3 position, Transform parent = null, bool attach = false)
		{
			Spawned.Add(path);
		}

		public void SpawnCollectResourcesFX(string resource, Vector3 position, Scenes.BaseGameScene.BaseGameCameraControllerState camera)
		{
			Spawned.Add("Collect_" + resource);
		}
	}

	public class MedkitFxContainer
	{
	}
}
