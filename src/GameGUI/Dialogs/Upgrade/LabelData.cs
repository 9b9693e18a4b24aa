using System.Collections.Generic;
using UnityEngine;

namespace GameGUI.Dialogs.Upgrade
{
	/// <summary>
	/// One row of an info or upgrade dialog: caption, current value, what the upgrade adds, icon.
	/// </summary>
	public class LabelData
	{
		public string Caption;
		public string CurrentValue;
		public string DeltaValue;
		public string IconSpriteName;

		public LabelData(string caption, string currentValue, string deltaValue, string iconSpriteName)
		{
			Caption = caption;
			CurrentValue = currentValue;
			DeltaValue = deltaValue;
			IconSpriteName = iconSpriteName;
		}
	}

	public static class InfoWindowUtils
	{
		public static string ResourceToIconName(string resourceId)
		{
			return ClientConst.DialogIcons.RES_ICONS_PREFIX + resourceId;
		}

		/// <summary>
		/// Resources as the screens show them, a price or a store: "Coins 200  Wood 50".
		/// </summary>
		public static string ResourcesText(IEnumerable<KeyValuePair<string, int>> resources)
		{
			var parts = new List<string>();
			foreach (var resource in resources)
				parts.Add(Locator.I18n.GetLabel("RESOURCE_" + resource.Key) + " " + resource.Value);
			return string.Join("  ", parts.ToArray());
		}

		/// <summary>
		/// A row of text under the parent, with that name.
		/// </summary>
		public static UILabel AddLabel(GameObject parent, string name, string text)
		{
			GameObject row = NGUITools.AddChild(parent);
			row.name = name;
			UILabel label = row.AddComponent<UILabel>();
			label.text = text;
			return label;
		}
	}
}
