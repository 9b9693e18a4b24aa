/*
 * Flies a projectile along a quadratic Bezier arc from its start position to its fixed target
 * point, bent by a control point above the midpoint. The view is kept pointing along the path, and
 * the state switches to influence on arrival.
 */
using FSM;
using FSM.BelveTro;
using Locator = ClientLogic.Locator;
using Scenes.BaseGameScene;
using Scenes;
using Behaviours;
using Shared;
using Shared.Definitions;
using UnityEngine;
using Utils;

namespace Behaviours.Projectiles.States
{
	public class ProjectileStateFlyCurvy : ProjectileStateFly
	{
		private Vector3 startPoint, endPoint, pivotPoint;
		private FFP time = 0f, flightTime = 0f;
		
		public override void Enter()
		{
			base.Enter();
			
			time = 0f;
			startPoint = Context.CachedTransform.position;
			endPoint = Context.TargetPoint;
			// Flight time in seconds is half the straight distance and does not use MoveSpeed, so
			// a 10-unit shot takes 5 seconds.
			flightTime = (endPoint - startPoint).magnitude / 2f;
			
			pivotPoint = (startPoint + endPoint) * 0.5f;
			// The control point sits over the midpoint at a height of half the distance, so a
			// 10-unit shot bends toward a point 5 units up.
			pivotPoint.y += (endPoint - startPoint).magnitude * 0.5f;
			
			Vector3 nextRelPoint = pivotPoint - Context.CachedTransform.position;
			Context.ProjectileView.SetDirection(nextRelPoint);
		}
		
		public override StateExecuteResult Execute()
		{
			time += env.time.deltaTime;
			
			// Arrival snaps onto the target instead of evaluating the curve at t of 1 or more.
			if(time >= flightTime)
			{
				Context.CachedTransform.position = Context.TargetPoint;
				
				NextState = FSMStateID.ProjectileInfluence;
				return StateExecuteResult.Finished;
			}
			
			// t runs from 0 toward 1, and start, pivot and end are weighted by (1-t)², 2t(1-t) and
			// t².
			FFP t = time / flightTime;
			FFP rt = (1 - t);
			Vector3 newpos = rt * rt * startPoint +
				      		    2 * t * rt * pivotPoint +
				      			t * t * endPoint;
			
			// The direction is taken from the old position before it is overwritten, so the view
			// faces along the path.
			Vector3 nextRelPoint = newpos - Context.CachedTransform.position;
			Context.ProjectileView.SetDirection(nextRelPoint);
			
			Context.CachedTransform.position = newpos;
			
			return StateExecuteResult.Continue;
		}
		
		public void OnDrawGizmos()
		{
			// time is reset to zero on Enter, so the sphere appears only after the first tick of a
			// flight.
			if (time > 0f)
			{
				UnityEngine.Gizmos.DrawSphere(pivotPoint, 0.5f);
			}
		}
	}
}
