using Behaviours;
using Scenes.BaseGameScene;
using UnityEngine;

namespace Scenes.BattleScene
{
	/// <summary>
	/// The player's ships in a battle: the battleship at its dock, and beside it a dropship for
	/// each manned Platz of the player's island. They, and their units, step here.
	/// </summary>
	public class BattleUnitsManager : BaseUnitsManager
	{
		public override void Init(TargetIsland target, CombatContext env)
		{
			base.Init(target, env);
			var player = Locator.Player;
			CreateBattleship(player.Island.Buildings, player.WeaponUpgradeLevel, true);
			foreach (var platz in player.Island.Buildings.Values)
			{
				if (platz.DefId != "Platz" || platz.UnitsNum == 0)
					continue;
				var go = new GameObject("Dropship_" + platz.Id);
				go.transform.SetParent(CachedTransform);
				go.transform.position = Battleship.Position + new Vector3(1f, 0f, 1.5f * (Dropships.Count + 1));
				var dropship = go.AddComponent<DropshipBehaviour>();
				dropship.Init(platz, env);
				Dropships[platz.Id] = dropship;
			}
		}

		void Update()
		{
			if (!initialized)
				return;
			Battleship.CustomUpdate();
			foreach (var dropship in Dropships.Values)
				dropship.CustomUpdate();
		}

		public override void Uninit()
		{
			foreach (var dropship in Dropships.Values)
				dropship.Uninit();
			Battleship.Uninit();
			base.Uninit();
		}
	}
}
