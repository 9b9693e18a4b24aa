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

		/// <summary>
		/// A row of what an upgrade brings, named by its caption: "Health: 1000 +500".
		/// </summary>
		public static void AddUpgradeRow(GameObject parent, LabelData row)
		{
			AddLabel(parent, row.Caption, row.Caption + ": " + row.CurrentValue + " +" + row.DeltaValue);
		}

		/// <summary>
		/// Takes the rows or items under the parent away, so a list can be filled anew.
		/// </summary>
		public static void Clear(GameObject parent)
		{
			for (int i = 0; i < parent.transform.childCount; i++)
				Object.Destroy(parent.transform.GetChild(i).gameObject);
		}
	}
}
