/*
 * Units manager for scouting: after the base init, a PvP target gets a battleship built from the
 * owner's buildings and weapon upgrade level.
 */
using Behaviours;
using Scenes.BaseGameScene;
using Scenes.ScoutScene;
using UnityEngine;
using Shared.DataModels;
using Helpers;

namespace Scenes.BuildScene
{
    public class ScoutUnitsManager : BaseUnitsManager
    {
        public ScoutUnitsManager()
        {
        }
        
		public override void Init(TargetIsland targetData, CombatContext env)
		{
            base.Init(targetData, env);

            if (targetData.IslandType == "pvp")
            {
                CreateBattleship(targetData.Owner.Island.Buildings, targetData.Owner.WeaponUpgradeLevel, false);
                IslandInitialData island = Locator.ScenesSwitcher.GetScene<BaseGameSceneManager>().Field.Island;

                // For each owner building whose DefId is Battleship, the battleship is placed on
                // the island's dock pivot, facing opposite to the pivot's forward.
                foreach (var item in targetData.Owner.Island.Buildings)
                {
                    if (item.Value.DefId == "Battleship")
                    {
                        Battleship.CachedTransform.forward = -island.BattleshipDockPivot.Forward;
                        Battleship.CachedTransform.position = island.BattleshipDockPivot.Position;
                    }
                }
            }
		}
    }
}
