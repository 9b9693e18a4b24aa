using UnityEngine;

namespace GameGUI.Dialogs
{
	/// <summary>
	/// Covers the screen while the game loads or switches scenes.
	/// </summary>
	public class DialogPreloader : GUIMediatorBase
	{
	}

	/// <summary>
	/// Shows that the game waits for something.
	/// </summary>
	public class DialogThrobber : GUIMediatorBase
	{
	}

	/// <summary>
	/// An error the game cannot go on from.
	/// </summary>
	public class DialogError : GUIMediatorBase
	{
		[SerializeField] private UILabel messageLabel;

		public void Init(string message)
		{
			base.Init();
			messageLabel.text = message;
		}
	}

	public class DialogTopRating : GUIMediatorBase { }
	public class DialogLoginPanel : GUIMediatorBase { }
	public class DialogYesNo : GUIMediatorBase { }
	public class DialogSettings : GUIMediatorBase { }
	public class DialogSpeech : GUIMediatorBase { }
}

namespace GameGUI.Dialogs.Reinforce
{
	public class DialogLandingTroops : GUIMediatorBase { }
}

namespace GameGUI.Dialogs.RateUs
{
	public class DialogRateUs : GUIMediatorBase { }
}

namespace GameGUI.Tutorial
{
	public class ShowPointerTutorialDialog : GUIMediatorBase { }
}

namespace Common.Managers
{
}
