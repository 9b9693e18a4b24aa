/*
 * A resource-producing map building whose produced resources the player collects. Clicks and the
 * Collect tooltip both check free storage and the produced amount at server time, then play a
 * pick-up animation and send a Tick command for the model. UpdatePickTooltips decides whether the
 * pick-up icon is shown. ClickedWhenMaxValueReached records that the player was already told
 * storage is full, so the full-storage icon and note are not repeated.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using static ClientConst;
using GameGUI.Tooltips;
using Shared.DataModels;
using Shared.Definitions;
using Shared.Entities;
using CC = Shared.ConfigCompactAccess;
using Shared.Constants;
using Shared.StateHelpers;

namespace Behaviours {


	public class PickBuildingBehaviour : MapBuildingBehaviour {

		/// <summary>
		/// Only ever set to true in this class, so the no-space note and the full-storage icon
		/// appear once per instance.
		/// </summary>
		private bool ClickedWhenMaxValueReached = false;

		public override TooltipItemData[] TooltipData {
			get {
				// Extends the base tooltips: idle buildings also get Collect, which is enabled
				// only while the first produced resource has a positive amount at the current
				// server time.
				List<TooltipItemData> data = new List<TooltipItemData>(base.TooltipData);
				if(Model.State.Id == BuildingStatuses.Idle) {
					data.Add(new TooltipItemData(TOOL_TYPE.Collect, OnCollect, false, () => {
						ResourceEntity[] toPickValues = BuildingsHelper.GetResourcesToPick(Model, Locator.Timer.ServerTime);
						return toPickValues[0].ResourceValue > 0;
					}));
				}

				return data.ToArray();
			}
		}

		public override UpgradeProperty[] GetUpgradeWindowProperties() {
			return new UpgradeProperty[] {
				UpgradeProperty.Health,
				UpgradeProperty.Exp,
				UpgradeProperty.Holds,
				UpgradeProperty.ResourcePerHour
			};

		}

		public override InfoProperty[] GetInfoWindowProperties() {
			return new InfoProperty[] {
				InfoProperty.Health,
				InfoProperty.Holds,
				InfoProperty.ResourcePerHour
			};
		}


		/// <summary>
		/// Shows the icon when storage has room and at least one resource has passed the minimum
		/// for the level's ResourcesMax, or when storage is full and the no-space note has not yet
		/// been shown; e.g. with full storage it shows before the first click and is hidden after
		/// it.
		/// </summary>
		protected bool GetShowPickIcon(int freeSpaceForResources, ResourceEntity[] resourcesProduced) {
			BuildingLevelDef buildingLevelDef = Def.Levels[Level];
			
			bool atLeastOneResourceIsAboveMin = BuildingsHelper.MinimumAmountProduced(resourcesProduced, buildingLevelDef.ResourcesMax);
			bool haveEnoughSpace = freeSpaceForResources > 0;
			
			return atLeastOneResourceIsAboveMin && haveEnoughSpace || !haveEnoughSpace && !ClickedWhenMaxValueReached;
		}
		
		public virtual void UpdatePickTooltips() {
			long now = Locator.Timer.ServerTime;
			
			ResourceEntity[] resourcesProduced = BuildingsHelper.GetResourcesToPick(Model, now);
			
			int freeSpaceForResources = BuildingsHelper.GetFreeSpaceForResource(
												Locator.Player,
												resourcesProduced,
												Locator.ScenesSwitcher.GetScene<BuildSceneManager>().maxResources
										);
			 
			// isMaxValueReached tells ShowPickUpinfo to use the full-storage form; the icon is
			// named after the first produced resource.
			bool isMaxValueReached = freeSpaceForResources <= 0;
			
			bool showPickupInfo = GetShowPickIcon(freeSpaceForResources, resourcesProduced);
			
			if(showPickupInfo) {
				ShowPickUpinfo(resourcesProduced[0].ResourceName, isMaxValueReached);
			} else if(!showPickupInfo && tooltips.pickUpInfoShown) {
				HidePickUpinfo();
			}
		}

		/// <summary>
		/// Collects when resources have passed the minimum, storage has room, the building is idle
		/// and the build scene is active. With no room in the build scene, it shows the no-space
		/// note once and hides the icon. Every other case falls back to the base click.
		/// </summary>
		public override bool Click() {
			
			long now = Locator.Timer.ServerTime;
			
			bool freeSpaceForResource = BuildingsHelper.GetFreeSpaceForResource(Locator.Player, Model, now) > 0;
			bool atLeastOneResourceIsAboveMin = BuildingsHelper.MinimumAmountProduced(Model, now);
			
			bool isBuildScene = Locator.ScenesSwitcher.CurrentScene is BuildSceneManager;
			
			bool isReady = atLeastOneResourceIsAboveMin && freeSpaceForResource && Model.State.Id == BuildingStatuses.Idle && isBuildScene;
			if(isReady) {
				ResourceEntity[] producedResources = BuildingsHelper.GetResourcesToPick(Model, now);

				PickUpInfoAnimate(producedResources[0].ResourceName, producedResources[0].ResourceValue.ToString());
				Common.Commands.Tick(Model.Id);
				return true;
			} else if(!freeSpaceForResource && !ClickedWhenMaxValueReached && isBuildScene) {
				Locator.GUI.HUD.Current.ShowNoteQueue(Locator.I18n.GetLabel("LABELS_NOTE_no_space"), 3f);
				ClickedWhenMaxValueReached = true;
				HidePickUpinfo();
				return true;
			}
			return base.Click();
		}

		/// <summary>
		/// Collects only with free storage and a positive first resource; unlike Click, it does not
		/// check status, scene or the minimum amount.
		/// </summary>
		void OnCollect(object sender, EventArgs args) {
			
			long now = Locator.Timer.ServerTime;
			bool freeSpaceForResource = BuildingsHelper.GetFreeSpaceForResource(Locator.Player, Model, now) > 0;
			
			ResourceEntity[] resourcesProduced = BuildingsHelper.GetResourcesToPick(Model, now);

			int building_production = resourcesProduced[0].ResourceValue;
			if(freeSpaceForResource && building_production > 0) {
				PickUpInfoAnimate(resourcesProduced[0].ResourceName, building_production.ToString());
				Common.Commands.Tick(Model.Id);
			}
		}
	}
}
