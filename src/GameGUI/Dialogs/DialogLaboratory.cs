/*
 * Fills the laboratory list in three groups: every unit def, each weapon of the Battleship
 * building def, then one entry per trap def found on the player's island. AddItem makes each
 * entry's widget at its current level. An entry with a next level also gets upgrade rows from the
 * matching helper and a research offer: price, time in milliseconds, a status text, and upgrade
 * and instant-upgrade commands. Status tells whether the upgrade center can research now.
 */
using System.Collections.Generic;
using Common;
using GameGUI.Dialogs.Upgrade;
using GameGUI.Widgets;
using Shared.Constants;
using Shared.DataModels;
using Shared.Definitions;
using Shared.StateHelpers;
using UnityEngine;

namespace GameGUI.Dialogs
{
	/// <summary>
	/// The laboratory's research: every unit, the battleship's weapons and the traps on the island,
	/// each with its level and what its next level brings.
	/// </summary>
	public class DialogLaboratory : StateListDialog
	{
		/// <summary>
		/// Units always show these rows; weapons choose theirs per level in ProjectileProperties.
		/// </summary>
		static readonly ClientConst.UpgradeProperty[] UNIT_PROPERTIES =
		{
			ClientConst.UpgradeProperty.Health, ClientConst.UpgradeProperty.DamagePerSecond,
			ClientConst.UpgradeProperty.TrainingCost, ClientConst.UpgradeProperty.Exp
		};

		protected override void Fill()
		{
			PlayerStateModel player = Locator.Player;
			foreach (UnitDef unit in Locator.Defs.Units.Values)
			{
				string id = unit.DefId;
				int level = UnitsHelper.GetUpgradeableUnitLevel(player, id);
				// AddItem returns null unless Levels has level + 1, so the unit.Levels[level + 1]
				// lookup below only runs when that level exists.
				WidgetLaboratoryItem item = AddItem(id, Locator.I18n.GetUnitName(id), level, unit.Levels.ContainsKey(level + 1));
				if (item == null)
					continue;
				UnitUpgradeWindowUtils.CreateUnitUpgradeLabels(unit, UNIT_PROPERTIES, item.AddRow);
				// ResearchTimeS is in seconds; multiplying by 1000L gives a long in milliseconds,
				// e.g. 90 s gives 90000. With a minimum of 0, only a busy lab produces a status
				// for a lab level of zero or more.
				item.SetResearch(UnitsHelper.GetUnitUpgradePrice(player, id), unit.Levels[level + 1].ResearchTimeS * 1000L, Status(0),
					() => Commands.UpgradeUnit(id), () => Commands.InstantUpgradeUnit(id));
			}
			foreach (string weaponId in Locator.Defs.Buildings["Battleship"].Weapons)
			{
				string id = weaponId;
				WeaponDef weapon = Locator.Defs.Weapons[id];
				int level = ProjectilesHelper.GetUpgradeableProjectileLevel(player, id);
				WidgetLaboratoryItem item = AddItem(id, Locator.I18n.GetProjectileName(id), level, weapon.Levels.ContainsKey(level + 1));
				if (item == null)
					continue;
				ProjectileUpgradeWindowUtils.CreateProjectileUpgradeLabels(weapon, ProjectileProperties(weapon.Levels[level]), item.AddRow);
				item.SetResearch(ProjectilesHelper.GetWeaponUpgradePrice(player, id), weapon.Levels[level + 1].ResearchTimeS * 1000L, Status(0),
					() => Commands.UpgradeProjectile(id), () => Commands.InstantUpgradeProjectile(id));
			}
			var traps = new List<string>();
			foreach (BuildingModel trap in BuildingsHelper.GetBuildingsByBehaviour(player.Island.Buildings, "TrapsBuildingBehaviour"))
			{
				string id = trap.DefId;
				// Only the first building of each trap def gets an item; later buildings of that
				// def are skipped.
				if (traps.Contains(id))
					continue;
				traps.Add(id);
				BuildingDef def = Locator.Defs.Buildings[id];
				int level = BuildingsHelper.GetBuildingGlobalLevel(player, id);
				WidgetLaboratoryItem item = AddItem(id, Locator.I18n.GetBuildingName(id), level, def.Levels.ContainsKey(level + 1));
				if (item == null)
					continue;
				// The behaviour of that first building, looked up by its id in the build scene's
				// map items, supplies the property rows for the whole def.
				var trapBehaviour = Locator.ScenesSwitcher.GetScene<BuildSceneManager>().MapItems.Buildings[trap.Id];
				BuildingUpgradeWindowUtils.CreateBuildingUpgradeLabels(def, trapBehaviour.GetUpgradeWindowProperties(), item.AddRow);
				// The minimum lab level for this trap def feeds Status, so a lab below it shows
				// the level-required text.
				item.SetResearch(BuildingsHelper.GetGlobalUpgradeBuildingPrice(player, id), BuildingsHelper.GetBuildTime(def.Levels[level + 1]),
					Status(BuildingsHelper.MinLabLevelToUpgrade(player, id)), () => Commands.UpgradeTraps(id), () => Commands.InstantUpgradeTraps(id));
			}
		}

		/// <summary>
		/// The item at its level; null, with the item saying so, when it has no level above.
		/// </summary>
		WidgetLaboratoryItem AddItem(string id, string name, int level, bool hasNextLevel)
		{
			GameObject itemPrefab = Locator.GUI.Factory.GetWidgetPrefab("WidgetLaboratoryItem");
			var item = Locator.GUI.Factory.CreateWidgetFromPrefab<WidgetLaboratoryItem>(itemPrefab, itemsGrid.gameObject, id);
			item.Init(name, level);
			if (hasNextLevel)
				return item;
			// A top-level entry stays in the list with this label and gets no research offer.
			item.SetStatus(Locator.I18n.GetLabel("LABELS_LABORATORY_top_level"));
			return null;
		}

		/// <summary>
		/// Why the laboratory cannot research now (too low for the item, or busy), or empty.
		/// </summary>
		static string Status(int minLabLevel)
		{
			BuildingModel lab = Locator.Player.GetUpgradeCenter();
			if (lab.Level < minLabLevel)
				return Locator.I18n.GetLabel("LABELS_LABORATORY_level_required").Replace("{level}", minLabLevel.ToString());
			// Any upgrade-center state other than Idle counts as busy.
			if (lab.State.Id != BuildingStatuses.Idle)
				return Locator.I18n.GetLabel("LABELS_LABORATORY_busy");
			return string.Empty;
		}

		/// <summary>
		/// The rows a weapon has: damage or heal by the sign of its hit, duration when it has an
		/// influence time, and experience.
		/// </summary>
		static ClientConst.UpgradeProperty[] ProjectileProperties(WeaponLevelDef level)
		{
			var properties = new List<ClientConst.UpgradeProperty>();
			// Example: DamageInstant -20 with InfluenceTimeMS 3000 gives Heal, Duration, Exp;
			// DamageInstant 0 gives neither Damage nor Heal.
			if (level.DamageInstant > 0)
				properties.Add(ClientConst.UpgradeProperty.Damage);
			if (level.DamageInstant < 0)
				properties.Add(ClientConst.UpgradeProperty.Heal);
			if (level.InfluenceTimeMS > 0)
				properties.Add(ClientConst.UpgradeProperty.Duration);
			properties.Add(ClientConst.UpgradeProperty.Exp);
			return properties.ToArray();
		}
	}
}
