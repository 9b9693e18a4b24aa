/*
 * Contract for a unit that fires weapons: its weapons and current weapon, a barrel index and
 * count, the missile source transform for a weapon, and life leaching from a target.
 */
using UnityEngine;

using Behaviours.Weapons;
using Shared.Definitions;
using Utils;

namespace Behaviours
{
	public interface IAttacker
	{
		BaseWeaponBehaviour[] Weapons { get; }

		BaseWeaponBehaviour CurrentWeapon { get; }

		int BarrelIndex { get; }

		int BarrelAmount { get; }

		Transform GetMissileSourcePosition(WeaponDef weapon);

		void LeachLife(IAttackable target, FFP amount);
	}
}
