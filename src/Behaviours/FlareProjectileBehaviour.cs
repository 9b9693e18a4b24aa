/*
 * Flare projectiles build on the missile setup; after the base registration, the fly and influence
 * IDs are registered again with straight flight and a flare-specific influence state.
 */
using Behaviours.Projectiles.States;
using FSM.BelveTro;
using Utils;
using static ClientConst;
using Scenes;

namespace Behaviours
{
	public class FlareProjectileBehaviour : MissileProjectileBehaviour
	{
		protected override void InitStateMachine()
		{
            base.InitStateMachine();
			
			fsm.RegisterState(FSMStateID.ProjectileFly, typeof(ProjectileStateFlyBullet), true);
			fsm.RegisterState(FSMStateID.ProjectileInfluence, typeof(ProjectileStateInflunceFlare), true);
			fsm.SetStartState(FSMStateID.ProjectileFly);
		}
	}
}
