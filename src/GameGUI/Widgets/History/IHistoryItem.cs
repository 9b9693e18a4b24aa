/*
 * A history entry that exposes a settable selection event and can be deselected.
 */
using NextGen.Events;

namespace GameGUI.Widgets.History
{
	public interface IHistoryItem
	{
		GameEventAction<IHistoryItem> ItemSelected { get; set; }
		void Deselect();
	}
	
}
