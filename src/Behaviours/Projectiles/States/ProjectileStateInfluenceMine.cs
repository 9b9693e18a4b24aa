/*
 * Detonates a mine in a single tick. Entering moves the projectile to the attacker's missile
 * source position and injures each building and unit overlapping the level's two radii. The first
 * Execute then cancels the machine, so Exit uninitialises the projectile.
 */
using FSM;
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
	public class ProjectileStateInfluenceMine : BelveTroBaseState<MineProjectileBehaviour>
	{
		protected float influenceTimer = 0f;
		
		public override void Enter()
		{
			base.Enter();
			
			Context.SpawnPostFx();
			// The projectile is repositioned before the scans so both spheres are centred on the
			// source point.
			Context.Position = Context.Attacker.GetMissileSourcePosition(Context.WeaponDef).position;
			AffectInfluence();
		}
		
		public override StateExecuteResult Execute()
		{
			FSMCancelRequested = true;
			return StateExecuteResult.Finished;
		}
		
		protected virtual void AffectInfluence()
		{
			WeaponLevelDef lvlDef = Context.WeaponLevelDef;
			
			// Buildings and units use separate radii and layer masks, and no target limit applies
			// here.
			UnityEngine.Collider[] buildings = env.phys.OverlapSphere(Context.Position, lvlDef.InfluenceRadiusMapItems, ClientConst.LayersId.BuildingsLayerMask);
			foreach (var hit in buildings)
			{
				MapBuildingBehaviour building = hit.GetComponent<MapBuildingBehaviour>();
				building.Injure(Context.Weapon);
			}
			
			UnityEngine.Collider[] units = env.phys.OverlapSphere(Context.Position, lvlDef.InfluenceRadiusUnits, ClientConst.LayersId.UnitsLayerMask);
			foreach (var hit in units)
			{
				BattleUnitBehaviour enemy = hit.GetComponent<BattleUnitBehaviour>();
				enemy.Injure(Context.Weapon);
			}
		}

		public override void Exit()
		{
			base.Exit();
			
			Context.Uninit();
		}
	}
}
