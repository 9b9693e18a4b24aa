/*
 * Stands in for a building the player is about to place. It is built from a definition alone, with
 * an empty model ID at level 1, and it has no state machine, state-change handling or per-frame
 * update. Selecting it shows the attack range for armed or trap definitions. Its tooltip offers
 * confirm and cancel; confirming sends a build command while CanPlace holds, and deselecting tears
 * the dummy down entirely.
 */
using System.Collections.Generic;
using GameGUI.Tooltips;
using Scenes.BaseGameScene;
using Scenes.BuildScene;
using UnityEngine;
using Utils;

namespace Behaviours {
	public class BuildingDummyBehaviour : MapBuildingBehaviour {

        public void Init(string defId, CombatContext env) {
            base.Init(string.Empty, Shared.ConfigCompactAccess.ToBuildingDef(defId), 1, env);
		}
		
		protected override void CreateView()
		{
			// Trap definitions get a plain BuildingViewController built here; every other
			// definition uses the base view.
			if (Def.Behaviour == "TrapsBuildingBehaviour")
			{
				view = new GameObject("View").AddComponent<Views.BuildingViewController>();
				view.transform.parent = gameObject.transform;
				view.transform.localPosition = Vector3.zero;
				view.transform.FaceCamera(cameraState);
				view.Init(Def, MapSize, false, false);
				view.SetSkinNormal(Level);
			}
			else
			{
				base.CreateView();
			}
		}
		
		protected override void InitStateMachine()
		{}
		
		protected override void OnStateChanged(object sender, Common.SharedEventArgs args)
		{}
		
		public override TooltipItemData[] TooltipData
		{
			get
			{
				var tooltipItems = new List<TooltipItemData>();
				// The confirm slot shows as No when the spot can't be placed, yet it still routes
				// to OnYesClicked, which checks CanPlace again.
				tooltipItems.Add(new TooltipItemData(CanPlace ? TOOL_TYPE.Yes : TOOL_TYPE.No, OnYesClicked, false, null));
				tooltipItems.Add(new TooltipItemData(TOOL_TYPE.No, OnCancelClicked, false, null));
				return tooltipItems.ToArray();
			}
		}
		
		public override void CustomUpdate()
		{}

		public override bool Select()
		{
			if (Def.Weapons.Count > 0 || Def.Behaviour == "TrapsBuildingBehaviour") {
				ShowAttackRadius(Def.MinAttackRadius, Def.MaxAttackRadius);
			}

			return base.Select();
		}
		
		public override void UnSelect ()
		{
			base.UnSelect();

			// Deselection ends the dummy: it is uninitialised, the tiles it filled at X, Y over
			// MapSize are released, and its game object is destroyed.
			Uninit();
			BaseGameSceneManager scene = Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>();
			Scenes.BaseGameScene.BaseTerrainField field = scene.Field;
			field.UnfillTiles(new Scenes.BaseGameScene.TerrainCell(){ 
				X = X, Y = Y
			}, MapSize, this);

			GameObject.Destroy(gameObject);
		}
		
		public void OnYesClicked(object sender, System.EventArgs args)
		{
			// Nothing happens if the spot is not placeable. Otherwise the selection is reset, the
			// build command is sent and building mode is switched off.
			if (CanPlace)
			{
				(Locator.Camera.State as Scenes.BuildScene.BuildCameraControllerState).ResetSelection();
				Common.Commands.Build(Def.DefId, X, Y);
				Logger.Warning("Building built");
				BuildSceneManager sceneManager = Locator.ScenesSwitcher.GetScene<BuildSceneManager>();
				sceneManager.Camera.SetBuildingModeOff();
			}
		}
		
		public override void OnCancelClicked(object sender, System.EventArgs args)
		{
			Logger.Debug("Cancel clicked!");
			(Locator.Camera.State as Scenes.BuildScene.BuildCameraControllerState).ResetSelection();
			BuildSceneManager sceneManager = Locator.ScenesSwitcher.GetScene<BuildSceneManager>();
			sceneManager.Camera.SetBuildingModeOff();
		}
	}
}
