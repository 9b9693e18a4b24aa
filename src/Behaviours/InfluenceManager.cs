using System.Collections.Generic;
using Behaviours.Weapons;
using GameGUI.Tooltips;
using Shared.Constants;
using Utils;

namespace Behaviours
{
	/// <summary>
	/// The lasting effects of weapons on one target: freezing while they last, and damage per
	/// second; each ends when its time is up.
	/// </summary>
	public class InfluenceManager
	{
		IAttackable owner;
		readonly Dictionary<BaseWeaponBehaviour, BaseInfluence> influences = new Dictionary<BaseWeaponBehaviour, BaseInfluence>();

		public void Init(IAttackable owner)
		{
			this.owner = owner;
		}

		public void AddInfluence(BaseWeaponBehaviour weapon, BaseInfluence influence)
		{
			influences[weapon] = influence;
			if (influence.IsFreeze)
				owner.Freeze();
		}

		public bool HasInfluence(BaseWeaponBehaviour weapon)
		{
			return influences.ContainsKey(weapon);
		}

		public void Update()
		{
			foreach (var pair in new List<KeyValuePair<BaseWeaponBehaviour, BaseInfluence>>(influences))
			{
				BaseInfluence influence = pair.Value;
				if (influence.DamagePerSecond != 0f && pair.Key.Env != null)
					owner.Injure(influence.DamagePerSecond * (float)pair.Key.Env.time.deltaTime);
				if (!influence.Ready())
					continue;
				influence.UseInfluence();
				influences.Remove(pair.Key);
				if (influence.IsFreeze && !IsFrozen())
					owner.Unfreeze();
			}
		}

		bool IsFrozen()
		{
			foreach (var influence in influences.Values)
				if (influence.IsFreeze)
					return true;
			return false;
		}

		public void Clear()
		{
			influences.Clear();
		}
	}

	/// <summary>
	/// Trees, rocks and bushes: cleared, not built. Its tooltip offers Remove, which asks with the
	/// clearing cost first.
	/// </summary>
	public class ObstaclesBuildingBehaviour : MapBuildingBehaviour
	{
		public override TooltipItemData[] TooltipData
		{
			get
			{
				if (Model.State.Id != BuildingStatuses.Idle)
					return new TooltipItemData[0];
				return new TooltipItemData[] { new TooltipItemData(TOOL_TYPE.Remove, OnRemoveClicked) };
			}
		}

		/// <summary>
		/// On the home island the removal is paid through the confirmation; on a resource base the
		/// player holds it runs on that island.
		/// </summary>
		void OnRemoveClicked(object sender, System.EventArgs args)
		{
			UnSelect();
			Locator.GUI.Dialogs.ShowDialogSync<GameGUI.Dialogs.DialogRemoveObstacle>().Init(this, () =>
			{
				if (Locator.ScenesSwitcher.CurrentScene is BuildSceneManager)
					Common.Commands.RemoveObstacle(Model.Id);
				else
					Common.Commands.RemoveObstacleOnIsland(Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().TargetData.GlobalMapIslandDefId, Model.Id);
			});
		}
	}
}
