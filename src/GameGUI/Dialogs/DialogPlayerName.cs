using Shared.Args;
using Shared.Commands;
using Shared.Constants;
using UnityEngine;

namespace GameGUI.Dialogs
{
	/// <summary>
	/// The player's name in an input with OK: OK renames the player with the typed text and closes;
	/// a text that is empty once stripped is refused with a note, and the dialog stays open.
	/// </summary>
	public class DialogPlayerName : GUIMediatorBase
	{
		[SerializeField] private UIInput nameInput;
		[SerializeField] private UILabel noteLabel;
		[SerializeField] private UIButton okButton;
		[SerializeField] private UIButton closeButton;

		public override void Init()
		{
			base.Init();
			nameInput.value = Locator.Player.Name;
			events.Map(okButton.onClick, OnOkClicked);
			events.Map(closeButton.onClick, Close);
		}

		void OnOkClicked()
		{
			var args = new BaseCommandArgs();
			args.Set("NewName", nameInput.value);
			if (Locator.SharedManager.CanExecuteCommand(Locator.Player, ChangePlayerNameCommand.COMMAND_NAME, args).GetResult() != ExecutionResult.Ok)
			{
				noteLabel.text = Locator.I18n.GetLabel("LABELS_NOTE_empty_name");
				return;
			}
			Close();
			Locator.SharedManager.ExecuteCommand(Locator.Player, ChangePlayerNameCommand.COMMAND_NAME, args);
		}
	}
}
