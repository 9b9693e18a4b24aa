using Scenes.BaseGameScene;
using UnityEngine;

namespace Scenes.BattleScene
{
	/// <summary>
	/// The battle's camera: with a dropship chosen on the HUD, a tap on a shore cell of the landing
	/// grid lands it there; with a battleship weapon chosen, a tap on the island fires it there.
	/// Drags pan the camera.
	/// </summary>
	public class BattleCameraControllerState : BaseGameCameraControllerState
	{
		public override void Click(CameraControll controll)
		{
			var scene = Locator.ScenesSwitcher.GetScene<BattleSceneManager>();
			var hud = scene.HUD;
			Ray ray = Camera.ScreenPointToRay(controll.CurrentScreenPosition);
			RaycastHit hit;
			if (hud.DropshipSelected)
			{
				int gridMask = 1 << LayerMask.NameToLayer(ClientConst.Layers.IslandGrid.ToString());
				if (Physics.Raycast(ray, out hit, Mathf.Infinity, gridMask) && hit.collider.tag == ClientConst.Tags.LandingArea.ToString())
					scene.Land(hud.SelectedBattleItem, hit.collider.GetComponent<LandingArea>().Cell);
			}
			else if (hud.BattleshipSelected && scene.InBattle && Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << ClientConst.LAYER_ZERO_LEVEL))
				scene.Units.Battleship.Launch(hit.point);
		}
	}

	/// <summary>
	/// A shore cell of the landing grid.
	/// </summary>
	public class LandingArea : MonoBehaviour
	{
		public TerrainCell Cell;
	}
}
