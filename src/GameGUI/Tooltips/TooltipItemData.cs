using System;

namespace GameGUI.Tooltips
{
	/// <summary>
	/// One item of a building's tooltip: its kind, what a click runs, whether it is a tutorial
	/// item, and whether it can be used now (always, without a check).
	/// </summary>
	public class TooltipItemData
	{
		public TOOL_TYPE Type;
		public EventHandler OnClick;
		public bool Tutorial;
		public Func<bool> IsEnabled;

		public TooltipItemData(TOOL_TYPE type, EventHandler onClick, bool tutorial = false, Func<bool> isEnabled = null)
		{
			Type = type;
			OnClick = onClick;
			Tutorial = tutorial;
			IsEnabled = isEnabled;
		}
	}
}
