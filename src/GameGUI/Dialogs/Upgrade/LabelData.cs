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
	}
}
