using System.Collections.Generic;
using Behaviours.Weapons;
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
					owner.Injure((FFP)(influence.DamagePerSecond * (float)pair.Key.Env.time.deltaTime));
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
	/// Trees, rocks and bushes: cleared, not built.
	/// </summary>
	public class ObstaclesBuildingBehaviour : MapBuildingBehaviour
	{
	}
}
