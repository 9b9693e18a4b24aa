using Behaviours;
using GameGUI.Tooltips;
using Scenes.BaseGameScene;
using UnityEngine;

namespace Scenes.BuildScene
{
	/// <summary>
	/// The home island's camera: a tap on a tooltip item runs it; a tap on a building selects it
	/// and shows its tooltip; a tap on empty ground clears the selection. A drag that starts on the
	/// selected building (or placement preview) moves it over the cells; any other drag pans the
	/// camera.
	/// </summary>
	public class BuildCameraControllerState : BaseGameCameraControllerState
	{
		BuildingBehaviour selected;
		MapBuildingBehaviour dragged;
		TerrainCell draggedFrom;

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
		/// Placing a new building ends: the build grid hides.
		/// </summary>
		public void SetBuildingModeOff()
		{
			Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().Field.Island.IslandGrid.HideGrids();
		}

		public void ResetSelection()
		{
			SelectedMapItem = null;
		}

		/// <summary>
		/// A single touch on a cell of the selected building (not an obstacle) grabs it.
		/// </summary>
		public override void Press(CameraControll controll, int controllsCount)
		{
			var item = selected as MapBuildingBehaviour;
			var field = Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().Field;
			TerrainCell cell = field.GetTileByCoordinates(ScreenToWorld(controll.CurrentScreenPosition));
			dragged = controllsCount == 1 && item != null && cell != null && !(item is ObstaclesBuildingBehaviour)
				&& cell.X >= item.X && cell.X < item.X + item.MapSize && cell.Y >= item.Y && cell.Y < item.Y + item.MapSize ? item : null;
			draggedFrom = null;
		}

		/// <summary>
		/// The grabbed building follows the touch with its footprint centred on it, shown on the
		/// grid; its own cells are freed while it moves.
		/// </summary>
		public override void Move(CameraControll controll)
		{
			if (dragged == null)
			{
				base.Move(controll);
				return;
			}
			var field = Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().Field;
			if (draggedFrom == null)
			{
				draggedFrom = field.GetCell(dragged.X, dragged.Y);
				field.UnfillTiles(draggedFrom, dragged.MapSize, dragged);
				field.Island.IslandGrid.ShowGrid(Views.IslandGridsBuilder.GridType.Building);
			}
			Vector3 world = ScreenToWorld(controll.CurrentScreenPosition) + new Vector3(-1f, 0f, -1f) * (dragged.MapSize - 1) * 0.5f;
			TerrainCell cell = field.GetTileByCoordinates(world, true);
			dragged.X = cell.X;
			dragged.Y = cell.Y;
			dragged.Position = BaseTerrainField.GetObjectPosition(cell, dragged.MapSize);
		}

		/// <summary>
		/// Dropping a building moves it there where it can be placed, and puts it back on its cells
		/// where it cannot. A preview stays where it is dropped; its tooltip then offers Yes or No.
		/// Any other lifted finger ends a pan.
		/// </summary>
		public override void Release(CameraControll controll, int controllsCount)
		{
			if (dragged == null || draggedFrom == null)
			{
				base.Release(controll, controllsCount);
				return;
			}
			var field = Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().Field;
			field.Island.IslandGrid.HideGrids();
			if (!(dragged is BuildingDummyBehaviour))
			{
				if (!dragged.CanPlace)
				{
					dragged.X = draggedFrom.X;
					dragged.Y = draggedFrom.Y;
					dragged.Position = BaseTerrainField.GetObjectPosition(draggedFrom, dragged.MapSize);
				}
				else if (dragged.X != draggedFrom.X || dragged.Y != draggedFrom.Y)
					Common.Commands.MoveBuilding(dragged.Id, dragged.X, dragged.Y);
				field.FillTiles(field.GetCell(dragged.X, dragged.Y), dragged.MapSize, dragged);
			}
			dragged.Select();
			dragged = null;
		}

		public override void Click(CameraControll controll)
		{
			Ray ray = Camera.ScreenPointToRay(controll.CurrentScreenPosition);
			RaycastHit hit;
			int layerMask = 1 << LayerMask.NameToLayer(ClientConst.Layers.Tooltips.ToString());
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask) && hit.collider.tag == ClientConst.Tags.TooltipItem.ToString())
			{
				BuildingBehaviour owner = selected;
				TooltipItem item = hit.collider.GetComponent<TooltipItem>();
				item.Click();
				// An item that ends the selection has closed its tooltip, and the item with it.
				if (item == null && selected == owner)
					selected = null;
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
