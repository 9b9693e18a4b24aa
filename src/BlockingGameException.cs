using System;

/// <summary>
/// An error the game cannot go on from.
/// </summary>
public class BlockingGameException : Exception, IGameException
{
	public ErrorCodes Code { get; private set; }

	public BlockingGameException(ErrorCodes code, string message) : base(message)
	{
		Code = code;
	}

	/// <summary>
	/// Logs the error and, once the GUI exists, shows it in the error dialog.
	/// </summary>
	public void Process()
	{
		Logger.Error("Blocking error " + Code + " " + Message);
		if (Locator.GUI == null)
			return;
		// The built-in labels, since the error may come before the CDN's table is loaded.
		string text;
		if (!Locator.I18n.DefaultLabels.TryGetValue("LABELS_ERROR_" + Code, out text))
			text = Code.ToString();
		Locator.GUI.SystemDialogs.ShowDialogSync<GameGUI.Dialogs.DialogError>().Init(text + "\n" + Message);
	}
}
