/*
 * Missile projectiles follow a curved arc to a fixed target point and then apply an area effect
 * there. Flare and medkit projectiles derive from this setup.
 */
using Behaviours.Projectiles.States;
using FSM.BelveTro;
using Utils;
using static ClientConst;
using Scenes;

namespace Behaviours
{
	public class MissileProjectileBehaviour : BaseProjectileBehaviour
	{
		protected override void InitStateMachine()
		{
            base.InitStateMachine();
			
			fsm.RegisterState(FSMStateID.ProjectileFly, typeof(ProjectileStateFlyCurvy), true);
			fsm.RegisterState(FSMStateID.ProjectileInfluence, typeof(ProjectileStateInfluenceZone), true);
			fsm.SetStartState(FSMStateID.ProjectileFly);
		}
	}
}
