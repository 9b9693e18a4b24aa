using GameGUI.Dialogs.Upgrade;
using Shared.Args;
using Shared.Constants;
using UnityEngine;
using Utils;

namespace GameGUI.HUD
{
	/// <summary>
	/// The scout scene's HUD: the island owner's name, level and resources, Attack on an island
	/// the player only looks at, and Home back to the home island.
	/// </summary>
	public class HUDScoutScene : HUDMediator
	{
		[SerializeField] private UILabel ownerName;
		[SerializeField] private UILabel ownerLevel;
		[SerializeField] private UILabel ownerResources;
		[SerializeField] private UIButton attackButton;
		[SerializeField] private UIButton homeButton;

		public override void Init()
		{
			base.Init();
			var scene = Locator.ScenesSwitcher.GetScene<ScoutSceneManager>();
			TargetIsland target = scene.TargetData;
			ownerName.text = GlobalMapUtils.GetTargetName(target.IslandType, target.OwnerType, target.Owner.Name);
			ownerLevel.text = target.Owner.Level.ToString();
			ownerResources.text = InfoWindowUtils.ResourcesText(target.Owner.Resources);
			attackButton.gameObject.SetActive(scene.LookMode == ScoutSceneManager.Mode.Look);
			events.Map(attackButton.onClick, () => Attack(target));
			events.Map(homeButton.onClick, OnHomeClicked);
		}

		void OnHomeClicked()
		{
			Locator.ScenesSwitcher.SwitchScene(ScenesSwitcher.SCENES.BuildScene);
		}

		/// <summary>
		/// Pays the attack's cost and goes to battle on the island.
		/// </summary>
		public static void Attack(TargetIsland target)
		{
			if (Locator.SharedManager.ExecuteCommand(Locator.Player, "StartBattleCommand", new BaseCommandArgs()).GetResult() == ExecutionResult.Ok)
				Locator.ScenesSwitcher.SwitchScene(ScenesSwitcher.SCENES.BattleScene, new SceneInitArgs { Target = target });
		}
	}
}
