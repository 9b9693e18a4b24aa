using Common;
using GameGUI.Dialogs.Upgrade;
using Shared.Constants;
using UnityEngine;

namespace GameGUI.Dialogs
{
	/// <summary>
	/// A dialog listing items of the player's state: the list is filled on Init and filled anew
	/// whenever a building's state changes, so what the rules start or finish shows at once.
	/// </summary>
	public abstract class StateListDialog : GUIMediatorBase
	{
		[SerializeField] protected UIGrid itemsGrid;
		[SerializeField] private UIButton closeButton;

		public override void Init()
		{
			base.Init();
			Locator.SharedEvents.OnEvent += OnSharedEvent;
			Fill();
			itemsGrid.Reposition();
			events.Map(closeButton.onClick, Close);
		}

		public override void Uninit()
		{
			Locator.SharedEvents.OnEvent -= OnSharedEvent;
			base.Uninit();
		}

		void OnSharedEvent(object sender, SharedEventArgs args)
		{
			if (args.Type != SLEvents.StateChanged)
				return;
			InfoWindowUtils.Clear(itemsGrid.gameObject);
			Fill();
			itemsGrid.Reposition();
		}

		protected abstract void Fill();
	}
}
