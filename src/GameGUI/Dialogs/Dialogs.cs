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

	public class DialogLaboratory : GUIMediatorBase { }
	public class DialogHistory : GUIMediatorBase { }
	public class DialogTopRating : GUIMediatorBase { }
	public class DialogLoginPanel : GUIMediatorBase { }
	public class DialogYesNo : GUIMediatorBase { }
	public class DialogSettings : GUIMediatorBase { }
	public class DialogSpeech : GUIMediatorBase { }
	public class DialogRemoveObstacle : GUIMediatorBase { }
	public class DialogPlayerName : GUIMediatorBase { }
	public class DialogTradeRaces : GUIMediatorBase { }
	/// <summary>
	/// The result of a tradeship's race.
	/// </summary>
	public class DialogTradeRaceResult : GUIMediatorBase
	{
		public Behaviours.TradeshipBehaviour Ship { get; private set; }

		public void Init(Behaviours.TradeshipBehaviour ship)
		{
			base.Init();
			Ship = ship;
		}
	}
}

namespace GameGUI.Dialogs.GlobalMap
{
	public class DialogExploreZone : GUIMediatorBase { }
	public class DialogEnemyIsland : GUIMediatorBase { }
	public class DialogOwnedIsland : GUIMediatorBase { }
}

namespace GameGUI.Dialogs.GlobalMap.History
{
	public class DialogDailyRecap : GUIMediatorBase { }
	public class DialogHistoryBaseDefended : GUIMediatorBase { }
	public class DialogHistoryBaseRaided : GUIMediatorBase { }
	public class DialogHistoryIslandLost : GUIMediatorBase { }
}

namespace GameGUI.Dialogs.Reinforce
{
	public class DialogLandingTroops : GUIMediatorBase { }
	public class DialogChooseTroops : GUIMediatorBase { }
	public class DialogReinforceAll : GUIMediatorBase { }
}

namespace GameGUI.Dialogs.InAppPurchases
{
	public class DialogInAppPurchases : GUIMediatorBase { }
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
