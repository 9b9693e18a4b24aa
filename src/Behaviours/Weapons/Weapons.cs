using System;

namespace Behaviours.Weapons
{
	/// <summary>
	/// A shell that arcs to the target point and hits what stands around it.
	/// </summary>
	public class ArtilleryWeapon : BaseWeaponBehaviour
	{
		public override Type ProjectileType
		{
			get { return typeof(MissileProjectileBehaviour); }
		}
	}

	/// <summary>
	/// A flare that marks where the troops go, or the building they attack.
	/// </summary>
	public class FlareWeapon : BaseWeaponBehaviour
	{
		public override Type ProjectileType
		{
			get { return typeof(FlareProjectileBehaviour); }
		}
	}

	/// <summary>
	/// A medkit that heals the units around where it lands, hit after hit.
	/// </summary>
	public class MedkitWeapon : BaseWeaponBehaviour
	{
		public override Type ProjectileType
		{
			get { return typeof(MedkitProjectileBehaviour); }
		}
	}

	/// <summary>
	/// A shell that freezes what stands around where it lands.
	/// </summary>
	public class FreezeWeapon : ArtilleryWeapon
	{
	}

	/// <summary>
	/// A trap's charge: a mine that goes off on the trap's spot, and the trap with it.
	/// </summary>
	public class MineWeapon : BaseWeaponBehaviour
	{
		public override Type ProjectileType
		{
			get { return typeof(MineProjectileBehaviour); }
		}
	}

	/// <summary>
	/// A bullet that follows its target and hits it: a tower's cannon, a rifle, a tank's gun.
	/// </summary>
	public class BulletWeapon : BaseWeaponBehaviour
	{
		public override Type ProjectileType
		{
			get { return typeof(StraightBulletProjectileBehaviour); }
		}
	}

	/// <summary>
	/// A medic's shot that follows a wounded ally and heals it (the def's negative damage).
	/// </summary>
	public class HealWeapon : BaseWeaponBehaviour
	{
		public override Type ProjectileType
		{
			get { return typeof(StraightProjectileBehaviour); }
		}
	}

	/// <summary>
	/// A flame on its target: a lasting influence that burns it (the damage per second) for the
	/// influence time, kindled again while the target stays under fire.
	/// </summary>
	public class FlamethrowerWeapon : BaseWeaponBehaviour
	{
		protected override void Fire()
		{
			if (TargetObject != null && !TargetObject.IsDestroyed && !TargetObject.Influence.HasInfluence(this))
				TargetObject.Influence.AddInfluence(this, new BaseInfluence(BaseInfluence.Effect.Continuous, WeaponDef, WeaponLevelDef, Env));
		}
	}
}
