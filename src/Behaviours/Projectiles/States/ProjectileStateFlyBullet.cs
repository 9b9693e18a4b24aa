/*
 * Moves a projectile in a straight line toward its fixed target point at its move speed, then
 * hands over to the influence state.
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
	public class ProjectileStateFlyBullet : ProjectileStateFly
	{
		public override void Enter()
		{
			base.Enter();
            UnityEngine.Vector3 dir = Context.TargetPoint - Context.CachedTransform.position;
			Context.ProjectileView.SetDirection(dir);
		}
		
		public override StateExecuteResult Execute()
		{
			UnityEngine.Vector3 dir = Context.TargetPoint - Context.CachedTransform.position;
			FFP speed = Context.MoveSpeed;
			// The distance covered this tick is speed multiplied by frame time.
			FFP progress = speed * env.time.deltaTime;
			
			// Squared lengths are compared, so no square root is needed. For example, speed 20 and
			// a 0.05 s frame give a 1-unit step, so 0.8 units left snaps onto the target.
			if(dir.sqrMagnitude <= progress * progress)
			{
				Context.CachedTransform.position = Context.TargetPoint;
				NextState = FSMStateID.ProjectileInfluence;
				return StateExecuteResult.Finished;
			}
			
			Context.CachedTransform.position += dir.normalized * progress;
			
			return StateExecuteResult.Continue;
		}
	}
}
