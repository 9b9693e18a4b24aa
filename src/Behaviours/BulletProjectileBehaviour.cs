/*
 * Gives bullet projectiles a two-state machine: they fly in a straight line at their move speed to
 * a fixed target point, then apply an area effect there.
 */
using Behaviours.Projectiles.States;
using FSM.BelveTro;
using Utils;
using static ClientConst;
using Scenes;

namespace Behaviours
{
	public class BulletProjectileBehaviour : BaseProjectileBehaviour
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
