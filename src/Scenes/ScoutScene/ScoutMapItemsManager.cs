/*
 * Map items manager for the scout scene: each platz is created through the base overload with
 * false, then has its view initialized with true.
 */
using UnityEngine;
using Scenes.BaseGameScene;
using Behaviours;
using Shared.DataModels;

namespace Scenes.ScoutScene
{
    public class ScoutMapItemsManager : BaseMapItemsManager
    {
        public ScoutMapItemsManager()
        {
        }

        protected override void CreatePlatz(BuildingModel model)
        {
            CreatePlatz(model, false);
            Platzs[model.Id].InitView(true);
        }
    }
}
