using System.Collections.Generic;
using Behaviours;
using FSM;
using FSM.BelveTro;

namespace Scenes.BattleScene
{
	/// <summary>
	/// The count-down to the battle, on the HUD.
	/// </summary>
	public class BattleScenePrepare : BelveTroBaseState<BattleSceneManager>
	{
		public override void Enter()
		{
			base.Enter();
			Context.Timer = Locator.Defs.Common.BattlePrepareTimeS;
			Context.HUD.SetPrepareTimer();
		}

		public override StateExecuteResult Execute()
		{
			if (Context.CountDown(env.time.deltaTime))
				return StateExecuteResult.Continue;
			NextState = FSMStateID.BattleSceneBattle;
			return StateExecuteResult.Finished;
		}
	}

	/// <summary>
	/// The battle, its timer on the HUD, until it is won, lost or left in a retreat.
	/// </summary>
	public class BattleSceneBattle : BelveTroBaseState<BattleSceneManager>
	{
		public override void Enter()
		{
			base.Enter();
			Context.StartBattle();
			Context.HUD.SetBattleTimer();
		}

		public override StateExecuteResult Execute()
		{
			bool timeLeft = Context.CountDown(env.time.deltaTime);
			if (TryConsumeSignal(FSMSignalID.RetreatRequested))
				NextState = FSMStateID.BattleSceneRetreat;
			else if (Context.IsDefenceDestroyed)
				NextState = FSMStateID.BattleSceneWin;
			else if (!timeLeft || Context.IsArmyDestroyed)
				NextState = FSMStateID.BattleSceneEnd;
			else
				return StateExecuteResult.Continue;
			return StateExecuteResult.Finished;
		}

		public override void Exit()
		{
			base.Exit();
			Context.InBattle = false;
		}
	}

	/// <summary>
	/// Every unit ashore walks back to the shore, those still landing too; the battle is lost once
	/// none is left there.
	/// </summary>
	public class BattleSceneRetreat : BelveTroBaseState<BattleSceneManager>
	{
		readonly HashSet<BattleUnitBehaviour> ordered = new HashSet<BattleUnitBehaviour>();

		public override void Enter()
		{
			base.Enter();
			Context.HUD.RetreatEnabled = false;
		}

		public override StateExecuteResult Execute()
		{
			var ashore = Context.UnitsAshore;
			foreach (var unit in ashore)
				if (unit.IsLanded && ordered.Add(unit))
					unit.Retreat();
			if (ashore.Count > 0)
				return StateExecuteResult.Continue;
			NextState = FSMStateID.BattleSceneEnd;
			return StateExecuteResult.Finished;
		}
	}

	/// <summary>
	/// The battle is won; it ends.
	/// </summary>
	public class BattleSceneWin : BelveTroBaseState<BattleSceneManager>
	{
		public override StateExecuteResult Execute()
		{
			Context.IsVictory = true;
			NextState = FSMStateID.BattleSceneEnd;
			return StateExecuteResult.Finished;
		}
	}

	/// <summary>
	/// The battle is over: its result shows until the player goes home.
	/// </summary>
	public class BattleSceneEnd : BelveTroBaseState<BattleSceneManager>
	{
		public override void Enter()
		{
			base.Enter();
			Context.EndBattle();
		}

		public override StateExecuteResult Execute()
		{
			return StateExecuteResult.Continue;
		}
	}
}
