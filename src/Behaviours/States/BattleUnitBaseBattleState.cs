/*
 * Shared pre-step for battle unit states. The checks run in a fixed priority: a pending Retreat
 * wins over Deactivate, which wins over a destination marker change; then death, then freeze.
 * Death is checked before freeze, so a frozen unit that is killed still moves to the died state,
 * while a living frozen unit returns Break.
 */
using Behaviours.Weapons;
using Constants;
using FSM.BelveTro;
using Shared;
using Shared.Definitions;
using UnityEngine;
using Utils;

namespace Behaviours.States
{
    public class BattleUnitBaseBattleState : BattleUnitBaseState
    {
        public BattleUnitBaseBattleState()
        {
        }

        public override BeforeActionResult BeforeAction()
        {
            if (TryConsumeSignal(FSMSignalID.Retreat))
            {
                NextState = FSMStateID.BattleUnitRetreat;
                return BeforeActionResult.Finish;
            }

            if (TryConsumeSignal(FSMSignalID.Deactivate))
            {
                NextState = FSMStateID.BattleUnitIdle;
                return BeforeActionResult.Finish;
            }

            if (TryConsumeSignal(FSMSignalID.DestinationMarkerChanged))
            {
                NextState = FSMStateID.BattleUnitDecision;
                return BeforeActionResult.Finish;
            }

            if (Context.IsDestroyed)
            {
                NextState = FSMStateID.BattleUnitDied;
                return BeforeActionResult.Finish;
            }

            if (Context.IsFreezed)
            {
                return BeforeActionResult.Break;
            }

            return BeforeActionResult.Continue;
        }
    }
}
