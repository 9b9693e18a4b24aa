/*
 * Handles pointer input on a scouted island: it pans the camera, selects buildings on click and,
 * in Controll mode, lets the selected building be dragged to a new cell. Press records the item
 * under the pointer. Move either drags that item or pans. Release commits the drop and sends the
 * move command when the spot is valid, and Click changes selection. All four share PressedMapItem,
 * SelectedMapItem, dragStarted and the last valid cell, so a drag begins only when the pressed
 * item was already selected by Click.
 */
using Behaviours;
using GameGUI.Tooltips;
using Scenes.BaseGameScene;
using UnityEngine;
using Views;

namespace Scenes.ScoutScene
{
    public class ScoutCameraControllerState : BaseGameCameraControllerState
    {
        /// <summary>
        /// Item under the pointer at the last single-pointer press in Controll mode; it is null
        /// when the press hit no item, in Look mode, and after a drop.
        /// </summary>
        public MapBuildingBehaviour PressedMapItem { get; set; }

        /// <summary>
        /// Last cell where the selected item stood validly; DeselectSelectedItem moves a
        /// non-obstacle item back here if it is left on an invalid spot.
        /// </summary>
        TerrainCell pressedMapItemOriginalCell = null;

        MapBuildingBehaviour _selectedMapItem;
        public MapBuildingBehaviour SelectedMapItem
        {
            get { return _selectedMapItem; }
            // Setting a new value unselects the previous item first; the same item stays selected.
            set
            {
                if (_selectedMapItem != null && _selectedMapItem != value)
                {
                    _selectedMapItem.UnSelect();
                }
                _selectedMapItem = value;
            }
        }

        /// <summary>
        /// Look or Controll; only Controll lets items be pressed and dragged.
        /// </summary>
        private ScoutSceneManager.Mode lookMode;

        public ScoutCameraControllerState()
        {

        }

        /// <summary>
        /// Must be used instead of the parameterless Init so lookMode is set; otherwise it keeps
        /// its default, Look.
        /// </summary>
        public void Init(ScoutSceneManager.Mode lookMode)
        {
            this.lookMode = lookMode;
            Init();
        }

        /// <summary>
        /// True from the first dragging Move until the next single-pointer Release, so the grid is
        /// shown and the tiles are freed once per drag.
        /// </summary>
        bool dragStarted = false;
        public override void Move(CameraControll control)
        {
            var oldPosition = ScreenToWorld(control.LastScreenPosition);
            var position = ScreenToWorld(control.CurrentScreenPosition);

            // Dragging needs Controll mode and a press on the item that is already selected, and
            // obstacles are never dragged; any other move pans the camera.
            if (lookMode == ScoutSceneManager.Mode.Controll &&
                PressedMapItem != null &&
                PressedMapItem == SelectedMapItem && 
                !(SelectedMapItem is ObstaclesBuildingBehaviour))
            {
                var field = Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().Field;
                
                // On the first move of a drag, this shows the building grid, frees the tiles the
                // item occupied and drops its selection highlight.
                if (!dragStarted)
                {
                    field.Island.IslandGrid.ShowGrid(Views.IslandGridsBuilder.GridType.Building);
                    field.UnfillTiles(new TerrainCell { X = PressedMapItem.X, Y = PressedMapItem.Y }, 
                                      PressedMapItem.MapSize, 
                                      PressedMapItem);
                    dragStarted = true;
                    SelectedMapItem.UnSelect();
                }

                // Offsets the pointer by (MapSize - 1) / 2 cells toward negative X and Z before
                // picking the cell; for MapSize 3 the offset is (-1, 0, -1), and for MapSize 1 it
                // is zero.
                position += new Vector3(-1, 0, -1) * (PressedMapItem.MapSize - 1) * 0.5f;

                var newCell = field.GetTileByCoordinates(position, true);
                PressedMapItem.X = newCell.X;
                PressedMapItem.Y = newCell.Y;
                // The item's X, Y and transform follow the pointer, but its tiles stay unfilled
                // and no command is sent until Release.
                PressedMapItem.CachedTransform.position = BaseTerrainField.GetObjectPosition(newCell, PressedMapItem.MapSize);
                var view = PressedMapItem.View as PlateBuildingViewController;
                if (view != null)
                {
                    // Base plates turn red while the current cell fails the placement check and
                    // white otherwise; views other than PlateBuildingViewController get no tint.
                    view.basePlates.color = isPositionValid(PressedMapItem)
                        ? Color.white
                        : Color.red;
                }
            }
            else
            {
                Move(oldPosition, position);
            }
        }

