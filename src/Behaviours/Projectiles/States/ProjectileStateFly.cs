/*
 * Base flying state for projectiles. Entering creates and starts the projectile view and turns it
 * to face the scene camera, and leaving destroys the view.
 */
using FSM;
using FSM.BelveTro;
using Locator = ClientLogic.Locator;
using Scenes.BaseGameScene;
using Scenes;
using Behaviours;
using Utils;

namespace Behaviours.Projectiles.States
{
	public class ProjectileStateFly : BelveTroBaseState<BaseProjectileBehaviour>
	{
		public override void Enter()
		{
			// Subclasses call base.Enter first, so the view already exists when they set its
			// direction.
			base.Enter();
			
			Context.CreateProjectileView();
			Context.StartProjectile();
			
			BaseGameSceneManager scene = Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>();
			BaseGameCameraControllerState camera = scene.Camera;
			GeometryUtils.FaceCamera(Context.transform, camera);
		}
		
		/// <summary>
		/// Never finishes on its own; subclasses override this to move the projectile and choose
		/// the next state.
		/// </summary>
		public override StateExecuteResult Execute()
		{
			return StateExecuteResult.Continue;
		}
		
		public override void Exit()
		{
			base.Exit();
			
			Context.DestroyProjectileView();
		}
	}
}
