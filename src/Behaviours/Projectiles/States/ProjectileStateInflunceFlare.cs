/*
 * Runs a flare projectile after it lands. Enter looks for a building to target nearby, otherwise
 * starts the flare's own influence, and publishes the flare as the scene's destination marker.
 * Execute counts down the influence time and ends the state when it runs out. Exit removes the
 * view, clears the marker if it still points to this flare, and uninitializes the projectile.
 */
using Behaviours.Weapons;
using Common.Managers;
using Constants;
using FSM.BelveTro;
using GameGUI.Dialogs;
using Shared.Constants;
using Shared.Definitions;
using UnityEngine;
using Utils;
using Random = UnityEngine.Random;

namespace Behaviours.Projectiles.States
{
    public class ProjectileStateInflunceFlare : BelveTroBaseState<FlareProjectileBehaviour>
    {
        protected FFP influenceTimer = 0f;

        public ProjectileStateInflunceFlare()
        {
        }

        public override void Enter()
        {
            base.Enter();
            Context.SpawnPostFx();
            WeaponLevelDef weaponLevelDef = Context.WeaponLevelDef;
            // Only objects on the buildings layer within the flare's map-item radius are
            // considered.
            Collider[] colliders = env.phys
                .OverlapSphere(Context.Position, weaponLevelDef.InfluenceRadiusMapItems,
                    ClientConst.LayersId.BuildingsLayerMask);
            foreach (var collider in colliders)
            {
                MapBuildingBehaviour mapBuildingBehaviour = collider.GetComponent<MapBuildingBehaviour>();

                // Traps and non-attackable buildings are skipped; when several buildings qualify,
                // the last one found becomes the target.
                if (mapBuildingBehaviour is TrapsBuildingBehaviour || !mapBuildingBehaviour.IsAttackable) continue;
                Context.TargetObject = mapBuildingBehaviour;
            }

            // The def gives milliseconds; 2500 becomes 2.5 seconds.
            influenceTimer = weaponLevelDef.InfluenceTimeMS / 1000f;

            // The flare shows and applies its own influence only when no building was targeted.
            if (Context.TargetObject == null)
            {
                Context.CreateInfluenceView();
                Context.StartInfluence();
            }

            Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().DestinationMarker.Value = Context;
        }

        public override StateExecuteResult Execute()
        {
            influenceTimer -= env.time.deltaTime;

            if (influenceTimer < 0f)
            {
                // The timer is allowed to reach below zero before the state ends and cancels its
                // machine.
                FSMCancelRequested = true;
                return StateExecuteResult.Finished;
            }

            return StateExecuteResult.Continue;
        }

        public override void Exit()
        {
            base.Exit();
            Context.DestroyInfluenceView();
            // Clears the marker only if this flare still holds it, so a newer flare set as the
            // marker is kept.
            if (Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().DestinationMarker.Value == Context)
            {
                Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().DestinationMarker.Value = null;
            }

            Context.Uninit();
        }
    }
}
