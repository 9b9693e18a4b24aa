using System;
using GameGUI.HUD;
using UnityEngine;

namespace GameGUI.Dialogs.GlobalMap
{
	/// <summary>
	/// An island the player holds; Visit closes the dialog and tells the caller to go there.
	/// </summary>
	public class DialogOwnedIsland : GUIMediatorBase
	{
		[SerializeField] private UILabel titleLabel;
		[SerializeField] private UIButton visitButton;
		[SerializeField] private UIButton closeButton;

		public void Init(string islandId, Action onVisit)
		{
			base.Init();
			titleLabel.text = HUDGlobalMap.IslandText(Locator.Player.GlobalMap.IslandsData[islandId]);
			events.Map(visitButton.onClick, () =>
			{
				Close();
				onVisit();
			});
			events.Map(closeButton.onClick, Close);
		}
	}
}
