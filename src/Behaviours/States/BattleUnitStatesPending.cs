using FSM;
using FSM.BelveTro;

namespace Behaviours.States
{
	/// <summary>
	/// Goes to the destination marker; until units move in battle, it hands back to Decision.
	/// </summary>
	public class BattleUnitStateMoveToTarget : BattleUnitBaseBattleState
	{
		public override StateExecuteResult Execute()
		{
			NextState = FSMStateID.BattleUnitDecision;
			return StateExecuteResult.Finished;
		}
	}

	/// <summary>
	/// Approaches the attack target and fires; until units move in battle, it hands back to Decision.
	/// </summary>
	public class BattleUnitStateMoveAndAttack : BattleUnitBaseBattleState
	{
		public override StateExecuteResult Execute()
		{
			NextState = FSMStateID.BattleUnitDecision;
			return StateExecuteResult.Finished;
		}
	}

	public class BattleUnitStateMoveAndAttackHealer : BattleUnitStateMoveAndAttack
	{
	}

	/// <summary>
	/// Leaves the battle: the unit's machine stops.
	/// </summary>
	public class BattleUnitStateRetreat : BattleUnitBaseState
	{
		public override StateExecuteResult Execute()
		{
			FSMCancelRequested = true;
			return StateExecuteResult.Finished;
		}
	}
}
