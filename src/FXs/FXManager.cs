using System.Collections.Generic;
using UnityEngine;

namespace FXs
{
	/// <summary>
	/// The scene's visual effects. Nothing is drawn; what would show is kept in order. An
	/// explosion shakes the camera.
	/// </summary>
	public class FXManager
	{
		const float EXPLOSION_SHAKE = 0.5f;

		public readonly List<string> Spawned = new List<string>();
		public CameraShakeFX CameraShake;

		public void SpawnFX(string path, Vector3 position, Transform parent = null, bool attach = false)
		{
			Spawned.Add(path);
			if (path.StartsWith("Fxs/Explosions/"))
				CameraShake.Shake(EXPLOSION_SHAKE);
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
