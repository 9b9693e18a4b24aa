using System;
using UnityEngine;

namespace GameGUI.Dialogs
{
	/// <summary>
	/// Asks before hard currency is spent: the price with Yes and No. The answer goes to the
	/// caller once the dialog has closed.
	/// </summary>
	public class DialogSpendRealCurrency : GUIMediatorBase
	{
		[SerializeField] private UILabel priceLabel;
		[SerializeField] private UIButton yesButton;
		[SerializeField] private UIButton noButton;

		Action<YesNoDialogResult> onResult;

		public void Init(int hard, Action<YesNoDialogResult> onResult)
		{
			base.Init();
			this.onResult = onResult;
			priceLabel.text = Locator.I18n.GetLabel("LABELS_SPEND_HARD_question").Replace("{price}", hard.ToString());
			events.Map(yesButton.onClick, () => Answer(YesNoDialogResult.YesClicked));
			events.Map(noButton.onClick, () => Answer(YesNoDialogResult.NoClicked));
		}

		void Answer(YesNoDialogResult result)
		{
			Close();
			onResult(result);
		}
	}
}
