/*
 * Holds what one shot needs (its weapon and that weapon's defs, the attacker, the target and the
 * aim point) and creates and removes the child objects that draw the projectile in flight and its
 * effect where it lands. Init copies the defs from the weapon, then runs the base Init with the
 * combat context.
 */
using Behaviours.Weapons;
using Shared.Definitions;
using UnityEngine;
using Utils;

namespace Behaviours
{
	/// <summary>
	/// A projectile on its way from its attacker to its target, then its effect where it lands;
	/// it goes when its states are done.
	/// </summary>
	public class BaseProjectileBehaviour : CachedFSMBehaviour
	{
		public const float SPEED = 10f;

		public BaseWeaponBehaviour Weapon { get; protected set; }
		public IAttacker Attacker { get; protected set; }
		public IAttackable TargetObject { get; set; }
		public Vector3 TargetPoint { get; protected set; }
		public FFP MoveSpeed { get; protected set; }
		public WeaponDef WeaponDef { get; protected set; }
		public WeaponLevelDef WeaponLevelDef { get; protected set; }
		public Views.ProjectileViewController ProjectileView { get; protected set; }
		public Views.InfluenceViewController InfluenceView { get; protected set; }

		public void Init(BaseWeaponBehaviour weapon, IAttacker attacker, IAttackable target, Vector3 targetPoint, CombatContext env)
		{
			Weapon = weapon;
			Attacker = attacker;
			TargetObject = target;
			TargetPoint = targetPoint;
			WeaponDef = weapon.WeaponDef;
			WeaponLevelDef = weapon.WeaponLevelDef;
			// The speed comes from the SPEED constant, not from the weapon's defs.
			MoveSpeed = SPEED;
			Init(env);
		}

		public override void Uninit()
		{
			base.Uninit();
			// The game object is destroyed only after the base Uninit has run.
			Destroy(gameObject);
		}

		public void CreateProjectileView()
		{
			ProjectileView = Utils.Unity.GameObjectUtils.CreateGameObjectWithComponent<Views.ProjectileViewController>("Projectile", CachedTransform);
		}

		public void StartProjectile()
		{
		}

		public void DestroyProjectileView()
		{
			// The field is cleared even when there was no view, so a second call does nothing.
			if (ProjectileView != null)
				Destroy(ProjectileView.gameObject);
			ProjectileView = null;
		}

		public void CreateInfluenceView()
		{
			InfluenceView = Utils.Unity.GameObjectUtils.CreateGameObjectWithComponent<Views.InfluenceViewController>("Influence", CachedTransform);
		}

		public void StartInfluence()
		{
		}

		public void DestroyInfluenceView()
		{
			if (InfluenceView != null)
				Destroy(InfluenceView.gameObject);
			InfluenceView = null;
		}

		public void SpawnPostFx()
		{
			// The effect is found by the weapon's def id: a def id Cannon loads Fxs/Hit_Cannon at
			// the projectile's current position.
			Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().FXs.SpawnFX("Fxs/Hit_" + WeaponDef.DefId, CachedTransform.position);
		}
	}
}
