/*
 * Mine projectiles skip flight and start directly in their influence state. On teardown, the
 * attacker, cast to a map building, is told to explode before the base cleanup runs.
 */
using Behaviours.Projectiles.States;
using FSM.BelveTro;
using Utils;
using static ClientConst;
using Scenes;

namespace Behaviours
{
	public class MineProjectileBehaviour : BaseProjectileBehaviour
	{
		protected override void InitStateMachine()
		{
            base.InitStateMachine();
			
			fsm.RegisterState(FSMStateID.ProjectileInfluence, typeof(ProjectileStateInfluenceMine), true);
			fsm.SetStartState(FSMStateID.ProjectileInfluence);
		}
		
		public override void Uninit()
		{
			MapBuildingBehaviour attacker = Attacker as MapBuildingBehaviour;
			attacker.ExplodeExternal();
			
			base.Uninit();
		}
	}
}
