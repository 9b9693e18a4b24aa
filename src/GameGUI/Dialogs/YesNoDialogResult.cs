/*
 * Which buttons a yes/no dialog shows, and which one was clicked.
 */
namespace GameGUI.Dialogs
{
	public enum YesNoDialogButtons
	{
		Yes,
		No,
		Both
	}

	public enum YesNoDialogResult
	{
		YesClicked,
		NoClicked,
	}
}
