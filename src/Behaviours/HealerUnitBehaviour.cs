/*
 * Declares a battle unit whose decision and move-and-attack states are registered as
 * healer-specific state types after the base registrations.
 */
using Behaviours.Projectiles;
using Behaviours.States;
using Behaviours.Weapons;
using Common.Managers;
using Constants;
using FSM.BelveTro;
using NextGen.Events;
using Shared;
using Shared.Constants;
using Shared.Definitions;
using UnityEngine;
using Utils;
using Utils.Unity;
using Action = System.Action;
using Random = UnityEngine.Random;

namespace Behaviours
{
    public class HealerUnitBehaviour : BattleUnitBehaviour
    {
        protected override void InitStateMachine()
        {
            base.InitStateMachine();
            // Uses the same state IDs as the base, registered after base.InitStateMachine.
            fsm.RegisterState(FSMStateID.BattleUnitDecision, typeof(BattleUnitStateDecisionHealer));
            fsm.RegisterState(FSMStateID.BattleUnitMoveAndAttack, typeof(BattleUnitStateMoveAndAttackHealer));
        }
    }
}
