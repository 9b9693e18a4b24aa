/*
 * Attack state for armed buildings. Each tick it runs the shared pre-step and retargets to the
 * nearest attackable unit when the target is missing or destroyed. It drops a target outside the
 * ring between the minimum and maximum radius; otherwise it aims the view and starts the weapon.
 */
using UnityEngine;

namespace Behaviours.States {
	public class ArmedBuildingStateAttack : ArmedBuildingBaseState<ArmedBuildingBehaviour> {

		public override FSM.StateExecuteResult Execute() {

			BeforeActionResult baseResult = BeforeAction();
			if(baseResult == BeforeActionResult.Finish) {
				return FSM.StateExecuteResult.Finished;
			} else if(baseResult == BeforeActionResult.Break) {
				return FSM.StateExecuteResult.Continue;
			}

			if(Context.AttackTarget == null || Context.AttackTarget.IsDestroyed) {
				Context.AttackTarget = Context.NearestAttackableUnit;
			}

			if(Context.AttackTarget == null) {
				StopAttack();
				return FSM.StateExecuteResult.Continue;
			}

			// Check to stop attack
			Vector3 distToCenter = Context.Position - Context.AttackTarget.Position;
			// Height is ignored, and squared distances are compared with squared radii; e.g. radii
			// 2 and 10 accept 4 to 100, so a target 11 away (121) is dropped.
			distToCenter.y = 0;
			float sqrMag = distToCenter.sqrMagnitude;
			if(sqrMag < Context.MinAttackRadius * Context.MinAttackRadius || sqrMag > Context.MaxAttackRadius * Context.MaxAttackRadius) {
				Context.AttackTarget = null;
				StopAttack();
				return FSM.StateExecuteResult.Continue;
			}

			// distToCenter points from the target toward the building, so it is negated to face
			// the target.
			Context.View.SetLookDirection(-distToCenter);
			StartAttack();

			return FSM.StateExecuteResult.Continue;
		}

		protected void StartAttack() {
			Context.CurrentWeapon.TargetObject = Context.AttackTarget;
			Context.CurrentWeapon.TargetPosition = Context.AttackTarget.CachedTransform.position;

			// The barrel index advances on every tick the target is kept, before the weapon's
			// StartAttack.
			Context.IncrementBarrelIndex();

			Context.CurrentWeapon.StartAttack();
		}

		protected void StopAttack() {
			if(Context.CurrentWeapon != null) {
				Context.CurrentWeapon.TargetObject = null;
				Context.CurrentWeapon.TargetPosition = Vector3.zero;
				Context.CurrentWeapon.StopAttack();
			}
		}

		/// <summary>
		/// Leaving the state stops the weapon and clears its target.
		/// </summary>
		public override void Exit() {
			base.Exit();
			StopAttack();
		}
	}
}
