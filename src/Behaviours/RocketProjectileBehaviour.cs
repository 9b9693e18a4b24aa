/*
 * Rocket projectiles use the same pairing as bullets: straight flight to a fixed target point,
 * then an area effect applied there.
 */
using Behaviours.Projectiles.States;
using FSM.BelveTro;
using Utils;
using static ClientConst;
using Scenes;

namespace Behaviours
{
	public class RocketProjectileBehaviour : BaseProjectileBehaviour
	{
		protected override void InitStateMachine()
		{
            base.InitStateMachine();
			
			fsm.RegisterState(FSMStateID.ProjectileFly, typeof(ProjectileStateFlyBullet), true);
			fsm.RegisterState(FSMStateID.ProjectileInfluence, typeof(ProjectileStateInfluenceZone), true);
			fsm.SetStartState(FSMStateID.ProjectileFly);
		}
	}
}
