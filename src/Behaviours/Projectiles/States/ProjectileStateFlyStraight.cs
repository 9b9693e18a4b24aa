/*
 * Homes a projectile on a target object, steering each tick toward its current injure position. If
 * the target is null or destroyed, the state machine is cancelled and the projectile is
 * uninitialised instead of entering influence.
 */
using FSM;
using FSM.BelveTro;
using Behaviours;
using Utils;

namespace Behaviours.Projectiles.States
{
	public class ProjectileStateFlyStraight : ProjectileStateFly
	{
		public override void Enter()
		{
			base.Enter();
			
			if (Context.ProjectileView != null && Context.TargetObject != null && !Context.TargetObject.IsDestroyed)
			{
				UnityEngine.Vector3 dir = Context.TargetObject.InjurePosition - Context.CachedTransform.position;
				Context.ProjectileView.SetDirection(dir);
			}
		}
		
		public override StateExecuteResult Execute()
		{
			if (Context.TargetObject == null || Context.TargetObject.IsDestroyed)
			{
				// Cancelling skips the influence state, so the Exit below is what releases the
				// projectile.
				FSMCancelRequested = true;
				return StateExecuteResult.Finished;
			}
			
			UnityEngine.Vector3 dir = Context.TargetObject.InjurePosition - Context.CachedTransform.position;
			FFP speed = Context.MoveSpeed;
			FFP progress = speed * env.time.deltaTime;
			
			// Uses the same one-step snap as the bullet flight, but measured against the target's
			// current injure position.
			if (dir.sqrMagnitude <= progress * progress)
			{
				Context.CachedTransform.position = Context.TargetObject.InjurePosition;
				NextState = FSMStateID.ProjectileInfluence;
				return StateExecuteResult.Finished;
			}
			
			Context.CachedTransform.position += dir.normalized * progress;
			
			return StateExecuteResult.Continue;
		}
		
		public override void Exit()
		{
			base.Exit();
			
			// On a normal arrival the target is still alive, so cleanup is left to the influence
			// state.
			if (Context.TargetObject == null || Context.TargetObject.IsDestroyed)
			{
				Context.Uninit();
			}
		}
	}
}
