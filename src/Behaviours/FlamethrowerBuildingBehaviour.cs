/*
 * Gives an armed building a continuous flame. When the view loads, a particle effect is made from
 * the current weapon's projectile view, parented to the firing pivot and paused; SetFlameDirection
 * then aims it. Its own attack state takes the base attack ID. Targeting differs from the base by
 * skipping units already under this weapon's influence and by ignoring the min radius.
 */
using Utils;
using UnityEngine;


namespace Behaviours
{	
	public class FlamethrowerBuildingBehaviour : Behaviours.ArmedBuildingBehaviour
	{
		public ParticleSystem Flame { get; protected set;}
		
		protected override void OnViewLoaded()
		{
			// This must come first: the base adds the weapons, which sets the CurrentWeapon read
			// below.
			base.OnViewLoaded();

			var flamePrefab = Locator.Resources.GetSync<GameObject>(CurrentWeapon.ProjectileDef.ProjectileView);
			var flameGO = GameObject.Instantiate(flamePrefab);
			Flame = flameGO.GetComponentInChildren<ParticleSystem>();
			Flame.name = "FlameParticles";
			
			Renderer renderer = Flame.GetComponent<Renderer>();
			renderer.sortingLayerID = SortingLayer.NameToID("Projectiles");
			// Passing false keeps the prefab's local placement relative to the pivot instead of
			// its world position.
			Flame.transform.SetParent(GetMissileSourcePosition(null), false);
			Flame.Pause();
		}
		
		public void SetFlameDirection(Vector3 direction)
		{
			if(Flame != null)
			{
				Flame.transform.forward = direction;
			}
		}
		
		protected override void InitStateMachine()
		{
			base.InitStateMachine();
			
			// Registered after the base call so the BuildingAttack ID maps to the flamethrower
			// attack state.
			fsm.RegisterState(FSM.BelveTro.FSMStateID.BuildingAttack, typeof(States.FlamethrowerBuildingStateAttack), true);
		}

		public override Behaviours.BattleUnitBehaviour NearestAttackableUnit {
			get {
				foreach (var unitCollider in Env.phys.OverlapSphere(Position, MaxAttackRadius, ClientConst.LayersId.UnitsLayerMask))
				{
					var target = unitCollider.GetComponent<BattleUnitBehaviour>();
					if (
						!target.IsDestroyed &&
						!target.Influence.HasInfluence(CurrentWeapon)
					) {
						return target;
					}
				}

				return null;
			}
		}

		public bool IsUnitsInAttackRange {
			get {
				// Counts any unit collider in range, including destroyed units and those inside
				// MinAttackRadius.
				var units = Env.phys.OverlapSphere(Position, MaxAttackRadius, ClientConst.LayersId.UnitsLayerMask);
				return units.Length > 0;
			}
		}

		public override void Uninit()
		{
			GameObject.Destroy(Flame.gameObject);
			Flame = null;
			base.Uninit();
		}
	}
}
