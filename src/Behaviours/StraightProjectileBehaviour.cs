/*
 * Declares a projectile whose state machine starts in straight flight and also registers the
 * straight influence state.
 */
using FSM.BelveTro;
using UnityEngine;

namespace Behaviours
{
    public class StraightProjectileBehaviour : BaseProjectileBehaviour
    {
        protected override void InitStateMachine()
        {
            base.InitStateMachine();
            fsm.RegisterState(FSMStateID.ProjectileFly, typeof(Projectiles.States.ProjectileStateFlyStraight));
            fsm.RegisterState(FSMStateID.ProjectileInfluence, typeof(Projectiles.States.ProjectileStateInfluenceStraight));
            fsm.SetStartState(FSMStateID.ProjectileFly);
        }
    }
}
