using FSM;
using FSM.BelveTro;
using UnityEngine;

namespace Behaviours.States
{
	/// <summary>
	/// The dropship sails to its shore point, then lets its units out there.
	/// </summary>
	public class DropshipStateLanding : BelveTroBaseState<DropshipBehaviour>
	{
		public override StateExecuteResult Execute()
		{
			Vector3 way = Context.ShorePoint - Context.Position;
			float step = DropshipBehaviour.SPEED * (float)env.time.deltaTime;
			if (way.magnitude > step)
			{
				Context.Position += way.normalized * step;
				return StateExecuteResult.Continue;
			}
			Context.Position = Context.ShorePoint;
			foreach (var unit in Context.Units)
				unit.StartLanding(Context.ShorePoint, Context.FinalPoint);
			NextState = FSMStateID.DropshipIdle;
			return StateExecuteResult.Finished;
		}
	}
}