        public override void Press(CameraControll control, int controllsCount)
        {
            // Only single-pointer presses are handled; presses with more pointers leave
            // PressedMapItem unchanged.
            if (controllsCount == 1)
            {
                PressedMapItem = null;
                Vector3 worldPosition = ScreenToWorld(control.CurrentScreenPosition);
                var field = Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().Field;
                var cell = field.GetTileByCoordinates(worldPosition);
                if (cell != null)
                {
                    var selectedMapItem = field.GetObjectOnTile(cell);

                    if (selectedMapItem != null && lookMode == ScoutSceneManager.Mode.Controll)
                    {
                        PressedMapItem = selectedMapItem;

                        // The original cell is recorded only for a selected item at a valid
                        // position, so after an invalid drop a new press keeps the last valid cell
                        // to return to.
                        if (PressedMapItem == SelectedMapItem &&
                            isPositionValid(PressedMapItem))
                        {
                            pressedMapItemOriginalCell = field.GetCell(selectedMapItem.X, selectedMapItem.Y);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks the shared placement rules whether the building fits at its current X and Y on the
        /// scouted owner's island, as a square MapSize by MapSize footprint.
        /// </summary>
        private bool isPositionValid(MapBuildingBehaviour building)
        {
            var targetData = Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().TargetData;
            return Shared.StateHelpers.BuildingsHelper.CanPlace(targetData.Owner.Island.Buildings, 
                                                                building.X, 
                                                                building.Y, 
                                                                building.MapSize, 
                                                                building.MapSize,
                                                                building.Model,
                                                                targetData.GlobalMapIslandDefId);
        }

        public override void Release(CameraControll control, int controllsCount)
        {
            var baseGameSceneManager = Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>();
            
            // Acts only on a single-pointer release that ends a drag; releases after a pan or a
            // plain tap do nothing here.
            if (controllsCount == 1 &&
                dragStarted)
            {
                var field = baseGameSceneManager.Field;
                if (dragStarted)
                {
                    dragStarted = false;
                    field.Island.IslandGrid.HideGrids();
                }

                if (PressedMapItem != null)
                {
                    // Recomputes the final cell from the release point, using the same half-size
                    // offset as Move.
                    Vector3 worldPosition = ScreenToWorld(control.CurrentScreenPosition);
                    worldPosition += new Vector3(-1, 0, -1) * (PressedMapItem.MapSize - 1) * 0.5f;
                    var newPoint = field.GetTileByCoordinates(worldPosition, true);
                    var targetData = baseGameSceneManager.TargetData;
                    PressedMapItem.X = newPoint.X;
                    PressedMapItem.Y = newPoint.Y;

                    // A valid drop fills the tiles, makes this the new cell to return to, updates
                    // the model and sends MoveBuildingOnIsland. An invalid drop only snaps the
                    // transform and leaves the tiles empty until the item is deselected.
                    if (isPositionValid(PressedMapItem))
                    {
                        field.FillTiles(newPoint, PressedMapItem.MapSize, PressedMapItem);
                        pressedMapItemOriginalCell = newPoint;
                        PressedMapItem.Model.Position = new Shared.DataModels.IntPointModel { X = newPoint.X, Y = newPoint.Y };
                        Common.Commands.MoveBuildingOnIsland(targetData.GlobalMapIslandDefId, PressedMapItem.Id, newPoint.X, newPoint.Y);
                    }
                    PressedMapItem.CachedTransform.position = BaseTerrainField.GetObjectPosition(newPoint, PressedMapItem.MapSize);

                    PressedMapItem = null;
                    // Restores the highlight that was removed when the drag began.
                    SelectedMapItem.Select();
                }
            }
        }

        /// <summary>
        /// Unselects the current item. In Controll mode it also returns a non-obstacle item left on
        /// an invalid spot to the remembered cell, refilling its tiles there. It then clears the
        /// tint and all selection state.
        /// </summary>
        private void DeselectSelectedItem()
        {
            SelectedMapItem.UnSelect();

            var field = Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().Field;
            if (lookMode == ScoutSceneManager.Mode.Controll)
            {
                //положить обратно
                if (!isPositionValid(SelectedMapItem) &&
                    !(SelectedMapItem is ObstaclesBuildingBehaviour))
                {
                    field.FillTiles(pressedMapItemOriginalCell, SelectedMapItem.MapSize, SelectedMapItem);
                    SelectedMapItem.X = pressedMapItemOriginalCell.X;
                    SelectedMapItem.Y = pressedMapItemOriginalCell.Y;
                    SelectedMapItem.CachedTransform.position = BaseTerrainField.GetObjectPosition(pressedMapItemOriginalCell,
                                                                                                         SelectedMapItem.MapSize);
                }

                var view = SelectedMapItem.View as PlateBuildingViewController;
                if (view != null)
                {
                    view.basePlates.color = Color.white;
                }
            }

            pressedMapItemOriginalCell = null;
            SelectedMapItem = null;
        }

        public override void Click(CameraControll controll)
        {
            Ray ray = Camera.ScreenPointToRay(controll.CurrentScreenPosition);
            RaycastHit hit;
            // Tooltips are tried first, on their own layer and only with the TooltipItem tag; a
            // hit there consumes the click.
            int layerMask = 1 << LayerMask.NameToLayer(ClientConst.Layers.Tooltips.ToString());
            if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask) && hit.collider.tag == ClientConst.Tags.TooltipItem.ToString())
            {
                var tooltipItem = hit.collider.GetComponent<TooltipItem>();
                tooltipItem.Click();
            }
            else
            {
                // Next, a hit on the clickable layers with a BuildingBehaviour selects that
                // building. The new item is highlighted before the old one is deselected, while
                // SelectedMapItem still refers to the old one.
                layerMask = ClientConst.LayersId.ClickableObjectsMask;
                if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
                {
                    var buildingBehaviour = hit.collider.GetComponent<BuildingBehaviour>();
                    if (buildingBehaviour != null)
                    {
                        buildingBehaviour.Select();
                        if (SelectedMapItem != null && SelectedMapItem != buildingBehaviour)
                        {
                            DeselectSelectedItem();
                        }
                        SelectedMapItem = buildingBehaviour as MapBuildingBehaviour;
                        return;
                    }
                }

                var field = Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().Field;
                // Last, a ray with this fixed layer mask is mapped to a field tile, and the item
                // standing on that tile is looked up.
                layerMask = 256;
                if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
                {
                    var cell = field.GetTileByCoordinates(hit.point);
                    if (cell != null)
                    {
                        var mapItem = field.GetObjectOnTile(cell);
                        // Clicking a different item selects it and remembers its cell; clicking
                        // the selected item again, or an empty tile, deselects the current item.
                        if (mapItem != null && mapItem != SelectedMapItem)
                        {
                            if (SelectedMapItem != null && SelectedMapItem != mapItem)
                            {
                                DeselectSelectedItem();
                            }
                            mapItem.Select();
                            SelectedMapItem = mapItem;
                            pressedMapItemOriginalCell = field.GetCell(mapItem.X, mapItem.Y);
                            return;
                        }
                        else if (SelectedMapItem != null)
                        {
                            DeselectSelectedItem();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clearing SelectedMapItem through its setter unselects the current item; tiles and
        /// position are not restored here.
        /// </summary>
        public void ResetSelection()
        {
            SelectedMapItem = null;
            PressedMapItem = null;
        }
    }
}
