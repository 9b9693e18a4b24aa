using System;
using Shared.Definitions;
using Shared.StateHelpers;
using UnityEngine;

namespace GameGUI.Dialogs.GlobalMap
{
	/// <summary>
	/// A zone of the map and the observatory level it needs; where the observatory reaches it,
	/// Open closes the dialog and tells the caller to explore it.
	/// </summary>
	public class DialogExploreZone : GUIMediatorBase
	{
		[SerializeField] private UILabel titleLabel;
		[SerializeField] private UIButton openButton;
		[SerializeField] private UIButton closeButton;

		public void Init(string zoneId, Action onOpen)
		{
			base.Init();
			GlobalMapZoneDef zone = Locator.Defs.GlobalMap.Zones[zoneId];
			int observatory = BuildingsHelper.GetObservatoryLevel(Locator.Player.Island);
			titleLabel.text = ZoneText(zone, observatory);
			openButton.gameObject.SetActive(zone.Observatory <= observatory);
			events.Map(openButton.onClick, () =>
			{
				Close();
				onOpen();
			});
			events.Map(closeButton.onClick, Close);
		}

		/// <summary>
		/// "Zone 2: needs Observatory level 1", or "Zone 1: can be explored".
		/// </summary>
		public static string ZoneText(GlobalMapZoneDef zone, int observatoryLevel)
		{
			return Locator.I18n.GetLabel("LABELS_GLOBALMAP_zone").Replace("{id}", zone.Id) + ": " + (zone.Observatory <= observatoryLevel
				? Locator.I18n.GetLabel("LABELS_GLOBALMAP_zone_explorable")
				: Locator.I18n.GetLabel("LABELS_GLOBALMAP_zone_closed").Replace("{level}", zone.Observatory.ToString()));
		}
	}
}
