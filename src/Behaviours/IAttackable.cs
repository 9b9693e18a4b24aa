using UnityEngine;
using Behaviours.Weapons;
using Utils;

namespace Behaviours
{
	/// <summary>
	/// Contract for a target that can be damaged either by a raw FFP amount or through a weapon.
	/// </summary>
	public interface IAttackable
	{
		/// <summary>
		/// Kept separate from IsDestroyed, so a target that is not destroyed can still refuse
		/// attacks.
		/// </summary>
		bool IsAttackable { get; }

		InfluenceManager Influence { get; }
	
		bool IsDestroyed { get; }

		/// <summary>
		/// Injure the specified damage.
		/// </summary>
		/// <param name='damage'>
		/// Damage value
		/// </param>
		void Injure(FFP damage);

		/// <summary>
		/// Injure the specified weapon.
		/// </summary>
		/// <param name='weapon'>
		/// Weapon to injure with
		/// </param>
		void Injure(BaseWeaponBehaviour weapon);

		/// <summary>
		/// Position when attack visualization should be played.
		/// </summary>
		/// <value>Injure position.</value>
		Vector3 InjurePosition { get; }

		/// <summary>
		/// Freeze unit.
		/// </summary>
		void Freeze();

		/// <summary>
		/// Resume unit.
		/// </summary>
		void Unfreeze();
	}
}
