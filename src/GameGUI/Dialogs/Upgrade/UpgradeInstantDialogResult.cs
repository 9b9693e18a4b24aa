/*
 * Which button closed an upgrade dialog: the regular upgrade or the instant one.
 */
namespace GameGUI.Dialogs.Upgrade
{
	public enum UpgradeInstantDialogResult
	{
		UpgradeClicked,
		InstantClicked
	}
}
