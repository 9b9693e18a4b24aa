using Behaviours;
using GameGUI.Tooltips;
using Scenes.BaseGameScene;
using UnityEngine;

namespace Scenes.BuildScene
{
	/// <summary>
	/// The home island's camera: a tap on a tooltip item runs it; a tap on a building selects it
	/// and shows its tooltip; a tap on empty ground clears the selection. Drags pan the camera.
	/// </summary>
	public class BuildCameraControllerState : BaseGameCameraControllerState
	{
		BuildingBehaviour selected;

		public BuildingBehaviour SelectedMapItem
		{
			get { return selected; }
			set
			{
				if (selected != null && selected != value)
					selected.UnSelect();
				selected = value;
			}
		}

		/// <summary>
		/// Placing a new building ends; taps select again.
		/// </summary>
		public void SetBuildingModeOff()
		{
			SelectedMapItem = null;
		}

		public void ResetSelection()
		{
			SelectedMapItem = null;
		}

		public override void Click(CameraControll controll)
		{
			Ray ray = Camera.ScreenPointToRay(controll.CurrentScreenPosition);
			RaycastHit hit;
			int layerMask = 1 << LayerMask.NameToLayer(ClientConst.Layers.Tooltips.ToString());
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask) && hit.collider.tag == ClientConst.Tags.TooltipItem.ToString())
			{
				hit.collider.GetComponent<TooltipItem>().Click();
				return;
			}

			BuildingBehaviour building = null;
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, ClientConst.LayersId.ClickableObjectsMask))
				building = hit.collider.GetComponent<BuildingBehaviour>();
			if (building == null && Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << ClientConst.LAYER_ZERO_LEVEL))
			{
				var field = Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().Field;
				TerrainCell cell = field.GetTileByCoordinates(hit.point);
				if (cell != null)
					building = field.GetObjectOnTile(cell);
			}

			if (building == null || building == selected)
			{
				SelectedMapItem = null;
				return;
			}
			SelectedMapItem = building;
			building.Click();
		}
	}
}
