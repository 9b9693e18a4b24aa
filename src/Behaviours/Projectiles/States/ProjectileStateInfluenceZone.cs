/*
 * Area influence that injures buildings and then units overlapping the level's radii, with one
 * target limit shared across both. It plays the weapon's miss sound when neither scan finds
 * anything.
 */
using FSM.BelveTro;
using Locator = ClientLogic.Locator;
using Shared;
using Shared.Definitions;
using Scenes.BaseGameScene;
using Scenes;
using Behaviours;
using Utils;

namespace Behaviours.Projectiles.States
{
	public class ProjectileStateInfluenceZone : ProjectileStateInfluence
	{
		protected override void AffectInfluence()
		{
			bool missed = true;
			WeaponDef wepDef = Context.WeaponDef;
			WeaponLevelDef lvlDef = Context.WeaponLevelDef;
			
			// A limit of zero or less means unlimited.
			int maxTargets = wepDef.MaxInfluenceTargets <= 0 ? int.MaxValue : wepDef.MaxInfluenceTargets;
			
			// A radius of zero or less skips that scan entirely.
			if (lvlDef.InfluenceRadiusMapItems > 0f)
			{
				UnityEngine.Collider[] buildings = env.phys.OverlapSphere(Context.Position, lvlDef.InfluenceRadiusMapItems, ClientConst.LayersId.BuildingsLayerMask);
				foreach (var h in buildings)
				{
					// Any overlap counts as a hit, even when the limit stops that target from
					// being injured.
					missed = false;
					
					// The decrement happens after the check. With a limit of 2 and three
					// buildings, two are injured and the third breaks, and the unit loop then
					// breaks at its first unit.
					if (maxTargets-- <= 0)
					{
						break;
					}
					
					MapBuildingBehaviour building = h.GetComponent<MapBuildingBehaviour>();
					building.Injure(Context.Weapon);
				}
			}
			
			if (lvlDef.InfluenceRadiusUnits > 0f)
			{
				UnityEngine.Collider[] units = env.phys.OverlapSphere(Context.Position, lvlDef.InfluenceRadiusUnits, ClientConst.LayersId.UnitsLayerMask);
				foreach (var h in units)
				{
					missed = false;
					
					if (maxTargets-- <= 0)
					{
						break;
					}
					
					BattleUnitBehaviour enemy = h.GetComponent<BattleUnitBehaviour>();
					enemy.Injure(Context.Weapon);
				}
			}
			
			// The sound is snapped to the projectile's transform on the "Battle" channel.
			if (missed && !string.IsNullOrEmpty(wepDef.MissSound))
			{
				Locator.Sounds.PlaySnappedSound(Context.CachedTransform, wepDef.MissSound, "Battle", true);
			}
		}
	}
}
