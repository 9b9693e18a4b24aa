/*
 * Medkit projectiles build on the missile setup; after the base registration, the fly and
 * influence IDs are registered again with straight flight and the repeating medkit influence
 * state.
 */
using Behaviours.Projectiles.States;
using FSM.BelveTro;
using Utils;
using static ClientConst;
using Scenes;

namespace Behaviours
{
	public class MedkitProjectileBehaviour : MissileProjectileBehaviour
	{
		protected override void InitStateMachine()
		{
            base.InitStateMachine();
			
			fsm.RegisterState(FSMStateID.ProjectileFly, typeof(ProjectileStateFlyBullet), true);
			fsm.RegisterState(FSMStateID.ProjectileInfluence, typeof(ProjectileStateInfluenceMedkit), true);
			fsm.SetStartState(FSMStateID.ProjectileFly);
		}
	}
}
