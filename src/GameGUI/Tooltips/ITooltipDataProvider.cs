/*
 * Supplies an array of tooltip item data to tooltip code.
 */
namespace GameGUI.Tooltips
{
	public interface ITooltipDataProvider 
	{
		TooltipItemData[] TooltipData
		{
			get;
		}
	}
}
