/*
 * Repeats hits at random points around a landed medkit projectile. Each hit scans a sphere on the
 * units layer and calls Injure on every unit found with the projectile's weapon. The hits run for
 * the level's number of hits, spaced by its time between hits, and then the projectile is torn
 * down on exit.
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
using FXs;

namespace Behaviours.Projectiles.States
{
	public class ProjectileStateInfluenceMedkit : BelveTroBaseState<MedkitProjectileBehaviour>
	{
		private int shootsNum;
		private MedkitFxContainer influenceFx;
		private FFP influenceTimer = 0f;
		
		public override void Enter()
		{
			base.Enter();
			
			Context.SpawnPostFx();
			shootsNum = Context.WeaponLevelDef.NumberOfHits;
			// Starting the timer at zero makes the first hit happen on the first Execute.
			influenceTimer = 0f;

			Context.CreateInfluenceView();
			Context.StartInfluence();
		}
		
		public override StateExecuteResult Execute()
		{
			// With NumberOfHits 3, three hits fire and the Execute after the third ends the state;
			// with 0 the state ends on its first tick.
			if (shootsNum <= 0)
			{
				FSMCancelRequested = true;
				return StateExecuteResult.Finished;
			}
			
			influenceTimer -= env.time.deltaTime;
			if (influenceTimer <= 0f)
			{
				Shoot();
			}
			
			return StateExecuteResult.Continue;
		}
		
		protected void Shoot()
		{
			--shootsNum;
			
			WeaponLevelDef lvlDef = Context.WeaponLevelDef;
			// Resetting the timer here spaces the next hit; for example, 500 ms gives 0.5 s.
			influenceTimer = lvlDef.TimeBetweenHitsMS / 1000f;
			UnityEngine.Vector3 position = Context.Position + env.random.insideUnitSphere * lvlDef.RandomRadius;
			// The random point is flattened onto the ground plane at height zero.
			position.y = 0f;
			
			UnityEngine.Collider[] units = env.phys.OverlapSphere(position, lvlDef.InfluenceRadiusUnits, ClientConst.LayersId.UnitsLayerMask);
			foreach (var hit in units)
			{
				BattleUnitBehaviour enemy = hit.GetComponent<BattleUnitBehaviour>();
				enemy.Injure(Context.Weapon);
			}
		}

		public override void Exit()
		{
			base.Exit();
			
			Context.DestroyInfluenceView();
			Context.Uninit();
		}
	}
}
