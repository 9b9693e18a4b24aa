/*
 * An influence variant that injures only the projectile's tracked target, and only if that target
 * is not null and not destroyed.
 */
using static ClientConst;
using Shared.Definitions;
using UnityEngine;

namespace Behaviours.Projectiles.States
{
	public class ProjectileStateInfluenceStraight : ProjectileStateInfluence
	{
		protected override void AffectInfluence()
		{
			if (Context.TargetObject == null || Context.TargetObject.IsDestroyed)
			{
				return;
			}
			Context.TargetObject.Injure(Context.Weapon);
		}
	}
}
