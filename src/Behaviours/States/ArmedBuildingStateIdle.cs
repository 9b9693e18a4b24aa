/*
 * Idle state for armed buildings. It sweeps the turret back and forth around the orientation
 * direction until a battle starts or an upgrade, deactivation or destruction ends it. Enter
 * randomises direction, start angle and speed from the environment's random source.
 */
using UnityEngine;
using FSM.BelveTro;
using Shared.Constants;
using Shared;
using Utils;
namespace Behaviours.States {
	public class ArmedBuildingStateIdle : ArmedBuildingBaseState<ArmedBuildingBehaviour> {

		protected int currentDirection = 1;
		protected FFP rotationSpeed = 5;
		protected FFP rotationAmplitude = 75;
		protected FFP angle = 0;

		public override void Enter() {
			battleStarted = false;
			// Direction is +1 or -1. The start angle spreads across the amplitude; e.g. amplitude
			// 75 and a random 0.2 give 15 - 37.5 = -22.5. Speed falls between 3 and 5 per second.
			currentDirection = env.random.Range(0, 2) == 0 ? 1 : -1;
			FFP rangle = env.random.Range(0f, 1f);
			angle = rotationAmplitude * rangle - rotationAmplitude / 2;
			rotationSpeed = env.random.Range(3f, 5f);
			Context.HideProgressBar();
			base.Enter();
		}

		public override FSM.StateExecuteResult Execute() {

			// The upgrade signal is checked before the shared pre-step, so it wins over
			// deactivation and destruction in the same tick.
			if(TryConsumeSignal(FSMSignalID.UPGRADE_STARTED)) {
				NextState = FSMStateID.BuildingUpgrade;
				return FSM.StateExecuteResult.Finished;
			}

			BeforeActionResult baseResult = BeforeAction();
			if(baseResult == BeforeActionResult.Finish) {
				return FSM.StateExecuteResult.Finished;
			} else if(baseResult == BeforeActionResult.Break) {
				return FSM.StateExecuteResult.Continue;
			}

			FFP deltaAngle = env.time.deltaTime * currentDirection * rotationSpeed;
			angle += deltaAngle;
			// Past the amplitude, the angle snaps to the edge and the sweep reverses; e.g. 76 with
			// direction +1 becomes 75 and direction -1.
			if(angle.Abs() > rotationAmplitude) {
				angle = currentDirection * rotationAmplitude;
				currentDirection *= -1;
			}

			Quaternion rotation = Quaternion.AngleAxis((float)angle, Vector3.up);
			Vector3 lookDir = rotation * ClientConst.ORIENT_DIRECTION;
			Context.View.SetLookDirection(lookDir);

			// BeforeAction sets battleStarted when the battle signal arrives, and Enter resets it.
			if(battleStarted) {
				NextState = FSMStateID.BuildingAttack;
				return FSM.StateExecuteResult.Finished;
			}
			return FSM.StateExecuteResult.Continue;
		}
	}
}
