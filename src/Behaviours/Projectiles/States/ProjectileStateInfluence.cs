/*
 * Applies a projectile's effect on impact. Entering spawns the post effect and runs the
 * AffectInfluence hook once. It then either ends at once, when the weapon has no influence
 * definition, or keeps an influence view alive for the level's influence time. Leaving destroys
 * the view and uninitialises the projectile.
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
	public class ProjectileStateInfluence : BelveTroBaseState<BaseProjectileBehaviour>
	{
		protected FFP influenceTimer = 0f;
		
		public override void Enter()
		{
			base.Enter();
			
			Context.SpawnPostFx();
			
			WeaponDef wDef = Context.WeaponDef;
			// The hook runs before the definition check, so damage is applied even when no lasting
			// influence follows.
			AffectInfluence();
			
			if (wDef.InfluenceDefId == string.Empty)
			{
				FSMCancelRequested = true;
			}
			else
			{
				WeaponLevelDef lvlDef = Context.WeaponLevelDef;
				// Converts milliseconds to seconds, so 1500 gives 1.5.
				influenceTimer = lvlDef.InfluenceTimeMS / 1000f;
				
				Context.CreateInfluenceView();
				Context.StartInfluence();
				Context.InfluenceView.SetSize(lvlDef.InfluenceRadiusUnits);
			}
		}
		
		public override StateExecuteResult Execute()
		{
			influenceTimer -= env.time.deltaTime;
			
			// The timer must drop strictly below zero, so a zero-length influence still lasts one
			// tick.
			if (influenceTimer < 0f)
			{
				FSMCancelRequested = true;
				return StateExecuteResult.Finished;
			}
			
			return StateExecuteResult.Continue;
		}
		
		/// <summary>
		/// Called once on entry; subclasses apply their damage here.
		/// </summary>
		protected virtual void AffectInfluence()
		{
		}

		public override void Exit()
		{
			base.Exit();
			
			Context.DestroyInfluenceView();
			Context.Uninit();
		}
	}
}
